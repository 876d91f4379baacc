/*
 * Holds the shared base for reading recorded backup files, plus a struct that lays out an audio
 * header with packed bit fields. BaseReader opens a file read-only, then runs three virtual hooks
 * that subclasses override to parse indexes and file info. If any step throws, the stream is
 * closed and Init returns false. Frame access methods return null or empty results until a
 * subclass overrides them. Path-derived properties such as FileName and CameraName work from the
 * stored path, which is set only after a successful Init.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using static RENSATO.SSM.Libraries.DataStructure.Backup.SecReader;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    #region External Structure

    /// <summary>
    /// Marshalled header layout: vendor_name is a fixed 8-character string and time_zone a fixed
    /// 172-byte block. The last field packs channel, sampling, bits and reserved into one uint.
    /// </summary>
    public struct XNS_AUDIO_HEADER
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 8)]
        public string vendor_name;
        public uint major_ver;
        public uint minor_ver;
        public uint header_size;
        public uint media_type;

        public uint mic_index;
        public XNSE_MEDIA_CODEC codec_type;
        public uint time_stamp;
        public uint frame_size;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 172)]
        public byte[] time_zone;


        /// <summary>
        /// Bit layout: bits 0-1 channel, 2-7 sampling, 8-11 bits, 12-31 reserved. Each setter masks
        /// the value to its width and keeps the other fields. For example, channel 2, sampling 5
        /// and bits 4 give 2 | 20 | 1024 = 1046, and (1046 &amp; 0xFC) &gt;&gt; 2 reads back 5.
        /// </summary>
        uint bit_split;
        public uint channel
        {
            get { return bit_split & 0x3; }
            set { bit_split = (bit_split & 0xFFFFFFFC) | (value & 0x3); }
        }
        public uint sampling
        {
            get { return (bit_split & 0xFC) >> 2; }
            set { bit_split = (bit_split & 0xFFFFFF03) | ((value & 0x3F) << 2); }
        }
        public uint bits
        {
            get { return (bit_split & 0xF00) >> 8; }
            set { bit_split = (bit_split & 0xFFFFF0FF) | ((value & 0xF) << 8); }
        }

        public uint reserved
        {
            get { return (bit_split & 0xFFFFF000) >> 12; }
            // Keeps only the low 12 bits holding channel, sampling and bits before placing a
            // 20-bit value above them.
            set { bit_split = (bit_split & 0xFFF) | ((value & 0xFFFFF) << 12); }
        }

    }

    #endregion

    public class BaseReader
    {
        /// <summary>
        /// Counter kept in the upper half of the uint range. The first ID handed out is 0x80000001.
        /// </summary>
        private static uint g_NextDumpCamID = 0x80000000;
        private static uint GetNextDumpCamID()
        {
            g_NextDumpCamID++;
            // Incrementing 0xFFFFFFFF wraps to 0 in unchecked arithmetic, so this pulls the
            // counter back to 0x80000000.
            if (g_NextDumpCamID < 0x80000000)
            {
                g_NextDumpCamID = 0x80000000;
            }
            return g_NextDumpCamID;
        }

        protected FileStream m_fsReader;
        protected uint m_nWidth;
        protected uint m_nHeight;
        protected CODEC_TYPE m_nVideoCodec;
        protected CODEC_TYPE m_nAudioCodec;
        protected long m_nEndFramePosition;
        protected long m_nCurPosition;
        protected string m_strFilePath = "";
        /// <summary>
        /// Each reader gets a fresh random Guid unless a caller replaces it through CamUuid.
        /// </summary>
        protected Guid m_nCamUuid = Guid.NewGuid();
        protected int m_nCurIFrameIndex;


        #region Public Method

        public BaseReader()
        {
        }

        public BaseReader(string strFileName)
        {
            Init(strFileName);
        }
        ~BaseReader()
        {
            Close();
        }

        /// <summary>
        /// Runs a single pass, so any exception from opening or parsing lands in one catch.
        /// </summary>
        public bool Init(string strFileName)
        {
            bool bResult = true;
            do
            {
                try
                {
                    m_fsReader = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
                    // Hooks run in this order on the open stream: I-frame index, time index, then
                    // file info. ReadPrivacyMaskIndex is not called here.
                    ReadIFrameIndex();
                    ReadTimeIndex();
                    ReadFileInfo();
                    // Set last, so FilePath stays at its previous value when parsing fails.
                    m_strFilePath = strFileName;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("[EXCEPTION] SecReader.Init() : " + ex.Message);
                    bResult = false;
                    // Releases the handle if the stream was opened before a hook threw, and leaves
                    // IsClose true.
                    if (m_fsReader != null)
                    {
                        m_fsReader.Close();
                    }
                    m_fsReader = null;
                }
            } while (false);
            return bResult;
        }
        /// <summary>
        /// Can be called repeatedly; the finalizer calls it as well.
        /// </summary>
        public void Close()
        {
            if (m_fsReader != null)
            {
                m_fsReader.Close();
            }
            m_fsReader = null;
        }

        #endregion

        #region Empty Method
        /// <summary>
        /// Parsing hooks that do nothing here; subclasses read their format through m_fsReader.
        /// </summary>
        protected virtual void ReadFileInfo() { }
        protected virtual void ReadTimeIndex() { }
        protected virtual void ReadPrivacyMaskIndex() { }
        protected virtual void ReadIFrameIndex() { }

        /// <summary>
        /// The base returns an empty list here, whereas the frame getters below return null.
        /// </summary>
        public virtual List<SecReader.SEC_PRIVACY_MASK> GetPrivacyMaskList()
        {
            return new List<SecReader.SEC_PRIVACY_MASK>();
        }
        public virtual Frame GetNextFrame(MEDIA_TYPE nMediaType) { return null; }
        public virtual Frame GetNextVideoIFrame(int nSpeed) { return null; }
        public virtual Frame GetVideoIFrame(int nIFrameIndex) { return null; }
        public virtual Frame GetVideoIFrame(SYSTEM_TIME tRecTime) { return null; }
        public virtual List<Frame> GetVideoFramesByGOP(int nIFrameIndex)
        {
            return null;
        }
        #endregion

        #region Public Property
        public string FilePath
        {
            get { return m_strFilePath; }
        }

        public string FileName
        {
            // With no backslash, LastIndexOf gives -1, so the whole path is returned.
            get { return m_strFilePath.Substring(m_strFilePath.LastIndexOf("\\") + 1); }
        }

        public string CameraName
        {
            get
            {
                if (m_strFilePath.LastIndexOf("\\") > 0)
                {
                    string filename = this.FileName;
                    // Strips a trailing parenthesised tag longer than seven characters. For
                    // D:\rec\Lobby(0123456789).sec, ')' is at 16 and '(' at 5, and 11 > 8 gives
                    // "Lobby". Otherwise the full path is returned.
                    if (filename.LastIndexOf(")") - filename.LastIndexOf("(") > 8)
                    {
                        return filename.Substring(0, filename.LastIndexOf("("));
                    }
                }
                return m_strFilePath;
            }
        }

        /// <summary>
        /// True until Init succeeds, and again after Close or a failed Init.
        /// </summary>
        public bool IsClose
        {
            get
            {
                if (m_fsReader == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public uint Width
        {
            get { return m_nWidth; }
        }
        public uint Height
        {
            get { return m_nHeight; }
        }
        public CODEC_TYPE VideoCodec
        {
            get { return m_nVideoCodec; }
        }
        public CODEC_TYPE AudioCodec
        {
            get { return m_nAudioCodec; }
        }
        public Guid CamUuid
        {
            get { return m_nCamUuid; }
            set { m_nCamUuid = value; }
        }
        #endregion

    }
}
