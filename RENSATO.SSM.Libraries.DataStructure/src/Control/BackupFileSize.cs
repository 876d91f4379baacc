/*
 * Command message that describes a backup by a start and end time, a profile type, a 64-bit
 * unsigned TotalBytes count and a list of cameras with track IDs. Each field carries an explicit
 * JsonProperty name, so the JSON names differ from the m_-prefixed field names.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class BackupFileSize : BaseCommand
    {
        [Serializable()]
        public class BackupCamera
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            [JsonProperty(PropertyName = "CamUuid")]
            public Guid m_CamUuid;

            /// <summary>
            /// Defaults to -1 rather than 0, so an entry with no track given can be told apart from
            /// track 0.
            /// </summary>
            [Json.MessageDistributor(Json.MessageType.Command)]
            [JsonProperty(PropertyName = "TrackID")]
            public int m_nTrackID = -1;
        }

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty(PropertyName = "StartTime")]
        public SYSTEM_TIME m_tStart;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty(PropertyName = "EndTime")]
        public SYSTEM_TIME m_tEnd;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty(PropertyName = "ProfileType")]
        public PROFILE_TYPE m_nProfileType;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty(PropertyName = "TotalBytes")]
        public UInt64 m_nTotalBytes;

        [Json.MessageDistributor(Json.MessageType.Command)]
        [JsonProperty(PropertyName = "BackupCameraList")]
        public List<BackupCamera> m_lstBackupCamera = new List<BackupCamera>();
    }
}
