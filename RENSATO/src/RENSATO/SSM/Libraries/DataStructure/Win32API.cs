/*
 * Gathers Win32 message and flag constants, native structs and P/Invoke declarations for user32,
 * kernel32 and winmm. Other code can use them to drive windows, list views, scroll bars, the
 * mouse, sounds and system queries directly. Two helpers wrap list-view horizontal scrolling, and
 * one computes the time elapsed between two GetTickCount readings across the 32-bit wrap. The
 * structs use sequential layout, so their field order must match the native definitions.
 */
using System;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class Win32API
    {
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION after ReleaseCapture makes Windows treat a
        /// client-area press as a press on the title bar, which lets the window be dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int HT_CAPTION = 0x0002; 

        public const int SW_NORMAL = 1;
        public const int SW_SHOWMINIMIZED = 2;
        public const int SW_SHOWMAXIMIZED = 3;
        /// <summary>
        /// Same value as SW_SHOWMAXIMIZED.
        /// </summary>
        public const int SW_MAXIMIZE = 3;
        public const int SW_MINIMIZE = 6;

        public const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// C# constants may refer to ones declared later, so this resolves to 0x1000 + 54 = 0x1036.
        /// </summary>
        public const int LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54;
        public const int LVS_EX_SUBITEMIMAGES = 0x00000002;

        public const int LVM_FIRST = 0x1000;
        public const int LVM_SCROLL = LVM_FIRST + 20;
        public const int LVM_SETITEM = LVM_FIRST + 6;
        public const int LVM_GETITEM = LVM_FIRST + 5;
        public const int LVIF_TEXT = 0x00000001;
        public const int LVIF_IMAGE = 0x00000002;
        public const int LVIF_PARAM = 0x00000004;
        public const int LVIF_STATE = 0x00000008;
        public const int LVIF_INDENT = 0x00000010;
        public const int LVIF_NORECOMPUTE = 0x00000800;

        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;
        public const int WM_VSCROLL = 0x0115;

        /// <summary>
        /// Notification codes are negative: LVN_FIRST is -100 and LVN_BEGINSCROLL is -180.
        /// </summary>
        public const int LVN_FIRST = (0 - 100);   /* listview   0U-100U */
        public const int LVN_BEGINSCROLL = (LVN_FIRST - 80);
        public const int WM_KEYDOWN = 0x0100;

        public const int SB_VERT = 1;
        public const int SB_HORZ = 0;

        public const int SIF_RANGE = 0x0001;
        public const int SIF_PAGE = 0x0002;
        public const int SIF_POS = 0x0004;
        public const int SIF_DISABLENOSCROLL = 0x0008;
        public const int SIF_TRACKPOS = 0x0010;
        /// <summary>
        /// Equals 0x17; SIF_DISABLENOSCROLL is left out.
        /// </summary>
        public const int SIF_ALL = (SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS);


        public const int LVS_EX_TRACKSELECT = 0x00000008;
        public const int LVS_SHAREIMAGELISTS = 0x00000040;

        public const int WA_INACTIVE = 0;
        public const int WA_ACTIVE = 1;
        public const int WA_CLICKACTIVE = 2;

        public const int WM_ACTIVATE = 0x0006;
        public const int WM_ACTIVATEAPP = 0x001C;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_MOVE = 0x0003;
        public const int WM_LBUTTONUP = 0x0202;


        public const int LVM_GETHEADER = (LVM_FIRST + 31);


        /// <summary>
        /// Flag bits for the dwFlags argument of mouse_event; with WHEEL, dwData carries the wheel
        /// amount.
        /// </summary>
        public const uint LBDOWN = 0x0002;
        public const uint LBUP = 0x0004;
        public const uint RBDOWN = 0x0008;
        public const uint RBUP = 0x0010;
        public const uint MBDOWN = 0x0020;
        public const uint MBUP = 0x0040;
        public const uint WHEEL = 0x0800;

        /// <summary>
        /// Passed to SystemParametersInfo, which writes a nonzero value into lpvParam while a
        /// screen saver runs.
        /// </summary>
        public const int SPI_GETSCREENSAVERRUNNING = 114;


        /// <summary>
        /// Values to compare against SYSTEM_INFO.wProcessorArchitecture.
        /// </summary>
        public const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        public const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        public const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        public const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;


        /// <summary>
        /// IntPtr values cannot be const, so these are static fields; they are the special
        /// hwndInsertAfter values for SetWindowPos.
        /// </summary>
        public static IntPtr HWND_TOP = IntPtr.Zero;
        public static IntPtr HWND_TOPMOST =  new IntPtr(-1);
        public static IntPtr HWND_NOTOPMOST =  new IntPtr(-2);

        public static uint SWP_NOSIZE = 0x0001;
        public const int SWP_SHOWWINDOW = 0x0040;

        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLastError")]
        public static extern int GetLastError();

        /// <summary>
        /// The count wraps to zero after about 49.7 days, so subtract two readings with
        /// GetTickDiff.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetTickCount")]
        public static extern uint GetTickCount();

        [DllImport("User32.dll", EntryPoint = "GetKeyState")]
        public static extern short GetKeyState(int keyCode);

        [DllImport("User32.dll", EntryPoint = "SetCursorPos")]
        public static extern int SetCursorPos(int x, int y);

        [DllImport("User32.dll", EntryPoint = "mouse_event")]
        public static extern void mouse_event(	uint dwFlags,	uint dx,	uint dy, int dwData, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        public static extern bool MoveWindow(nint hWnd, int x, int y, int cx, int cy, bool repaint);

        /// <summary>
        /// This overload takes nint and int arguments, while the one below takes IntPtr for wParam
        /// and lParam, so the argument types decide which one is called.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern nint SendMessage(nint hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        // Get the rectangle of the window.
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern bool GetWindowRect(HandleRef hwnd, out RECT lpRect);

        [DllImport("user32", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr Handle,			int msg,			IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Passes LVITEM by reference so the list view can read it for LVM_SETITEM or fill it for
        /// LVM_GETITEM.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessageLVI(IntPtr hWnd, int msg, int wParam, ref LVITEM lvi);

        [DllImport("user32", EntryPoint = "GetScrollPos")]
        public static extern int GetScrollPos(IntPtr Handle, int nBar);

        /// <summary>
        /// The native call needs info.cbSize set to the struct size and info.fMask set to the
        /// wanted SIF_ bits before the call.
        /// </summary>
        [DllImport("User32", SetLastError = true)]
        public static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO info);

        [DllImport("user32", EntryPoint = "GetScrollRange")]public static extern bool GetScrollRange(IntPtr Handle, int nBar, ref IntPtr min, ref IntPtr max);

        /// <summary>
        /// Reads the horizontal bar's range into min and max and returns false on failure.
        /// </summary>
        public static bool GetScrollRHorz(IntPtr listhandle, ref IntPtr min, ref IntPtr max) 
		{
            return GetScrollRange(listhandle, SB_HORZ, ref min, ref max);
        }

        /// <summary>
        /// LVM_SCROLL takes the horizontal pixel amount in wParam and the vertical amount in
        /// lParam, so passing zero for lParam scrolls only sideways; negative values scroll left.
        /// </summary>
        public static void ScrollH(IntPtr listhandle, int pixelsToScroll)
        {
			SendMessage(listhandle,	LVM_SCROLL,	(IntPtr)pixelsToScroll,	IntPtr.Zero	);
        }

        /// <summary>
        /// Sequential layout must follow the native LVITEM field order; mask selects which members
        /// the list view reads or writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVITEM
        {
            public int mask;
            public int iItem;
            public int iSubItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pszText;
            public int cchTextMax;
            public int iImage;
            public IntPtr lParam;
            public int ilndent;
            public int iGroupId;
            public int cColumns;
            public int puColumns;
        }

		[Serializable, StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
			public int Left;        // x position of upper-left corner
			public int Top;         // y position of upper-left corner
			public int Right;       // x position of lower-right corner
			public int Bottom;      // y position of lower-right corner
		}

        [StructLayout(LayoutKind.Sequential)]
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
        /// Unicode marshalling matches the wide-character entry point. With SND_FILENAME the first
        /// argument is a file path, and SND_ASYNC returns before playback ends.
        /// </summary>
        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ThrowOnUnmappableChar = true)]
        public static extern bool PlaySound(string szSound, IntPtr hMod, Win32API.PlaySoundFlags flags);

        [Flags]
        public enum PlaySoundFlags : int
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int X, int Y, int width,
            int height, uint flags);

        [DllImport("user32.dll", EntryPoint = "SetWindowText")]
        public static extern bool SetWindowText(IntPtr hWnd, string lpString);

		/// <summary>
		/// Returns nonzero on success; the free bytes available to the caller can be fewer than the
		/// total free bytes when disk quotas apply.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern int GetDiskFreeSpaceEx(
			string lpDirectoryName,
			out ulong lpFreeBytesAvailable,
			out ulong lpTotalNumberOfBytes,
			out ulong lpTotalNumberOfFreeBytes
			);

        [DllImport("user32.dll", EntryPoint="BringWindowToTop")]
        public static extern int BringWindowToTop(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern void SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SystemParametersInfo(int uAction, int uParam, ref int lpvParam, int fuWinIni);

        [DllImport("kernel32.dll")]
        public static extern bool Wow64EnableWow64FsRedirection(bool Wow64FsEnableRedirection);

        /// <summary>
        /// In a 32-bit process on 64-bit Windows, GetSystemInfo reports the emulated architecture
        /// while GetNativeSystemInfo reports the real one.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void GetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        public static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);
        
        /// <summary>
        /// Handles one wrap of the 32-bit counter: if nCur is smaller, the result is the distance
        /// from nPre up to UInt32.MaxValue plus nCur. For nPre = 4294967290 and nCur = 10 it
        /// returns 5 + 10 = 15. Without a wrap, nPre = 100 and nCur = 250 give 150.
        /// </summary>
        public static uint GetTickDiff(uint nPre, uint nCur)
        {
            if (nCur >= nPre)
            {
                return (nCur - nPre);
            }
            return (UInt32.MaxValue - nPre) + nCur;
        }

        /// <summary>
        /// The pointer-sized fields make the struct size differ between 32-bit and 64-bit
        /// processes, so the same declaration serves both.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_INFO
        {
            public UInt16 wProcessorArchitecture;
            public UInt16 wReserved;
            public UInt32 dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public UInt32 dwNumberOfProcessors;
            public UInt32 dwProcessorType;
            public UInt32 dwAllocationGranularity;
            public UInt16 wProcessorLevel;
            public UInt16 wProcessorRevision;
        }

        public enum Platform
        {
            X86,
            X64,
            IA64,
            Unknown
        }
    }


}
