/*
 * Announcement data. AnnouncementQuery carries a query type and a keyword, and both fields are
 * tagged with MessageDistributor Command and given JSON names. AnnouncementInfo holds one
 * announcement's id, title, date text, initial timestamp and initializing author, plus a list of
 * per-author entries and a group of user-group UUIDs. Both types pass ObjectType.COMMAND to the
 * BaseObject constructor.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class AnnouncementQuery : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Type")]
        public ANNOUNCEMENT_QUERY_TYPE m_nQueryType;
        [MessageDistributor(MessageType.Command), JsonProperty("Keyword")]
        public string m_strQueryKeyword;
        #endregion
        #region Public Member Functions
        #endregion
        public AnnouncementQuery(): base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class AnnouncementInfo : BaseObject
    {
        #region Public Member Variables
        public Guid m_nAnnouncementID;
        public String m_strAnnouncementTitle;
        public String m_strAnnouncementDate;
        public UInt64 m_nInitialDate;
        public Guid m_nInitializeAuthorUID;
        public String m_strInitializeAuthorName;
        #endregion
        /// <summary>
        /// MemberwiseClone is shallow. The copy shares m_ltAnnouncementObj and m_AnnouncementGroup
        /// with the original, so adding or removing entries through either object is seen by both.
        /// </summary>
        public AnnouncementInfo Copy()
        {
            return (AnnouncementInfo)MemberwiseClone();
        }

        [Serializable]
        public class AnnouncementObject
        {
            public String m_strAuthorID;
            public Guid m_nAuthorUUID;
            public Guid m_nAuthorParentUUID;
            public UInt64 m_nLastUpdate;
            public String m_strDescription;
            public UInt64 m_nStautus;
        }

        [Serializable]
        public class AnnouncementGroup
        {
            /// <summary>
            /// Starts as an empty list, not null, on each new group.
            /// </summary>
            public List<Guid> m_ltUserGroupUUID = new List<Guid>();
        }

        public List<AnnouncementObject> m_ltAnnouncementObj = new List<AnnouncementObject>();
        public AnnouncementGroup m_AnnouncementGroup = new AnnouncementGroup();

        public AnnouncementInfo(): base(ObjectType.COMMAND) { }
    }
}
