/*
 * Holds one subscriber's claim on a media stream: the media ID, session, stream and protocol type,
 * callbacks and requesting manager copied in by set. onMedia hands each frame to the recording
 * callback and then the live callback. Disposing sends a STOP_SPEAK media control request when the
 * token is talking, then deletes its media ID once.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;
using System;

namespace mediaserver.service.media
{
    public class MediaToken : IDisposable
    {
        public uint mediaID;
        public uint sessionID;
        public STREAM_TYPE streamType;
        public MEDIA_PROTOCOL_TYPE protocolType;
        public OnMedia funcOnMedia;
        public OnMedia funcOnRecMedia;

        public MAN_TYPE requestMan;

        public bool isListen = false;
        /// <summary>
        /// Read by release: when true, disposal sends STOP_SPEAK to the MEDIATALK manager.
        /// </summary>
        public bool isTalk = false;

        /// <summary>
        /// Guards deleteMediaID so repeated Dispose calls delete the media ID once; set clears it,
        /// so a token given a new media ID deletes that one too.
        /// </summary>
        private bool mediaIDDeleted = false;

        public IBaseMan _systemMan = null;//2018.09.25 방송을 내보내기위한 인스턴스

        //2018.09.26 방송을 위한 값들
        public Guid _cameraUuid = Guid.Empty;
        public Guid _componentUuid = Guid.Empty;
        public int _profileNum = 0;
        /// <summary>
        /// Media and session IDs stay zero and callbacks null until set runs; cameraUuid,
        /// componentUuid and profileNum are used here only for the STOP_SPEAK entry.
        /// </summary>
        public MediaToken(IBaseMan sysMan, Guid cameraUuid, Guid componentUuid, int profileNum)
        {
            _systemMan = sysMan;
            _cameraUuid = cameraUuid;
            _componentUuid = componentUuid;
            _profileNum = profileNum;
            mediaID = 0;
            sessionID = 0;
            streamType = STREAM_TYPE.NONE;
            protocolType = MEDIA_PROTOCOL_TYPE.TCP_GENERAL;
            funcOnMedia = null;
            funcOnRecMedia = null;
            requestMan = MAN_TYPE.NONE;

            isListen = false;
            isTalk = false;
        }

        public void set(uint session, MediaReq req, MAN_TYPE man)
        {
            mediaID = req.m_nMediaID;
            mediaIDDeleted = false;
            sessionID = session;
            streamType = req.m_nStreamType;
            protocolType = req.m_nPtclType;
            funcOnMedia = req.funcOnMedia;
            funcOnRecMedia = req.funcOnRecMedia;
            requestMan = man;
        }

        /// <summary>
        /// The recording callback runs first, then the live one; a null callback is skipped, and an
        /// exception thrown by the first keeps the second from running.
        /// </summary>
        public void onMedia(MEDIA media)
        {
            if (funcOnRecMedia != null)
                funcOnRecMedia(media);

            if (funcOnMedia != null)
                funcOnMedia(media);
        }

        /// <summary>
        /// Dispose to media release
        /// </summary>
        private void release()
        {
            //2018.09.25 방송 내보내는 루틴
            //MediaTalk를 날리고 종료해야한다.
            try
            {
                if (isTalk == true)
                {
                    //새로운 전송
                    RequestObj req = new RequestObj(REQ_TYPE.MEDIA_CONTROL);

                    //구조체를 준비한다. talk_datas에 전역에 담아 초기화 시킨다.
                    MediaTalkCtrl talk_datas = new MediaTalkCtrl();

                    req.m_nSessID = sessionID;
                    req.m_nSeqID = CommUtil.GetNextSeqID();

                    talk_datas.Uuid = _cameraUuid;
                    // A single entry naming camera, profile, this media ID and component, so the
                    // stop refers to this token's stream.
                    talk_datas.m_lstEntry.Add(new MediaTalkCtrl.TalkEntry(_cameraUuid, (uint)_profileNum, mediaID, _componentUuid));
                    talk_datas.m_nControl = MEDIA_CONTROL.STOP_SPEAK;

                    req.m_lstData.Add(talk_datas);
                    //구조체 넣는곳까지

                    //방송 내보낼때 해당 채널 ID를 uuid에 셋팅해서 보내준다.
                    _systemMan.RequestEx(ref req, MAN_TYPE.MEDIATALK);

                    // Clearing the flag keeps a repeated Dispose from sending STOP_SPEAK twice.
                    // The media ID deletion runs once per assigned media ID.
                    isTalk = false;

                }
            }
            catch (Exception)
            {
            }

            //여기까지 방송 내 보내는 루틴
            if (!mediaIDDeleted)
            {
                // Exceptions from sending the stop are swallowed above, so this still runs; if
                // RequestEx threw, isTalk stays true and a later Dispose sends the stop again. The
                // cast keeps the low 16 bits, so media ID 65537 deletes 1.
                MediaUtil.deleteMediaID((ushort)mediaID);
                mediaIDDeleted = true;
            }
        }
        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                release();
            }
        }
        #endregion


        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
