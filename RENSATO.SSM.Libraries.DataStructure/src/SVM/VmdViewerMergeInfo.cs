/*
 * Serializable record pairing a monitor index with width and height resize ratios, rows and
 * columns.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class VmdViewerMergeInfo : BaseObj
    {
        public UInt32 m_nVmdMonitorIndex;

        public UInt32 nWidthResizeRatio;

        public UInt32 nHeightResizeRatio;

        public UInt32 nRow;

        public UInt32 nColumn;
    }
}
