/*
 * Registration data: RegInfo bundles a list of DeviceID records and a list of Vendor records, both
 * created empty, with no JSON attributes on any field.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	[Serializable]
	public class RegInfo : BaseObj
	{
		// 시스템 버스에서 동기화시키는 장비 아이디 및 경로
		public List<DeviceID> m_lstDeviceID = new List<DeviceID>();

		public List<Vendor> m_lstVendor = new List<Vendor>();
	}

	[Serializable]
	public class DeviceID : BaseObj
	{
		public Guid m_DeviceUuid;

		// 장비에 대한 슬롯파일 경로
		public string m_strSPPath = "";

		/// <summary>
		/// DeviceID and Vendor each carry an int m_nDeviceID, but nothing here ties Vendor entries
		/// to DeviceID entries.
		/// </summary>
		public int m_nDeviceID;
	}

	[Serializable]
	public class Vendor : BaseObj
	{
		public string m_strVendorName = "";

		public string m_strDeviceName = "";

		public string m_strAddressType = "";

		public string m_strIP = "";

		public string m_strURL = "";

		public string m_strSamsungDDNS = "";

		public string m_striPOLiSDDNS = "";

		public string m_strSetup = "";

		public int m_nDeviceID;

		public Guid m_ComponentUuid;

		public int m_nUpdate;
	}
}
