/*
 * SSLInformation holds a certificate name, an expire date kept as text rather than a parsed date,
 * and a UInt32 option value. Its Copy is member-by-member, and since every field is a string or a
 * UInt32, the copy is independent.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SSLInformation : BaseObject
    {
        #region Public Member Variables
        public String m_strCertificationName = "";
        public String m_strExpireDate = "";
        public UInt32 m_nOption;
        #endregion
        #region Public Member Functions
        public SSLInformation Copy()
        {
            return (SSLInformation)this.MemberwiseClone();
        }
        #endregion
        public SSLInformation() : base(ObjectType.COMMAND) { }
    }
}
