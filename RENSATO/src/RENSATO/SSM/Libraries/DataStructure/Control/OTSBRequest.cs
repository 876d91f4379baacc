/*
 * OTSBRequest carries an Int32 m_nResType, a session id, XML data held as a string, and a list of
 * SBStatusList entries. It passes ObjectType.COMMAND to BaseObject, and its finalizer body is
 * empty.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class OTSBRequest : BaseObject
    {
        #region Public Member Variables
        public Int32 m_nResType = 0;
        public UInt32 m_nSessionID;
        public String m_strDataXml = "";
        public List<SBStatusList> m_SBStatusList = new List<SBStatusList>();
        #endregion
        #region Public Member Functions

        #endregion

        public OTSBRequest() : base(ObjectType.COMMAND) { }
        ~OTSBRequest() { }
    }
}
