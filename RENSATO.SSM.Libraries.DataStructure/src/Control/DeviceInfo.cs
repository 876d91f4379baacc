/*
 * Carries a device time as a DateTime, which stays DateTime.MinValue until a caller assigns it.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DeviceInfo : BaseCommand
    {
        public DateTime m_tDeviceTime;
    }
}
