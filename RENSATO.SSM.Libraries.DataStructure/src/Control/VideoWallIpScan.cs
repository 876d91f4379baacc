/*
 * Carries video wall scan data: a wait time, the wall's numeric and Guid identifiers, its data and
 * control ports, an install-support flag, and its OID, model and IP address. The three strings
 * start empty rather than null.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class VideoWallIpScan : BaseCommand
    {
        // 멤버 변수 - Public Method
        public int                                  m_nScanWaitTime     ;
        public uint                                 m_nVideoWallUID     ;
        public Guid                                 m_VideoWallUuid     ;
        public ushort                               m_nPort             ;
        public ushort                               m_nControlPort      ;
        public bool                                 m_bIpInstall        ;
        public string                               m_strVideoWallOID   = "";
        public string                               m_strModelName      = "";
        public string                               m_strIPAddress      = "";
      
        // 생성자 - Public Method
        public VideoWallIpScan()
        {
        }
    }
}
