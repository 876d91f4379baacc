/*
 * Wraps a native media recorder reached through an unmanaged pointer and keeps the managed side of
 * recording: the schedule dictionaries, a holiday schedule and a per-camera map of MediaReceiver
 * objects. The constructor allocates unmanaged memory and obtains the recorder pointer. Many other
 * methods forward to it, converting between RecordInfo fields and native settings or passing
 * search sequence IDs to delete calls. Schedules live in plain dictionaries keyed by the UUID
 * string, and receivers sit in a concurrent dictionary keyed by camera ID. The schedule list
 * getters return copies of their dictionaries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ConvertLib;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.xml;
using mediaserver.recorder;
using XmlLib;

namespace mediaserver.service
{
    public unsafe partial class RecorderService
    {
        /// <summary>
        /// Set once in the constructor; only GetUseDualRecord checks it for null, and the other
        /// calls dereference it directly.
        /// </summary>
        private MediaRecorder* _media_recorder;

        private ScheduleInfo _hoildaySchedule;
        /// <summary>
        /// This is a plain Dictionary, unlike lstMediaRecv, so nothing here coordinates concurrent
        /// writers to the schedule maps.
        /// </summary>
        private Dictionary<String, ScheduleInfo> lstSchedule;
        private Dictionary<String, RecordSchedule> lstRecordingSchedule;

        private Log log;

        private readonly MediaServerConverter _mediaServerConverter;

        private ConcurrentDictionary<string, MediaReceiver> lstMediaRecv;

        MediaRecorderLogConnector logConnector;

        uint playbackOpenCount = 0;
        uint playbackCloseCount = 0;
        uint playbackDeleteCount = 0;

        public RecorderService()
        {
            log = Logs.GET(this.GetType());
            _mediaServerConverter = new MediaServerConverter();

            lstRecordingSchedule = new Dictionary<String, RecordSchedule>();
            _hoildaySchedule = new ScheduleInfo();
            lstSchedule = new Dictionary<String, ScheduleInfo>();

            lstMediaRecv = new ConcurrentDictionary<string, MediaReceiver>();

            logConnector = new MediaRecorderLogConnector();

            _media_recorder = null;

            // The block is sized for one MediaRecorder and kpu is called on it; kpu's return
            // value, not necessarily recordLine itself, becomes _media_recorder.
            MediaRecorder* recordLine = (MediaRecorder*)Marshal.AllocHGlobal(sizeof(MediaRecorder));
            bool constructed = false;
            try
            {
                _media_recorder = recordLine->kpu();
                constructed = true;
            }
            finally
            {
                // constructed stays false only when kpu throws, so the block is freed on that path
                // and the exception still leaves the constructor; after success the block is not
                // freed here.
                if (!constructed)
                {
                    Marshal.FreeHGlobal((IntPtr)recordLine);
                }
            }
        }

        public MediaReceiver GetMediaReceiver(String cameraGuid)
        {
            MediaReceiver m = null;
            // TryGetValue leaves m null for an unknown camera, so callers receive null rather than
            // an exception.
            lstMediaRecv.TryGetValue(cameraGuid, out m);
            return m;
        }

        public void SetARBMediaID(String cameraGuid, uint MID, uint ProfileNo)
        {
            MediaReceiver m = null;
            lstMediaRecv.TryGetValue(cameraGuid, out m);
            if (m != null)
            {
                m.SetARBMediaID(MID, ProfileNo);
            }
        }

        public uint GetARBMediaID(String cameraGuid)
        {
            MediaReceiver m = null;
            lstMediaRecv.TryGetValue(cameraGuid, out m);
            if (m != null)
            {
                return m.GetARBMediaID();
            }
            // 0 is also the answer for an unknown camera, so it cannot be told apart from a
            // receiver whose ARB ID is still 0.
            return 0;

        }

        public uint GetARBMediaProfileID(String cameraGuid)
        {
            MediaReceiver m = null;
            lstMediaRecv.TryGetValue(cameraGuid, out m);
            if (m != null)
            {
                return m.GetARBMediaProfileNo();
            }

            return 0;
        }

        public void start()
        {
            _media_recorder->kpt();
        }

        public void stop()
        {
            log.info("RecorderService stop");

            _media_recorder->kps(false);

            log.info("RecorderService stop ok");
        }

        /// <summary>
        /// If the camera already has a receiver, that one stays stored. The result of GetOrAdd is
        /// written back, so mediaReceiver refers to the stored instance.
        /// </summary>
        public void GetOrAddMediaReceiver(string cameraUuid, ref MediaReceiver mediaReceiver)
        {
            // A null cameraUuid throws ArgumentNullException from ConcurrentDictionary.
            mediaReceiver = lstMediaRecv.GetOrAdd(cameraUuid, mediaReceiver);
        }

        public MediaRecorder* GetMediaRecorder()
        {
            return _media_recorder;
        }

        public Dictionary<String, RecordSchedule> GetRecordingSchedule()
        {
            Dictionary<String, RecordSchedule> recList;

            // The new Dictionary copies the key/value pairs, so callers can add or remove entries
            // without changing lstRecordingSchedule, though the RecordSchedule objects themselves
            // are shared.
            recList = new Dictionary<string, RecordSchedule>(lstRecordingSchedule);

            return recList;
        }

        public Dictionary<String, ScheduleInfo> GetSchedule()
        {
            Dictionary<String, ScheduleInfo> scheduleList;
            scheduleList = new Dictionary<String, ScheduleInfo>(lstSchedule);
            return scheduleList;
        }

        public ScheduleInfo GetHoildaySchedule()
        {
            // Unlike the two schedule maps, this returns the stored object itself, so changes the
            // caller makes reach the service.
            return _hoildaySchedule;
        }

        public uint GetRecordTrackID()
        {
            return _media_recorder->kpm();
        }

        public bool GetUseDualRecord()
        {
            if (_media_recorder != null)
            {
                return _media_recorder->kph();
            }

            return false;
        }

        public String Get_MediaRecordInfo()
        {
            RecordInfo recordInfo = Get_recordInfoStruct();
            // The parent GUID is filled from the global recording server UUID just before
            // serializing, because Get_recordInfoStruct leaves it unset.
            recordInfo.DbParentGuid = RENSATO.SSM.MediaServer.Library.DataCenter.GlobalValue.RecordingServerUuid.ToString();
            return XML.FROM(recordInfo);
        }

        public RecordInfo Get_recordInfoStruct()
        {
            RecordInfo recordInfo = new RecordInfo();
            // kpg's result is cast to uint for RecFileSize; Set_RecordInfo passes the uint back
            // through koy.
            recordInfo.RecFileSize = (uint)_media_recorder->kpg();
            // Native booleans become 1 or 0 in the uint fields; for example, an enabled overwrite
            // gives UseOverwrite = 1.
            recordInfo.UseOverwrite = _media_recorder->kpf() ? (uint)1 : (uint)0;
            recordInfo.MinFreeSpace = _media_recorder->kpe();
            recordInfo.UseDualRecording = _media_recorder->kph() ? (uint)1 : (uint)0;
            recordInfo.MaxPreRec = _media_recorder->kpd();
            recordInfo.UseEncrypt = _media_recorder->kpc() ? (uint)1 : (uint)0;
            // The encryption key, type and algorithm and the auto-delete duration are always
            // reported as empty or 0; they are not read from the recorder.
            recordInfo.RecEncryptKey = "";
            recordInfo.RecEncryptType = 0;
            recordInfo.RecEncryptAlgorithm = 0;
            recordInfo.RecAutodelDuration = 0;

            return recordInfo;
        }

        public String Get_MediaCert()
        {
            // Serializes the structure from Get_CertificateInfoStruct into an XML string through
            // the same XML.FROM path that Get_MediaRecordInfo uses.
            return XML.FROM(Get_CertificateInfoStruct());
        }

        public RES_CODE Set_RecordInfo(RecordInfo recordInfo)
        {
            // A null argument changes nothing and returns RES_PARAM_INVALID.
            if (recordInfo != null)
            {
                _media_recorder->koy(recordInfo.RecFileSize);
                _media_recorder->kox(recordInfo.MinFreeSpace);
                // Any nonzero value counts as enabled, so UseOverwrite = 2 turns overwrite on just
                // like 1. MaxPreRec and the encryption fields are not written back.
                _media_recorder->kow(recordInfo.UseOverwrite == 0 ? false : true);
                _media_recorder->kov(recordInfo.UseDualRecording == 0 ? false : true);
                _media_recorder->kou(recordInfo.UseEncrypt == 0 ? false : true);

                return RES_CODE.RES_OK;
            }

            return RES_CODE.RES_PARAM_INVALID;
        }

        public RecordSchedule Get_RecordSchedule(String RecScheduleUUID)
        {
            RecordSchedule schedule = null;
            lstRecordingSchedule.TryGetValue(RecScheduleUUID, out schedule);
            return schedule;
        }

        public void Set_Schedule(ScheduleInfo Schedule)
        {
            // Remove then Add replaces an existing entry with the same UUID string, so repeated
            // calls keep exactly one schedule per UUID.
            if (lstSchedule.ContainsKey(Schedule.Uuid.ToString()) == true)
            {
                lstSchedule.Remove(Schedule.Uuid.ToString());
            }
            lstSchedule.Add(Schedule.Uuid.ToString(), Schedule);
        }

        public void Set_RecordSchedule(RecordSchedule recordSchedule)
        {
            if (lstRecordingSchedule.ContainsKey(recordSchedule.Uuid.ToString()) == true)
            {
                lstRecordingSchedule.Remove(recordSchedule.Uuid.ToString());
            }

            lstRecordingSchedule.Add(recordSchedule.Uuid.ToString(), recordSchedule);
        }

        public void Update_RecordSchedule(RecordSchedule recordSchedule)
        {
            RecordSchedule oldSchedule = null;
            lstRecordingSchedule.TryGetValue(recordSchedule.Uuid.ToString(), out oldSchedule);
            if (oldSchedule != null)
            {
                lstRecordingSchedule.Remove(recordSchedule.Uuid.ToString());
            }

            // The map already holds the new schedule when Update_CameraSchedule is called with it.
            lstRecordingSchedule.Add(recordSchedule.Uuid.ToString(), recordSchedule);

            // schedule에 해당하는 cam id 목록 업데이트
            Update_CameraSchedule(recordSchedule);
        }

        public void Delete_Schedule(BaseObject Schedule)
        {
            ScheduleInfo schedule = null;
            // An unknown UUID is ignored without error.
            lstSchedule.TryGetValue(Schedule.Uuid.ToString(), out schedule);
            if (schedule != null)
            {
                lstSchedule.Remove(Schedule.Uuid.ToString());
            }
        }


        /// <summary>
        /// Each Delete_Search method returns void and passes its sequence ID, plus session IDs for
        /// AI searches, straight to a native call.
        /// </summary>
        public void Delete_SearchOverlapTrack(uint seqID)
        {
            _media_recorder->kok(seqID);
        }

        public void Delete_SearchCalendar(uint seqID)
        {
            _media_recorder->koi(seqID);
        }

        public void Delete_SearchTimeline(uint seqID)
        {
            _media_recorder->kog(seqID);
        }

        public RES_CODE Cancel_SearchAI(uint csSeqID, uint csSessID)
        {
            // RES_OK is returned whatever kod does; the call gives no result to inspect.
            _media_recorder->kod(csSeqID, csSessID);

            return RES_CODE.RES_OK;
        }

        public void Delete_SearchAI(uint csSeqID, uint csSessID, uint seqID)
        {
            _media_recorder->koe(csSeqID, csSessID, seqID);
        }

        public void Delete_SearchBestshot(uint seqID)
        {
            _media_recorder->kob(seqID);
        }

        public RES_CODE Get_SearchFaceRecognition(uint seqID, SearchFaceRecognition ssmSearchBestShot, SearchCallback* callback)
        {
            return RES_CODE.RES_PARAM_INVALID;
        }

        public void Delete_SearchFaceRecognition(uint seqID)
        {
            _media_recorder->koa(seqID);
        }

        public void Delete_SearchBestshotTimeRange(uint seqID)
        {
            _media_recorder->kny(seqID);
        }

        public void Delete_ForensicSearch(uint seqID)
        {
            _media_recorder->knw(seqID);
        }

        public void Delete_BackupSizeSearch(uint seqID)
        {
            _media_recorder->knu(seqID);
        }


        public RES_CODE Req_PlaybackClose(uint seqID, uint mediaID)
        {
            log.debugf("Delete PlaybackMedia seqID({0}), MID({1})", seqID, mediaID);

            // The close counter rises before the native lookup, so it also counts requests whose
            // media ID kns does not find.
            playbackCloseCount++;
            log.infof("PlaypackMedia Count  Open({0}), Close({1})", playbackOpenCount, playbackCloseCount);

            // A nonzero result from kns is logged as an unknown media ID, yet RES_OK is returned
            // on both paths.
            if (_media_recorder->kns(mediaID) != 0)
            {
                log.errorf("Not Found Media ID  seqID({0}), MID({1})", seqID, mediaID);
            }
            else
            {
                log.infof("PlaypackMedia Count  Open({0}), Close({1}), Delete({2})", playbackOpenCount, playbackCloseCount, playbackDeleteCount);
            }
            return RES_CODE.RES_OK;
        }

        public RES_CODE Req_UpdateTimezoneInfo(TimeZoneInfo tzInfo)
        {
            return RES_CODE.RES_OK;
        }

        public RES_CODE Req_SystemConfigInitialize()
        {
            // Initialize passes true to kps, while import passes false, the same argument stop
            // uses.
            _media_recorder->kps(true);

            return RES_CODE.RES_OK;
        }

        public RES_CODE Req_SystemConfigImport()
        {
            _media_recorder->kps(false);

            return RES_CODE.RES_OK;
        }

        public void TurnOffBuzzer()
        {
            _media_recorder->knh();
        }
    }
}
