/*
 * Defines a fixed-layout packet structure for marshalling, packed to one byte so fields sit back
 * to back with no alignment padding. Each byte array is marshalled inline at the SizeConst shown,
 * so its managed length must match that size. Init allocates all eleven arrays at those sizes,
 * because a new struct leaves them null.
 */
using System;
using System.Runtime.InteropServices;
namespace SunapiServerWeb.Datastructure
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SUNAPI_DATA_PACKET
    {
        public byte Mode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public byte[] PacketID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public byte[] MacAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] IPAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] SubnetMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Gateway;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] Password;
        public sbyte is_only_support_sunapi;
        /// <summary>
        /// Multi-byte fields such as the ports are copied in the machine's native byte order by the
        /// marshaller; nothing here converts them.
        /// </summary>
        public UInt16 Port;
        public Byte Status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] DeviceName;
        public byte Reserved2;
        public UInt16 HttpPort;
        public UInt16 DevicePort;
        public UInt16 TcpPort;
        public UInt16 UdpPort;
        public UInt16 UploadPort;
        public UInt16 MulticastPort;
        public Byte NetworkMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] DDNS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Alias;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] NewModelName;
        
        public sbyte ModelType;
        public UInt16 Version;
        public sbyte HttpMode;
        public byte Reserved3;
        public UInt16 HttpsPort;
        public Byte SupportedProtocol;
        public Byte PasswordStatus;

        /// <summary>
        /// Calling Init again replaces every array with a zeroed one and discards its contents,
        /// while scalar fields keep their values.
        /// </summary>
        public void Init()
        {
            Reserved = new byte[10];
            PacketID = new byte[18];
            MacAddress = new byte[18];
            IPAddress = new byte[16];
            SubnetMask = new byte[16];
            Gateway = new byte[16];
            Password = new byte[20];
            DeviceName = new byte[10];
            DDNS = new byte[128];
            Alias = new byte[32];
            NewModelName = new byte[32];
        }
    }
}
