/*
 * PanoramaAssignInfo lists camera pairs, each holding a box camera UUID and its parent UUID, both
 * Guid.Empty until set.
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
    public class PanoramaAssignInfo : BaseObject
    {
        #region Public Member Variables
        [Serializable]
        public class PanoramaAssignCamInfo
        {
            public Guid m_BoxCamUuid = Guid.Empty;
            public Guid m_BoxCamParentUuid = Guid.Empty;
        }
        public List<PanoramaAssignCamInfo> m_lstPanoramaAssignCamInfo = new List<PanoramaAssignCamInfo>();
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: the copy and the original share one m_lstPanoramaAssignCamInfo list and
        /// the same pair objects in it.
        /// </summary>
        public PanoramaAssignInfo Copy()
        {
            return (PanoramaAssignInfo)this.MemberwiseClone();
        }
        #endregion
        public PanoramaAssignInfo() : base(ObjectType.COMMAND) { }
    }
}
