/*
 * Tracks, for one camera, the media ID, profile number and open flag of three streams: normal, low
 * and ARB. Open responses carry a MediaReq whose IDs are handed to the setters, while callers set
 * the ARB values directly. The reset methods return the normal and low slots to zero and closed. A
 * recorder pointer can be attached under a lock, and close responses only log.
 */
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.recorder;

namespace mediaserver.service
{
    public unsafe partial class MediaReceiver
    {
        /// <summary>
        /// Zero in an ID or profile field together with a false open flag is the empty state that
        /// the constructor and the reset methods restore.
        /// </summary>
        private uint _normalMediaID;
        private uint _normalMediaProfileNo;
        private bool _normalMediaOpenStatus;

        private uint _arbMediaID;
        private uint _arbMediaProfileNo;
        private bool _arbMediaOpenStatus;

        private uint _lowMediaID;
        private uint _lowMediaProfileNo;
        private bool _lowMediaOpenStatus;

        IRecorder* _recordInst;
        public IArbRecorder* _arbInst;

        Log log;

        /// <summary>
        /// Guards only the recorder pointer assignment; the ID setters, getters and reset methods
        /// here read and write their fields without taking it.
        /// </summary>
        private object lockObj;

        public MediaReceiver()
        {
            log = Logs.GET(this.GetType());

            this.lockObj = new object();


            this._recordInst = null;
            this._arbInst = null;

            _normalMediaID = 0;
            _normalMediaProfileNo = 0;
            _normalMediaOpenStatus = false;

            _arbMediaID = 0;
            _arbMediaProfileNo = 0;
            _arbMediaOpenStatus = false;

            _lowMediaID = 0;
            _lowMediaProfileNo = 0;
            _lowMediaOpenStatus = false;
        }

        public void SetRecordInst(IRecorder* recordInst)
        {
            try
            {
                System.Threading.Monitor.Enter(this.lockObj);

                this._recordInst = recordInst;
            }
            finally
            {
                System.Threading.Monitor.Exit(this.lockObj);
            }
        }

        /// <summary>
        /// Only stores the ID and profile; the ARB open flag is set separately through
        /// SetARBMediaStatus, and neither reset method clears any ARB field.
        /// </summary>
        public void SetARBMediaID(uint mediaID, uint ProfileNo)
        {
            _arbMediaID = mediaID;
            _arbMediaProfileNo = ProfileNo;
        }

        public void SetARBMediaStatus(bool status)
        {
            _arbMediaOpenStatus = status;
        }

        /// <summary>
        /// Combines ResetNormalID and ResetLowID in one call, logging once instead of twice.
        /// </summary>
        public void ResetNormalAndLowID()
        {
            log.debug("MediaReceiver::ResetNormalAndLowID ");
            _normalMediaID = 0;
            _normalMediaProfileNo = 0;
            _normalMediaOpenStatus = false;

            _lowMediaID = 0;
            _lowMediaProfileNo = 0;
            _lowMediaOpenStatus = false;
        }

        public void ResetNormalID()
        {
            log.debug("MediaReceiver::ResetNormalID ");
            _normalMediaID = 0;
            _normalMediaProfileNo = 0;
            _normalMediaOpenStatus = false;
        }

        public void ResetLowID()
        {
            log.debug("MediaReceiver::ResetLowID ");
            _lowMediaID = 0;
            _lowMediaProfileNo = 0;
            _lowMediaOpenStatus = false;
        }


        public uint GetNormalMediaID()
        {
            return _normalMediaID;
        }
        public uint GetLowMediaID()
        {
            return _lowMediaID;
        }
        public uint GetARBMediaID()
        {
            return _arbMediaID;
        }



        public uint GetNormalMediaProfileNo()
        {
            return _normalMediaProfileNo;
        }
        public uint GetLowMediaProfileNo()
        {
            return _lowMediaProfileNo;
        }
        public uint GetARBMediaProfileNo()
        {
            return _arbMediaProfileNo;
        }


        public int Res_NormalMediaOpen(RequestObj reqObj)
        {
            // The first entry of m_lstData must be a MediaReq; an empty list throws on the index
            // and any other type throws on the cast.
            MediaReq mediaReq = (MediaReq)reqObj.m_lstData[0];
            log.infof("MediaReceiver::Res_NormalMediaOpen cam uuid ({0}) Profile({1}) MID({2}) SeqID({3}) Return Code ({4})", mediaReq.Uuid.ToString(), mediaReq.m_nProfile, mediaReq.m_nMediaID, reqObj.m_nSeqID, reqObj.m_nResCode);

            // The media ID, agent media ID and profile are stored whatever m_nResCode holds; the
            // result code is only written to the log.
            SetNormalMediaID(mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.m_nProfile);

            return 0;
        }

        public int Res_LowMediaOpen(RequestObj reqObj)
        {
            MediaReq mediaReq = (MediaReq)reqObj.m_lstData[0];
            log.infof("MediaReceiver::Res_LowMediaOpen cam uuid ({0}) Profile({1}) MID({2}) SeqID({3}) Return Code ({4})", mediaReq.Uuid.ToString(), mediaReq.m_nProfile, mediaReq.m_nMediaID, reqObj.m_nSeqID, reqObj.m_nResCode);

            SetLowMediaID(mediaReq.m_nMediaID, mediaReq.m_nAgentMID, mediaReq.m_nProfile);

            return 0;
        }


        /// <summary>
        /// Logs the result only; clearing the stored normal IDs is left to ResetNormalID or
        /// ResetNormalAndLowID.
        /// </summary>
        public int Res_NormalMediaClose(RequestObj reqObj)
        {
            MediaReq mediaReq = (MediaReq)reqObj.m_lstData[0];
            log.warnf("MediaReceiver::Res_NormalMediaClose cam uuid ({0}) Return Code ({1})", mediaReq.Uuid.ToString(), reqObj.m_nResCode);
            return 0;
        }


        /// <summary>
        /// Like the normal close, this logs and returns 0 without touching the low slot.
        /// </summary>
        public int Res_LowMediaClose(RequestObj reqObj)
        {
            MediaReq mediaReq = (MediaReq)reqObj.m_lstData[0];
            log.warnf("MediaReceiver::Res_LowMediaClose cam uuid ({0}) Return Code ({1})", mediaReq.Uuid.ToString(), reqObj.m_nResCode);
            return 0;
        }
    }
}
