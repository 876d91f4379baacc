/*
 * Serializable login target holding a host name and an SSL choice with its port, defaulting to
 * empty, off and 0; Copy makes a shallow MemberwiseClone.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class VmdLogInInfo : BaseObj
    {
        public string m_strHostName = "";
        public bool m_bUseSSL = false;
        public UInt16 m_nSSLPort = 0;

        public VmdLogInInfo()
        {

        }

        public VmdLogInInfo Copy()
        {
            VmdLogInInfo value = MemberwiseClone() as VmdLogInInfo;
            return value;
        }

    }
}
