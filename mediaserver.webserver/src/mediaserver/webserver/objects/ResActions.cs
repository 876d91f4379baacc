/*
 * Defines response objects that copy data from internal channel and control structures into public
 * fields. Response carries a result code and a list of objects, with a count derived from that
 * list; the other classes are filled field by field from a camera, a time search or a video
 * profile.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;

namespace mediaserver.webserver.objects
{
    /// <summary>
    /// Copies the camera's identifiers and its playback and speed capability values.
    /// </summary>
    class PlaybackInfo : BaseObject
    {
        [MessageDistributor(MessageType.Detail)]
        public RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_CAP PlayCap;
        [MessageDistributor(MessageType.Detail)]
        public RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP SpeedCap;
        [MessageDistributor(MessageType.Detail)]
        public RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP SlowSpeedCap;

        public PlaybackInfo(RENSATO.SSM.Libraries.DataStructure.Channels.Camera camera)
        {
            this.Uuid = camera.Uuid;
            this.ParentUuid = camera.ParentUuid;
            this.PlayCap = camera.m_nPlayCap;
            this.SpeedCap = camera.m_nSpeedCap;
            this.SlowSpeedCap = camera.m_nSlowSpeedCap;
        }


    }

    public class Response
    {
        [MessageDistributor(MessageType.MM2)]
        public RES_CODE ResCode;
        /// <summary>
        /// Computed from Data on each read, so it always matches the list size; reading it throws
        /// if Data has been set to null.
        /// </summary>
        [MessageDistributor(MessageType.MM2)]
        public int DataCount { get { return Data.Count; } }
        [MessageDistributor(MessageType.MM2)]
        public List<BaseObject> Data = new List<BaseObject>();
        public Response() { }

        public Response(RES_CODE rescode)
        {
            ResCode = rescode;
        }
    }

    public class ResSearchTimeData : BaseObject
    {
        public override string TypeName { get { return "SearchTime"; } }
        public List<Guid> CamUuidList = new List<Guid>();
        public STREAM_TYPE StreamType;
        public RECORD_TYPE RecType;
        public IV_EVENT_TYPE IVEventType;
        public SYSTEM_TIME StartTime;
        public SYSTEM_TIME EndTime;
        /// <summary>
        /// Starts at -1; the data constructor replaces it with the source value.
        /// </summary>
        public int TrackID = -1;
        public string Calendar = "";
        public List<Record> RecDataList = new List<Record>();

        public class Record
        {
            public Guid CamUuid;
            public RECORD_TYPE RecType;
            public IV_EVENT_TYPE IVEventType;
            public SYSTEM_TIME StartTime;
            public SYSTEM_TIME EndTime;
            public int TrackID = -1;
        }

        public ResSearchTimeData() : base(BaseObject.ObjectType.DATA) { }
        public ResSearchTimeData(RENSATO.SSM.Libraries.DataStructure.Control.SearchTime data) : base(BaseObject.ObjectType.DATA)
        {
            this.Uuid = data.Uuid;
            this.ParentUuid = data.ParentUuid;

            // The UUID list is copied into a new list, so later changes to the source list are not
            // seen here.
            CamUuidList = new List<Guid>(data.m_lstCamUuid);
            this.StreamType = data.m_nStreamType;
            this.RecType = data.m_nRecType;
            this.IVEventType = data.m_nIVEvtType;
            this.StartTime = data.m_tStart;
            this.EndTime = data.m_tEnd;
            this.TrackID = data.m_nTrackID;

            this.Calendar = "";
            // Each calendar byte becomes one character: exactly 0x01 gives "1" and any other value
            // "0", so bytes {1, 0, 2} yield "100". The source array must be non-null.
            foreach (byte v in data.m_aCalendar)
            {
                if (v == 0x01) this.Calendar += "1";
                else this.Calendar += "0";
            }

            // A null record list leaves RecDataList as the empty list set by its initializer;
            // otherwise each record is copied field by field into a new Record.
            if (data.m_lstRecData != null)
            {
                this.RecDataList = new List<Record>();
                foreach (RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record r in data.m_lstRecData)
                {
                    Record d = new Record();
                    d.CamUuid = r.m_CamUuid;
                    d.RecType = r.m_nRecType;
                    d.IVEventType = r.m_nIVEvtType;
                    d.StartTime = r.m_tStart;
                    d.EndTime = r.m_tEnd;
                    d.TrackID = r.m_nTrackID;
                    RecDataList.Add(d);
                }
            }

        }

    }

    class ResVideoProfileData : BaseObject
    {
        public override string TypeName { get { return "VideoProfileInfo"; } }
        public UInt32 Profile;
        public Guid CamUuid;
        public CODEC_TYPE VideoCodec;
        public UInt32 FrameRate;
        public UInt32 Width;
        public UInt32 Height;
        public CAMERA_VIEW_MODE ViewMode;
        public UInt64 Capability;

        public ResVideoProfileData() { }

        public ResVideoProfileData(RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileInfo data) { 
            Profile = data.m_nProfile;
            CamUuid = data.m_nCamUuid;
            VideoCodec = data.m_nVideoCodec;
            ViewMode = data.m_nCameraViewMode;
            // Frame rate and size stay 0 unless the first codec entry supplies them.
            FrameRate = 0;
            Width = 0;
            Height = 0;
            Capability = (UInt64)data.CapabilityEx;

            // Only the first codec in the list is used.
            if (data.m_VideoGetInfo != null && data.m_VideoGetInfo.m_lstCodecInfo != null && data.m_VideoGetInfo.m_lstCodecInfo.Count > 0)
            {
                CodecInfo codec = data.m_VideoGetInfo.m_lstCodecInfo[0];
                // The resolution value is a 1-based index into the resolution list: with value 2
                // and three entries, entry [1] is used; a value of 0 or one past the end leaves
                // the size at 0 x 0.
                if (codec.m_lstResolutionInfo != null && codec.m_lstResolutionInfo.Count > 0 && codec.m_nResolutionValue > 0 && codec.m_lstResolutionInfo.Count > (codec.m_nResolutionValue - 1))
                {
                    Width = codec.m_lstResolutionInfo[codec.m_nResolutionValue - 1].m_nWidth;
                    Height = codec.m_lstResolutionInfo[codec.m_nResolutionValue - 1].m_nHeight;
                }
                else
                {
                    Width = 0;
                    Height = 0;
                }

                // Taken from the first codec even when no resolution matched.
                FrameRate = codec.m_nFrameRateValue;
            }
        }


    }

   

    
}
