/*
 * Declares the value types that the network packets embed: tile rectangles, start and end time
 * stamps, monitor layout and OSD settings, device status, monitor merge ratios and sequence
 * entries. Most use sequential Pack = 1 layouts with fixed-size string and Guid buffers, so they
 * can sit inline inside the NetworkSVM packets. The time structs carry no layout attribute and
 * fall back to the default sequential layout.
 */
using System;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure.NetworkSVM;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
   #region structTileRect

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct structTileRect
    {
        /// <summary>
        /// The two spans come before the X and Y position, giving four Int32 values and 16 bytes in
        /// all.
        /// </summary>
        public Int32 m_nRowSpan;
        public Int32 m_nColumnSpan;
        public Int32 m_nX;
        public Int32 m_nY;
    }
    #endregion
    #region structTimeList
    public struct structTimeList
    {
        public structTimeStart timeStart;
        public structTimeEnd timeEnd;
    }
    /// <summary>
    /// structTimeStart and structTimeEnd have identical fields in the same order: an Int16 year
    /// followed by six bytes, 8 bytes with no padding.
    /// </summary>
    public struct structTimeStart
    {
        public Int16 year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;
        public byte dst;
    }
    public struct structTimeEnd
    {
        public Int16 year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;
        public byte second;
        public byte dst;
    }
    #endregion

   #region  structMonitorLayoutInfo

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct structMonitorLayoutInfo
   {
      public uint m_nMonitorIndex;
      public MONITOR_ITEM_TYPE m_nMonitorItemType;
      public Guid m_nMonitorLayoutUUID;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
      public string m_strMonitorName;
      public Guid m_nWallLayoutUUID;
   }

   /// <summary>
   /// The first five fields match structMonitorLayoutInfo in type and order, so their leading bytes
   /// line up; the pattern, camera block and flag come after them.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct structMonitorLayoutInfoEx
   {
      public uint m_nMonitorIndex;
      public MONITOR_ITEM_TYPE m_nMonitorItemType;
      public Guid m_nMonitorLayoutUUID;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
      public string m_strMonitorName;
      public Guid m_nWallLayoutUUID;
      public structTilePatternData m_nPattern;

      /// <summary>
      /// This is a fixed inline block of 132 Guids, 2112 bytes.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 132, ArraySubType = UnmanagedType.Struct)]
      public Guid[] m_arrCamUUID;

      /// <summary>
      /// By default a bool struct field is marshaled as a 4-byte Win32 BOOL, not a single byte.
      /// </summary>
      public bool m_bIsSequence;
   }
   #endregion

   #region structMonitorOsdInfo

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct structMonitorOsdInfo
   {
      public uint m_nVmdMonitorIndex;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string strWallOsdFlag;

      public uint m_nOsdEventDiscardTime;
      public uint m_nOsdTextSize;
      public uint m_nOsdIconSize;
      public uint m_nMapTileSize;
   }
   #endregion
   #region structDeviceStatus

   [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct structDeviceStatus
   {
      public CHANNEL_TYPE m_nDeviceType;
      public Guid m_nUUID;
      public UNIT_STATUS m_nConnected;
   }
   #endregion

   #region structvmdMergeInfo

      /// <summary>
      /// Five uints give a fixed 20-byte record.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct structVmdMergeInfo {
         public uint nMonitorIndex;
         public uint nWidthResizeRatio;
         public uint nHeightResizeRatio;
         public uint nRow;
         public uint nColumn;
      }

      #endregion

      #region structVMDSequenceInfo

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct structVMDSequenceInfo {
         public uint monitorIndex;
         public uint prepareSecond;
         public uint sequenceitemCount;

         /// <summary>
         /// Unlike m_arrCamUuid below, this array carries no MarshalAs attribute, so no fixed
         /// inline element count is declared for it.
         /// </summary>
         public structVMDSequenceItem[]
             sequenceItemList;
      }

      #endregion

      #region structVMDSequenceItem

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct structVMDSequenceItem {
         public Guid layoutUuid;
         public uint intervalSecond;

         public SC_TILE_PATTERN_DATA_PACKET m_nPattern;

         /// <summary>
         /// 132 Guids × 16 bytes = 2112 bytes, placed inline after the pattern.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 132, ArraySubType = UnmanagedType.Struct)]
         public Guid[] m_arrCamUuid;
      }

   #endregion

}
