/*
 * Command object listing devices. Each device has its own old media gateway Guid and device Guid,
 * and one new gateway Guid applies to all entries.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ChangeMediagatewayInfo : BaseObject
    {
        [Serializable]
        public class DeviceInfo
        {
            public Guid m_OldMediagatewayUuid;
            public Guid m_DeviceUuid;
        }

        /// <summary>
        /// Copy shares this list with the original because MemberwiseClone is shallow.
        /// </summary>
        public List<DeviceInfo> ltDevice = new List<DeviceInfo>();
        public Guid m_NewMediagatewayUuid;

        public ChangeMediagatewayInfo Copy()
        {
            return (ChangeMediagatewayInfo)MemberwiseClone();
        }

        public ChangeMediagatewayInfo() : base(ObjectType.COMMAND)
        {
        }
    }    
}
