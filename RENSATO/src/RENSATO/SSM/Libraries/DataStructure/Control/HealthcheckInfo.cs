/*
 * HealthcheckInfo holds health text, a System.Drawing Point location and a type string, with a
 * member-by-member Copy.
 */
using System;
using System.Drawing;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class HealthcheckInfo : BaseObject
    {
        #region Public Member Variables
        public String m_strHealthInfo = "";
        public Point m_Loction;
        public String m_type = "";
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Point is a struct and strings are immutable, so the copy's fields declared here are
        /// independent of the original's.
        /// </summary>
        public HealthcheckInfo Copy()
        {
            return (HealthcheckInfo)this.MemberwiseClone();
        }
        #endregion
        public HealthcheckInfo() : base(ObjectType.COMMAND) { }
    }
}
