/*
 * PanoramaMapInfo holds a map file path and a validity flag, with a member-by-member Copy.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PanoramaMapInfo : BaseObject
    {
        #region Public Member Variables
        public String m_strMapFilePath = String.Empty;
        /// <summary>
        /// False on a new object, while the path starts as an empty string rather than null.
        /// </summary>
        public Boolean m_bIsValid;
        #endregion
        #region Public Member Functions
        public PanoramaMapInfo Copy()
        {
            return (PanoramaMapInfo)this.MemberwiseClone();
        }
        #endregion
        public PanoramaMapInfo() : base(ObjectType.COMMAND) { }
    }
}
