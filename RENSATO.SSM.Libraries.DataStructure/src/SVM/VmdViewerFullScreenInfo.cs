/*
 * Serializable record tying a monitor index and a tile index to a camera GUID, with two
 * full-screen flags.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class VmdViewerFullScreenInfo : BaseObj
    {
        public UInt32 m_nVmdMonitorIndex;

        public UInt32 m_nTileIndex;

        public Guid m_CameraUuid;               

        public bool m_bFullScreen;

        public bool m_bFullScreenMediaClose;
    }
}
