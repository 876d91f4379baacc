/*
 * Command object describing one connection source in a layout: connect type, ten-byte object id,
 * cell id, address, ports and login strings.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LayoutDeviceInfo : BaseObject
    {
        public CONNECT_TYPE m_nIPType;
        public byte[] m_btObjectID = new byte[10];
        public uint m_nCellID;
        public string m_strAddress;
        public uint m_nPort;
        public uint m_nHttpPort;
        public string m_strUserID;
        public string m_strPassword;
        public string m_strDDNS_ID;

        /// <summary>
        /// Copy shares the object id array with the original.
        /// </summary>
        public LayoutDeviceInfo Copy()
        {
            return (LayoutDeviceInfo)MemberwiseClone();
        }

        /// <summary>
        /// The connect type starts as IP and all strings start empty rather than null; both ports
        /// start at zero.
        /// </summary>
        public LayoutDeviceInfo() : base(ObjectType.COMMAND)
        {
            m_nIPType = CONNECT_TYPE.IP;

            m_nCellID = 0;
            m_strAddress = "";
            m_strUserID = "";
            m_strPassword = "";
            m_strDDNS_ID = "";
        }
    }
}
