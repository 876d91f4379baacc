/*
 * Declares the fixed-layout packet structs for decoder registration, walls, wall layouts and
 * monitor layouts. Each uses Pack = 1, so every field sits directly after the previous one with no
 * padding when marshaled to unmanaged memory. Strings are marshaled as inline character buffers of
 * fixed length and arrays as inline blocks of a fixed element count, so a struct's marshaled size
 * does not depend on what it holds. Several packets embed SVM-namespace types such as
 * structMonitorLayoutInfoEx, SC_TILE_PATTERN_DATA_PACKET and structTilePatternData, so any change
 * to those types shifts the byte offsets here.
 */
using System;
using System.Runtime.InteropServices;

using System.Security.AccessControl;
using RENSATO.SSM.Libraries.DataStructure.SVM;
namespace RENSATO.SSM.Libraries.DataStructure.NetworkSVM
{
   #region Packets

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct SC_VMG_REGISTER_DECODER_PACKET
   {
      public DECODER_TYPE m_nType;

      /// <summary>
      /// ByValTStr keeps at most SizeConst - 1 characters plus a terminating null inside the
      /// struct, so a longer value is cut short on marshaling rather than growing the packet.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string m_DeviceIP;

      public uint m_nDevicePort;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string m_strID;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string m_strPass;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string m_strSMIPaddr;

      public uint m_nSMPort;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst =256 )]
      public string m_strSession;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
      public string m_strName;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string m_strDescription;

      /// <summary>
      /// Each Guid occupies 16 bytes inline, after all the fixed string buffers.
      /// </summary>
      public Guid m_Uuid;
      public Guid m_UsergroupUuid;
   }

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct SC_VMG_MONITORLAYOUT_EX_PACKET
    {
         public Guid m_WallUuid;
         public Guid m_WallLayoutUuid;
         public uint m_nWMIndex;
         public Guid m_MonitorItemUuid;
         public uint m_nVmdMonitorIndex;
         public SCREEN_MODE m_nScreenMode;
         public SC_TILE_PATTERN_DATA_PACKET m_nPattern;

         /// <summary>
         /// This always occupies a fixed block of 132 Guids inline, 132 × 16 = 2112 bytes, between
         /// the pattern and m_nMonitorItemType.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 132, ArraySubType = UnmanagedType.Struct)]
         public Guid[] m_CamUuid;
         public uint m_nMonitorItemType;
    }

   /// <summary>
   /// This holds only Guids and uints, so its size is fixed and easy to check: 16 + 16 + 4 + 16 + 4
   /// = 56 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_MONITORLAYOUT_PACKET
    {
       public Guid m_WallUuid;
       public Guid m_WallLayoutUuid;
       public uint m_nWMIndex;
       public Guid m_MonitorItemUuid;
       public uint m_nMonitorItemType;
    }

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct SC_VMG_WALL_INFO_EX_PACKET
    { 
      public Guid m_WallUuid;
      public Guid m_WallLayoutUuid;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
      public string m_strWallPattern;

      /// <summary>
      /// The marshaled array is always 128 entries of structMonitorLayoutInfoEx, and m_nListCount
      /// follows the whole block whatever its value.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.Struct)]
      public structMonitorLayoutInfoEx[] m_listML;

      public uint m_nListCount;
   }

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_WALLLAYOUT_PACKET
    { 
      public Guid m_WallUuid;
      public WALLMODE m_WallMode;
      public Guid m_WallItemUuid;
    }

   /// <summary>
   /// With one-byte characters the marshaled size is 16 + 16 + 1024 + 128 × 16 = 3104 bytes.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_WALLLAYOUT_EX_PACKET
    { 
      public Guid m_WallUuid;
      public Guid m_WallLayoutUuid;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
      public string strWallPattern;

      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.Struct)]
      public Guid[] m_MonitorLayoutUuid;
    }

   /// <summary>
   /// This has the same leading fields as SC_VMG_WALLLAYOUT_EX_PACKET, but each of its 128 entries
   /// is a full structMonitorLayoutInfoEx instead of a Guid.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_WALLLAYOUT_EX2_PACKET
    {
       public Guid m_WallUuid;
       public Guid m_WallLayoutUuid;

       [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
       public string strWallPattern;

       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.Struct)]
       public structMonitorLayoutInfoEx[] m_MonitorLayoutInfoEx;
    }
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_WALLLAYOUT_INFO_EX_PACKET
    { 
      public Guid m_WallUuid;
      public Guid m_WallLayoutUuid;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
      public string m_strWallPattern;
    }

   /// <summary>
   /// The fields and their order are the same as in SC_VMG_WALLLAYOUT_PACKET, so the two structs
   /// have identical byte layouts.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_VMG_WALLMODE_PACKET
    {
      public Guid m_WallUuid;
      public WALLMODE m_WallMode;
      public Guid m_WallItemUuid;
    }

   /// <summary>
   /// The wall and layout are identified by two uints here rather than Guids, which gives a fixed
   /// 8-byte packet.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct SC_WALLLAYOUT_PACKET
    {
       public uint nWallId;
       public uint nWallLayoutId;
    }
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct SC_WALLSPOT_PACKET
    {
       public uint nWallId;
       public uint nWallSpotId;
    }

   /// <summary>
   /// This is marked [Serializable] and has no StructLayout attribute, so, unlike the packets
   /// above, it is set up for runtime serialization rather than declared with a packed byte layout.
   /// </summary>
   [Serializable]
   public struct SvmPattern
   {
      public uint nSMIdx;
      public structTilePatternData nPattern;
   }

   #endregion
}
