/*
 * Base class for backup writers. It creates an output file whose name carries a random
 * 32-character key, and later renames every file that shares that keyed name so the key becomes a
 * start/end time stamp. Init closes any earlier stream, stores the device, camera, track and POS
 * details, gives the name a new key and recreates the file. The frame-writing methods here return
 * 0 for subclasses to override. Close releases the stream and resets the per-file state.
 * RenameWithStartEndTime relies on m_strKey, m_tStart and m_tEnd, so it is meaningful only after
 * Init has run and both times have been filled in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    public class BaseWriter
    {
        // constants
        protected static int MAX_FILE_LENGTH = 2000000000; // 2GB
        protected static int MAX_REC_SECOND = 86400;       // 24Hours

        // members
        protected string m_strKey = null;
        protected bool m_bInit = false;

        protected string m_strFileName = "";
        protected string m_strOrgFileName = "";
        protected string m_strDeviceName = "";
        protected string m_strCameraName = "";
        protected int m_nTrackID = -1;
        protected string m_nEposName = "";

        protected FileStream m_fsWriter = null;

        /// <summary>
        /// Close deletes the file when this is still false, so a file that never had its flag set
        /// is not left on disk.
        /// </summary>
        protected bool m_bFirstFrame = false;

        /// <summary>
        /// Carries over between GetNextFileName calls, so numbering continues from the last suffix
        /// used rather than restarting at 1.
        /// </summary>
        protected int m_nFileIndex = 0;

        protected uint m_nWidth = 0;
        protected uint m_nHeight = 0;
        protected CODEC_TYPE m_nVideoCodec = CODEC_TYPE.NONE;
        protected CODEC_TYPE m_nAudioCodec = CODEC_TYPE.NONE;

        protected SYSTEM_TIME m_tStart;
        protected SYSTEM_TIME m_tEnd;
        protected SYSTEM_TIME CurrentRecordingDate;

        protected uint m_nStartTimeT = 0;
        protected int m_nNumberofMask = 0;

        public BaseWriter()
        {

        }

        public BaseWriter(string strFileName, string strDevName, string strCamName, int nTrackID)
            : this(strFileName, strDevName, strCamName, nTrackID, String.Empty)
        {
        }

        public BaseWriter(string strFileName, string strDevName, string strCamName, int nTrackID, string posName)
        {
            Init(strFileName, strDevName, strCamName, nTrackID, posName);
        }

        /// <summary>
        /// Exceptions are only traced, so if the stream cannot be created m_fsWriter stays null and
        /// IsClose reports true.
        /// </summary>
        public virtual void Init(string strFileName, string strDevName, string strCamName, int nTrackID, string posName = "")
        {
            try
            {
                // Closing first releases any previous stream, and deletes its file when no first
                // frame was flagged, before the fields are overwritten.
                Close();

                m_strOrgFileName = String.Copy(strFileName);
                // Each Init produces a new key, so "C:\bk\save01.mp4" becomes "C:\bk\save01<32
                // random chars>.mp4".
                m_strFileName = InsertKey(m_strOrgFileName);
                m_strDeviceName = strDevName;
                m_strCameraName = strCamName;
                m_nTrackID = nTrackID;
                m_nEposName = posName;

                // FileMode.Create would truncate anyway; the file is removed up front so the new
                // stream starts from an empty file.
                if (File.Exists(m_strFileName))
                    File.Delete(m_strFileName);

                m_fsWriter = new FileStream(m_strFileName, FileMode.Create, FileAccess.ReadWrite);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] BaseWriter.Init() : " + ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as the shorter Init, but it also stores the masking count; the signature,
        /// viewer and multi-backup arguments are left for overrides to use.
        /// </summary>
        public virtual void Init(string strFileName, string strDevName, string strCamName, int nTrackID, int numofMasking, bool bDigitalSignature, string pfx_Password, string pfx_File_Path, bool copyViewer, string posName, SecWriter.MULTI_BACKUP_TYPE multiType)
        {
            try
            {
                Close();

                m_strOrgFileName = String.Copy(strFileName);
                m_strFileName = InsertKey(m_strOrgFileName);
                m_strDeviceName = strDevName;
                m_strCameraName = strCamName;
                m_nTrackID = nTrackID;
                m_nNumberofMask = numofMasking;
                m_nEposName = posName;

                if (File.Exists(m_strFileName))
                    File.Delete(m_strFileName);

                m_fsWriter = new FileStream(m_strFileName, FileMode.Create, FileAccess.ReadWrite);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] BaseWriter.Init() : " + ex.Message);
            }
        }

        /// <summary>
        /// Always returns null here. Width, height and codecs are reset so the next file starts
        /// with fresh stream parameters.
        /// </summary>
        public virtual string Close()
        {
            try
            {
                if (m_fsWriter != null)
                {
                    m_fsWriter.Close();

                    if (m_bFirstFrame == false)
                        File.Delete(m_strFileName);
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] BaseWriter.Close() : " + ex.Message);
            }

            m_fsWriter = null;

            m_bFirstFrame = false;

            m_nWidth = 0;
            m_nHeight = 0;
            m_nVideoCodec = CODEC_TYPE.NONE;
            m_nAudioCodec = CODEC_TYPE.NONE;

            return null;
        }

        /// <summary>
        /// Base implementation writes nothing and returns 0.
        /// </summary>
        public virtual int WriteVideoFrame(VideoFrame frame, bool bHasMaskingFrame = false)
        {
            return 0;
        }

        public virtual int WriteAudioFrame(AudioFrame frame)
        {
            return 0;
        }

        public virtual int WriteMetaFrame(MetaFrame frame)
        {
            return 0;
        }

        // methods      
        public string RenameWithStartEndTime()
        {
            string strTime = string.Empty;
            string strRenamedFilePath = string.Empty;

            // A negative track ID leaves out the ID part. For example, a start of 2021-01-01
            // 12:00:05 and an end of 12:30:10 give "_20210101_120005_123010", and track 7 adds
            // "_ID_0007".
            if (m_nTrackID < 0)
            {
                strTime = string.Format("_{0:d04}{1:d02}{2:d02}_{3:d02}{4:d02}{5:d02}_{6:d02}{7:d02}{8:d02}", m_tStart.wYear, m_tStart.wMonth, m_tStart.wDay, m_tStart.wHour, m_tStart.wMinute, m_tStart.wSecond, m_tEnd.wHour, m_tEnd.wMinute, m_tEnd.wSecond);
            }
            else
            {
                strTime = string.Format("_{0:d04}{1:d02}{2:d02}_{3:d02}{4:d02}{5:d02}_{6:d02}{7:d02}{8:d02}_ID_{9:d04}", m_tStart.wYear, m_tStart.wMonth, m_tStart.wDay, m_tStart.wHour, m_tStart.wMinute, m_tStart.wSecond, m_tEnd.wHour, m_tEnd.wMinute, m_tEnd.wSecond, m_nTrackID);
            }

            try
            {
                // Splits at the last backslash, so a path with no backslash throws here and the
                // method returns null.
                string dirName = m_strFileName.Substring(0, m_strFileName.LastIndexOf("\\"));
                string fileName = m_strFileName.Substring(dirName.Length + 1, (m_strFileName.Length - (dirName.Length + 1)));

                // Ex) "save01.mp4_abcdsefghi" --> "save01_202101011200_021010"
                if (fileName.LastIndexOf(".") == fileName.Length - 4)
                {
                    fileName = fileName.Substring(0, fileName.LastIndexOf("."));
                }
                // A bare drive such as "D:" would mean the current directory on that drive, so a
                // backslash is added to point at its root.
                if (dirName.IndexOf(":") == dirName.Length - 1)
                    dirName = dirName + "\\";

                DirectoryInfo DInfo = new DirectoryInfo(dirName);

                // The search pattern is the keyed base name, so it matches the main file and any
                // companion files created with the same key; the path of the last one renamed is
                // returned.
                foreach (FileInfo fi in DInfo.GetFiles(fileName + "*"))
                {
                    strRenamedFilePath = Rename(fi, strTime);
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[EXCEPTION] BaseWriter.RenameWithStartEndTime() : " + ex.Message);
                return null;
            }

            return strRenamedFilePath;
        }

        /// <summary>
        /// Builds the new path by replacing the key with the time stamp, so "save01&lt;key&gt;.mp4"
        /// becomes "save01_20210101_120005_123010.mp4".
        /// </summary>
        private string Rename(FileInfo fi, string strTime)
        {
            string strOrigFilePath = fi.FullName;
            string strModifiedFilePath = strOrigFilePath.Replace(m_strKey, strTime);

            string strOrigModifiedFilePath = String.Copy(strModifiedFilePath);

            try
            {
                int idx = 1;
                // Each retry inserts the suffix into the first candidate, not the last one tried:
                // "x.mp4" becomes "x_(1).mp4", then "x_(2).mp4", so suffixes never stack.
                while (File.Exists(strModifiedFilePath))
                {
                    strModifiedFilePath = strOrigModifiedFilePath.Insert(strOrigModifiedFilePath.Length - 4, string.Format("_({0})", idx.ToString()));
                    idx++;
                }

                if (strOrigFilePath.EndsWith(".ind") || strOrigFilePath.EndsWith(".tim"))
                {
                    // It doesn't need to keep the index and time files.
                    // Just delete it
                    File.Delete(strOrigFilePath);
                    // These files are deleted rather than moved, and only the path is reshaped:
                    // "x_T.ind" becomes "x_T.sec.ind" and then "x_T.sec", which is returned.
                    strModifiedFilePath = strModifiedFilePath.Insert(strModifiedFilePath.Length - 4, ".sec");
                    strModifiedFilePath = strModifiedFilePath.Remove(strModifiedFilePath.Length - 4);
                }
                else
                {
                    File.Move(strOrigFilePath, strModifiedFilePath);

                    // Both timestamps are set to the time of the rename instead of keeping those
                    // from when the file was written.
                    File.SetCreationTime(strModifiedFilePath, System.DateTime.Now);
                    File.SetLastWriteTime(strModifiedFilePath, System.DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] BaseWriter.Rename() : [{0}] {1}", strOrigFilePath, ex.Message));
            }

            return strModifiedFilePath;
        }

        // helper methods
        private string GenerateRandomString(int length)
        {
            string strRand = string.Empty;

            // Path.GetRandomFileName gives 11 characters once its dot is removed; the loop keeps
            // appending until the text is longer than the requested length, then cuts it to
            // exactly that length.
            while (strRand.Length <= length)
            {
                strRand += Path.GetRandomFileName();
                strRand = strRand.Replace(".", string.Empty);
            }

            return strRand.Substring(0, length);
        }

        protected string InsertKey(string strFileName)
        {
            string strOrgFileName = string.Copy(strFileName);

            // Inserted four characters before the end, which assumes a three-letter extension such
            // as ".mp4".
            m_strKey = GenerateRandomString(32);
            return strFileName.Insert(strFileName.Length - 4, m_strKey);
        }

        /// <summary>
        /// Returns the original name if it is free. Otherwise it tries "name(001).ext",
        /// "name(002).ext" and so on, inserting each suffix into the original name.
        /// </summary>
        protected string GetNextFileName()
        {
            string strFileName = string.Copy(m_strOrgFileName);

            while (File.Exists(strFileName))
            {
                m_nFileIndex++;
                strFileName = m_strOrgFileName.Insert(m_strOrgFileName.Length - 4, string.Format("({0:d03})", m_nFileIndex));
            }

            return strFileName;
        }

        /// <summary>
        /// Reopens with the stored arguments. Because Init runs Close and InsertKey, the current
        /// file is closed and a new file with a new key is created.
        /// </summary>
        protected void RemakeFile()
        {
            if (this.GetType() == typeof(AviWriter))
            {
                Init(m_strOrgFileName, m_strDeviceName, m_strCameraName, m_nTrackID, string.Empty);
            }
            else
            {
                // Any type other than AviWriter is cast to SecWriter, so its stored SEC_INFO can
                // supply the masking, signature and certificate arguments; the 0/1 flag becomes a
                // bool.
                SecWriter.SEC_INFO secInfo = ((SecWriter)this).m_Sec;
                Init(m_strOrgFileName, m_strDeviceName, m_strCameraName, m_nTrackID, secInfo.nPrivacyMasking, (secInfo.bDigitalSignature == 1) ? true : false, secInfo.pfx_password, secInfo.pfx_file_path, ((SecWriter)this).CopyViewer, m_nEposName, ((SecWriter)this).m_nMultiChBackup);
            }
        }

        /// <summary>
        /// True whenever there is no open stream, including after Init failed to create one.
        /// </summary>
        public bool IsClose
        {
            get
            {
                if (m_fsWriter != null)
                    return false;

                return true;
            }
        }
  }
}
