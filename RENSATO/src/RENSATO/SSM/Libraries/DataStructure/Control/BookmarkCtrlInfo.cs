/*
 * Bookmark records. Bookmark holds one bookmark's id, start and end time, name, description, lock
 * flag, stream type, image bytes and track id. BookmarkQuery asks for bookmarks within a start-end
 * window and track, BookmarkQueryList batches several such queries, and BookmarkEvtSession lists
 * UInt32 session ids. Each type passes ObjectType.COMMAND to BaseObject and offers a Copy built on
 * MemberwiseClone, which copies only the top level.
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
    public class Bookmark : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("BookmarkID")]
        public Int64 m_nBookmarkID = 0;
        [MessageDistributor(MessageType.Command), JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command), JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd;
        [MessageDistributor(MessageType.Command), JsonProperty("Name")]
        public String m_strName = "";
        [MessageDistributor(MessageType.Command), JsonProperty("Description")]
        public String m_strDescription = "";
        [MessageDistributor(MessageType.Command), JsonProperty("LockFlag")]
        public Boolean m_bLockFlag = false;
        [MessageDistributor(MessageType.Command), JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;
        /// <summary>
        /// Null by default rather than an empty array, so readers must check for null before using
        /// its length.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("Image")]
        public Byte[] m_btImage = null;
        /// <summary>
        /// Defaults to -1, the same default that BookmarkQuery.m_nTrackID uses.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("TrackID")]
        public Int32 m_nTrackID = -1;
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: the copy points to the same m_btImage array, so editing image bytes
        /// through one object changes the other. Strings and value fields are independent after the
        /// copy.
        /// </summary>
        public Bookmark Copy()
        {
            return (Bookmark)this.MemberwiseClone();
        }
        #endregion
        public Bookmark() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class BookmarkQuery : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command), JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd;
        [MessageDistributor(MessageType.Command), JsonProperty("TrackID")]
        public Int32 m_nTrackID = -1;
        #endregion
        #region Public Member Functions
        public BookmarkQuery Copy()
        {
            return (BookmarkQuery)this.MemberwiseClone();
        }
        #endregion
        public BookmarkQuery() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class BookmarkQueryList : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("BookmarkQueryList")]
        public List<BookmarkQuery> m_lstBookmarkQuery = new List<BookmarkQuery>();
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: both objects share one m_lstBookmarkQuery list and the same BookmarkQuery
        /// items in it.
        /// </summary>
        public BookmarkQueryList Copy()
        {
            return (BookmarkQueryList)this.MemberwiseClone();
        }
        #endregion
        public BookmarkQueryList() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class BookmarkEvtSession : BaseObject
    {
        #region Public Member Variables
        public List<UInt32> m_lstSessID = new List<UInt32>();
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: the session id list is shared, so adding an id to the copy also adds it to
        /// the original.
        /// </summary>
        public BookmarkEvtSession Copy()
        {
            return (BookmarkEvtSession)this.MemberwiseClone();
        }
        #endregion
        public BookmarkEvtSession() : base(ObjectType.COMMAND) { }
    }

}
