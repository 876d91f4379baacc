using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.SVM;
using System;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace RENSATO.SSM.Libraries.DataStructure.NetworkSVM
{
    // DO NOT EDIT
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_TILE_RECT_PACKET
    {
        public Int32            m_nRowSpan;
        public Int32            m_nColumnSpan;
        public Int32            m_nX;
        public Int32            m_nY;
    };

    // SocketThread.h
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMD_OPTION_PACKET
    {
        public Guid             VmdUuid;                //  UUID of SVC module.
        public uint             nIFrame;                //  I-frame cache setting
        public uint             nResolution;            //  Resolution of low-profile medai request.
        public uint             nVmdMCount;             //  Number of monitor in VMD (1, 4)
        public uint             nGisMonitorIndex;       //  GIS monitor (0, 1, 2, 3)
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITORSPOT_PACKET
	{
		public uint					nWallId;					
		public uint					nMonitorSpotId;				
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMD_PLAYBACK_DISPLAY_PACKET
	{
        public int m_nMonitorIndex;
        public int m_nTileIndex;
        public Guid m_DeviceUuid;
        public Guid m_CameraUuid;
        public structTimeList m_TimeList;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMD_PLAYBACK_CONTROL_PACKET
    {
        public int m_nMonitorIndex;
        public int m_nTileIndex;
        public Guid m_DeviceUuid;
        public Guid m_CameraUuid;
        public MEDIA_CONTROL m_nControl;
        public int m_nSpeed;
        public structTimeList m_TimeList;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_SHOW_CAMERA_PACKET
	{
        public Guid m_WallUuid;
        public Guid m_WallLayoutUuid;
        public uint m_nWMIndex;
        public Guid m_MonitorLayoutUuid;
        public uint m_nTileIndex;
        public Guid m_DeviceUuid;
        public Guid m_CameraUuid;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMG_LOG_PACKET
	{
		public uint						m_nType;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string                   m_strName;		
		public Guid						m_WallUuid;
		public Guid						m_WLUuid;
		public Guid						m_CameraUuid;
        public EVENT_TYPE               m_nEvtType;			//CMD_EVENT_NOTIFY에 사용 (VM이 SVM으로 보낸다)
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMG_CONFIG_OSD_PACKET
	{
		public Guid						m_WallUuid;		
		public uint						m_nWMIndex;		
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string                   m_strWallOsdFlags;
        public uint						m_nEventDiscardTime;
		public uint						m_nOsdTextSize;
		public uint						m_nOsdIconSize;
		public uint						m_nMapTileSize;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_CONFIG_OSD_VMD_PACKET
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public structMonitorOsdInfo[] m_lstMonitorOsdInfo;
        public int                      m_lstCount;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_SHOWLAYOUT_PACKET
	{
		public uint							nListCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public structMonitorLayoutInfo[] lstLayout;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_SHOWCUSTOM_LAYOUT_PACKET
	{
		public uint							nListCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public structMonitorLayoutInfoEx[] lstLayout;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMD_MERGE_PACKET
	{
		public uint					m_nCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public structVmdMergeInfo[] m_lstMergeInfo;
	};

    [Serializable]
    public struct CTileObj
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strName;
        public uint nTileId;
        public uint nCamId;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_STATUS_PACKET
    {
        uint nSMonitorId;       // Selected monitorspotid
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_CHANGE_PATTERN_PACKET
	{
		public uint				nListCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.Struct)]
        public SvmPattern[]     lstPattern;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_SVM_LOGIN_PACKET
    {
        public Guid             m_Uuid;
        public bool             m_bUseSSL;
        public ushort           m_nSSLPort;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string           m_strHostName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_MODE_PACKET
    {
        public uint             m_nUID;
        public uint             m_nMonitorIndex;
        public uint             m_nMode;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_COLOR_PACKET
    {
        public uint             m_nUID;
        public uint             m_nMonitorIndex;
        public MONITOR_COLOR_MODE       m_nOptionType;
        public uint        m_nValue;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_MONITOR_TEST_PATTERN_PACKET
    {
        public uint             m_nUID;
        public uint             m_nMonitorIndex;
        public uint             m_nTestPatternMode;
        public uint             m_nType;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMG_MATRIXREGIST_PACKET
    {
        public Guid             m_WallUuid;                     // Video wall의 UUID
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string           m_strWallAddress;               // VW의 IP 주소
        public uint             m_nWallPort;
        public uint             m_nRow;
        public uint             m_nColumn;
        public uint             m_nMaxSource;                   // VW Recorder server 갯수
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string           m_strName;                      // Monitor Name (파일명)
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMG_DEVICE_STATUS_PACKET
    {
        public Int32            m_nLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.Struct)]
        public structDeviceStatus[] m_arrDevice;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_PLAYBACK_CAMERA_PACKET
    {
        public Guid             m_WallUuid;
        public uint             m_nWMIndex;
        public uint             m_nTileIndex;
        public Guid             m_DeviceUuid;
        public Guid             m_CameraUuid;
        public uint             m_nPlaybackMediaID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_PLAYBACK_CAMERA_VMD_PACKET
	{		
        public uint				m_nMonitorIndex;			
		public uint				m_nTileIndex;
        public Guid             m_DeviceUuid;
        public Guid             m_CameraUuid;
        public uint				m_nPlaybackMediaID;	
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_VMD_FULLSCREEN_PACKET
	{		
		public uint				m_nMonitorIndex;			
		public uint				m_nTileIndex;
        public Guid             m_CameraUuid;
        public bool			    m_bFullScreen;
        public bool			    m_bFullScreenMediaClose;
	};

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SC_SHOW_CAMERA_VMD_PACKET
	{		
		public uint				m_nMonitorIndex;
		public uint				m_nTileIndex;
        public Guid             m_DeviceUuid;
        public Guid             m_CameraUuid;
        public LOG_TYPE         m_nEventType;
	};
}
