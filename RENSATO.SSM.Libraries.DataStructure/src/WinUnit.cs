using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure
{
    [Serializable]
    public class WINUNIT : BaseObj
    {
        // Window Unit이 가지고 있는 타입이 Window인지 Control인지 확인하기 위해 추가(Docking과 관련됨)
        public WIN_UNIT_TYPE nWinUnitType;
        public uint nWinUnitUID; // 윈도우 구분 아이디 
        /// <summary>
        /// 64 bits, so a handle fits whatever the process width.
        /// </summary>
        public UInt64 nhandle; // Window에 부여된 핸들
        public uint controlID; // Control에 부여된 ID
       

        /// <summary>
        /// Applies only when marshaled: the text goes into a fixed 64-character field, and longer
        /// titles are cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strWindowTitle = "";
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strNaming = "";

        public bool bStatus; // True : show, False : close

        public int nX; // 윈도우 X 좌표
        public int nY;	// 윈도우 Y 좌표
        public uint nWidth;	// 윈도우 가로 크기
        public uint nHeight;	// 윈도우 세로 크기
        // 윈도우 Z 순서 (스택) 1 부터 Maximum 까지, 숫자가 낮을 수록 트는 스택 최상부(화면상 맨 위)의 윈도우?
        // 1 이면 최상부 윈도우(화면상 맨 위) Maximum 이면 최하부(화면상 맨 아래)의 윈도우
        // z-순서가 동일한 윈도우가 있을 시 부여된 Hwnd 주소가 낮은 순서대로 위로 올라온다. 아마도?
        public uint nzOrder; 
        public bool isIcon;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string strPath = ""; // SortBy에서 사용하는 프로그램 아이콘 경로

        public override string ToString() {
            return String.Format( "nWinUnitType({0}), nWinUnitUID({1}), strWindowTitle({2}), strNaming({3}), nhandle({4}), controlID({5}), bStatus({6}), nX({7}), nY({8}), nWidth({9}), nHeight({10}), nzOrder({11}), isIcon({12}), strPath({13})", 
                nWinUnitType, nWinUnitUID, strWindowTitle, strNaming, nhandle, controlID, bStatus, nX, nY, nWidth, nHeight, nzOrder, isIcon, strPath);
        }

        public WINUNIT() { }
        /// <summary>
        /// A shallow copy. Every field declared here is a value or an immutable string, so changing
        /// the copy never alters this one.
        /// </summary>
        public WINUNIT Copy() {
            return ( WINUNIT ) this.MemberwiseClone();
        }
    }
}
