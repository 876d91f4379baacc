using RENSATO.SSM.Libraries.DataStructure;
using System;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    /// <summary>
    /// Recoder Bookmark Object
    /// 녹화기에서 이벤트 정보에 대한 북마크 정보를 데이터베이스에 관리 하도록 구성
    /// </summary>
    public class RecBookmark : BaseObject
    {
        /// <summary>
        /// Only identity and type go to the base. The bookmark fields are public and are filled in
        /// by callers after construction.
        /// </summary>
        public RecBookmark(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
        {
		}

		public uint m_nCameraUUID;
        public uint m_nCreatedDate;
        public string m_strDescription;	// can be null
        public uint m_nLockingFlag;
        public int m_nOverlapTrackID;
        public uint m_nStartTime;
        public uint m_nEndTime;
    }
}
