/*
 * Static gateway to user32, kernel32 and winmm functions, together with the message, flag and
 * struct definitions those calls need. Callers pair an import with its constants, for example
 * SendMessageLVI with LVM_GETITEM and LVIF bits, or SetWindowPos with HWND_TOPMOST and SWP_NOSIZE.
 * The structs mirror their native layouts field for field, so their member order must not change.
 * GetTickCount and GetTickDiff measure millisecond intervals across the 32-bit counter wrap.
 */
using System;
using System.Runtime.InteropServices;

using System.Security;

using Microsoft.Win32;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class Win32API
    {
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLastError")]
        public static extern Int32 GetLastError();

        /// <summary>
        /// Environment.TickCount is a signed millisecond count since boot that turns negative after
        /// about 24.9 days. The unchecked cast reinterprets those bits, so the result runs from 0
        /// to uint.MaxValue and wraps to 0 after about 49.7 days, matching the native DWORD tick
        /// range.
        /// </summary>
        public static UInt32 GetTickCount() { return unchecked((UInt32)Environment.TickCount); }

        [DllImport("User32.dll", EntryPoint = "GetKeyState")]
        public static extern short GetKeyState(int keyCode);

        [DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        public static extern int SetCursorPos(int x, int y);

        [DllImport("User32.dll", EntryPoint = "mouse_event")]
        public static extern void mouse_event(
            uint dwFlags,
            uint dx,
            uint dy,
            Int32 dwData,
            Int32 dwExtraInfo);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int cx, int cy, bool repaint);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// HandleRef keeps the owning managed object alive until the call returns; lpRect comes
        /// back in screen coordinates.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(HandleRef hwnd, out RECT lpRect);

        [DllImport("user32")]
        public static extern IntPtr SendMessage(IntPtr Handle, Int32 msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Passes LVITEM by reference so the list view can read or fill it; mask, built from the
        /// LVIF bits, selects which members take part.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr SendMessageLVI(IntPtr hWnd, int msg, int wParam, ref LVITEM lvi);

        [DllImport("user32")]
        public static extern int GetScrollPos(IntPtr Handle, int nBar);

        /// <summary>
        /// Before the call, info.cbSize must hold the struct size and fMask the SIF parts wanted;
        /// SetLastError lets the failure code be read afterwards.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO info);

        [DllImport("user32")]
        public static extern bool GetScrollRange(IntPtr Handle, int nBar, ref IntPtr min, ref IntPtr max);

        /// <summary>
        /// szSound is read as a file name or a resource depending on the flags; for example,
        /// SND_FILENAME | SND_ASYNC returns at once while the file plays.
        /// </summary>
        [DllImport("winmm.DLL", SetLastError = true, CharSet = CharSet.Unicode, ThrowOnUnmappableChar = true)]
        public static extern bool PlaySound(string szSound, System.IntPtr hMod, PlaySoundFlags flags);

        /// <summary>
        /// hwndInsertAfter takes HWND_TOP, HWND_TOPMOST or HWND_NOTOPMOST, and flags such as
        /// SWP_NOSIZE limit what the call changes.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int X, int Y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        public static extern bool SetWindowText(IntPtr hWnd, string lpString);

        [DllImport("kernel32.dll")]
        public static extern int GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int BringWindowToTop(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SystemParametersInfo(int uAction, int uParam, ref int lpvParam, int fuWinIni);

        /// <summary>
        /// Passing false turns off file-system redirection for the calling thread, so a 32-bit
        /// process on 64-bit Windows reaches the real System32; passing true turns it back on.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Wow64EnableWow64FsRedirection")]
        public static extern bool Wow64EnableWow64FsRedirection(bool Wow64FsEnableRedirection);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(String strClassName, String strWindowName);

        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        // 운영체제가 32비트인지 64비트인지 체크할 때 사용.
        [DllImport("kernel32.dll")]
        public static extern void GetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// Reports the machine's real architecture even from a 32-bit process under WOW64, where
        /// GetSystemInfo reports x86, so comparing the two tells the cases apart.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        //User32 Message Constants
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        /// <summary>
        /// After ReleaseCapture, sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the
        /// press as a click on the title bar, so the user drags the window.
        /// </summary>
        public const int HT_CAPTION = 0x0002;
        public const int SW_NORMAL = 1; // 되돌림.
        public const int SW_SHOWMINIMIZED = 2;
        public const int SW_SHOWMAXIMIZED = 3; // 최대화.
        public const int SW_MAXIMIZE = 3;
        public const int SW_MINIMIZE = 6;

        public const int WM_LBUTTONDBLCLK = 0x0203;

        public const int LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;

        public const int LVS_EX_SUBITEMIMAGES = 0x00000002;

        public const int LVM_FIRST = 0x1000;
        /// <summary>
        /// LVM_FIRST + 20 = 0x1014; wParam is the horizontal pixel amount and lParam the vertical
        /// amount.
        /// </summary>
        public const int LVM_SCROLL = (LVM_FIRST + 20);
        public const int LVM_SETITEM = (LVM_FIRST + 76);

        public const int LVM_GETITEM = (LVM_FIRST + 75);

        public const int LVIF_TEXT = 0x00000001;
        public const int LVIF_IMAGE = 0x00000002;
        public const int LVIF_PARAM = 0x00000004;
        public const int LVIF_STATE = 0x00000008;
        public const int LVIF_INDENT = 0x00000010;
        public const int LVIF_NORECOMPUTE = 0x00000800;


        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;

        public const int WM_VSCROLL = 0x115;
        public const int SB_VERT = 1;
        public const int SB_HORZ = 0;

        public const int LVN_FIRST = -100;
        /// <summary>
        /// -100 - 80 = -180; list-view notifications arrive through WM_NOTIFY with negative codes
        /// like this one.
        /// </summary>
        public const int LVN_BEGINSCROLL = (LVN_FIRST - 80);

        public const int WM_KEYDOWN = 0x100;

        public const int SIF_RANGE = 0x1;
        public const int SIF_PAGE = 0x2;
        public const int SIF_POS = 0x4;
        public const int SIF_DISABLENOSCROLL = 0x8;
        public const int SIF_TRACKPOS = 0x10;
        /// <summary>
        /// 1 | 2 | 4 | 0x10 = 0x17; SIF_DISABLENOSCROLL is left out because it only applies when
        /// setting scroll info.
        /// </summary>
        public const int SIF_ALL = (SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS);

        public const int LVS_EX_TRACKSELECT = 0x00000008;  //----hot items with TRACKING
        public const int LVS_SHAREIMAGELISTS = 0x0040;

        public const int WA_INACTIVE = 0;
        public const int WA_ACTIVE = 1;
        public const int WA_CLICKACTIVE = 2;
        public const int WM_ACTIVATE = 0x6;
        public const int WM_ACTIVATEAPP = 0x1C;
        public const int WM_MOUSEMOVE = 0x200;

        public const int WM_MOVE = 0x0003;

        public const int WM_LBUTTONUP = 0x0202;

        public const int LVM_GETHEADER = LVM_FIRST + 31;

        //Mouse Event Constants
        public const uint LBDOWN = 0x0002;	//left button down 
        public const uint LBUP = 0x0004;	//left button up 
        public const uint RBDOWN = 0x0008;	//right button down 
        public const uint RBUP = 0x0010;	//right button up 
        public const uint MBDOWN = 0x0020;	//middle button down 
        public const uint MBUP = 0x0040;	//middle button up 
        public const uint WHEEL = 0x0800;	//wheel button rolled

        public const Int32 SWP_SHOWWINDOW = 0x0040;

        public const Int32 SPI_GETSCREENSAVERRUNNING = 0x0072;

        // null
        public static IntPtr HWND_TOP = IntPtr.Zero;

        // spy++ View > z-order set as topmost!!
        public static IntPtr HWND_TOPMOST = new IntPtr(-1);

        // spy++ View > Set .. z-order set as not topmost
        public static IntPtr HWND_NOTOPMOST = new IntPtr(-2);


        public static UInt32 SWP_NOSIZE = 0x0001;

        #region 32비트에서 64비트가 실행되는지 체크하기 위해서 추가한 GetSystemInfo 함수
        public const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        public const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        public const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        public const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;


        // OS가 64비트 인지 32비트 인지 체크
        public enum Platform
        {
            /// <summary>
            /// Platform numbers are not the architecture codes: X64 is 1 while
            /// PROCESSOR_ARCHITECTURE_AMD64 is 9, so a value must be converted, not cast.
            /// </summary>
            X86 = 0,
            X64 = 1,
            IA64 = 2,
            Unknown = 3
        }

        /// <summary>
        /// Flags combine with bitwise OR; SND_SYNC is 0, so leaving out SND_ASYNC gives synchronous
        /// playback.
        /// </summary>
        [Flags]
        public enum PlaySoundFlags
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x2000,
            SND_FILENAME = 0x20000,
            SND_RESOURCE = 0x40004
        }

        /// <summary>
        /// Right and Bottom lie just outside the rectangle, so width is Right - Left, for example
        /// 100 - 20 = 80.
        /// </summary>
        [Serializable]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
        /// <summary>
        /// Field order and types mirror the native list-view item because SendMessageLVI passes it
        /// by address; pszText is marshalled as a UTF-16 pointer.
        /// </summary>
        public struct LVITEM
        {
            public int mask;
            public int iItem;
            public int iSubItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszText;
            public int cchTextMax;
            public int iImage;
            public IntPtr lParam;
            public int ilndent;
            public int iGroupId;
            public int cColumns;
            public int puColumns;
        };
        /// <summary>
        /// Seven ints make cbSize 28; nPage and nTrackPos are filled only when SIF_PAGE or
        /// SIF_TRACKPOS is set in fMask.
        /// </summary>
        public struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        /// <summary>
        /// The first two ushorts take the place of the native union's architecture field; the
        /// IntPtr and UIntPtr members make the struct larger in 64-bit processes than in 32-bit
        /// ones.
        /// </summary>
        public struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }
        #endregion

        #region [DWORD(32bit) tick  wrapping 가능성 대비 시간의 차이 계산 ]
        /// <summary>
        /// Calls GetScrollRange with SB_HORZ to read the horizontal scroll range of the given
        /// window; min and max come back through the refs.
        /// </summary>
        public static bool GetScrollRHorz(
            IntPtr listhandle,
            ref IntPtr min, ref IntPtr max
            )
        { return GetScrollRange(listhandle, SB_HORZ, ref min, ref max); }

        // - 가로 스크롤 처리 예 --픽셀만큼 왼쪽에서 오른쪽으로 리스트를 스크롤시킴.
        public static void ScrollH(IntPtr listhandle, int pixelsToScroll)
        { SendMessage(listhandle, LVM_SCROLL, (IntPtr)pixelsToScroll, IntPtr.Zero); }

        /// <summary>
        /// Returns the ticks elapsed from nPre to nCur and allows for one wrap of the counter: when
        /// nCur is smaller, the count is taken to have passed uint.MaxValue. For example, nPre =
        /// 4294967290 and nCur = 5 give 4294967295 - 4294967290 + 5 = 10. A second wrap cannot be
        /// detected.
        /// </summary>
        public static uint GetTickDiff(uint nPre, uint nCur)
        {
            if (nCur >= nPre)
                return nCur - nPre;
            else
                return uint.MaxValue - nPre + nCur;
        }
        #endregion
    }
}
