/*
 * Describes one window for interop and serialization: its type, IDs, title, name, path, handle,
 * visibility state, position, size, z-order and icon flag. The fixed-size string attributes let
 * the class be marshaled to unmanaged code as an inline layout.
 */
using System;
using System.Runtime.InteropServices;

using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure
{
    [Serializable]
    public class WINUNIT : BaseObject
    {
        public WIN_UNIT_TYPE nWinUnitType;

        public UInt32 nWinUnitUID;
        /// <summary>
        /// Marshaled as a 64-character inline buffer including the terminating null, so longer
        /// titles are cut to 63 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strWindowTitle = "";
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strNaming = "";
        /// <summary>
        /// Marshaled as a 255-character inline buffer, so a longer path loses its tail.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string strPath = "";

        public UInt64 nhandle;
        public UInt32 controlID;

        public bool bStatus;
        public int nX;
        public int nY;
        public UInt32 nWidth;
        public UInt32 nHeight;
        public UInt32 nzOrder;
        public bool isIcon;

        /// <summary>
        /// Lists every field for logging except nWinUnitType, with strPath placed last.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "nWinUnitUID({0}), strWindowTitle({1}), strNaming({2}), nhandle({3}), controlID({4}), bStatus({5}), nX({6}), nY({7}), nWidth({8}), nHeight({9}), nzOrder({10}), isIcon({11}), strPath({12})",
                nWinUnitUID,
                strWindowTitle,
                strNaming,
                nhandle,
                controlID,
                bStatus,
                nX,
                nY,
                nWidth,
                nHeight,
                nzOrder,
                isIcon,
                strPath);
        }

        public WINUNIT()
        {

        }

        /// <summary>
        /// A shallow copy; the string fields are shared but immutable, so the copy can change its
        /// own fields without affecting the original.
        /// </summary>
        public WINUNIT Copy()
        {
            return (WINUNIT)this.MemberwiseClone();
        }
    }
}
