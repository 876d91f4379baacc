/*
 * OpenAppList carries a list of OpenApp entries, each with an app id, an OPEN_SDK_STATUS, a
 * version string and an OPEN_SDK_PERMISSION. All are tagged for Command distribution and named in
 * the JSON as AppID, Status, Version and Permission inside an AppList array.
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
    public class OpenAppList : BaseObject
    {
        #region Public Member Variables
        public class OpenApp
        {
            [MessageDistributor(MessageType.Command), JsonProperty("AppID")]
            public String m_strAppID = "";
            [MessageDistributor(MessageType.Command), JsonProperty("Status")]
            public OPEN_SDK_STATUS m_AppStatus;
            [MessageDistributor(MessageType.Command), JsonProperty("Version")]
            public String m_strVersion = "";
            [MessageDistributor(MessageType.Command), JsonProperty("Permission")]
            public OPEN_SDK_PERMISSION m_AppPermission;
        }

        /// <summary>
        /// Starts empty on a new object and keeps entries in the order they are added.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("AppList")]
        public List<OpenApp> m_lstOpenAppList = new List<OpenApp>();
        #endregion
        #region Public Member Functions

        #endregion
        public OpenAppList() : base(ObjectType.COMMAND) { }
    }
}
