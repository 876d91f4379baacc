/*
 * Writes recorded video, audio and per-second timestamp text into an AVI (RIFF) file, and keeps an
 * in-memory chunk list that later becomes the idx1 index. Init writes placeholder RIFF, hdrl and
 * stream headers. The first I-frame fixes size, codec and frame rate and writes a JUNK pad plus
 * the 'LIST movi' header, so frame data begins at byte 4096 as long as the headers fit in front of
 * it. Each later frame appends a chunk and records its offset and size in m_lstChunk, and empty
 * video chunks fill timestamp gaps so playback time follows recording time. Close pads the last
 * second, appends idx1, seeks to the start and rewrites every header with the final counts and
 * sizes. The counters and timing fields are shared by all these methods, and the frame write paths
 * run under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    /// <summary>
    /// The fields below describe the file currently being written, and the layout depends on calls
    /// arriving in the order Init, frames, Close.
    /// </summary>
    public class AviWriter : BaseWriter
    {
        private object lockObjectForAviWriter = new object();

        /// <summary>
        /// Leaves the writer unopened. Init has to be called before any frame is written, because
        /// every write goes to m_fsWriter.
        /// </summary>
        public AviWriter()
        {
        }

        /// <summary>
        /// Builds the output path from a folder and a name, then opens the file through Init with
        /// empty device and camera names. Each character Windows forbids in file names (\ / : * ? "
        /// &lt; &gt; |) becomes '.', so a name like "a:b/c" becomes "a.b.c" and can't be read as a
        /// drive or extra folders.
        /// </summary>
        public AviWriter(string strPath, string strFileName, int nTrackID)
        {
            // 원본 파일 이름
            strFileName = strFileName.Replace("\\", ".");
            strFileName = strFileName.Replace("/", ".");
            strFileName = strFileName.Replace(":", ".");
            strFileName = strFileName.Replace("*", ".");
            strFileName = strFileName.Replace("?", ".");
            strFileName = strFileName.Replace("\"", ".");
            strFileName = strFileName.Replace("<", ".");
            strFileName = strFileName.Replace(">", ".");
            strFileName = strFileName.Replace("|", ".");

            // 전체 경로 만들기
            var directoryStringArray = strPath.Split('\\');

            // Splitting on '\' detects a bare drive root. "D:\" splits into "D:" and "", so the
            // name is placed right after the root backslash. Any other folder, such as "D:\Rec",
            // gets a separator added, giving "D:\Rec\name".
            var strBase = directoryStringArray[0] + "\\";

            if ((directoryStringArray.Length == 2) && (directoryStringArray[1] == ""))
            {
                strPath = strBase + strFileName;
            }
            else
            {
                strPath = strPath + "\\" + strFileName;
            }

            Init(strPath, "", "", nTrackID);
        }

        /// <summary>
        /// Finalizer fallback, so an abandoned writer still gets its index and final headers. Close
        /// returns at once when there is no stream.
        /// </summary>
        ~AviWriter()
        {
            Close();
        }

        /// <summary>
        /// Packs four characters into a 32-bit code with ch1 in the lowest byte. When a header
        /// struct holding it is marshalled on a little-endian machine, the bytes appear in file
        /// order: FOURCC('v','i','d','s') is stored as the bytes v, i, d, s.
        /// </summary>
        private static uint FOURCC(char ch1, char ch2, char ch3, char ch4)
        {
            return (uint)ch1 |
                   (uint)ch2 << 8 |
                   (uint)ch3 << 16 |
                   (uint)ch4 << 24;
        }

        /// <summary>
        /// Resets the per-file counters and writes placeholder headers in the order RIFF, hdrl,
        /// video, text, audio. The sizes and counts they carry are provisional; Close rewrites them
        /// after seeking back to offset 0. The 'LIST movi' header is not written here but on the
        /// first I-frame, when the header area is padded to a fixed length.
        /// </summary>
        public override void Init(string strFileName, string strDevName, string strCamName, int nTrackID,
            string posName = "")
        {
            // Runs before the header writers below, which all write through m_fsWriter.
            base.Init(strFileName, strDevName, strCamName, nTrackID);

            // False makes WriteVideoFrame discard frames until an I-frame arrives and starts the
            // data area.
            m_bFirstFrame = false;

            m_nPoleVideoCount = 0;
            m_nPoleTimeStamp = 0;
            m_nLastTimeStamp = 0;
            m_nLastRecTimeT = 0;

            m_nVideoCount = 0;
            m_nAudioCount = 0;
            m_nTextCount = 0;

            try
            {
                // On a new file Length is 0, so MakeRIFF writes a size of 0. The real value comes
                // from the rewrite in Close.
                MakeRIFF();
                MakeMainHeader();
                MakeVideoStreamHeader();
                MakeTextStreamHeader();
                MakeAudioStreamHeader();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[EXCEPTION] AviWriter.Init() : {ex.Message}");
                // 혹시 파일을 생성못한 경우가 있을 수 있기 때문에 try-catch 로 묶어서 Backup 중지 처리 한다.
                base.Close();
            }
        }

        /// <summary>
        /// Finalizes the file in a fixed order. It pads the last second with empty video chunks,
        /// appends idx1 at the end, seeks to 0, and rewrites the RIFF, hdrl and stream headers with
        /// the final counts. It then rewrites the JUNK pad and the 'LIST movi' header with the true
        /// list size. The in-memory state is reset even if these writes fail, and the result of
        /// RenameWithStartEndTime is returned.
        /// </summary>
        public override string Close()
        {
            // Without a stream nothing can be finalized, so null is returned and neither the tail
            // writes nor the rename happen.
            if (m_fsWriter == null)
            {
                return null;
            }

            try
            {
                // Must come before MakeIndexEntries, because the padding chunks it writes are
                // added to m_lstChunk and have to appear in idx1.
                MakeStreamDataTail();
                // The index is written at the current end of the file, after the last data chunk.
                // MakeStreamDataHeader later relies on idx1 taking exactly 8 + 16 bytes per chunk
                // at the very end.
                MakeIndexEntries();

                // 파일 헤더(fourcc) 만들기
                m_fsWriter.Seek(0, SeekOrigin.Begin);

                // Length now includes all data and idx1, so the RIFF size is the real one: a
                // 1,000,000-byte file gets 999,992.
                MakeRIFF();
                MakeMainHeader();
                MakeVideoStreamHeader();

                // Text 가 Audio 를 엎어치는 현상을 막기 위해 Audio 프레임이 있을 때는 Text 헤더값을 조건문으로 쓰기함.
                if (m_bAudioExist)
                {
                    // The order of the strl lists sets the stream numbers. With audio present,
                    // audio is stream 1 and text is stream 2, matching the '01wb' and '02tx' chunk
                    // ids. Without audio, text is stream 1, matching '01tx'.
                    MakeAudioStreamHeader();
                    MakeTextStreamHeader();
                }
                else
                {
                    MakeTextStreamHeader();
                }

                // Rewrites the JUNK pad and the 'LIST movi' header over the same bytes as on the
                // first frame. Since m_lstChunk is now filled, the list size is computed instead
                // of written as 0.
                MakeStreamDataHeader();
            }
            catch
            {
                // Failures are only logged; the state reset, base.Close and the rename below still
                // run.
                Trace.WriteLine(
                    "[SEARCH][BACKUP]: IOException occurred while AVI file format backup.");
            }

            // 동영상
            m_nPoleVideoCount = 0;
            m_nPoleTimeStamp = 0;
            m_nLastTimeStamp = 0;
            m_nLastRecTimeT = 0;

            lock (this)
            {
                // Back to the default 30, so the next file does not start from this file's
                // estimate. It is under lock(this) like the other frame-rate accesses.
                m_nFrameRate = 30;
                m_tLastRecTime.Reset();
            }

            // 인덱스
            m_lstChunk.Clear();

            m_nVideoCount = 0;
            m_nAudioCount = 0;
            m_nTextCount = 0;

            // Runs after every write above, since those still use the stream.
            base.Close();

            // 시작/종료 시간으로 바꾼다.
            return RenameWithStartEndTime();
        }

        /// <summary>
        /// Appends one video frame under lock(this). The first accepted frame must be an I-frame
        /// and fixes the file's dimensions, codec and frame rate. Later I-frames can start a new
        /// file, gaps in timestamps are filled with empty video chunks, and a text chunk with the
        /// recording time is added when the second changes. Returns 0 on success or when the frame
        /// is dropped, 1060 on an IOException or on a NullReferenceException with no file on disk,
        /// and 1068 for other exceptions.
        /// </summary>
        public override int WriteVideoFrame(VideoFrame frame, bool bHasMaskingFrame = false)
        {
            try
            {
                int nDumyFrameCount = 0;
                int nLoopCount = 0;
                lock (this)
                {
                    // Start of a file: nothing has been written to the data area yet, so this
                    // frame defines the stream parameters.
                    if (!m_bFirstFrame)
                    {
                        // 시작 프레임이 i-frame 이 아닌 경우 무시
                        if (frame.m_nFrameType != FRAME_TYPE.I_FRAME)
                        {
                            return 0;
                        }

                        // These values go into the headers rewritten by Close, and each later
                        // I-frame is compared against them to decide when to split.
                        m_nWidth = frame.m_nWidth;
                        m_nHeight = frame.m_nHeight;
                        m_nVideoCodec = frame.m_nCodecType;

                        // Default guess from the height: a multiple of 288 gives 25 fps and
                        // anything else gives 30. For example, 576 gives 25, 480 gives 30, and
                        // 1080 (1080 % 288 = 216) gives 30.
                        m_nFrameRate = (m_nHeight % 288u == 0) ? 25 : 30;
                        // A frame rate above 30 reported by the frame is used as is. Otherwise the
                        // rate is estimated from the first four timestamps further down.
                        if (frame.m_nFrameRate > 30)
                        {
                            m_nFrameRate = frame.m_nFrameRate;
                        }
                        else
                        {
                            // Four empty slots, filled by the estimation block from this frame and
                            // the next three.
                            m_lstVideoTimeStamp = new uint[4];
                            for (int nCount = 0; nCount < 4; nCount++)
                            {
                                m_lstVideoTimeStamp[nCount] = 0;
                            }
                        }

                        m_bFirstFrame = true;

                        m_nPoleVideoCount = 0;
                        // The pole is the reference point for gap filling. The expected frame
                        // count is measured from m_nPoleTimeStamp, and m_nPoleVideoCount counts
                        // what has been written since then.
                        m_nPoleTimeStamp = frame.m_nTimeStamp;
                        m_nLastTimeStamp = frame.m_nTimeStamp;

                        m_tStart = frame.m_tRecTime;
                        // Start time as the uint from CommUtil.ConvertSystemTimeToLocalTimeT.
                        // Later frames are checked against it for MAX_REC_SECOND.
                        m_nStartTimeT = CommUtil.ConvertSystemTimeToLocalTimeT(m_tStart);
                        m_nLastRecTimeT = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
                        // Kept to detect a day change, which forces a new file at the next
                        // I-frame. When m_lstChunk is empty, the following MakeStreamDataHeader
                        // writes the JUNK pad and a 'LIST movi' of size 0, and frame data starts
                        // right after it.
                        CurrentRecordingDate = frame.m_tRecTime;

                        // 파일 데이터 영역 헤더(LIST ... movi) 만들기
                        MakeStreamDataHeader();
                    }
                    else
                    {
                        // Recording time of this frame in the same unit as m_nStartTimeT, used for
                        // the split checks and then stored as m_nLastRecTimeT.
                        uint nT = CommUtil.ConvertSystemTimeToLocalTimeT(frame.m_tRecTime);
                        // Only I-frames are tested, so in this method a new file always begins
                        // with a key frame.
                        if (frame.m_nFrameType == FRAME_TYPE.I_FRAME)
                        {
                            // A new file is started in any of these cases: the picture size or
                            // codec changes, the file grows past MAX_FILE_LENGTH, the recording
                            // clock goes backwards, more than MAX_REC_SECOND has passed since the
                            // start, or the day differs from the file's recording day.
                            if (m_nWidth != frame.m_nWidth ||
                                m_nHeight != frame.m_nHeight ||
                                m_nVideoCodec != frame.m_nCodecType ||
                                m_fsWriter.Length > MAX_FILE_LENGTH ||
                                m_nLastRecTimeT > nT ||
                                (nT - m_nStartTimeT) > MAX_REC_SECOND ||
                                CurrentRecordingDate.wDay != frame.m_tRecTime.wDay)
                            {
                                // After RemakeFile, the same frame is passed to WriteVideoFrame
                                // again instead of going into the old file. lock(this) is a
                                // Monitor, which the same thread can re-enter, so the nested call
                                // does not block. Its return value is dropped and 0 is returned.
                                RemakeFile();

                                // 오디오를 지원하지 않는 시리즈가 있기 때문에 비디오 기록을 한 후 오디오 기록 유무를 설정할 수 없음.
                                // 비디오를 처리하는 초기엔 오디오 유무를 모르기 때문에 설정을 하지 않고, 다음 비디오부터 설정하도록 처리함.
                                m_bAudioExist = false;

                                WriteVideoFrame(frame);
                                return 0;
                            }
                        }

                        // Updated for every later frame, not just I-frames, so a backwards clock
                        // is caught at the next I-frame.
                        m_nLastRecTimeT = nT;
                    }

                    // The end time follows the last frame that reaches this point.
                    m_tEnd = frame.m_tRecTime;

                    // 동영상의 초당 프레임 수(frame rate) 구하기 (Apex-e, Apex-5xxx, H264Cres 시리즈의 경우)
                    if ((m_nFrameRate <= 30) && (m_lstVideoTimeStamp != null) && (m_lstVideoTimeStamp[3] == 0))
                    {
                        // Stores this timestamp in the first empty slot. Once slot 3 is filled the
                        // outer condition turns false, and the estimate is not redone for this
                        // array.
                        for (int i = 0; i < 4; i++)
                        {
                            if (m_lstVideoTimeStamp[i] == 0)
                            {
                                m_lstVideoTimeStamp[i] = frame.m_nTimeStamp;
                                break;
                            }
                        }

                        if (m_lstVideoTimeStamp[3] != 0)
                        {
                            // Averages the three gaps between the four timestamps. For 1000, 1033,
                            // 1066, 1100 the total is 100 and the gap 33; 1000 / 33 = 30, so the
                            // rate is 30 fps. Gaps of 16 give 1000 / 16 = 62, so the rate is 60
                            // fps. A non-increasing pair sets the total to 1000, which pushes the
                            // gap to at least 333, so the result is never 60.
                            uint nTotal = 0;
                            uint nGap = 30;
                            for (int i = 0; i < 3; i++)
                            {
                                if (m_lstVideoTimeStamp[i + 1] > m_lstVideoTimeStamp[i])
                                {
                                    nTotal += (m_lstVideoTimeStamp[i + 1] - m_lstVideoTimeStamp[i]);
                                }
                                else
                                {
                                    nTotal = 1000;
                                }
                            }

                            nGap = (uint)(nTotal / 3.0);
                            // A gap of 0, or of 1000 and more, leaves the height-based guess in
                            // place.
                            if ((nGap < 1000) && (nGap > 0))
                            {
                                m_nFrameRate = 1000 / (int)nGap;
                                // Only 30 or 60 can come out: any estimate above 30 becomes 60.
                                m_nFrameRate = m_nFrameRate > 30 ? 60 : 30;
                            }
                        }
                    }

                    // 5초 이상 Video Frame 차이가 나는 경우 Pole 정보 초기화
                    if (frame.m_nTimeStamp - m_nLastTimeStamp > 5000)
                    {
                        // After a gap of over five seconds, the current second is first padded up
                        // to a whole number of frames, then the pole restarts at this frame. At 30
                        // fps with 47 frames since the pole, that is 30 − 47 % 30 = 13 empty
                        // chunks.
                        nDumyFrameCount = m_nFrameRate - (m_nPoleVideoCount % m_nFrameRate);
                        WriteVideoDumyFrame(default(FRAME_TYPE), nDumyFrameCount);

                        nDumyFrameCount = 0;
                        m_nPoleVideoCount = 0;
                        m_nPoleTimeStamp = frame.m_nTimeStamp;
                        m_nLastTimeStamp = frame.m_nTimeStamp;
                    }

                    // Number of empty chunks needed so the frames written since the pole match the
                    // elapsed time. At 30 fps, with the pole at 10,000, the frame at 12,000 and 50
                    // frames written: 2000 × 30 / 1000 = 60, minus 50 = 10. A negative result,
                    // from frames arriving early, writes nothing, since WriteVideoDumyFrame
                    // returns for counts of 0 or less.
                    nDumyFrameCount = (int)((frame.m_nTimeStamp - m_nPoleTimeStamp) * m_nFrameRate / 1000) -
                                      m_nPoleVideoCount;
                    // Normally one text chunk; when more than one second of padding is inserted,
                    // one more per full second. 75 empty chunks at 30 fps give 1 + 75 / 30 = 3.
                    nLoopCount = 1;
                    if (nDumyFrameCount > m_nFrameRate)
                    {
                        nLoopCount = nLoopCount + (nDumyFrameCount / m_nFrameRate);
                    }

                    WriteVideoDumyFrame(default(FRAME_TYPE), nDumyFrameCount);

                    // 데이터 쓰기 ( 00dc ... )
                    nDumyFrameCount = 0;
                    // For the MPEG codec types, a frame beginning with 00 00 01, whose fourth byte
                    // has E or C as its upper four bits, has its first 32 bytes left out of the
                    // chunk.
                    int nPosition = 0;
                    if (frame.m_nCodecType == CODEC_TYPE.MPEG_PENTA ||
                        frame.m_nCodecType == CODEC_TYPE.MPEG ||
                        frame.m_nCodecType == CODEC_TYPE.MPEG_ASP ||
                        frame.m_nCodecType == CODEC_TYPE.MPEG_SOLO)
                    {
                        if ((frame.m_btFrame[0] == 0x00) &&
                            (frame.m_btFrame[1] == 0x00) &&
                            (frame.m_btFrame[2] == 0x01))
                        {
                            if (((frame.m_btFrame[3] & 0xf0) == 0xe0) ||
                                ((frame.m_btFrame[3] & 0xf0) == 0xc0))
                            {
                                nPosition = 32;
                            }
                        }
                    }

                    // The chunk is an 8-byte header plus the payload rounded up to a multiple of
                    // 4, with the extra bytes left zero. A 1001-byte payload gives (1001 + 3) & −4
                    // = 1004, an array of 1012 bytes and a size field of 1004.
                    byte[] btFrame = new byte[8 + (((frame.m_btFrame.Length - nPosition + 3) & (-4)))];
                    Buffer.BlockCopy(frame.m_btFrame, nPosition, btFrame, 8, frame.m_btFrame.Length - nPosition);
                    MakeByteFOURCC('0', '0', 'd', 'c', ref btFrame, 0);
                    MakeByteInt32(btFrame.Length - 8, ref btFrame, 4);

                    // The index entry records the padded size, so GetCurrentOffset, which adds 8 +
                    // size per chunk, stays in step with the bytes actually written.
                    AVI_CHUNK item = new AVI_CHUNK();
                    item.strType = "00dc";
                    item.bKeyFrame = (frame.m_nFrameType == FRAME_TYPE.I_FRAME) ? true : false;
                    item.nFrameSize = btFrame.Length - 8;
                    // Computed before this entry is added, from the previous entry and not from
                    // the file position.
                    item.nOffset = GetCurrentOffset();
                    m_lstChunk.Add(item);

                    m_fsWriter.Write(btFrame, 0, btFrame.Length);

                    // 동영상
                    m_nVideoCount++;
                    // Real frames count toward the pole the same way empty chunks do.
                    m_nPoleVideoCount++;

                    // 자막
                    // 1초 이상 차이가 날 경우 자막 파일을 위해 한번 더 반복 처리
                    if ((nLoopCount > 1) ||
                        (frame.m_tRecTime.wSecond != m_tLastRecTime.wSecond) ||
                        (frame.m_tRecTime.wMinute != m_tLastRecTime.wMinute) ||
                        (frame.m_tRecTime.wHour != m_tLastRecTime.wHour) ||
                        (frame.m_tRecTime.wDay != m_tLastRecTime.wDay) ||
                        (frame.m_tRecTime.wMonth != m_tLastRecTime.wMonth) ||
                        (frame.m_tRecTime.wYear != m_tLastRecTime.wYear))
                    {
                        // Each pass writes the same time string. Passes write nothing until
                        // m_nVideoCount exceeds the frame rate.
                        while (nLoopCount-- > 0)
                        {
                            // 일정 프레임 이후 자막 처리 ( 30 fps : 31 frame, 60 fps : 61 frame )
                            if (m_nVideoCount > m_nFrameRate)
                            {
                                // Fixed yyyy-MM-dd HH:mm:ss pattern, 19 ASCII characters.
                                string strDateTime = string.Format("{0:d04}-{1:d02}-{2:d02} {3:d02}:{4:d02}:{5:d02}",
                                    frame.m_tRecTime.wYear,
                                    frame.m_tRecTime.wMonth,
                                    frame.m_tRecTime.wDay,
                                    frame.m_tRecTime.wHour,
                                    frame.m_tRecTime.wMinute,
                                    frame.m_tRecTime.wSecond);

                                byte[] btDateTime = new System.Text.ASCIIEncoding().GetBytes(strDateTime);
                                // 40 bytes: an 8-byte header and a 32-byte payload holding the 19
                                // characters followed by zeros. This matches the text stream's
                                // suggested buffer size of 32.
                                btFrame = new byte[40];
                                Buffer.BlockCopy(btDateTime, 0, btFrame, 8, btDateTime.Length);

                                // 02tx when audio is present, because audio then takes stream 1 in
                                // the header order Close writes.
                                if (m_bAudioExist)
                                    MakeByteFOURCC('0', '2', 't', 'x', ref btFrame, 0);
                                else
                                    MakeByteFOURCC('0', '1', 't', 'x', ref btFrame, 0);

                                MakeByteInt32(btFrame.Length - 8, ref btFrame, 4);

                                AVI_CHUNK itemText = new AVI_CHUNK();
                                if (m_bAudioExist)
                                {
                                    itemText.strType = "02tx";
                                }
                                else
                                {
                                    itemText.strType = "01tx";
                                }

                                itemText.bKeyFrame = false;
                                itemText.nFrameSize = btFrame.Length - 8;
                                itemText.nOffset = GetCurrentOffset();
                                m_lstChunk.Add(itemText);

                                m_fsWriter.Write(btFrame, 0, btFrame.Length);

                                // Updated only when a text chunk is actually written, so during
                                // the first second the second-change test keeps passing until one
                                // is written.
                                m_tLastRecTime = frame.m_tRecTime;

                                m_nTextCount++;
                            }
                        }
                    }

                    // Reference for the five-second gap test on the next frame.
                    m_nLastTimeStamp = frame.m_nTimeStamp;
                }
            }
            catch (IOException ex)
            {
                Trace.WriteLine($"[EXCEPTION] AviWriter.WriteVideoFrame : {ex.Message}");
                return 1060;
            }
            catch (NullReferenceException ex)
            {
                // A null reference while the file is gone is reported like an I/O failure (1060);
                // with the file still present it is 1068.
                if (File.Exists(m_strFileName))
                {
                    Trace.WriteLine($"[EXCEPTION] AviWriter.WriteVideoFrame : {ex.Message}");
                    return 1068;
                }
                else
                {
                    Trace.WriteLine($"[EXCEPTION] AviWriter.WriteVideoFrame : {ex.Message}");
                    return 1060;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[EXCEPTION] AviWriter.WriteVideoFrame : {ex.Message}");
                return 1068;
            }

            return 0;
        }

        /// <summary>
        /// Metadata frames are not stored; this always returns 0.
        /// </summary>
        public override int WriteMetaFrame(MetaFrame frame)
        {
            return 0;
        }

        /// <summary>
        /// Appends one audio chunk once video has started. The first codec seen is adopted; a
        /// different codec later starts a new file through RemakeFile and that frame is dropped.
        /// Returns 0, or 1060 or 1068 on exceptions as in WriteVideoFrame.
        /// </summary>
        public override int WriteAudioFrame(AudioFrame frame)
        {
            try
            {
                // Set before the first-frame check, so even a dropped audio frame marks audio as
                // present and switches text chunks to '02tx'. WriteVideoFrame clears it when it
                // starts a new file.
                m_bAudioExist = true;
                lock (this)
                {
                    // 동영상이 오류가 난 경우 무시
                    if (!m_bFirstFrame)
                    {
                        // Audio arriving before the first video I-frame is dropped, since no data
                        // area exists yet.
                        return 0;
                    }

                    if (m_nAudioCodec != frame.m_nCodecType)
                    {
                        if (m_nAudioCodec != 0)
                        {
                            RemakeFile();
                            return 0;
                        }
                        else
                        {
                            m_nAudioCodec = frame.m_nCodecType;
                        }
                    }

                    // The 8-byte header is written separately. The payload is not padded and the
                    // index size is its raw length, so GetCurrentOffset stays consistent.
                    byte[] btFrame = new byte[8];
                    MakeByteFOURCC('0', '1', 'w', 'b', ref btFrame, 0);
                    MakeByteInt32(frame.m_btFrame.Length, ref btFrame, 4);

                    m_fsWriter.Write(btFrame, 0, btFrame.Length);

                    AVI_CHUNK item = new AVI_CHUNK();
                    item.strType = "01wb";
                    // Every audio chunk is flagged as a key frame in idx1.
                    item.bKeyFrame = true;
                    item.nFrameSize = frame.m_btFrame.Length;
                    item.nOffset = GetCurrentOffset();
                    m_lstChunk.Add(item);

                    m_fsWriter.Write(frame.m_btFrame, 0, frame.m_btFrame.Length);

                    m_nAudioCount++;
                }
            }
            catch (IOException ex)
            {
                Trace.WriteLine($"[EXCEPTION] AviWriter.WriteAudioFrame : {ex.Message}");
                return 1060;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[EXCEPTION] AviWriter.WriteAudioFrame : {ex.Message}");
                return 1068;
            }

            return 0;
        }

        /// <summary>
        /// Writes four characters as single bytes, dropping their upper bits, and returns the byte
        /// count 4.
        /// </summary>
        private int WriteFOURCC(char ch1, char ch2, char ch3, char ch4)
        {
            byte[] btFOURCC = new byte[4];
            btFOURCC[0] = (byte)ch1;
            btFOURCC[1] = (byte)ch2;
            btFOURCC[2] = (byte)ch3;
            btFOURCC[3] = (byte)ch4;

            m_fsWriter.Write(btFOURCC, 0, 4);
            return 4;
        }

        /// <summary>
        /// Little-endian: 0x12345678 is written as 78 56 34 12.
        /// </summary>
        private void WriteInt32(int nParam)
        {
            byte[] btParam = new byte[4];
            btParam[0] = (byte)((nParam >> 0) & 0xff);
            btParam[1] = (byte)((nParam >> 8) & 0xff);
            btParam[2] = (byte)((nParam >> 16) & 0xff);
            btParam[3] = (byte)((nParam >> 24) & 0xff);

            m_fsWriter.Write(btParam, 0, 4);
        }

        /// <summary>
        /// Same byte layouts as WriteFOURCC and WriteInt32, but written into a buffer at nStartIdx,
        /// so chunks and index entries can be built before a single Write.
        /// </summary>
        private void MakeByteFOURCC(char ch1, char ch2, char ch3, char ch4, ref byte[] btParam, int nStartIdx)
        {
            btParam[nStartIdx] = (byte)ch1;
            btParam[nStartIdx + 1] = (byte)ch2;
            btParam[nStartIdx + 2] = (byte)ch3;
            btParam[nStartIdx + 3] = (byte)ch4;
        }

        private void MakeByteInt32(int nParam, ref byte[] btParam, int nStartIdx)
        {
            btParam[nStartIdx] = (byte)((nParam >> 0) & 0xff);
            btParam[nStartIdx + 1] = (byte)((nParam >> 8) & 0xff);
            btParam[nStartIdx + 2] = (byte)((nParam >> 16) & 0xff);
            btParam[nStartIdx + 3] = (byte)((nParam >> 24) & 0xff);
        }

        // AVI 파일 형식 (https://www.atmel.com/Images/doc2577.pdf)
        private void MakeRIFF()
        {
            // The RIFF size excludes the 8 bytes of 'RIFF' and the size field. A file shorter than
            // 8 bytes, such as a new one in Init, gets 0. It uses Length, not Position, so it is
            // right only once everything has been appended.
            int nRIFFSize = ((int)m_fsWriter.Length - 8) > 0 ? ((int)m_fsWriter.Length - 8) : 0;

            WriteFOURCC('R', 'I', 'F', 'F'); // 'R', 'I', 'F', 'F'
            WriteInt32(nRIFFSize);           // 파일 전체 크기 - 8
            WriteFOURCC('A', 'V', 'I', ' '); // 'A', 'V', 'I', ' '
        }

        /// <summary>
        /// Writes the 'LIST hdrl' header and the 'avih' main header. The list size has to cover the
        /// stream lists that the other stream-header methods write after it.
        /// </summary>
        private void MakeMainHeader()
        {
            // With these struct layouts, avih is 56 bytes, a stream header 56, the bitmap header
            // 40 and the wave format 20. The size is therefore 4 + 64 for 'hdrl' and avih, 124 for
            // the video list, 88 for the text list and 104 more for audio: 280 in all, or 384 with
            // audio. These are the byte counts the three stream writers emit.
            int nHeaderSize = 4;
            nHeaderSize = nHeaderSize + 8 + Marshal.SizeOf(typeof(AVI_HEADER)); // 'h', 'd', 'r', 'l'
            nHeaderSize = nHeaderSize + 20 + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) + 8 +
                          Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER)); // Video Stream 이 Video Stream Info을 포함하기에 실제로는 28 추가필요
            nHeaderSize = nHeaderSize + 20 + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) + 12;
            // The audio list is counted once an audio codec has been seen.
            if (m_nAudioCodec != CODEC_TYPE.NONE)
            {
                nHeaderSize = nHeaderSize + 20 + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) + 28;
            }

            WriteFOURCC('L', 'I', 'S', 'T'); // Fixed
            WriteInt32(nHeaderSize);         // LIST Header 의 크기 - 8

            WriteFOURCC('h', 'd', 'r', 'l'); // hdr list

            WriteFOURCC('a', 'v', 'i', 'h'); // 'a', 'v', 'i', 'h' : LIST Header 에만 존재하는 fourCC
            WriteInt32(Marshal.SizeOf(typeof(AVI_HEADER))); // avi_header 구조체의 크기

            AVI_HEADER avi_header = new AVI_HEADER();

            lock (this)
            {
                // Microseconds per frame from the frame rate: 30 gives 33,333, 25 gives 40,000 and
                // 60 gives 16,666.
                avi_header.dwMicroSecPerFrame = (uint)(1000000 / m_nFrameRate); // video frame display 간격 (30 fps = 33333 microsec)
            }

            avi_header.dwMaxBytesPerSec = 0x0;                // 이파일에서 maximum data rate
            avi_header.dwPaddingGranularity = 0;              // Data의 의해 예약된 영역 : Win3.1 price = 때문에 secotr문제를 방지. 만약 data가 너무 크다면 다른 영역을 사용한다. 만약 0이라면 padding을 사용하지 않는다.
            avi_header.dwFlags = (uint)(AVI_FLAG.F_HASINDEX |
                                        AVI_FLAG.F_ISINTERLEAVED); // AVI_FLAG : hasindex + isinterleaved
            // Includes the empty chunks, since they increment m_nVideoCount too.
            avi_header.dwTotalFrames = (uint)m_nVideoCount;    // video frame count
            avi_header.dwInitialFrames = 0;                   // replay 시작하기전 Frame count
            // A video codec counts as two streams, video plus the timestamp text stream, and an
            // audio codec adds one.
            avi_header.dwStreams =
                (uint)((m_nVideoCodec != CODEC_TYPE.NONE ? 2 : 0) +
                       (m_nAudioCodec != CODEC_TYPE.NONE ? 1 : 0)); // Audio stream 을 포함하고 있는 stream 의 갯수
            avi_header.dwSuggestedBufferSize = 0; // playback 시 buffer에 읽는 권장크기 : (개별 파일 추출 시 초기 Data를 읽는 권장 도니 크기)
            avi_header.dwWidth = m_nWidth;        // AVI stream image 의 width
            avi_header.dwHeight = m_nHeight;      // AVI stream image 의 height
            avi_header.dwReserved0 = 0;           // 사용하지 않음
            avi_header.dwReserved1 = 0;           // 사용하지 않음
            avi_header.dwReserved2 = 0;           // 사용하지 않음
            avi_header.dwReserved3 = 0;           // 사용하지 않음

            // Copies the struct's marshalled bytes out through a temporary unmanaged buffer, which
            // is freed before the write. The same pattern is used for each header struct.
            byte[] btStruct = new byte[Marshal.SizeOf(typeof(AVI_HEADER))];
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_HEADER)));
            Marshal.StructureToPtr(avi_header, ptr, false);
            Marshal.Copy(ptr, btStruct, 0, btStruct.Length);
            Marshal.FreeHGlobal(ptr);

            m_fsWriter.Write(btStruct, 0, btStruct.Length);
        }

        private void MakeVideoStreamHeader()
        {
            // Evaluates to 116: everything after the LIST size field. That is 'strl', then 'strh'
            // with its size, the 56-byte stream header, 'strf' with its size, and the 40-byte
            // bitmap header.
            int nHeaderSize = 12 /* 'LIST' + Size + 'strl' */ + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) +
                              8 /* 'str' + 'f' */ + Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER));

            WriteFOURCC('L', 'I', 'S', 'T');
            WriteInt32(nHeaderSize);
            WriteFOURCC('s', 't', 'r', 'l'); // stream list

            WriteFOURCC('s', 't', 'r', 'h'); // 'strh' : stream header
            WriteInt32(Marshal.SizeOf(typeof(AVI_STREAM_HEADER))); // AVI_STREAM_HEADER 구조체의 크기

            AVI_STREAM_HEADER avi_stream_header = new AVI_STREAM_HEADER();
            avi_stream_header.fccType = FOURCC('v', 'i', 'd', 's'); // 'vids'

            // Handler code per codec; any codec not listed falls back to 'dvsd'. biCompression
            // below uses the same mapping in upper case, except that H.265 and the fallback stay
            // lower case.
            avi_stream_header.fccHandler = (m_nVideoCodec == CODEC_TYPE.JPEG)
                ? FOURCC('m', 'j', 'p', 'g')
                : (m_nVideoCodec == CODEC_TYPE.MJPEG)
                    ? FOURCC('m', 'j', 'p', 'g')
                    : (m_nVideoCodec == CODEC_TYPE.MPEG)
                        ? FOURCC('d', 'i', 'v', 'x')
                        : (m_nVideoCodec == CODEC_TYPE.MPEG_ASP)
                            ? FOURCC('d', 'i', 'v', 'x')
                            : (m_nVideoCodec == CODEC_TYPE.MPEG_PENTA)
                                ? FOURCC('d', 'i', 'v', 'x')
                                : (m_nVideoCodec == CODEC_TYPE.MPEG_SOLO)
                                    ? FOURCC('x', 'v', 'i', 'd')
                                    : (m_nVideoCodec == CODEC_TYPE.H264)
                                        ? FOURCC('h', '2', '6', '4')
                                        : (m_nVideoCodec == CODEC_TYPE.JP2K)
                                            ? FOURCC('m', 'j', '2', 'c')
                                            : (m_nVideoCodec == CODEC_TYPE.H265)
                                                ? FOURCC('h', '2', '6', '5')
                                                : FOURCC('d', 'v', 's', 'd');
            avi_stream_header.dwFlags = 0x0;            // 사용하지 않음
            avi_stream_header.wPriority = 0x0;          // A priority for a stream
            avi_stream_header.wLanguage = 0x0;          // A language tag
            avi_stream_header.dwInitialFrames = 0x0;    // Stream 이 준비되기 전 Frame 처리 갯수 : (고속 실시간상황에서 싱크맞추기 위한 유용한 장치)
            lock (this)
            {
                // Rate / scale gives the frame rate: 900 frames at 30 fps give scale 30 and rate
                // 900, which is 30 fps. Before any frame, as in Init, both are 0.
                avi_stream_header.dwScale = (uint)(m_nVideoCount / m_nFrameRate); // 사용하지 않음
            }

            avi_stream_header.dwRate = (uint)m_nVideoCount;          // 사용하지 않음 (현 프레임 갯수 = frame 초당 표시 권장 비트율(재생력)
            avi_stream_header.dwStart = 0x0;                         // Data 의 시작점 - Stream index 의 시작점
            avi_stream_header.dwLength = (uint)m_nVideoCount;        // stream length - Header 안의 dwTotalFrames 와 같음
            avi_stream_header.dwSuggestedBufferSize = 0x0;           // ?Data 를 받아들이기 위한 최적의 버퍼 크기
            avi_stream_header.dwQuality = 0x0;                       // Quality indicator of the video data - Bitrate 가 변환될 경우 의미
            avi_stream_header.dwSampleSize = 0x0;                    // Size of a single data sample
            avi_stream_header.rcLeft = 0x0;                          // Stream 내부 프레임에서 video 프레임 왼쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcTop = 0x0;                           // Stream 내부 프레임에서 video 프레임 위쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcRight = (ushort)m_nWidth;            // Stream 내부 프레임에서 video 프레임 오른쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcBottom = (ushort)m_nHeight;          // Stream 내부 프레임에서 video 프레임 밑쪽 좌표 : (window 에서 screen rect)

            byte[] btStruct = new byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_STREAM_HEADER)));
            Marshal.StructureToPtr(avi_stream_header, ptr, false);
            Marshal.Copy(ptr, btStruct, 0, btStruct.Length);
            Marshal.FreeHGlobal(ptr);

            m_fsWriter.Write(btStruct, 0, btStruct.Length);

            WriteFOURCC('s', 't', 'r', 'f');                           // 'strf' : stream format
            WriteInt32(Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER))); // AVI_BITMAP_INFO_HEADER 구조체의 크기

            AVI_BITMAP_INFO_HEADER avi_bitmap_info_header = new AVI_BITMAP_INFO_HEADER();

            avi_bitmap_info_header.biSize = (uint)Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER)); // Header 의 사이즈
            avi_bitmap_info_header.biWidth = m_nWidth;                                            // 비트맵 넓이 ( 비트단위? )
            avi_bitmap_info_header.biHeight = m_nHeight;                                          // 비트맵 높이 ( 비트단위? )
            avi_bitmap_info_header.biPlanes = 1;                                                  // 장치에 있는 Planes 갯수
            avi_bitmap_info_header.biBitCount = 24;                                               // 비트/픽셀
            avi_bitmap_info_header.biCompression = (m_nVideoCodec == CODEC_TYPE.JPEG)
                ? FOURCC('M', 'J', 'P', 'G')
                : (m_nVideoCodec == CODEC_TYPE.MJPEG)
                    ? FOURCC('M', 'J', 'P', 'G')
                    : (m_nVideoCodec == CODEC_TYPE.MPEG)
                        ? FOURCC('D', 'I', 'V', 'X')
                        : (m_nVideoCodec == CODEC_TYPE.MPEG_ASP)
                            ? FOURCC('D', 'I', 'V', 'X')
                            : (m_nVideoCodec == CODEC_TYPE.MPEG_PENTA)
                                ? FOURCC('D', 'I', 'V', 'X')
                                : (m_nVideoCodec == CODEC_TYPE.MPEG_SOLO)
                                    ? FOURCC('X', 'V', 'I', 'D')
                                    : (m_nVideoCodec == CODEC_TYPE.H264)
                                        ? FOURCC('H', '2', '6', '4')
                                        : (m_nVideoCodec == CODEC_TYPE.JP2K)
                                            ? FOURCC('M', 'J', '2', 'C')
                                            : (m_nVideoCodec == CODEC_TYPE.H265)
                                                ? FOURCC('h', '2', '6', '5')
                                                : FOURCC('d', 'v', 's', 'd'); // 압축 유형
            // Uncompressed 24-bit size, e.g. 1920 × 1080 × 3 = 6,220,800.
            avi_bitmap_info_header.biSizeImage = m_nWidth * m_nHeight * 3; // 이미지의 크기 (bytes)
            avi_bitmap_info_header.biXPelsPerMeter = 0; // 목적하는 장치의 수평해상도 ( meter 당 픽셀 )
            avi_bitmap_info_header.biYPelsPerMeter = 0; // 목적하는 장치의 수평해상도 ( meter 당 픽셀 )
            avi_bitmap_info_header.biClrUsed = 0;       // 이미지에 실제 사용하는 색상의 수
            avi_bitmap_info_header.biClrImportant = 0;  // 이미지에 필요한 색상의 수

            byte[] btBitmapInfoHeader = new byte[Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER))];
            IntPtr hBitmapInfoHeader = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER)));
            Marshal.StructureToPtr(avi_bitmap_info_header, hBitmapInfoHeader, false);
            Marshal.Copy(hBitmapInfoHeader, btBitmapInfoHeader, 0, btBitmapInfoHeader.Length);
            Marshal.FreeHGlobal(hBitmapInfoHeader);

            m_fsWriter.Write(btBitmapInfoHeader, 0, btBitmapInfoHeader.Length);
        }

        /// <summary>
        /// Writes the 'txts' stream list for the per-second time strings. The size of 80 covers
        /// 'strl', 'strh', the 56-byte header, and a 'strf' chunk holding a single 4-byte value.
        /// </summary>
        private void MakeTextStreamHeader()
        {
            int nHeaderSize = 12 /* 'LIST' + Size + 'strl' */ + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) + 12;

            WriteFOURCC('L', 'I', 'S', 'T');
            WriteInt32(nHeaderSize);
            WriteFOURCC('s', 't', 'r', 'l'); // stream list

            WriteFOURCC('s', 't', 'r', 'h');
            WriteInt32(Marshal.SizeOf(typeof(AVI_STREAM_HEADER)));

            AVI_STREAM_HEADER avi_stream_header = new AVI_STREAM_HEADER();
            avi_stream_header.fccType = FOURCC('t', 'x', 't', 's'); // 'txts'
            avi_stream_header.fccHandler = 0;                       // 사용하지 않음, 0
            avi_stream_header.dwFlags = 0x0;                        // 사용하지 않음
            avi_stream_header.wPriority = 0x0;                      // 사용하지 않음
            avi_stream_header.wLanguage = 0x0;                      // 사용하지 않음
            avi_stream_header.dwInitialFrames = 0x0;                // 사용하지 않음
            // Scale and rate are both the text chunk count, so their ratio is one text chunk per
            // second once any have been written.
            avi_stream_header.dwScale = (uint)m_nTextCount;         // 사용하지 않음
            avi_stream_header.dwRate = (uint)m_nTextCount;          // 사용하지 않음 (현 프레임 갯수 = frame 초당 표시 권장 비트율(재생력)
            avi_stream_header.dwStart = 0x0;                        // 사용하지 않음
            avi_stream_header.dwLength = 1;                         // 사용하지 않음
            avi_stream_header.dwSuggestedBufferSize = 32;           // Data 를 받아들이기 위한 최적의 버퍼 크기
            avi_stream_header.dwQuality = 0x0;                      // Quality indicator of the video data - Bitrate 가 변환될 경우 의미
            avi_stream_header.dwSampleSize = 0x0;                   // Size of a single data sample
            avi_stream_header.rcLeft = 0x0;                         // 사용하지 않음
            avi_stream_header.rcTop = 0x0;                          // 사용하지 않음
            avi_stream_header.rcRight = 0x0;                        // 사용하지 않음
            avi_stream_header.rcBottom = 0x0;                       // 사용하지 않음

            byte[] btStruct = new byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_STREAM_HEADER)));
            Marshal.StructureToPtr(avi_stream_header, ptr, false);
            Marshal.Copy(ptr, btStruct, 0, btStruct.Length);
            Marshal.FreeHGlobal(ptr);

            m_fsWriter.Write(btStruct, 0, btStruct.Length);

            WriteFOURCC('s', 't', 'r', 'f');
            WriteInt32(4);
            WriteInt32(4);
        }

        /// <summary>
        /// Writes the 'auds' stream list with one channel. The codec selects the sample rate, bits
        /// per sample, handler and format tag; codecs not listed get 0 for the rate and bit width.
        /// </summary>
        private void MakeAudioStreamHeader()
        {
            ushort nChannels = 1;
            uint nSamplesPerSec = (uint)(m_nAudioCodec == CODEC_TYPE.PCM
                ? 8000
                : m_nAudioCodec == CODEC_TYPE.PCM_WESP
                    ? 16000
                    : m_nAudioCodec == CODEC_TYPE.IMA_ADPCM
                        ? 8000
                        : m_nAudioCodec == CODEC_TYPE.G711_PENTA
                            ? 8000
                            : m_nAudioCodec == CODEC_TYPE.G711_IPCAM
                                ? 8000
                                : m_nAudioCodec == CODEC_TYPE.G723_SOLO
                                    ? 16000
                                    : m_nAudioCodec == CODEC_TYPE.G723_SVR
                                        ? 16000
                                        : m_nAudioCodec == CODEC_TYPE.G726_4XXX
                                            ? 8000
                                            : m_nAudioCodec == CODEC_TYPE.G726_504X
                                                ? 8000
                                                : 0);
            ushort wBitsPerSample = (ushort)(m_nAudioCodec == CODEC_TYPE.PCM
                ? 8
                : m_nAudioCodec == CODEC_TYPE.PCM_WESP
                    ? 16
                    : m_nAudioCodec == CODEC_TYPE.IMA_ADPCM
                        ? 8
                        : m_nAudioCodec == CODEC_TYPE.G711_PENTA
                            ? 4
                            : m_nAudioCodec == CODEC_TYPE.G711_IPCAM
                                ? 8
                                : m_nAudioCodec == CODEC_TYPE.G723_SOLO
                                    ? 3
                                    : m_nAudioCodec == CODEC_TYPE.G723_SVR
                                        ? 3
                                        : m_nAudioCodec == CODEC_TYPE.G726_4XXX
                                            ? 4
                                            : m_nAudioCodec == CODEC_TYPE.G726_504X
                                                ? 4
                                                : 0);

            // Evaluates to 96: 'strl', 'strh' and its size, 56 bytes of stream header, 'strf' and
            // its size, and the 20-byte marshalled wave format.
            int nHeaderSize = 12 /* 'LIST' + Size + 'strl' */ + Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) + 8 +
                              Marshal.SizeOf(typeof(AVI_WAVE_FORMAT));

            WriteFOURCC('L', 'I', 'S', 'T');
            WriteInt32(nHeaderSize);
            WriteFOURCC('s', 't', 'r', 'l'); // stream list

            WriteFOURCC('s', 't', 'r', 'h');
            WriteInt32(Marshal.SizeOf(typeof(AVI_STREAM_HEADER)));

            AVI_STREAM_HEADER avi_stream_header = new AVI_STREAM_HEADER();
            avi_stream_header.fccType = FOURCC('a', 'u', 'd', 's'); // 'auds'
            avi_stream_header.fccHandler = (uint)(m_nAudioCodec == CODEC_TYPE.PCM
                ? 0
                : m_nAudioCodec == CODEC_TYPE.PCM_WESP
                    ? 0
                    : m_nAudioCodec == CODEC_TYPE.IMA_ADPCM
                        ? 0
                        : m_nAudioCodec == CODEC_TYPE.G711_PENTA
                            ? FOURCC('G', '7', '1', '1')
                            : m_nAudioCodec == CODEC_TYPE.G711_IPCAM
                                ? 0
                                : m_nAudioCodec == CODEC_TYPE.G723_SOLO
                                    ? FOURCC('G', '7', '2', '3')
                                    : m_nAudioCodec == CODEC_TYPE.G723_SVR
                                        ? FOURCC('G', '7', '2', '3')
                                        : m_nAudioCodec == CODEC_TYPE.G726_4XXX
                                            ? FOURCC('G', '7', '2', '6')
                                            : m_nAudioCodec == CODEC_TYPE.G726_504X
                                                ? FOURCC('G', '7', '2', '6')
                                                : 0);
            avi_stream_header.dwFlags = 0x0;                                             // 사용하지 않음
            avi_stream_header.wPriority = 0x0;                                           // A priority for a stream
            avi_stream_header.wLanguage = 0x0;                                           // A language tag
            avi_stream_header.dwInitialFrames = 0x0;                                     // Stream 이 준비되기 전 Frame 처리 갯수 : (고속 실시간상황에서 싱크맞추기 위한 유용한 장치)
            avi_stream_header.dwScale = 1;                                               // 사용하지 않음
            avi_stream_header.dwRate = (uint)nSamplesPerSec * avi_stream_header.dwScale; // 사용하지 않음 (현 프레임 갯수 = frame 초당 표시 권장 비트율(재생력)
            avi_stream_header.dwStart = 0x0;                                             // Data 의 시작점 - Stream index 의 시작점
            avi_stream_header.dwLength = 26880;                                          // stream length - Header 안의 dwTotalFrames 와 같음 ( * dwScale != 초단위 )
            avi_stream_header.dwSuggestedBufferSize = 32768;                             // ?Data 를 받아들이기 위한 최적의 버퍼 크기
            avi_stream_header.dwQuality = 0x0;                                           // Quality indicator of the video data - Bitrate 가 변환될 경우 의미
            // Integer division: 8-bit codecs give 1, 16-bit gives 2, and the 4-bit and 3-bit
            // codecs give 0.
            avi_stream_header.dwSampleSize = (ushort)(nChannels * wBitsPerSample / 8);   // Size of a single data sample
            avi_stream_header.rcLeft = 0x0;                                              // Stream 내부 프레임에서 video 프레임 왼쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcTop = 0x0;                                               // Stream 내부 프레임에서 video 프레임 위쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcRight = 0x0;                                             // Stream 내부 프레임에서 video 프레임 오른쪽좌표 : (window 에서 screen rect)
            avi_stream_header.rcBottom = 0x0;                                            // Stream 내부 프레임에서 video 프레임 밑쪽 좌표 : (window 에서 screen rect)

            byte[] btStruct = new byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_STREAM_HEADER)));
            Marshal.StructureToPtr(avi_stream_header, ptr, false);
            Marshal.Copy(ptr, btStruct, 0, btStruct.Length);
            Marshal.FreeHGlobal(ptr);

            m_fsWriter.Write(btStruct, 0, btStruct.Length);

            WriteFOURCC('s', 't', 'r', 'f');
            WriteInt32(Marshal.SizeOf(typeof(AVI_WAVE_FORMAT)));

            AVI_WAVE_FORMAT avi_wave_format = new AVI_WAVE_FORMAT();
            avi_wave_format.wFormatTag = (m_nAudioCodec == CODEC_TYPE.PCM
                ? (ushort)0x7
                : m_nAudioCodec == CODEC_TYPE.PCM_WESP
                    ? (ushort)0x1
                    : m_nAudioCodec == CODEC_TYPE.IMA_ADPCM
                        ? (ushort)0x11
                        : m_nAudioCodec == CODEC_TYPE.G711_PENTA
                            ? (ushort)0x11
                            : m_nAudioCodec == CODEC_TYPE.G711_IPCAM
                                ? (ushort)0x7
                                : m_nAudioCodec == CODEC_TYPE.G723_SOLO
                                    ? (ushort)0x14
                                    : m_nAudioCodec == CODEC_TYPE.G723_SVR
                                        ? (ushort)0x14
                                        : m_nAudioCodec == CODEC_TYPE.G726_4XXX
                                            ? (ushort)0x45
                                            : m_nAudioCodec == CODEC_TYPE.G726_504X
                                                ? (ushort)0x11
                                                : (ushort)0); // wFormatTag : WAVE_FORMAT_MULAW(Telephony)
            avi_wave_format.nChannels = nChannels;
            avi_wave_format.nSamplesPerSec = (uint)nSamplesPerSec;
            avi_wave_format.wBitsPerSample = wBitsPerSample;
            avi_wave_format.nBlockAlign = (ushort)/* 채널 수 */(avi_wave_format.nChannels *
                                                         avi_wave_format.wBitsPerSample /
                                                         8); // block align : channel # 만큼 곱해준 의미 : 16bits = 2bytes * 2channels = 4bytes 의 형태로 align 에 맞춘다.
            // PCM at 8000 Hz with 1-byte blocks gives 8000; PCM_WESP at 16000 Hz with 2-byte
            // blocks gives 32000. The sub-byte codecs come out as 0 because nBlockAlign is 0.
            avi_wave_format.nAvgBytesPerSec = (uint)/* 초당 샘플 수 * 블록 */(avi_wave_format.nSamplesPerSec *
                                                                   avi_wave_format.nBlockAlign); // 초당 bytes 수 = 샘플 수 * block align
            avi_wave_format.cbSize = 0;

            byte[] btStruct2 = new byte[Marshal.SizeOf(typeof(AVI_WAVE_FORMAT))];
            IntPtr ptr2 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVI_WAVE_FORMAT)));
            Marshal.StructureToPtr(avi_wave_format, ptr2, false);
            Marshal.Copy(ptr2, btStruct2, 0, btStruct2.Length);
            Marshal.FreeHGlobal(ptr2);

            m_fsWriter.Write(btStruct2, 0, btStruct2.Length);
        }

        private void MakeStreamDataHeader()
        {
            // 전체 크기 1MB 중 4KB 앞부분은 Header 를 위해 비워두도록 하기
            long nJunkSize = 4084 - m_fsWriter.Position - 8;
            // The JUNK size is 4084 − position − 8, so the JUNK chunk ends at byte 4084 wherever
            // the headers end, and 'LIST', its size and 'movi' bring the file to 4096. Headers
            // ending at 500 give a 3576-byte pad. This lets Close rewrite headers of a different
            // length without moving the data.
            WriteFOURCC('J', 'U', 'N', 'K');
            WriteInt32((int)nJunkSize);

            for (int i = 0; i < nJunkSize; i++)
            {
                m_fsWriter.WriteByte(0);
            }

            // 전체 파일 길이가 아닌 실제 Stream Data 영역 길이(movi ~ idx1) 에서 ('LIST' + Size + 'movi') + ('idx1' + 'Size' + .. Indext Data Size) 만큼 뺀 값
            // 값이 계산되기 전이므로 실제 파일의 현재 위치 + (파일 전체 길이 - 파일 현재 길이) + Index 크기로 대체 처리 ( 더 간단한 방식으로 계산하도록 방법 모색 필요 )
            int nListSize = m_lstChunk.Count > 0
                ? ((int)m_fsWriter.Length - ((int)m_fsWriter.Position + 8)) - ((8) + (m_lstChunk.Count * 16))
                : 0;
            // Position is 4084 here, so the size is Length − 4092 − (8 + 16 × chunks): the bytes
            // from 'movi' up to where idx1 begins. 100 chunks in a 500,000-byte file give 500,000
            // − 4092 − 1608 = 494,300. With no chunks, as on the first frame, 0 is written.
            WriteFOURCC('L', 'I', 'S', 'T'); // 'LIST'
            WriteInt32(nListSize); // List Header 의 크기 - 8
            WriteFOURCC('m', 'o', 'v', 'i'); // 'movi'
        }

        /// <summary>
        /// Pads the final second up to a whole number of frames at the current rate. When the count
        /// since the pole is already a multiple, a full second of empty chunks is still added: at
        /// 30 fps, 60 gives 30 − 0 = 30.
        /// </summary>
        private void MakeStreamDataTail()
        {
            int nDumyFrameCount;
            lock (this)
            {
                nDumyFrameCount = m_nFrameRate - (m_nPoleVideoCount % m_nFrameRate);
            }

            WriteVideoDumyFrame(default(FRAME_TYPE), nDumyFrameCount);
        }

        /// <summary>
        /// idx1 holds one 16-byte entry per chunk: chunk id, flags (0x10 for key frames, otherwise
        /// 0), offset from 'movi' and size. Three chunks give a size field of 48.
        /// </summary>
        private void MakeIndexEntries()
        {
            WriteFOURCC('i', 'd', 'x', '1');
            WriteInt32(m_lstChunk.Count * 16);

            byte[] btIndex = new byte[16];
            foreach (AVI_CHUNK item in m_lstChunk)
            {
                if (item.strType == "00dc")
                    MakeByteFOURCC('0', '0', 'd', 'c', ref btIndex, 0);
                else if (item.strType == "01tx")
                    MakeByteFOURCC('0', '1', 't', 'x', ref btIndex, 0);
                else if (item.strType == "02tx")
                    MakeByteFOURCC('0', '2', 't', 'x', ref btIndex, 0);
                else if (item.strType == "01wb")
                    MakeByteFOURCC('0', '1', 'w', 'b', ref btIndex, 0);

                AVI_FLAG dwFlag = item.bKeyFrame ? AVI_FLAG.IF_KEYFRAME : 0;
                MakeByteInt32((int)dwFlag, ref btIndex, 4);
                MakeByteInt32(item.nOffset, ref btIndex, 8);
                MakeByteInt32(item.nFrameSize, ref btIndex, 12);

                m_fsWriter.Write(btIndex, 0, btIndex.Length);
            }
        }

        /// <summary>
        /// Offsets are counted from the 'movi' tag. The first chunk sits at 4, right after the tag,
        /// and each next one at the previous offset + 8-byte header + size. A first chunk of 1004
        /// bytes at 4 puts the next at 1016.
        /// </summary>
        private int GetCurrentOffset()
        {
            int nOffset = 0;
            if (m_lstChunk.Count == 0)
            {
                nOffset = 4;
            }
            else
            {
                AVI_CHUNK last = m_lstChunk[m_lstChunk.Count - 1];
                nOffset = last.nOffset + 4 + last.nFrameSize + 4;
            }

            return nOffset;
        }

        /// <summary>
        /// Writes one empty '00dc' chunk and its index entry; it still counts as a frame for the
        /// counters and the pole.
        /// </summary>
        private void WriteVideoDumyFrame(FRAME_TYPE nFrameType)
        {
            // 데이터 쓰기 ( 00dc ... )
            byte[] btFrame = new byte[8];
            MakeByteFOURCC('0', '0', 'd', 'c', ref btFrame, 0);
            MakeByteInt32(0, ref btFrame, 4);

            m_fsWriter.Write(btFrame, 0, btFrame.Length);

            AVI_CHUNK item = new AVI_CHUNK();
            item.strType = "00dc";
            item.bKeyFrame = (nFrameType == FRAME_TYPE.I_FRAME) ? true : false;
            item.nFrameSize = 0;
            item.nOffset = GetCurrentOffset();
            m_lstChunk.Add(item);

            m_nVideoCount++;
            m_nPoleVideoCount++;
        }

        /// <summary>
        /// Writes nCount empty '00dc' chunks in a single Write; counts of 0 or less do nothing.
        /// Three chunks take 24 bytes and get offsets o, o + 8 and o + 16, because each has size 0.
        /// </summary>
        private void WriteVideoDumyFrame(FRAME_TYPE nFrameType, int nCount)
        {
            if (nCount <= 0)
            {
                return;
            }

            byte[] btFrame = new byte[8 * nCount];

            for (int i = 0; i < nCount; i++)
            {
                MakeByteFOURCC('0', '0', 'd', 'c', ref btFrame, (i * 8));
                MakeByteInt32(0, ref btFrame, (i * 8) + 4);

                AVI_CHUNK item = new AVI_CHUNK();
                item.strType = "00dc";
                item.bKeyFrame = (nFrameType == FRAME_TYPE.I_FRAME) ? true : false;
                item.nFrameSize = 0;
                item.nOffset = GetCurrentOffset();
                m_lstChunk.Add(item);
            }

            // 데이터 쓰기 ( 00dc ... )
            m_fsWriter.Write(btFrame, 0, btFrame.Length);

            m_nVideoCount += nCount;
            m_nPoleVideoCount += nCount;
        }

        private int GetDumyFrameCount()
        {
            return 1;
        }

        #region Data Structure

        /// <summary>
        /// Frames written since the pole, real and empty alike; compared with the elapsed time to
        /// decide how many empty chunks to add.
        /// </summary>
        private int m_nPoleVideoCount;
        /// <summary>
        /// Timestamp of the pole frame, in the same unit as frame.m_nTimeStamp. The gap math
        /// divides by 1000 and treats 5000 as five seconds.
        /// </summary>
        private long m_nPoleTimeStamp;
        /// <summary>
        /// Timestamp of the previous video frame, used for the five-second gap test.
        /// </summary>
        private long m_nLastTimeStamp;
        /// <summary>
        /// Recording time of the last text chunk; a different second triggers the next one.
        /// </summary>
        private SYSTEM_TIME m_tLastRecTime;
        /// <summary>
        /// Recording time of the previous frame. A smaller value at an I-frame means the clock went
        /// back, and a new file is started.
        /// </summary>
        private uint m_nLastRecTimeT;

        // avi header
        private int m_nFrameRate = 30;

        /// <summary>
        /// Allocated on the first frame when the frame's reported rate is 30 or less; holds the
        /// four timestamps for the 30 or 60 fps estimate.
        /// </summary>
        private uint[] m_lstVideoTimeStamp;

        // index
        private List<AVI_CHUNK> m_lstChunk = new List<AVI_CHUNK>();

        // 각각 전체 프레임 갯수를 기억하지 말고 현재까지 기록된 프레임 갯수로 확인
        #region # Frame Count
        //전체 frame count /* 19 프레임 재생 = 총 19프레임 */
        private int m_nVideoCount;
        private int m_nAudioCount;
        /// <summary>
        /// Text chunks written; used for the text stream header's scale and rate.
        /// </summary>
        private int m_nTextCount;

        #endregion


        /// <summary>
        /// Set by any audio frame and cleared when WriteVideoFrame starts a new file. It decides
        /// the text chunk id and the order of the stream lists in Close.
        /// </summary>
        private bool m_bAudioExist;

        /// <summary>
        /// Marshalled as the 'strf' payload of the video stream; the fields add up to 40 bytes.
        /// </summary>
        public struct AVI_BITMAP_INFO_HEADER
        {
            public uint biSize;        // Header 의 사이즈
            public uint biWidth;       // 비트맵 넓이 ( 비트단위? )
            public uint biHeight;      // 비트맵 높이 ( 비트단위? )
            public short biPlanes;     // 장치에 있는 Planes 갯수
            public short biBitCount;   // 비트/픽셀
            public uint biCompression; // 압축 유형
            public uint biSizeImage;   // 이미지의 크기 (bytes)
            public int biXPelsPerMeter; // 목적하는 장치의 수평해상도 ( meter 당 픽셀 )
            public int biYPelsPerMeter; // 목적하는 장치의 수평해상도 ( meter 당 픽셀 )
            public uint biClrUsed;      // 이미지에 실제 사용하는 색상의 수
            public uint biClrImportant; // 이미지에 필요한 색상의 수
        }

        /// <summary>
        /// In-memory index entry kept for each written chunk until MakeIndexEntries turns it into
        /// idx1.
        /// </summary>
        public struct AVI_CHUNK
        {
            public string strType; // header type
            /// <summary>
            /// Counted from the 'movi' tag, as GetCurrentOffset computes it.
            /// </summary>
            public int nOffset;    // 오프셋
            public int nFrameSize; // Chuck 프레임 데이터 크기
            public bool bKeyFrame;  // I 프레임 유무
        }

        /// <summary>
        /// Holds main-header flags, index flags and wave format tags in one enum. Some members
        /// share a value: SF_DISABLED and IF_LIST are both 1, and SF_VIDEO_PALCHANGES and
        /// F_WASCAPTUREFILE are both 0x10000. A value therefore cannot be mapped back to a single
        /// name.
        /// </summary>
        public enum AVI_FLAG
        {
            NONE = 0x00000000,
            SF_DISABLED = 0x00000001,
            SF_VIDEO_PALCHANGES = 0x00010000,
            F_HASINDEX = 0x00000010,
            F_MUSTUSEINDEX = 0x00000020,
            F_ISINTERLEAVED = 0x00000100,
            F_WASCAPTUREFILE = 0x00010000,
            F_COPYRIGHTED = 0x00020000,
            IF_LIST = 0x00000001,
            IF_KEYFRAME = 0x00000010,
            IF_FIRSTPART = 0x00000020,
            IF_LASTPART = 0x00000040,
            IF_NOTIME = 0x00000100,
            FORMAT_TAG_MULAW = 0x0007,
            FORMAT_TAG_PCM_WESP = 0x0001,
            FORMAT_TAG_ADPCM = 0x0011,
            FORMAT_TAG_G711_PENTA = 0x0011,
            FORMAT_TAG_G711_IPCAM = 0x0007,
            FORMAT_TAG_G723_SOLO = 0x0014,
            FORMAT_TAG_G723_SVR = 0x0014,
            FORMAT_TAG_G726_4XXX = 0x0045,
            FORMAT_TAG_G726_504X = 0x0011,
        };

        /// <summary>
        /// Marshalled as the 'avih' payload: 14 uint fields, 56 bytes.
        /// </summary>
        public struct AVI_HEADER
        {
            public uint dwMicroSecPerFrame; // video frame display 간격 (30 fps = 33333 microsec)
            public uint dwMaxBytesPerSec;
            public uint dwPaddingGranularity;
            public uint dwFlags;
            public uint dwTotalFrames;
            public uint dwInitialFrames;
            public uint dwStreams;
            public uint dwSuggestedBufferSize;
            public uint dwWidth;
            public uint dwHeight;
            public uint dwReserved0;
            public uint dwReserved1;
            public uint dwReserved2;
            public uint dwReserved3;
        }

        /// <summary>
        /// Marshalled as each 'strh' payload. The two 16-bit fields after dwFlags and the four
        /// 16-bit rectangle fields keep it at 56 bytes with no padding.
        /// </summary>
        public struct AVI_STREAM_HEADER
        {
            public uint fccType; // 'vids'
            public uint fccHandler;
            public uint dwFlags;
            public ushort wPriority;
            public ushort wLanguage;
            public uint dwInitialFrames;
            public uint dwScale;
            public uint dwRate;
            public uint dwStart;
            public uint dwLength;
            public uint dwSuggestedBufferSize;
            public uint dwQuality;
            public uint dwSampleSize;
            public ushort rcLeft;
            public ushort rcTop;
            public ushort rcRight;
            public ushort rcBottom;
        }

        /// <summary>
        /// Marshalled as the audio 'strf' payload: 18 bytes of fields, rounded to 20 by the 4-byte
        /// alignment of its uint members. This is the size MakeAudioStreamHeader writes.
        /// </summary>
        public struct AVI_WAVE_FORMAT
        {
            public ushort wFormatTag;
            public ushort nChannels;
            public uint nSamplesPerSec;
            public uint nAvgBytesPerSec;
            public ushort nBlockAlign;
            public ushort wBitsPerSample;
            public ushort cbSize;
        }

        #endregion
    }
}
