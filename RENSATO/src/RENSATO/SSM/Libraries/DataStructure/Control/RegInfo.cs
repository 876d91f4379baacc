/*
 * Groups registration data into two lists: DeviceID entries tying an integer device id to a Guid
 * and a path string, and Vendor entries giving a component's vendor and device names and address
 * settings. Both entry types carry m_nDeviceID, but nothing here checks that the two lists agree.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class RegInfo : mediaserver.weldelor.objects.BaseObject
    {
        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public List<DeviceID> m_lstDeviceID = new List<DeviceID>();
        public List<Vendor> m_lstVendor = new List<Vendor>();
    }

    [Serializable]
    public class DeviceID : mediaserver.weldelor.objects.BaseObject
    {
        public int m_nDeviceID = 0;
        public Guid m_DeviceUuid = Guid.Empty;
        public string m_strSPPath = "";
    }

    [Serializable]
    public class Vendor : mediaserver.weldelor.objects.BaseObject
    {
        public int m_nDeviceID = 0;
        public Guid m_ComponentUuid = Guid.Empty;
        public int m_nUpdate = 0;
        public string m_strVendorName = "";
        public string m_strDeviceName = "";
        public string m_strAddressType = "";
        public string m_strIP = "";
        public string m_strURL = "";
        public string m_strSamsungDDNS = "";
        public string m_striPOLiSDDNS = "";
        public string m_strSetup = "";
    }
}
