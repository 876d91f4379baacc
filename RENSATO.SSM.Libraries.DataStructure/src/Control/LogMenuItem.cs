/*
 * Holds a list of device UID strings; Copy is shallow, so the copy and original share one
 * m_lstDevUID list.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LogMenuItem : BaseObj
    {
        public List<string> m_lstDevUID = new List<string>();

        public LogMenuItem()
        {
        }

        public LogMenuItem Copy()
        {
            return (LogMenuItem)MemberwiseClone();
        }
    }
}
