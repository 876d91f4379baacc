/*
 * Serializable per-monitor OSD settings record that can be duplicated.
 */
using System;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class MonitorOsdInfo : BaseObj
  {
    public UInt32 m_nVmdMonitorIndex;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string strWallOsdFlag;

    public UInt32 m_nOsdTextSize;

    public UInt32 m_nOsdIconSize;
  
        public MonitorOsdInfo Copy()
    {
        // MemberwiseClone makes a shallow copy; the fields declared here are values or an
        // immutable string, so they don't alias the source.
        MonitorOsdInfo value = MemberwiseClone() as MonitorOsdInfo;
        return value;
    }
  }
}
