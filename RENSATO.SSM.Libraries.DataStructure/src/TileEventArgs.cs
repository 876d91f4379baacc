/*
 * Event-argument classes that raisers pass to handlers for tile status, media recording time, tile
 * menu choices and decoded video frames. TileEventArgs takes its screen ID and status in the
 * constructor and exposes them only through getters. The other three are open field sets that the
 * raiser fills before raising the event.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class TileEventArgs : EventArgs
    {
        private uint m_nScreenID;
        private TileStatus m_Status;
        /// <summary>
        /// The parameterless form leaves nScreenID at 0 and Status at its default, and neither can
        /// be changed later because they have no setters.
        /// </summary>
        public TileEventArgs() : base() { }
        public TileEventArgs(uint nScreenID, TileStatus Status)
        {
            this.m_nScreenID = nScreenID;
            this.m_Status = Status;
        }

        public uint nScreenID
        {
            get
            {
                return m_nScreenID;
            }
        }

        public TileStatus Status
        {
            get
            {
                return m_Status;
            }
        }
    }

    public class MediaTimeEventArgs : EventArgs
    {
        public uint m_nTileID;
        public uint m_nMediaID;
        public SYSTEM_TIME m_tRecTime;
    }

    /// <summary>
    /// The bool fields stay false until the raiser sets them.
    /// </summary>
    public class TileMenuEventArgs : EventArgs
    {
        public uint m_nScreenID;
        public uint m_nTileID; 
        public bool m_bPrint; 
        public bool m_bCapture; 
        public bool m_bRecord; 
        public bool m_bProperites; 
        public bool m_bChangeList;
        public bool m_bInstantPlayer;
        public bool m_bMediaClose;
        public bool m_bSendtowall;

        public System.DateTime m_tRecTime;

        public RENSATO.SSM.Libraries.DataStructure.Backup.BaseReader m_PbReader;
        public RENSATO.SSM.Libraries.DataStructure.Channels.VideoWall m_VideoWall; 
        /// <summary>
        /// The layout list starts empty, not null, so handlers can enumerate it without a check.
        /// </summary>
        public List<Channels.WallLayout> m_VideoWallLayoutList = new List<Channels.WallLayout>();
        public Guid m_nCamUID = Guid.Empty;

    }

    // Ported from the 021 twin DataEventArgs.cs (left out of the build): 017 raises it.
    public class DecodedFrameEventArgs : EventArgs
    {
        public DecodedFrameEventArgs() { }

        /// <summary>
        /// m_btFrame holds the decoded image sized by m_nWidth and m_nHeight; as UInt16 values,
        /// each dimension can be at most 65535.
        /// </summary>
        public UInt32 m_nMediaID;
        public UInt16 m_nWidth;
        public UInt16 m_nHeight;
        public SYSTEM_TIME m_tRecTime;
        public Byte[] m_btFrame;
    }
}
