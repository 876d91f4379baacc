/*
 * Writes recorded video backups into SEC files through a native library: a writer fills one
 * marshalled SEC_INFO block, passes it to init_sec_backup, and later finalizes it with
 * merge_sec_file when Close runs. A single-channel writer gets its own slot from a static pool of
 * 256 thread ids, which is released on Close. A multi-channel backup is driven by static state
 * shared by all writers: the START writer creates a common folder and a list through
 * init_sec_list, each later MULTI writer joins it with the next channel number, and
 * TerminateSecList closes the list and resets that shared state. The file also converts fisheye
 * view modes and AAC sample rates into the codes the SEC format stores, and interpolates masking
 * rectangles between key frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    /// <summary>
    /// Holds one native backup session in m_Sec, which stays valid between a successful Init and
    /// the next Close; Close runs again from the finalizer if it was not called.
    /// </summary>
    public class SecWriter : BaseWriter
    {

        /// <summary>
        /// Selects how Init names and places the file: NONE is a standalone file, START opens the
        /// shared multi-channel folder and list, and MULTI adds a channel to it.
        /// </summary>
        public enum MULTI_BACKUP_TYPE
        {
            NONE    = 0,
            START,
            MULTI
        };

        /// <summary>
        /// Passed by ref to every native call, so all its fixed-size fields must be filled before
        /// init_sec_backup; Init does this.
        /// </summary>
        public SEC_INFO m_Sec;

        public bool CopyViewer;

        /// <summary>
        /// Read by Close to decide whether to free the thread-id slot and which file name to
        /// return.
        /// </summary>
        public MULTI_BACKUP_TYPE m_nMultiChBackup = MULTI_BACKUP_TYPE.NONE;

        /// <summary>
        /// Filled only by a START writer; handed back through GetSecListInfo so the caller can pass
        /// it to TerminateSecList.
        /// </summary>
        private SEC_LIST_INFO m_SecListInfo;

        /// <summary>
        /// When null, masking times are converted with CommUtil and device_timezone is left at its
        /// default; when set, it converts the times and supplies the device time zone copied into
        /// m_Sec.
        /// </summary>
        private TimeZoneInfo2 m_timeZoneInfo = null;

        public PrivacyMasking[] privacyMasking;

        public enum FISHEYE_VIEWMODE_TYPE_SEC : uint
        {
            VIEWTYPE_UNKNOWN = 0,
            VIEWTYPE_NONE,
            VIEWTYPE_OVERVIEW,
            VIEWTYPE_SINGLE_PANORAMA,
            VIEWTYPE_DOUBLE_PANORAMA,
            VIEWTYPE_QUARD,
            VIEWTYPE_OVERVIEW_TREE_RECTANGLE,
            VIEWTYPE_RECTANGLE,
            VIEWTYPE_PANORAMA_TWO_RECTANGLE,
            VIEWTYPE_TWO_RECTANGLE_PANORAMA,
            VIEWTYPE_OVERVIEW_EIGHT_RECTANGLE
        };

        /// <summary>
        /// Laid out sequentially with Unicode strings so it matches the native list structure field
        /// for field; ByValTStr sizes include the terminating null, so each path holds at most 259
        /// characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SEC_LIST_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] 
            public string viewer_folder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] 
            public string folder_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] 
            public string file_name;
            public int thread_id; // for timestamp
        };
        
        /// <summary>
        /// Marshalled by value to the native library, so field order and every SizeConst must match
        /// the native definition exactly; ByValTStr truncates longer strings, for example
        /// chPassword keeps at most 32 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SEC_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string viewer_folder;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string folder_name;          // Frame 저장 파일의 이름
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string file_name;          // Frame 저장 파일의 이름
            public UInt32 file_capacity;      // 하나의 파일의 최대 크기 (바이트)
            public int skip_len;              // 이미저장된 데이터로 부터 더 저장할 것이 없으면 종료하기 위해서 끝을 판별할 용도로 쓰고 3정도 줍니다.
            public int thread_id;             // for timestamp
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string device_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string channel_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string model;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string rec_model; 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string chPassword;
            public char bEncrypt;
            public FISHEYE_LENS_TYPE nLensType;
            public PTZ_INSTALL_TYPE nPosition;
            public FISHEYE_VIEWMODE_TYPE_SEC nViewType;
            public int nSubViewNum;

            /// <summary>
            /// ByValArray needs an array of at least 9 elements when marshalled, which is why Init
            /// always allocates exactly 9.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9, ArraySubType = UnmanagedType.Struct)]
            public  subviewinfo_s[] subviewInfo;
            public int channelId;
            public char bMetadata;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string pos_name;

            //draw rect
            public int nPrivacyMasking;
            /// <summary>
            /// Init always allocates exactly 50 entries; entries beyond nPrivacyMasking stay
            /// zeroed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.Struct)]
            public privacy_masking_s[] privacyMasking;

            public int nMaxWidth;
            public int nMaxHeight;
            public char bDigitalSignature;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string pfx_password;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string pfx_file_path;

            public TimeZoneInfo2.TIME_ZONE_INFORMATION device_timezone;
        };

        /// <summary>
        /// One masking rectangle in the native form: Init orders the corners so x1 &lt;= x2 and y1
        /// &lt;= y2, and the times are time_t seconds used only when bAllTime is 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct privacy_masking_s
        {
            // masking
            public int bAllTime;
            public int masking_type;
            public UInt32 start_time;
            public UInt32 end_time;
            public Int16 x1;
            public Int16 y1;
            public Int16 x2;
            public Int16 y2;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct subviewinfo_s
        {
            public int nIndex;
            public FISHEYE_VIEWMODE_TYPE_SEC nViewType;
            public float pan;
            public float tilt;
            public float zoom;
        };

        /// <summary>
        /// Caller-side masking description that Init converts into privacy_masking_s; the two
        /// corners may be given in any order.
        /// </summary>
        public class PrivacyMasking
        {
            public Point left_up;
            public Point right_down;

            public bool isFullLengthMasking;
            public int masking_type;
            public SYSTEM_TIME start_time;
            public SYSTEM_TIME end_time;

            public PrivacyMasking()
            {
            }
        };

        /// <summary>
        /// Keeps key-frame rectangles for one masked object, with m_lstKeyFrameRect expected in
        /// ascending timestamp order, because the lookup below depends on that order.
        /// </summary>
        public class MaskingMetaDataSet
        {
            public List<KeyFrameRect> m_lstKeyFrameRect = new List<KeyFrameRect>();

            public Size m_VideoSizeOrg;
            public uint maksing_type;
            public uint object_type;

            /// <summary>
            /// Fills metaRect with the mask position at timestamp, scaled by rateWidth and
            /// rateHeight, and returns false when no position can be given: an empty list, a time
            /// before the first key frame, or a time after the last one.
            /// </summary>
            public bool GetInterpolationRectPosition(uint timestamp, double rateWidth, double rateHeight, ref Rectangle metaRect)
            {
                if(m_lstKeyFrameRect == null || m_lstKeyFrameRect.Count == 0)
                    return false;

                // With a single key frame the rectangle is returned for any timestamp, even one
                // before or after it.
                if(m_lstKeyFrameRect.Count == 1)
                {
                    metaRect.X = (int)(m_lstKeyFrameRect[0].m_MaskRect.X * rateWidth);
                    metaRect.Y = (int)(m_lstKeyFrameRect[0].m_MaskRect.Y * rateHeight);
                    metaRect.Width = (int)(m_lstKeyFrameRect[0].m_MaskRect.Width * rateWidth);
                    metaRect.Height = (int)(m_lstKeyFrameRect[0].m_MaskRect.Height * rateHeight);
                    return true;
                }

                // Finds the last key frame at or before timestamp; -1 means the time lies before
                // every key frame.
                var nfind = m_lstKeyFrameRect.FindLastIndex(item => item.m_nTimeStamp <= timestamp);
                if (nfind == -1)
                    return false;

                if(m_lstKeyFrameRect[nfind].m_nTimeStamp == timestamp)
                {
                    metaRect.X = (int)(m_lstKeyFrameRect[nfind].m_MaskRect.X * rateWidth);
                    metaRect.Y = (int)(m_lstKeyFrameRect[nfind].m_MaskRect.Y * rateHeight);
                    metaRect.Width = (int)(m_lstKeyFrameRect[nfind].m_MaskRect.Width * rateWidth);
                    metaRect.Height = (int)(m_lstKeyFrameRect[nfind].m_MaskRect.Height * rateHeight);
                    return true;
                }

                // The time is past the last key frame, so there is no right-hand key frame to
                // interpolate toward.
                if (nfind == m_lstKeyFrameRect.Count - 1)
                    return false;

                // Both end rectangles are scaled and truncated to int before interpolating, so the
                // result lies between the two scaled rectangles.
                Rectangle leftRect   = m_lstKeyFrameRect[nfind].m_MaskRect;
                leftRect.X = (int)(leftRect.X * rateWidth);
                leftRect.Y = (int)(leftRect.Y * rateHeight);
                leftRect.Width = (int)(leftRect.Width * rateWidth);
                leftRect.Height = (int)(leftRect.Height * rateHeight);

                Rectangle rightRect  = m_lstKeyFrameRect[nfind + 1].m_MaskRect;
                rightRect.X = (int)(rightRect.X * rateWidth);
                rightRect.Y = (int)(rightRect.Y * rateHeight);
                rightRect.Width = (int)(rightRect.Width * rateWidth);
                rightRect.Height = (int)(rightRect.Height * rateHeight);

                // Unsigned differences; they are positive because of the ascending order and
                // because an exact match was handled above, so wholeTime is never zero here.
                uint wholeTime = m_lstKeyFrameRect[nfind + 1].m_nTimeStamp - m_lstKeyFrameRect[nfind].m_nTimeStamp;
                uint interpTime = timestamp - m_lstKeyFrameRect[nfind].m_nTimeStamp;

                // Linear interpolation: with left X 100 at time 1000, right X 300 at time 2000 and
                // timestamp 1250, X = (200 / 1000.0 * 250) + 100 = 150.
                metaRect.X      = (int)((rightRect.X - leftRect.X) / (double)wholeTime * interpTime) + leftRect.X;
                metaRect.Y      = (int)((rightRect.Y - leftRect.Y) / (double)wholeTime * interpTime) + leftRect.Y;
                // When the two sizes are equal, the left size is used directly and no
                // interpolation is done.
                metaRect.Width  = leftRect.Width != rightRect.Width ? (int)((rightRect.Width - leftRect.Width) / (double)wholeTime * interpTime) + leftRect.Width : leftRect.Width;
                metaRect.Height = leftRect.Height != rightRect.Height ? (int)((rightRect.Height - leftRect.Height ) / (double)wholeTime * interpTime) + leftRect.Height : leftRect.Height;

                return true;
            }

            public class KeyFrameRect
            {
                public uint m_nTimeStamp;
                public Rectangle m_MaskRect;
            }
        };

        /// <summary>
        /// Matches a single masking metadata record of six unsigned fields.
        /// </summary>
        public struct XNS_MASKING_METADATA
        {
            public uint maksing_type;   // 마스킹의 종류 - 자동, 수동
            public uint object_type;    // 얼굴, 차량, 번호판 등
            public uint left;           // rect
            public uint top;            // rect
            public uint width;          // rect
            public uint height;         // rect
        };

        /// <summary>
        /// Starts a native backup session described by info; Init calls it under lock(this) after
        /// every field is filled.
        /// </summary>
        [DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int init_sec_backup(ref SEC_INFO info);

        /// <summary>
        /// Writes one frame for the session in info; pFrame must point to frame data prepared by
        /// the caller.
        /// </summary>
        [DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int sec_frame_write(ref SEC_INFO info, System.IntPtr pFrame);

		/// <summary>
		/// Finalizes the session; Close calls it once per successful Init.
		/// </summary>
		[DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern int merge_sec_file(ref SEC_INFO info);

		/// <summary>
		/// Writes one metadata record for the session in info.
		/// </summary>
		[DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int sec_meta_write(ref SEC_INFO info, System.IntPtr pFrame);

        /// <summary>
        /// Creates the multi-channel list in the shared folder; called only by a START writer.
        /// </summary>
        [DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int init_sec_list(ref SEC_LIST_INFO info);

        /// <summary>
        /// Closes the multi-channel list created by init_sec_list.
        /// </summary>
        [DllImport("makeSEC.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int term_sec_list(ref SEC_LIST_INFO info);

        /// <summary>
        /// Next position where GetNextID starts looking for a free slot; a multi-channel Close sets
        /// it back to that writer's thread id.
        /// </summary>
        private static int g_ID = 0;

        /// <summary>
        /// One flag per thread id in 0..255; true means a writer still holds that id. Guarded by
        /// m_objLock.
        /// </summary>
        private static bool[] m_bArrayThreadID = new bool[256];
        private static object m_objLock = new object();

        /// <summary>
        /// Shared by every writer of the current multi-channel backup; TerminateSecList empties
        /// them so the next START begins a new folder.
        /// </summary>
        private static string globalBackupFolder = "";
        private static string globalBackupFileName = "";

        /// <summary>
        /// Channel number given to the next MULTI writer: incremented for each MULTI Init and reset
        /// to 0 by any other Init.
        /// </summary>
        private static int globalChannelId = 0;

        /// <summary>
        /// Reserves and returns a free thread id in 0..255, or -1 when none is found; Init then
        /// throws and its handler only traces the error, so no native session starts.
        /// </summary>
        private static int GetNextID()
        {
            int i;

            int res = -1;

            lock (m_objLock)
            {
                // Once the cursor reaches 255, the search wraps back to slot 0 and takes the first
                // free slot.
                if (g_ID >= 255)
                {
                    for (i = 0; i < m_bArrayThreadID.Length; i++)
                    {
                        if (m_bArrayThreadID[i] == true)
                        {
                            continue;
                        }

                        m_bArrayThreadID[i] = true;
                        res = i;

                        g_ID = i;
                        g_ID++;
                        break;
                    }
                }

                if (res == -1)
                {
                    // With the cursor at 0, slot 0 is tried on its own first.
                    if (g_ID == 0)
                    {
                        if (m_bArrayThreadID[g_ID] == false)
                        {
                            m_bArrayThreadID[g_ID] = true;
                            g_ID++;
                            res = 0;
                        }
                    }
                }

                if (res == -1)
                {
                    // Normal case, scanning upward from the cursor. For example, with g_ID = 3 and
                    // slot 3 free, the result is 3 and g_ID becomes 4; a lower slot freed
                    // meanwhile is not revisited until the cursor wraps.
                    for (i = g_ID; i < m_bArrayThreadID.Length; i++)
                    {
                        if (m_bArrayThreadID[i] == true)
                        {
                            continue;
                        }

                        m_bArrayThreadID[i] = true;
                        res = i;
                        g_ID = i;
                        g_ID++;
                        break;
                    }
                }
            }

            return res;
        }

        private string m_strPassword = "";
        /// <summary>
        /// Leaves the writer uninitialized; Init must be called before any frame is written.
        /// </summary>
        public SecWriter()
        {
            m_Sec.thread_id = 0;
        }

        /// <summary>
        /// Opens a non-fisheye backup: the file name is cleaned, joined to strPath, and passed on
        /// to Init with fisheye defaults.
        /// </summary>
        public SecWriter(string strPath, string strFileName, string strDevName, string strCamName, string strPassword, int nTrackID, 
            int numOfMasking, PrivacyMasking[] maskingList, bool bDigitalSignature, string pfx_Password, string pfx_File_Path, string posName,
            bool copyViewer = true, MULTI_BACKUP_TYPE multiType = MULTI_BACKUP_TYPE.NONE, TimeZoneInfo2 timeZone = null)
        {
            m_timeZoneInfo = timeZone;

            m_Sec.thread_id = 0;

            // Each character that Windows forbids in file names becomes '.', so a camera name such
            // as "Cam 1/2" gives "Cam 1.2".
            strFileName = strFileName.Replace("\\", ".").Replace("/", ".").Replace(":", ".").Replace("*", ".").Replace("?", ".")
                .Replace("\"", ".").Replace("<", ".").Replace(">", ".").Replace("|", ".");

            var path = strPath.Split('\\');

            // A root path such as "D:\" splits into "D:" and an empty part, so the name is
            // appended straight to "D:\" to avoid a doubled separator; any other path, such as
            // "C:\Backup", gives "C:\Backup\name".
            var loc = path[0] + "\\";

            if (path.Length == 2 && path[1] == "")
            {
                strPath = loc + strFileName;
            }
            else
            {
                strPath = strPath + "\\" + strFileName;
            }

            Init(strPath, strDevName, strCamName, strPassword, nTrackID, numOfMasking, maskingList, bDigitalSignature, pfx_Password, 
                pfx_File_Path, copyViewer, posName, multiType,
                FISHEYE_LENS_TYPE.NONE, PTZ_INSTALL_TYPE.NONE, DEWARP_VIEWMODE_TYPE.NONE, 0, null);
        }

        /// <summary>
        /// Same as the other constructor but also passes fisheye lens, mount position, view mode
        /// and sub-views into the SEC header; it also stores multiType before Init runs.
        /// </summary>
        public SecWriter(string strPath, string strFileName, string strDevName, string strCamName, string strPassword, int nTrackID, 
            FISHEYE_LENS_TYPE nLensType, PTZ_INSTALL_TYPE nPosition, DEWARP_VIEWMODE_TYPE nViewType, int nSubViewNum, subviewinfo_s[] lstSubviewInfo , 
            int numOfMasking, PrivacyMasking[] maskingList, bool bDigitalSignature, string pfx_Password, string pfx_File_Path, string posName,
            bool copyViewer = true, MULTI_BACKUP_TYPE multiType = MULTI_BACKUP_TYPE.NONE, TimeZoneInfo2 timeZone = null)
        {
            m_timeZoneInfo = timeZone;

            m_Sec.thread_id = 0;
            m_nMultiChBackup = multiType;

            strFileName = strFileName.Replace("\\", ".").Replace("/", ".").Replace(":", ".").Replace("*", ".").Replace("?", ".")
                .Replace("\"", ".").Replace("<", ".").Replace(">", ".").Replace("|", ".");

            var path = strPath.Split('\\');

            var loc = path[0] + "\\";

            if (path.Length == 2 && path[1] == "")
            {
                strPath = loc + strFileName;
            }
            else
            {
                strPath = strPath + "\\" + strFileName;
            }

            Init(strPath, strDevName, strCamName, strPassword, nTrackID, numOfMasking, maskingList, bDigitalSignature, pfx_Password, 
                pfx_File_Path, copyViewer, posName, multiType,
                nLensType, nPosition, nViewType, nSubViewNum, lstSubviewInfo);
        }

        /// <summary>
        /// Finalizes an unclosed session when the object is collected; Close does nothing if the
        /// writer was never initialized or is already closed.
        /// </summary>
        ~SecWriter()
        {
            Close();
        }

        /// <summary>
        /// Converts the caller's password, fisheye settings and masking list into m_Sec, then runs
        /// the override Init, which sets the file location and starts the native session.
        /// </summary>
        public void Init(string strFileName, string strDevName, string strCamName, string strPassword, int nTrackID, 
            int numOfMasking, PrivacyMasking[] maskingList, bool bDigitalSignature, string pfx_Password, 
            string pfx_File_Path, bool copyViewer, string posName, MULTI_BACKUP_TYPE multiType,
            FISHEYE_LENS_TYPE nLensType = FISHEYE_LENS_TYPE.NONE, PTZ_INSTALL_TYPE nPosition = PTZ_INSTALL_TYPE.NONE,
            DEWARP_VIEWMODE_TYPE nViewType = DEWARP_VIEWMODE_TYPE.NONE, int nSubViewNum = 0, subviewinfo_s[] lstSubviewInfo = null)
        {
            SetPassword(strPassword);


            m_Sec.nLensType = nLensType;
            m_Sec.nPosition = nPosition;
            m_Sec.nSubViewNum = nSubViewNum;
            m_Sec.nViewType = ConvertViewTypeSEC(nLensType, nViewType);

            // The array is always 9 long, as the marshalling needs, whether or not sub-views are
            // given; a null list is replaced by an empty one of the same size.
            m_Sec.subviewInfo = new subviewinfo_s[9];
            if (lstSubviewInfo == null)
            {
                lstSubviewInfo = new subviewinfo_s[9];
            }

            // Sub-views are copied only when the count is 1..9; otherwise every entry stays
            // zeroed.
            if (nSubViewNum != 0 && nSubViewNum <= 9)
            {
                for (int i = 0; i < nSubViewNum; i++)
                {
                    m_Sec.subviewInfo[i] = lstSubviewInfo[i];
                }
            }

            m_Sec.nPrivacyMasking = numOfMasking;
            m_Sec.privacyMasking = new privacy_masking_s[50];
            // Entries are copied only when the count is 1..50, and maskingList must hold at least
            // that many items.
            if (numOfMasking != 0 && numOfMasking <= 50)
            {
                for (int i = 0; i < numOfMasking; i++)
                {
                    privacy_masking_s privacy;
                    privacy = new privacy_masking_s();
                    Point p1 = maskingList[i].left_up;
                    Point p2 = maskingList[i].right_down;
                    bool allTime = maskingList[i].isFullLengthMasking;

                    // Time-limited masks are converted to time_t seconds; full-length masks keep
                    // zero times and are marked by bAllTime instead.
                    if (!maskingList[i].isFullLengthMasking)
                    {
                        DateTime st = maskingList[i].start_time.ToDateTime();
                        DateTime et = maskingList[i].end_time.ToDateTime();

                        if (m_timeZoneInfo == null)
                        {
                            privacy.start_time = (UInt32)CommUtil.ConvertDateTimeToTimeT(st);
                            privacy.end_time = (UInt32)CommUtil.ConvertDateTimeToTimeT(et);
                        }
                        else
                        {
                            privacy.start_time = (UInt32)m_timeZoneInfo.ConvertDateTimeToTimeT(st);
                            privacy.end_time = (UInt32)m_timeZoneInfo.ConvertDateTimeToTimeT(et);
                        }
                    }

                    // Corners are ordered so that p1 (300,50) and p2 (100,200) become x1 100, x2
                    // 300, y1 50, y2 200; values are truncated to short.
                    if (p1.X < p2.X)
                    {
                        privacy.x1 = (short)p1.X;
                        privacy.x2 = (short)p2.X;
                    }
                    else
                    {
                        privacy.x2 = (short)p1.X;
                        privacy.x1 = (short)p2.X;
                    }

                    if (p1.Y < p2.Y)
                    {
                        privacy.y1 = (short)p1.Y;
                        privacy.y2 = (short)p2.Y;
                    }
                    else
                    {
                        privacy.y2 = (short)p1.Y;
                        privacy.y1 = (short)p2.Y;
                    }

                    privacy.bAllTime    = allTime ? 1 : 0;
                    privacy.masking_type = maskingList[i].masking_type;

                    m_Sec.privacyMasking[i] = privacy;
                }
            }

            Init(strFileName, strDevName, strCamName, nTrackID, numOfMasking, bDigitalSignature, pfx_Password, pfx_File_Path, copyViewer, posName, multiType);
        }

        /// <summary>
        /// Returns the channel number last given out, which is 0 after a START or single Init and n
        /// after the nth MULTI Init.
        /// </summary>
        public int GetMultiBackupCount()
        {
            return globalChannelId;
        }

        /// <summary>
        /// Closes any earlier session, works out the folder, file name and thread id for the chosen
        /// mode, fills the rest of m_Sec, and starts the native session; any exception is only
        /// traced, which leaves the writer uninitialized.
        /// </summary>
        public override void Init(string strFileName, string strDevName, string strCamName, int nTrackID, int numofMasking, 
            bool bDigitalSignature, string pfx_Password, string pfx_File_Path, bool copyViewer, string posName, MULTI_BACKUP_TYPE multiType)
        {

            m_strDeviceName = strDevName;
            m_strCameraName = strCamName;
            m_nTrackID = nTrackID;

            m_nMultiChBackup = multiType;

            CopyViewer = copyViewer;

            try
            {
                // Finalizes any session left open from an earlier Init, so the object can be
                // reused.
                Close();

                string sPath = CommUtil.GetInstPathRegValue();
                // The viewer folder is set only when copyViewer is true; it is also the source of
                // the DLL copied at the end.
                if (copyViewer) m_Sec.viewer_folder = sPath + "\\System";

                if (multiType != MULTI_BACKUP_TYPE.NONE) // multi
                {
                    m_strOrgFileName = string.Copy(strFileName);
                    m_strFileName = m_strOrgFileName;

                    if (File.Exists(m_strFileName))
                    {
                        File.Delete(m_strFileName);
                    }

                    // The native side takes the name without folder or extension: "D:\bk\cam1.sec"
                    // gives "cam1", cut at the first ".sec" or ".SEC".
                    m_Sec.file_name = m_strFileName.Substring(m_strFileName.LastIndexOf("\\") + 1);
                    if (m_Sec.file_name.IndexOf(".sec") != -1)
                    {
                        m_Sec.file_name = m_Sec.file_name.Substring(0, m_Sec.file_name.IndexOf(".sec"));
                    }
                    else if (m_Sec.file_name.IndexOf(".SEC") != -1)
                    {
                        m_Sec.file_name = m_Sec.file_name.Substring(0, m_Sec.file_name.IndexOf(".SEC"));
                    }

                    m_Sec.folder_name = m_strFileName.Substring(0, m_strFileName.LastIndexOf("\\") + 1);
                    // The folder taken from the path is replaced by the shared folder, so MULTI
                    // writers write where START put its files.
                    m_Sec.channelId = 1;
                    m_Sec.folder_name = globalBackupFolder;

                    if (multiType == MULTI_BACKUP_TYPE.START)
                    {
                        m_Sec.folder_name = globalBackupFolder;

                        // Folder named after the local start time, used only when no shared folder
                        // or list name exists yet.
                        var folder = "Multichannelbackup_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");

                        if (globalBackupFileName == "")
                        {
                            globalBackupFileName = folder;
                        }

                        // The list info is kept so GetSecListInfo can later hand it to
                        // TerminateSecList.
                        m_SecListInfo.file_name = globalBackupFileName;
                        m_SecListInfo.thread_id = m_Sec.thread_id;
                        m_SecListInfo.viewer_folder = m_Sec.viewer_folder;

                        if (m_Sec.folder_name == "")
                        {
                            m_Sec.folder_name = m_strFileName.Substring(0, m_strFileName.LastIndexOf("\\") + 1) + folder + "\\";
                        }

                        m_SecListInfo.folder_name = m_Sec.folder_name;
                        // Published so that every following MULTI writer uses this same folder.
                        globalBackupFolder = m_Sec.folder_name;

                        init_sec_list(ref m_SecListInfo);
                    }
                }
                else // single
                {
                    m_strOrgFileName = string.Copy(strFileName);
                    // A single backup gets a unique name from InsertKey, and any existing file of
                    // that name is deleted.
                    m_strFileName = InsertKey(m_strOrgFileName);

                    if (File.Exists(m_strFileName))
                    {
                        File.Delete(m_strFileName);
                    }

                    m_Sec.file_name = m_strFileName.Substring(m_strFileName.LastIndexOf("\\") + 1);
                    if (m_Sec.file_name.IndexOf(".sec") != -1)
                    {
                        m_Sec.file_name = m_Sec.file_name.Substring(0, m_Sec.file_name.IndexOf(".sec"));
                    }
                    else if (m_Sec.file_name.IndexOf(".SEC") != -1)
                    {
                        m_Sec.file_name = m_Sec.file_name.Substring(0, m_Sec.file_name.IndexOf(".SEC"));
                    }

                    // Only single backups reserve a pool slot; multi-channel writers keep the
                    // thread id already in m_Sec.
                    m_Sec.thread_id = GetNextID();
                    m_Sec.channelId = 0;
                    m_Sec.folder_name = m_strFileName.Substring(0, m_strFileName.LastIndexOf("\\") + 1);
                }

                if(m_timeZoneInfo != null)
                {
                    // The device time zone from the XML form is copied field by field into the
                    // native TIME_ZONE_INFORMATION layout.
                    TimeZoneInformationXml xmlInfo = m_timeZoneInfo.GetTimeZoneInfoXml();

                    m_Sec.device_timezone.Bias              = xmlInfo.Bias;
                    m_Sec.device_timezone.DaylightBias      = xmlInfo.DaylightBias;
                    m_Sec.device_timezone.DaylightDate.wYear = xmlInfo.DaylightDate.wYear;
                    m_Sec.device_timezone.DaylightDate.wMonth = xmlInfo.DaylightDate.wMonth;
                    m_Sec.device_timezone.DaylightDate.wDay = xmlInfo.DaylightDate.wDay;
                    m_Sec.device_timezone.DaylightDate.wDayOfWeek = xmlInfo.DaylightDate.wDayOfWeek ;
                    m_Sec.device_timezone.DaylightDate.wHour = xmlInfo.DaylightDate.wHour ;
                    m_Sec.device_timezone.DaylightDate.wMinute = xmlInfo.DaylightDate.wMinute;
                    m_Sec.device_timezone.DaylightDate.wSecond = xmlInfo.DaylightDate.wSecond;
                    m_Sec.device_timezone.DaylightDate.wMilliseconds = xmlInfo.DaylightDate.wMilliseconds;
                    m_Sec.device_timezone.DaylightName = xmlInfo.DaylightName;
                    m_Sec.device_timezone.StandardBias = xmlInfo.StandardBias;
                    m_Sec.device_timezone.StandardDate.wYear = xmlInfo.StandardDate.wYear ;
                    m_Sec.device_timezone.StandardDate.wMonth = xmlInfo.StandardDate.wMonth ;
                    m_Sec.device_timezone.StandardDate.wDay = xmlInfo.StandardDate.wDay ;
                    m_Sec.device_timezone.StandardDate.wDayOfWeek = xmlInfo.StandardDate.wDayOfWeek ;
                    m_Sec.device_timezone.StandardDate.wHour = xmlInfo.StandardDate.wHour ;
                    m_Sec.device_timezone.StandardDate.wMinute = xmlInfo.StandardDate.wMinute;
                    m_Sec.device_timezone.StandardDate.wSecond = xmlInfo.StandardDate.wSecond;
                    m_Sec.device_timezone.StandardDate.wMilliseconds = xmlInfo.StandardDate.wMilliseconds;
                    m_Sec.device_timezone.StandardName = xmlInfo.StandardName;
                }

                // Largest size one output file may reach, taken from the base writer.
                m_Sec.file_capacity = (UInt32)MAX_FILE_LENGTH;
                m_Sec.skip_len = 3;
                m_Sec.device_name = strDevName == null ? "" : strDevName;
                m_Sec.channel_name = strCamName == null ? "" : strCamName;
                m_Sec.model = "";
                m_Sec.rec_model = "";
                m_Sec.chPassword = m_strPassword == null ? "" : m_strPassword;

                // Encryption is switched on exactly when a non-empty password was set through
                // SetPassword.
                m_Sec.bEncrypt = 
                    m_Sec.chPassword == "" ? (char)0 : (char)1;

                m_Sec.pos_name = posName;  

                // A -1 from GetNextID means all 256 ids are taken; the throw skips init_sec_backup
                // and goes straight to the handler below.
                if (m_Sec.thread_id == -1)
                {
                    Trace.WriteLine("[EXCEPTION] SecWriter.Init(): Thread id is -1");
                    throw new Exception("GetNextID() return -1");
                }

                m_Sec.pos_name = "";  // 최단거리 GPS 도 없앰
                m_Sec.nMaxWidth = 0;
                m_Sec.nMaxHeight = 0;

                m_Sec.bDigitalSignature = bDigitalSignature ? (char)1 : (char)0;
                m_Sec.pfx_file_path = pfx_File_Path;
                m_Sec.pfx_password = pfx_Password;

                // START and single Inits reset the counter to 0 and each MULTI Init raises it by
                // 1, so channels run 0, 1, 2 and so on.
                if (multiType == MULTI_BACKUP_TYPE.MULTI)
                {
                    globalChannelId++;
                }
                else
                {
                    globalChannelId = 0; 
                }


                m_Sec.channelId = globalChannelId;

                // Same lock as Close, so setting m_bInit and starting the session cannot
                // interleave with a concurrent finalize.
                lock (this)
                {
                    m_bInit = true;
                    int result = init_sec_backup(ref m_Sec);
                    Trace.WriteLine("SEC init_sec_backup returns~~~~~~      " + result);
                    Trace.WriteLine("SEC         THREAD ID         returns~~~~~~      " + m_Sec.thread_id);
                }

                // Copies a DLL from the viewer folder into the backup folder when it is not there
                // yet; a failed copy is caught below and only traced, after the session has
                // already started.
                if (!File.Exists(m_Sec.folder_name + "\\D3DX9_43.dll")) {
                    File.Copy(m_Sec.viewer_folder+ "\\D3DX9_43.dll", m_Sec.folder_name + "\\D3DX9_43.dll");
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine("[EXCEPTION] SecWriter.Init() : " + exception.Message);
            }
        }

        public void SetPassword(string strPassword)
        {
            m_strPassword = strPassword;
        }

        /// <summary>
        /// Finalizes the session started by Init and returns the name of the finished file, or null
        /// when nothing was open, so repeated calls are harmless.
        /// </summary>
        public override string Close()
        {
            lock (this)
            {
                if (m_bInit == true)
                {
                    // Cleared before merging so a second Close, including the one from the
                    // finalizer, does nothing.
                    m_bInit = false;

                    merge_sec_file(ref m_Sec);

                    lock (m_objLock)
                    {
                        if (m_nMultiChBackup == MULTI_BACKUP_TYPE.NONE)
                        {
                            // Frees the single writer's pool slot for reuse by GetNextID.
                            m_bArrayThreadID[m_Sec.thread_id] = false;
                        }
                        if (m_nMultiChBackup != MULTI_BACKUP_TYPE.NONE)
                        {
                            // A multi-channel writer moves the search cursor to its own id instead
                            // of freeing a slot.
                            g_ID = m_Sec.thread_id;
                        }
                        Trace.WriteLine("SEC        CLOSE          SEC thread id returns~~~~~~      " + m_Sec.thread_id);
                    }

                    string fileName = null;

                    if (m_nMultiChBackup == MULTI_BACKUP_TYPE.NONE)
                    {
                        // A single file is renamed by the base writer to include its start and end
                        // times, and that new name is returned.
                        fileName = RenameWithStartEndTime();
                    }
                    else
                    {
                        fileName = m_Sec.file_name;
                    }

                    base.Close();

                    return fileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a copy of the list info that a START writer filled; it is empty for any other
        /// writer.
        /// </summary>
        public SEC_LIST_INFO GetSecListInfo()
        {
            return new SEC_LIST_INFO()
            {
                folder_name = m_SecListInfo.folder_name,
                file_name = m_SecListInfo.file_name,
                viewer_folder = m_SecListInfo.viewer_folder,
                thread_id = m_SecListInfo.thread_id
            };
        }

        /// <summary>
        /// Closes the multi-channel list and resets the shared folder, file name and channel
        /// counter, so the next START creates a new folder and numbering starts over.
        /// </summary>
        public int TerminateSecList(SEC_LIST_INFO secListInfo)
        {
            var result = term_sec_list(ref secListInfo);
            Trace.WriteLine("MMMMMMMMMMMMulti          SEC term_sec_list        returns~~~~~~      " + result);

            globalChannelId = 0;
            globalBackupFolder = "";
            globalBackupFileName = "";

            m_Sec.thread_id = 0;

            return result;
        }

        /// <summary>
        /// Returns the sampling-frequency index used in AAC headers, from 0 for 96000 Hz to 12 for
        /// 7350 Hz; an unlisted rate gives 8, the index for 16000 Hz.
        /// </summary>
        public UInt32 Get_AAC_SampleFrequency(AudioFrame frame)
        {
            // AAC frame에서 sampling 정보를 가져옴.
            switch (frame.m_nSampling)
            {
                case 96000:
                    return 0;

                case 88200:
                    return 1;

                case 64000:
                    return 2;

                case 48000:
                    return 3;

                case 44100:
                    return 4;

                case 32000:
                    return 5;

                case 24000:
                    return 6;

                case 22050:
                    return 7;

                case 16000:
                    return 8;

                case 12000:
                    return 9;

                case 11025:
                    return 10;

                case 8000:
                    return 11;

                case 7350:
                    return 12;

                default:
                    return 8; // Default : 16000Hz
            }
        }

        /// <summary>
        /// Maps the dewarp view mode to the code stored in the SEC header; NONE is stored as
        /// overview, and unlisted modes become single rectangle.
        /// </summary>
        public static FISHEYE_VIEWMODE_TYPE_SEC ConvertViewTypeSEC(FISHEYE_LENS_TYPE nLensType, DEWARP_VIEWMODE_TYPE view)
        {

            switch (view)
            {
                case DEWARP_VIEWMODE_TYPE.NONE:
                case DEWARP_VIEWMODE_TYPE.OVERVIEW:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_OVERVIEW;
                case DEWARP_VIEWMODE_TYPE.PANORAMA:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_SINGLE_PANORAMA;
                case DEWARP_VIEWMODE_TYPE.DOUBLE_PANORAMA:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_DOUBLE_PANORAMA;

                case DEWARP_VIEWMODE_TYPE.QUARDVIEW:
                case DEWARP_VIEWMODE_TYPE.ONEOVERVIEW_FOURRECTANGLE:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_QUARD;
                case DEWARP_VIEWMODE_TYPE.SINGLEVIEW:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_RECTANGLE;
                // For this mode one lens type gets the rectangles-then-panorama layout code, and
                // every other lens gets panorama-then-rectangles.
                case DEWARP_VIEWMODE_TYPE.ONEPANORAMA_TWORECTANGLE:
                    if(nLensType == FISHEYE_LENS_TYPE.BOOWONOPTICALS )
                    {
                        return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_TWO_RECTANGLE_PANORAMA;
                    }
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_PANORAMA_TWO_RECTANGLE;
                case DEWARP_VIEWMODE_TYPE.ONEOVERVIEW_TREERECTANGLE:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_OVERVIEW_TREE_RECTANGLE;
                case DEWARP_VIEWMODE_TYPE.ONEOVERVIEW_OCTARECTANGLE:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_OVERVIEW_EIGHT_RECTANGLE;
                default:
                    return FISHEYE_VIEWMODE_TYPE_SEC.VIEWTYPE_RECTANGLE;
            }
        }

    }
}
