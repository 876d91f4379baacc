using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.SVM;
using System;
using System.Text;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace RENSATO.SSM.Libraries.DataStructure.NetworkSVM
{
    // DEVICE
    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_DEVICE_AUTOSCAN_PACKET
    {        
        public int          m_nScanWaitTime;            // wait this seconds for scanning

        public uint         m_nMediaServerUID;          // media server whitch send auto scan packet
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strVendorName;            // vendor name

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strModelName;             // model name

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strModelType;             // model type

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]        
        public string       m_strDeviceName;            // custom device name

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]        
        public string       m_strMACAddress;            // MAC address

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strIPAddress;             // IP address

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strSubnetMask;            // subnet mask

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string       m_strGateway;               // Gateway

        public ushort       m_nPort;                    // port
        public ushort       m_nHttpPort;                // http port

        public bool         m_bIpInstall;               // ip 설치 여부
    };

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_FACTORY_RESET_PACKET
    {
        public uint         m_nUID;             
    };

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MATRIX_SET_PACKET
    {
        public uint                 m_nUID;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string     m_strMappingData;
    };

    // DO NOT EDIT
    [Serializable]
    public struct CGisObject
    {
        public UInt32           m_nUID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string           strName;
    }

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_ANALOG_AUTOPHASE_PACKET
    {
        public uint             m_nUID;        
        public uint             m_nMonitorIndex;        
    };
    
    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_BEZEL_PACKET
    {
        public uint             m_nUID;
        public uint             m_nMonitorIndex;        
        public Int32            m_nXZoom;
        public Int32            m_nYZoom;
        public Int32            m_nXOffset;
        public Int32            m_nYOffset;
    };

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_GET_PACKET
    {
        public uint             m_nUID;        
        public uint             m_nMonitorIndex;     
        public uint             m_nVideoMode;

        public uint             m_nWhiteBalance;
        public uint             m_nContrast;            // 0 ~ 100
        public uint             m_nColor;               // 0 ~ 100
        public uint             m_nSharpness;
        public uint             m_nTint;
        public uint             m_nColorTemp;
        public uint             m_nBrightness;
        public Int32            m_nXZoom;
        public Int32            m_nYZoom;
        public Int32            m_nXOffset;
        public Int32            m_nYOffset;
    };

    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_POWER_SAVING_PACKET
    {
        public uint             m_nUID;        
        public uint             m_nMonitorIndex;
        public uint             m_nType;
    };

    // NetworkDecoder.h
    // non callback
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_DECODER_EVENT_PACKET
    {
        public uint             m_nEventType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[]           m_btMonitorID;          // id의 첫번째 바이트는 MediaServerType
        public uint             m_nCellID;              // ParseDecoderData() 함수를 통해 변경
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[]           m_btObjectID;           // id의 첫번째 바이트는 MediaServerType
        public uint             m_tEventTime;
        public Guid             m_DecoderUuid;
    };

    // Decoder.h
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMDOPTION_PACKET
	{		
        public uint             m_nVmdMonitorCount;         //  Number of monitor in VMD (1, 4)
        public uint             m_nGisMonitorIndex;         //  0, 1, 2, 3	
        public uint             m_nIFrameCount;
        public uint             m_nLowResolutionCount;
        public uint             m_nBufferingDuration;       // 0, 1, 2, 3
        public bool			    m_bUseCudaDecoder;
        public uint             m_nCudaDecoderChannel;      // Cuda Decoder Channel (1 ~ 32)
        public bool             bUseQsvDecoder;             // Video decoding function using the CPU built-in model
        public uint             nHighProfileWidth;          // High profile resolution width
        public uint             nHighProfileHeight;         // High profile resolution height
	};
}
