using System;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace RENSATO.SSM.Libraries.DataStructure.Network
{
    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]        
    public struct CS_HEART_BEAT_PACKET
    {        
        public uint                 nTime;                      // Unix time since 2009/1/1 1:0 0AM (sec), if nTime is 0, send system message                
        public uint                 nHeartbeatType;             // combination of HEARTBEAT_TYPE
    };    

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]        
    public struct CS_AUTOSCAN_PACKET
    {        
        public CHANNEL_TYPE         m_nUnitType;                // unit type
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=18)]
        public string               m_strMACAddress;            // MAC address
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)]
        public string               m_strIPAddress;             // IP address        
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)]
        public string               m_strGatewayAddress;        // gateway address        
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=16)]
        public string               m_strSubnetMask;            // subnet mask

        public int                  m_nPort;                    // port
        public Guid                 m_ParentUuid;               // parent device uuid
        public Guid                 m_Uuid;                     // camera UUID	
        public int                  m_nReserved1;               // reserved
        public int                  m_nReserved2;               // reserved
    };

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_RTP_HEADER_PACKET	// Fixed Header : 28 / Variable Header : 4
    {
        public UInt16 nRTPHead;
        public UInt16 nSeqNumber;
        public UInt32 nTimeStamp;
        public UInt32 nSyncSrcID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] bExtProfile;
        public UInt16 nExtLength;
        public UInt16 nExtention1;
        public UInt16 nExtention2;
        public UInt32 nExtention3; // MediaHierarchyID
        public UInt32 nExtention5; // DeviceUuid
        public UInt32 nExtention6; // ChannelUuid
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_RTP_HEADER_PACKET_EX // Fixed Header : 28 / Variable Header : 6
    {
        public UInt16 nRTPHead;
        public UInt16 nSeqNumber;
        public UInt32 nTimeStamp;
        public UInt32 nSyncSrcID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] bExtProfile;
        public UInt16 nExtLength;
        public UInt16 nExtention1;
        public UInt16 nExtention2;
        public UInt32 nExtention3; // MediaHierarchyID
        public UInt32 nExtention4; // SessionID
        public UInt32 nExtention5; // DeviceUuid
        public UInt32 nExtention6; // ChannelUuid
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_SSL_INFO_PACKET
    {
        public byte               bSSL;
        public byte               nReserved1;
        public UInt16             nSslPort;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string             strHostName;
        public Int32              nReserved2;
        public Int32              nReserved3;
    }

    public enum CS_PACKET_TYPE : ushort
    {
        M_REQUEST   = 0x0001,
        M_RESPONSE  = 0x0001,
        M_EVENT     = 0x0002,
        M_MEDIA     = 0x0003,

        B_REQUEST   = 0x0011,
        B_RESPONSE  = 0x0011,
        B_EVENT     = 0x0012,
        B_MEDIA     = 0x0013,

        X_REQUEST   = 0x0021,
        X_RESPONSE  = 0x0021,
        X_EVENT     = 0x0022,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        // The client (013) and the gateway (010) name the same Cs body kinds differently.
        CS_BINARY = PKT_TYPE_MEDIA_EXTCMD,
        CS_CONTROL = PKT_TYPE_CTRL,
        CS_JSON = PKT_TYPE_PROTOCOL,
        CS_MEDIA_TYPE_V = 38,
        PACKET_EVT_JSON = 39,
        PACKET_REQ_JSON = 40,
        PKT_TYPE_CTRL = 41,
        PKT_TYPE_MEDIA_EXTCMD = 42,
        PKT_TYPE_PROTOCOL = 43,
        TYPE_EVENT = PACKET_EVT_JSON,
        TYPE_JSON = PACKET_REQ_JSON,
    }

    //////////////////////////////////////////////////////////////////////////
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_LOGIN_PACKET
    {                
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string strProtocolVersion;	    // PROTOCOL_VERSION
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 54)]
        public string strID;			            // user id
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strPassword;                  // <obsolete> password

        public STREAM_TYPE            nSessType;              // session type
        public uint             nParentSessID;          // set parent session ID for slave child relationship. if you want to create independent session, you must set 0.
    };
}
