/*
 * Event argument types that carry screen, tile, media, playback-time and decoded-frame data from a
 * sender to its handlers. Only TileEventArgs wraps its values in read-only properties; the other
 * types expose public fields for the sender to fill before raising the event.
 */
using System;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Backup;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class TileEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves the screen ID at 0 and the status at its default value, and neither can be
        /// changed afterwards.
        /// </summary>
        public TileEventArgs() { }
        public TileEventArgs(UInt32 nScreenID, TileStatus Status)
        {
            m_nScreenID = nScreenID;
            m_Status = Status;
        }
        private UInt32 m_nScreenID;
        private TileStatus m_Status;

        public UInt32 nScreenID { get { return m_nScreenID; } }
        public TileStatus Status { get { return m_Status; } }
    }

    public class MediaTimeEventArgs : EventArgs
    {
        public MediaTimeEventArgs() { }

        public UInt32 m_nTileID;
        public UInt32 m_nMediaID;
        public SYSTEM_TIME m_tRecTime;
    }

    public class TileMenuEventArgs : EventArgs
    {
        public TileMenuEventArgs() { }

        public UInt32 m_nScreenID;
        public UInt32 m_nTileID;
        public bool m_bPrint, m_bCapture, m_bRecord, m_bProperites, m_bChangeList;
        public bool m_bInstantPlayer;
        public bool m_bMediaClose;
        public DateTime m_tRecTime;
        public BaseReader m_PbReader;
        /// <summary>
        /// Starts as Guid.Empty, so a handler can tell when no camera was set.
        /// </summary>
        public Guid m_nCamUID = Guid.Empty;
    }

    public class DecodedFrameEventArgs : EventArgs
    {
        public DecodedFrameEventArgs() { }

        public UInt32 m_nMediaID;
        public UInt16 m_nWidth;
        public UInt16 m_nHeight;
        public SYSTEM_TIME m_tRecTime;
        /// <summary>
        /// Holds a reference to the caller's array, so a handler that changes the bytes changes
        /// them for the sender too.
        /// </summary>
        public Byte[] m_btFrame;
    }
}
