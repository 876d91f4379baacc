/*
 * Reads recorded-video backup files in three on-disk layouts and hands their frames out one at a
 * time as video or audio frames. The last 10 bytes of a file point to a time index and an I-frame
 * index. ReadTimeIndex loads the recording periods and, from the tail after them, sets the layout
 * version and the encryption flag; ReadIFrameIndex loads the video I-frame positions and the end
 * of frame data. GetNextFrame parses header-plus-payload records from the shared cursor
 * m_nCurPosition in the layout that m_SecVer selects, and decrypts payloads once SetPassword has
 * verified a password. The seek methods move that cursor to an I-frame entry chosen by number,
 * time or playback speed and then call GetNextFrame, while ReadFileInfo probes the first frames
 * for stream-wide codec and size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Backup;
using mediaserver.weldelor.objects;





namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    /// <summary>
    /// Keeps one cursor, m_nCurPosition, that the frame-reading methods seek to before reading and
    /// move past each record they consume; the index lists and version fields filled by the Read
    /// overrides decide how records are parsed.
    /// </summary>
    public class SecReader : BaseReader
    {
        #region Enum & Structure

        #region SEC Header

        /// <summary>
        /// Version-1 frame header, marshalled straight from file bytes. Every field is a single
        /// byte or a byte array, so there is no padding and Marshal.SizeOf gives 6 + 15 + 3 + 24 =
        /// 48 bytes. Multi-byte numbers are big-endian and are decoded by the properties below, not
        /// by the marshaller.
        /// </summary>
        public struct SEC_HEADER
        {
            //PES Header
            private byte start_code;    // 1
            /// <summary>
            /// Compared against 0xE0 by both MediaType and CodecType, so it decides the frame kind
            /// and which codec table applies.
            /// </summary>
            private byte media_type;    // 1
            private byte channel_id;    // 1

            /// <summary>
            /// Its meaning depends on media_type: the same value 0x01 is JPEG for video but
            /// G711_PENTA for audio.
            /// </summary>
            private byte codec_type;    // 1
            /// <summary>
            /// Frame-kind byte read by FrameType; only 1, 2 and 3 map to I, P and B frames.
            /// </summary>
            private byte vop;           // 1
            private byte reserved;      // 1

            //0x9       5        Time reference (PTS)

            //Optional Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btPts;       // 5
            /// <summary>
            /// Packed the same way as btPts; TimeStamp unpacks it into the frame's timestamp.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btDts;       // 5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btRecTime;   // 5

            //PES Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            private byte[] btPesLength;     // 3

            //DigicapProstream Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btWidth;         // 4
            /// <summary>
            /// For G726_VER and AAC audio records, GetNextFrame reads this field as the sampling
            /// rate rather than a height.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btHeight;        // 4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            private byte[] btMD5;           // 16
            /// <summary>
            /// Comment : Frame의 미디어 형태(Video or Audio)
            /// Args : media_type : - Frame의 미디어 형태
            /// return: 미디어형태 (MEDIA_TYPE) 
            /// </summary>
            public MEDIA_TYPE MediaType
            {
                get
                {
                    // Any byte other than 0xE0 counts as audio in this layout, so an unrecognised
                    // stream kind is handled as audio.
                    switch (media_type)
                    {
                        case 0xE0:
                            return MEDIA_TYPE.VIDEO;
                        default:
                            return MEDIA_TYPE.AUDIO;
                    }
                }
            }
            /// <summary>
            /// Comment : Frame codec 형태
            /// Args : codec_type : - Frame의 코덱
            /// return: 코덱형태 (CODEC_TYPE) 
            /// </summary>
            public CODEC_TYPE CodecType
            {
                get
                {
                    if (media_type == 0xE0)
                    {
                        // Video codec values 0x05 and 0x06, and anything above 0x0B, fall through
                        // to NONE.
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.JPEG;
                            case 0x02:
                                return CODEC_TYPE.MJPEG;
                            case 0x03:
                                return CODEC_TYPE.H264;
                            case 0x04:
                                return CODEC_TYPE.MPEG;
                            case 0x07:
                                return CODEC_TYPE.MPEG_SOLO;
                            case 0x08:
                                return CODEC_TYPE.MPEG_ASP;
                            case 0x09:
                                return CODEC_TYPE.MPEG_PENTA;
                            case 0x0A:
                                return CODEC_TYPE.H265;
                            case 0x0B:
                                return CODEC_TYPE.VP8;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                    else
                    {
                        // Used for every non-video media byte; values 0x01 to 0x0C map in order
                        // and anything else gives NONE.
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.G711_PENTA;
                            case 0x02:
                                return CODEC_TYPE.G711_IPCAM;
                            case 0x03:
                                return CODEC_TYPE.PCM;
                            case 0x04:
                                return CODEC_TYPE.G726_504X;
                            case 0x05:
                                return CODEC_TYPE.IMA_ADPCM;
                            case 0x06:
                                return CODEC_TYPE.G723_SOLO;
                            case 0x07:
                                return CODEC_TYPE.G723_SVR;
                            case 0x08:
                                return CODEC_TYPE.PCM_WESP;
                            case 0x09:
                                return CODEC_TYPE.DVI4_HISILICON;
                            case 0x0A:
                                return CODEC_TYPE.G711U_HISILICON;
                            case 0x0B:
                                return CODEC_TYPE.G726_VER;
                            case 0x0C:
                                return CODEC_TYPE.AAC;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                }
            }
            /// <summary>
            /// Comment : 영상 Width
            /// Args : btWidth : - 영상 Width
            /// return: Width
            /// </summary>
            public int Width
            {
                get
                {
                    // Big-endian 32-bit read: bytes 00 00 07 80 give 0x780 = 1920. A first byte of
                    // 0x80 or more sets the sign bit of the int result.
                    return (btWidth[0] << 24) + (btWidth[1] << 16) + (btWidth[2] << 8) + (btWidth[3] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : 영상 Height
            /// Args : btHeight : - 영상 Height
            /// return: Height
            /// </summary>
            public int Height
            {
                get
                {
                    // Same big-endian decoding as Width; for example 00 00 04 38 gives 1080.
                    return (btHeight[0] << 24) + (btHeight[1] << 16) + (btHeight[2] << 8) + (btHeight[3] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : 영상 Frame 종류
            /// Args : vop : - 영상 Frame 종류
            /// return: Frame 종류 (FRAME_TYPE)
            /// </summary>
            public FRAME_TYPE FrameType
            {
                get
                {
                    // Any vop byte other than 1, 2 or 3, including 0, gives NONE, which
                    // GetVideoFramesByGOP does not treat as a group boundary.
                    switch (vop)
                    {
                        case 0x1:
                            return FRAME_TYPE.I_FRAME;
                        case 0x2:
                            return FRAME_TYPE.P_FRAME;
                        case 0x3:
                            return FRAME_TYPE.B_FRAME;
                        default:
                            return FRAME_TYPE.NONE;
                    }
                }
            }
            /// <summary>
            /// Comment : Frame length
            /// Args : btPesLength : - Frame length
            /// return: btPesLength
            /// </summary>
            public long FrameLength
            {
                get
                {
                    // Only three bytes in this layout, so the largest value is 0xFFFFFF
                    // (16,777,215). The value counts the 48-byte header too: GetNextFrame
                    // subtracts the header size, so 00 10 30 (4144) leaves a 4096-byte payload.
                    return (btPesLength[0] << 16) + (btPesLength[1] << 8) + (btPesLength[2] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : Frame 녹화 시간
            /// Args : btPts :- 녹화시간
            /// return: Frame 녹화 시간 (SYSTEM_TIME)
            /// </summary>
            public SYSTEM_TIME RecTime
            {
                get
                {
                    // The five PTS bytes carry 32 bits: 7 from byte 0, 8 from byte 1, 7 from byte
                    // 2, 8 from byte 3 and bits 5-6 of byte 4, placed at bit offsets 25, 17, 10, 2
                    // and 0. Example: 00 00 00 01 60 gives 4 | 3 = 7. Unsigned arithmetic keeps
                    // bit 31 before the value goes to CommUtil.ConvertLocalTimeTToSystemTime.
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btPts[0] & 0x7FU) << 25) | (uint)(btPts[1] << 17) | ((btPts[2] & 0x7FU) << 10) | (uint)(btPts[3] << 2) | (uint)((btPts[4] & 0x60) >> 5));
                }
            }
            /// <summary>
            /// Comment : 타임 스탬프
            /// Args : btDts : - 타임 스탬프
            /// return: 타임 스탬프
            /// </summary>
            public long TimeStamp
            {
                get
                {
                    // Same bit layout as RecTime but computed in int; GetNextFrame casts the
                    // result to UInt32 for m_nTimeStamp.
                    return ((btDts[0] & 0x7F) << 25) | (btDts[1] << 17) | ((btDts[2] & 0x7F) << 10) | (btDts[3] << 2) | ((btDts[4] & 0x60) >> 5);
                }
            }

        }

        /// <summary>
        /// Layout used when m_SecVer is 2. It matches SEC_HEADER up to the length, which grows to 4
        /// bytes, and it adds a trailing 4-byte btOriginalLength, giving 6 + 15 + 4 + 24 + 4 = 53
        /// bytes. GetNextFrame depends on that size to find where the payload starts.
        /// </summary>
        public struct SEC_HEADER2
        {
            //PES Header
            private byte start_code;    // 1
            private byte media_type;    // 1
            private byte channel_id;    // 1

            private byte codec_type;    // 1
            private byte vop;           // 1
            private byte reserved;      // 1

            //0x9       5        Time reference (PTS)

            //Optional Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btPts;       // 5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btDts;       // 5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btRecTime;   // 5

            //PES Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btPesLength;     // 4

            //DigicapProstream Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btWidth;         // 4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btHeight;        // 4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            private byte[] btMD5;           // 16
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btOriginalLength;           // 4

            /// <summary>
            /// Comment : Frame의 미디어 형태(Video or Audio)
            /// Args : media_type : - Frame의 미디어 형태
            /// return: 미디어형태 (MEDIA_TYPE) 
            /// </summary>
            public MEDIA_TYPE MediaType
            {
                get
                {
                    // As in version 1, only 0xE0 is video and every other byte is reported as
                    // audio.
                    switch (media_type)
                    {
                        case 0xE0:
                            return MEDIA_TYPE.VIDEO;
                        default:
                            return MEDIA_TYPE.AUDIO;
                    }
                }
            }

            /// <summary>
            /// Comment : Frame codec 형태
            /// Args : codec_type : - Frame의 코덱
            /// return: 코덱형태 (CODEC_TYPE) 
            /// </summary>
            public CODEC_TYPE CodecType
            {
                get
                {
                    if (media_type == 0xE0)
                    {
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.JPEG;
                            case 0x02:
                                return CODEC_TYPE.MJPEG;
                            case 0x03:
                                return CODEC_TYPE.H264;
                            case 0x04:
                                return CODEC_TYPE.MPEG;
                            case 0x07:
                                return CODEC_TYPE.MPEG_SOLO;
                            case 0x08:
                                return CODEC_TYPE.MPEG_ASP;
                            case 0x09:
                                return CODEC_TYPE.MPEG_PENTA;
                            case 0x0A:
                                return CODEC_TYPE.H265;
                            case 0x0B:
                                return CODEC_TYPE.VP8;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                    else
                    {
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.G711_PENTA;
                            case 0x02:
                                return CODEC_TYPE.G711_IPCAM;
                            case 0x03:
                                return CODEC_TYPE.PCM;
                            case 0x04:
                                return CODEC_TYPE.G726_504X;
                            case 0x05:
                                return CODEC_TYPE.IMA_ADPCM;
                            case 0x06:
                                return CODEC_TYPE.G723_SOLO;
                            case 0x07:
                                return CODEC_TYPE.G723_SVR;
                            case 0x08:
                                return CODEC_TYPE.PCM_WESP;
                            case 0x09:
                                return CODEC_TYPE.DVI4_HISILICON;
                            case 0x0A:
                                return CODEC_TYPE.G711U_HISILICON;
                            case 0x0B:
                                return CODEC_TYPE.G726_VER;
                            case 0x0C:
                                return CODEC_TYPE.AAC;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                }
            }

            /// <summary>
            /// Comment : 영상 Width
            /// Args : btWidth : - 영상 Width
            /// return: Width
            /// </summary>
            public int Width
            {
                get
                {
                    return (btWidth[0] << 24) + (btWidth[1] << 16) + (btWidth[2] << 8) + (btWidth[3] & 0xFF);
                }
            }

            /// <summary>
            /// Comment : 영상 Height
            /// Args : btHeight : - 영상 Height
            /// return: Height
            /// </summary>
            public int Height
            {
                get
                {
                    return (btHeight[0] << 24) + (btHeight[1] << 16) + (btHeight[2] << 8) + (btHeight[3] & 0xFF);
                }
            }

            /// <summary>
            /// Comment : 영상 Frame 종류
            /// Args : vop : - 영상 Frame 종류
            /// return: Frame 종류 (FRAME_TYPE)
            /// </summary>
            public FRAME_TYPE FrameType
            {
                get
                {
                    switch (vop)
                    {
                        case 0x1:
                            return FRAME_TYPE.I_FRAME;
                        case 0x2:
                            return FRAME_TYPE.P_FRAME;
                        case 0x3:
                            return FRAME_TYPE.B_FRAME;
                        default:
                            return FRAME_TYPE.NONE;
                    }
                }
            }

            /// <summary>
            /// Comment : Frame length
            /// Args : btPesLength : - Frame length
            /// return: btPesLength
            /// </summary>
            public long FrameLength
            {
                get
                {
                    // Four-byte big-endian length that includes the 53-byte header; for example 00
                    // 00 10 35 (4149) leaves a 4096-byte payload. A first byte of 0x80 or more
                    // makes the int sum negative, and GetNextFrame rejects a negative payload
                    // size.
                    return (btPesLength[0] << 24) + (btPesLength[1] << 16) + (btPesLength[2] << 8) + (btPesLength[3] & 0xFF);
                }
            }

            /// <summary>
            /// Comment : Frame 녹화 시간
            /// Args : btPts :- 녹화시간
            /// return: Frame 녹화 시간 (SYSTEM_TIME)
            /// </summary>
            public SYSTEM_TIME RecTime
            {
                get
                {
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btPts[0] & 0x7FU) << 25) | (uint)(btPts[1] << 17) | ((btPts[2] & 0x7FU) << 10) | (uint)(btPts[3] << 2) | (uint)((btPts[4] & 0x60) >> 5));
                }
            }

            /// <summary>
            /// Comment : 타임 스탬프
            /// Args : btDts : - 타임 스탬프
            /// return: 타임 스탬프
            /// </summary>
            public long TimeStamp
            {
                get
                {
                    return ((btDts[0] & 0x7F) << 25) | (btDts[1] << 17) | ((btDts[2] & 0x7F) << 10) | (btDts[3] << 2) | ((btDts[4] & 0x60) >> 5);
                }
            }

            /// <summary>
            /// Big-endian decode of the header's last four bytes; for example 00 00 01 00 gives
            /// 256.
            /// </summary>
            public int OriginalLength
            {
                get
                {
                    return (btOriginalLength[0] << 24) + (btOriginalLength[1] << 16) + (btOriginalLength[2] << 8) + (btOriginalLength[3] & 0xFF);
                }
            }
        }

        /// <summary>
        /// Layout used when m_SecVer is 3. It has the same 53-byte shape as SEC_HEADER2 and differs
        /// only in how MediaType classifies the media byte.
        /// </summary>
        public struct SEC_HEADER3
        {
            //PES Header
            private byte start_code;    // 1
            private byte media_type;    // 1
            private byte channel_id;    // 1

            private byte codec_type;    // 1
            private byte vop;           // 1
            private byte reserved;      // 1

            //0x9       5        Time reference (PTS)

            //Optional Header (optional)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btPts;       // 5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btDts;       // 5
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btRecTime;   // 5

            //PES Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btPesLength;     // 4 : pes length
            //DigicapProstream Header
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btWidth;         // 4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btHeight;        // 4
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            private byte[] btMD5;           // 16
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private byte[] btOriginalLength;        // 4 : metadat linked with video frame

            /// <summary>
            /// Comment : Frame의 미디어 형태(Video or Audio)
            /// Args : media_type : - Frame의 미디어 형태
            /// return: 미디어형태 (MEDIA_TYPE) 
            /// </summary>
            public MEDIA_TYPE MediaType
            {
                get
                {
                    // Here audio needs exactly 0xC0, and every byte that is neither 0xE0 nor 0xC0
                    // is METADATA. GetNextFrame builds neither a video nor an audio frame for
                    // metadata, so those records are read and skipped.
                    switch (media_type)
                    {
                        case 0xE0:
                            return MEDIA_TYPE.VIDEO;
                        case 0xC0:
                            return MEDIA_TYPE.AUDIO;
                        default:
                            return MEDIA_TYPE.METADATA;
                    }
                }
            }

            /// <summary>
            /// Comment : Frame codec 형태
            /// Args : codec_type : - Frame의 코덱
            /// return: 코덱형태 (CODEC_TYPE) 
            /// </summary>
            public CODEC_TYPE CodecType
            {
                get
                {
                    // Metadata records fall into the audio table here, because only 0xE0 selects
                    // the video table.
                    if (media_type == 0xE0)
                    {
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.JPEG;
                            case 0x02:
                                return CODEC_TYPE.MJPEG;
                            case 0x03:
                                return CODEC_TYPE.H264;
                            case 0x04:
                                return CODEC_TYPE.MPEG;
                            case 0x07:
                                return CODEC_TYPE.MPEG_SOLO;
                            case 0x08:
                                return CODEC_TYPE.MPEG_ASP;
                            case 0x09:
                                return CODEC_TYPE.MPEG_PENTA;
                            case 0x0A:
                                return CODEC_TYPE.H265;
                            case 0x0B:
                                return CODEC_TYPE.VP8;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                    else
                    {
                        switch (codec_type)
                        {
                            case 0x01:
                                return CODEC_TYPE.G711_PENTA;
                            case 0x02:
                                return CODEC_TYPE.G711_IPCAM;
                            case 0x03:
                                return CODEC_TYPE.PCM;
                            case 0x04:
                                return CODEC_TYPE.G726_504X;
                            case 0x05:
                                return CODEC_TYPE.IMA_ADPCM;
                            case 0x06:
                                return CODEC_TYPE.G723_SOLO;
                            case 0x07:
                                return CODEC_TYPE.G723_SVR;
                            case 0x08:
                                return CODEC_TYPE.PCM_WESP;
                            case 0x09:
                                return CODEC_TYPE.DVI4_HISILICON;
                            case 0x0A:
                                return CODEC_TYPE.G711U_HISILICON;
                            case 0x0B:
                                return CODEC_TYPE.G726_VER;
                            case 0x0C:
                                return CODEC_TYPE.AAC;
                            default:
                                return CODEC_TYPE.NONE;
                        }
                    }
                }
            }
            /// <summary>
            /// Comment : 영상 Width
            /// Args : btWidth : - 영상 Width
            /// return: Width
            /// </summary>
            public int Width
            {
                get
                {
                    return (btWidth[0] << 24) + (btWidth[1] << 16) + (btWidth[2] << 8) + (btWidth[3] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : 영상 Height
            /// Args : btHeight : - 영상 Height
            /// return: Height
            /// </summary>
            public int Height
            {
                get
                {
                    return (btHeight[0] << 24) + (btHeight[1] << 16) + (btHeight[2] << 8) + (btHeight[3] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : 영상 Frame 종류
            /// Args : vop : - 영상 Frame 종류
            /// return: Frame 종류 (FRAME_TYPE)
            /// </summary>
            public FRAME_TYPE FrameType
            {
                get
                {
                    switch (vop)
                    {
                        case 0x1:
                            return FRAME_TYPE.I_FRAME;
                        case 0x2:
                            return FRAME_TYPE.P_FRAME;
                        case 0x3:
                            return FRAME_TYPE.B_FRAME;
                        default:
                            return FRAME_TYPE.NONE;
                    }
                }
            }
            /// <summary>
            /// Comment : Frame length
            /// Args : btPesLength : - Frame length
            /// return: btPesLength
            /// </summary>
            public long FrameLength
            {
                get
                {
                    // Same four-byte length as SEC_HEADER2, and it likewise includes the 53-byte
                    // header.
                    return (btPesLength[0] << 24) + (btPesLength[1] << 16) + (btPesLength[2] << 8) + (btPesLength[3] & 0xFF);
                }
            }
            /// <summary>
            /// Comment : Frame 녹화 시간
            /// Args : btPts :- 녹화시간
            /// return: Frame 녹화 시간 (SYSTEM_TIME)
            /// </summary>
            public SYSTEM_TIME RecTime
            {
                get
                {
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btPts[0] & 0x7FU) << 25) | (uint)(btPts[1] << 17) | ((btPts[2] & 0x7FU) << 10) | (uint)(btPts[3] << 2) | (uint)((btPts[4] & 0x60) >> 5));
                }
            }
            /// <summary>
            /// Comment : 타임 스탬프
            /// Args : btDts : - 타임 스탬프
            /// return: 타임 스탬프
            /// </summary>
            public long TimeStamp
            {
                get
                {
                    return ((btDts[0] & 0x7F) << 25) | (btDts[1] << 17) | ((btDts[2] & 0x7F) << 10) | (btDts[3] << 2) | ((btDts[4] & 0x60) >> 5);
                }
            }

            public int OriginalLength
            {
                get
                {
                    return (btOriginalLength[0] << 24) + (btOriginalLength[1] << 16) + (btOriginalLength[2] << 8) + (btOriginalLength[3] & 0xFF);
                }
            }
        }

        #endregion

        /// <summary>
        /// One privacy-mask record as stored in the file: 1 + 4 + 4 + 4×2 = 17 bytes with no
        /// padding. ReadPrivacyMaskIndex reads as many of them as the preceding count announces.
        /// </summary>
        public struct SEC_PRIVACY_MASK
        {
            public byte bAllTime;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] start_time;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] end_time;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] x1;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] y1;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] x2;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] y2;

            public int StartTime
            {
                get
                {
                    // Big-endian 32-bit decode; 00 00 0E 10 gives 3600.
                    return (start_time[0] << 24) + (start_time[1] << 16) + (start_time[2] << 8) + (start_time[3] & 0xFF);
                }
            }

            public int EndTime
            {
                get
                {
                    return (end_time[0] << 24) + (end_time[1] << 16) + (end_time[2] << 8) + (end_time[3] & 0xFF);
                }
            }

            public short X1
            {
                get
                {
                    // Two bytes big-endian, then narrowed to short: 01 40 gives 320, while 80 00
                    // becomes -32768 after the cast.
                    return (short)(0 + (x1[0] << 8) + (x1[1] & 0xff));
                }
            }
            public short Y1
            {
                get
                {
                    return (short)(0 + (y1[0] << 8) + (y1[1] & 0xff));
                }
            }
            public short X2
            {
                get
                {
                    return (short)(0 + (x2[0] << 8) + (x2[1] & 0xff));
                }
            }
            public short Y2
            {
                get
                {
                    return (short)(0 + (y2[0] << 8) + (y2[1] & 0xff));
                }
            }
        };

        public struct NUMBER_SEC_PRIVACY_MASK
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] npm;

            /// <summary>
            /// Big-endian count of mask records, so 00 03 gives 3. A count with the top bit set
            /// becomes negative, and the reading loop then runs zero times.
            /// </summary>
            public Int16 Num_SEC_PRIVACY_MASK
            {
                get
                {
                    return (Int16)(0 + (npm[0] << 8) + (npm[1] & 0xff));
                }
            }
        }

        /// <summary>
        /// One 11-byte I-frame index entry (1 + 5 + 5): a channel byte, a packed file offset and a
        /// packed PTS time. ReadIFrameIndex keeps only the video entries, and the seek methods use
        /// Position as the place where frame reading resumes.
        /// </summary>
        public struct SEC_IFRAME_INDEX
        {
            private byte channel_id;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btPos;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btPts;

            /// <summary>
            /// Comment : 녹화파일 I-frame Index의 미디어 종류(Video or Audio)
            /// Args : media_type : - I-frame Index의 미디어 종류
            /// return: 미디어 종류 (MEDIA_TYPE) 
            /// </summary>
            public MEDIA_TYPE MediaType
            {
                get
                {
                    // Channel ids of 70 and above are treated as audio, so an entry with
                    // channel_id 69 stays in the list and one with 70 is dropped.
                    return (channel_id >= 70 ? MEDIA_TYPE.AUDIO : MEDIA_TYPE.VIDEO);
                }
            }


            /// <summary>
            /// Comment : I-frame pos
            /// Args : btPos : - I-frame Index의 position
            /// return: position
            /// </summary>
            public long Position
            {
                get
                {
                    // Unpacks a file offset with a different layout from the PTS fields: byte 0
                    // masked with 0x60 shifted by 25, seven bits of byte 1 at 23, byte 2 at 15,
                    // seven bits of byte 3 at 8 and byte 4 at 0. Example: 00 00 00 01 10 gives 256
                    // + 16 = 272.
                    return ((btPos[0] & 0x60) << 25) | ((btPos[1] & 0x7f) << 23) | ((btPos[2] & 0xff) << 15) | ((btPos[3] & 0x7f) << 8) | ((btPos[4] & 0xff));
                }
            }

            /// <summary>
            /// Comment : Frame pts 정보
            /// Args : btPts : - Frame pts 정보
            /// return: recTime
            /// </summary>
            public SYSTEM_TIME RecTime
            {
                get
                {
                    // Same PTS unpacking as the frame headers; FindNextIFrameIndex and
                    // GetVideoIFrame(SYSTEM_TIME) compare entries through its Ticks.
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btPts[0] & 0x7FU) << 25) | (uint)(btPts[1] << 17) | ((btPts[2] & 0x7FU) << 10) | (uint)(btPts[3] << 2) | (uint)((btPts[4] & 0x60) >> 5));
                }
            }
        }

        /// <summary>
        /// One 11-byte recorded-period entry; GetTimeIndexInfo turns each entry into a SearchTime
        /// record with its start and end times.
        /// </summary>
        public struct SEC_TIME_INDEX
        {
            private byte period_id;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btStart;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            private byte[] btEnd;

            public byte PeriodID
            {
                get
                {
                    return period_id;
                }
            }

            public SYSTEM_TIME StartTime
            {
                get
                {
                    // Unpacked with the same 0x60/0x7F/0xFF mask layout as
                    // SEC_IFRAME_INDEX.Position, whereas EndTime below uses the PTS layout of the
                    // frame headers.
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btStart[0] & 0x60U) << 25) | ((btStart[1] & 0x7fU) << 23) | ((btStart[2] & 0xffU) << 15) | ((btStart[3] & 0x7fU) << 8) | ((btStart[4] & 0xffU)));    // StartTime
                }
            }

            public SYSTEM_TIME EndTime
            {
                get
                {
                    return CommUtil.ConvertLocalTimeTToSystemTime(((btEnd[0] & 0x7FU) << 25) | (uint)(btEnd[1] << 17) | ((btEnd[2] & 0x7FU) << 10) | (uint)(btEnd[3] << 2) | (uint)((btEnd[4] & 0x60) >> 5));        //EndTime
                }
            }

        }

        #endregion

        #region Variable

        /// <summary>
        /// Set from the flag byte that follows the 552-byte block after the time index, in versions
        /// 2 and 3; GetNextFrame decrypts payloads only while it is true.
        /// </summary>
        private bool m_bEncrypt;
        /// <summary>
        /// UTF-8 bytes of the password given to SetPassword; they are passed to the decryptor for
        /// every encrypted payload.
        /// </summary>
        private byte[] m_btPassword;
        /// <summary>
        /// Filled by ReadTimeIndex, which clears it first, so a repeated call replaces the entries
        /// rather than appending to them.
        /// </summary>
        private List<SEC_TIME_INDEX> m_lstTimeIndex = new List<SEC_TIME_INDEX>();
        /// <summary>
        /// Video-only I-frame entries in file order. The seek methods treat list positions as
        /// I-frame numbers, and their searches find the nearest I-frame only when entries ascend in
        /// both position and time.
        /// </summary>
        private List<SEC_IFRAME_INDEX> m_lstIFrameIndex = new List<SEC_IFRAME_INDEX>();
        /// <summary>
        /// Replaced on every ReadPrivacyMaskIndex call and returned by reference from
        /// GetPrivacyMaskList.
        /// </summary>
        private List<SEC_PRIVACY_MASK> m_lstPrivacyMask = new List<SEC_PRIVACY_MASK>();
        /// <summary>
        /// Starts at 1 and is changed only by ReadTimeIndex. ReadFileInfo and GetNextFrame pick the
        /// header layout from it, and a value other than 1, 2 or 3 makes GetNextFrame return null.
        /// </summary>
        private int m_SecVer = 1;    // 1 버전은 암호화 없음 , 2 버전은 암호화 (PRP),3 버전은 암호화(GCM)
        private string m_strPassword = "";
        /// <summary>
        /// Starts true and is cleared only when SetPassword decrypts the verification block; while
        /// it is true, every encrypted record read returns null.
        /// </summary>
        private Boolean m_bWrongPWD = true;
        #endregion

        #region Constructor & Destructor

        public SecReader()
        {
        }

        public SecReader(string strFileName)
            : base()
        {
            Init(strFileName);
        }

        /// <summary>
        /// Empties both index lists and then calls Close.
        /// </summary>
        ~SecReader()
        {
            m_lstIFrameIndex.Clear();
            m_lstTimeIndex.Clear();
            Close();
        }

        /// <summary>
        /// Walks the tail that follows the time index to reach the privacy-mask table. curPosition
        /// must be the offset just after the 552-byte block, where the encryption flag byte sits.
        /// Both branches move 464 bytes (8+4+180+261+11 unencrypted, 1+4+8+4+180+261+6 encrypted),
        /// the encrypted one plus its variable-length data block, before reading a 2-byte count and
        /// that many 17-byte masks.
        /// </summary>
        protected void ReadPrivacyMaskIndex(long curPosition)
        {
            // A file under 10 bytes cannot hold the trailer, and the mask list then keeps its
            // previous contents.
            if (m_fsReader.Length < 10)
                return;

            byte[] btBuff = new byte[5];

            long nReadPos = m_fsReader.Length - 50;
            m_fsReader.Seek(-50, SeekOrigin.End);


            byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_PRIVACY_MASK))];
            m_fsReader.Read(buff, 0, buff.Length);
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            SEC_PRIVACY_MASK HEADER = (SEC_PRIVACY_MASK)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_PRIVACY_MASK));
            handle.Free();

            // All further parsing restarts from curPosition, whatever the read near the end of the
            // file did to the stream position.
            m_fsReader.Seek(curPosition, SeekOrigin.Begin);
            byte[] tmp = new byte[500];


            // bEncrypt was just set by ReadTimeIndex from the byte at curPosition, so it selects
            // which layout follows.
            if (!bEncrypt)
            {
                // These reads only advance the stream; tmp is scratch space and its contents are
                // discarded.
                m_fsReader.Read(tmp, 0, 8);
                m_fsReader.Read(tmp, 0, 4);
                m_fsReader.Read(tmp, 0, 180);
                //이전버전에서 tmp배열 9 차이가 난다.

                m_fsReader.Read(tmp, 0, 261);
                m_fsReader.Read(tmp, 0, 11);
            }
            else
            {
                byte[] bFlag = new byte[100];
                // Skips the flag byte itself; a 4-byte big-endian length follows it.
                m_fsReader.Seek(curPosition + 1, SeekOrigin.Begin);
                m_fsReader.Read(bFlag, 0, 4);
                // Each byte is shifted and masked into a long, so the length stays non-negative:
                // 00 00 01 00 gives 256, and FF FF FF FF gives 4,294,967,295 rather than -1.
                long nDataLength = ((bFlag[0] << 24) & 0xFF000000) + ((bFlag[1] << 16) & 0xFF0000) + ((bFlag[2] << 8) & 0xFF00) + (bFlag[3] & 0xFF & 0xFF);
                // A length larger than what remains would overrun the file, so the method stops
                // here and leaves the mask list untouched.
                if (nDataLength > m_fsReader.Length - m_fsReader.Position)
                    return;
                byte[] dataBuff = new byte[nDataLength];
                // This is the same block that SetPassword decrypts to check the password; here it
                // is only skipped.
                m_fsReader.Read(dataBuff, 0, dataBuff.Length);

                m_fsReader.Read(tmp, 0, 8);
                m_fsReader.Read(tmp, 0, 4);

                GCHandle handle1 = GCHandle.Alloc(tmp, GCHandleType.Pinned);
                int nReserved = (int)Marshal.PtrToStructure(handle1.AddrOfPinnedObject(), typeof(int));
                handle1.Free();

                m_fsReader.Read(tmp, 0, 180);
                m_fsReader.Read(tmp, 0, 261);
                m_fsReader.Read(tmp, 0, 6);
            }

            // Two-byte big-endian mask count; both branches leave the stream on this same field.
            m_fsReader.Read(tmp, 0, 2);
            GCHandle handle2 = GCHandle.Alloc(tmp, GCHandleType.Pinned);
            NUMBER_SEC_PRIVACY_MASK HEADER2 = (NUMBER_SEC_PRIVACY_MASK)Marshal.PtrToStructure(handle2.AddrOfPinnedObject(), typeof(NUMBER_SEC_PRIVACY_MASK));
            handle2.Free();

            // The list is cleared only once the count has been reached, so any early return above
            // keeps the previous masks in place.
            m_lstPrivacyMask.Clear();
            for (int i = 0; i < HEADER2.Num_SEC_PRIVACY_MASK; i++)
            {
                byte[] buff2 = new byte[Marshal.SizeOf(typeof(SEC_PRIVACY_MASK))];
                // A short read means the file ended before all the announced masks; the masks read
                // so far are kept.
                if (m_fsReader.Read(buff2, 0, buff2.Length) < buff2.Length)
                    break;
                GCHandle handle3 = GCHandle.Alloc(buff2, GCHandleType.Pinned);
                SEC_PRIVACY_MASK ansHeader = (SEC_PRIVACY_MASK)Marshal.PtrToStructure(handle3.AddrOfPinnedObject(), typeof(SEC_PRIVACY_MASK));
                m_lstPrivacyMask.Add(ansHeader);
                //꼭 닫아 주어야 함. 안그러면 Handle 낭비 ㅠㅠ 
                handle3.Free();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; a later ReadPrivacyMaskIndex clears and refills that
        /// same object.
        /// </summary>
        public override List<SEC_PRIVACY_MASK> GetPrivacyMaskList()
        {
            return m_lstPrivacyMask;
        }
        #endregion

        #region Read Functions

        /// <summary>
        /// Fills the stream-wide video codec, size and audio codec from the first frame of each
        /// kind. It reads through GetNextFrame, so it needs m_SecVer and m_nEndFramePosition from
        /// ReadTimeIndex and ReadIFrameIndex. For an encrypted file read before a correct
        /// SetPassword, GetNextFrame yields null and nothing is filled. The caller's cursor is
        /// saved here and restored at the end.
        /// </summary>
        protected override void ReadFileInfo()
        {
            long curPosition = m_nCurPosition;

            Boolean bExistVideoInfo = false;
            Boolean bExistAudioInfo = false;
            Frame frame = null;

            m_fsReader.Seek(0, SeekOrigin.Begin);

            if (m_SecVer == 1)
            {
                ReadSecHeader();

                m_fsReader.Seek(0, SeekOrigin.Begin);
                // GetNextFrame seeks to m_nCurPosition, so resetting the cursor, and not only the
                // stream, is what restarts reading at the first record.
                m_nCurPosition = 0;

                // Stops once one video frame and one audio frame have been seen, or at the first
                // null; a file without audio is therefore scanned to its end.
                while (!bExistVideoInfo || !bExistAudioInfo)
                {
                    // GetNextFrame accepts both kinds when the filter's byte value is zero, and
                    // this loop relies on that by passing NONE.
                    frame = GetNextFrame(MEDIA_TYPE.NONE);
                    if (frame == null)
                        break;

                    if (frame.GetType() == typeof(VideoFrame))
                    {
                        if (!bExistVideoInfo)
                        {
                            bExistVideoInfo = true;
                            m_nVideoCodec = ((VideoFrame)frame).m_nCodecType;
                            m_nWidth = ((VideoFrame)frame).m_nWidth;
                            m_nHeight = ((VideoFrame)frame).m_nHeight;
                        }
                    }
                    else if (frame.GetType() == typeof(AudioFrame))
                    {
                        if (!bExistAudioInfo)
                        {
                            bExistAudioInfo = true;
                            m_nAudioCodec = ((AudioFrame)frame).m_nCodecType;
                        }
                    }

                }
            }
            else if (m_SecVer == 2)
            {
                ReadSecHeader2();

                m_fsReader.Seek(0, SeekOrigin.Begin);
                m_nCurPosition = 0;

                while (!bExistVideoInfo || !bExistAudioInfo)
                {
                    frame = GetNextFrame(MEDIA_TYPE.NONE);
                    if (frame == null)
                        break;

                    if (frame.GetType() == typeof(VideoFrame))
                    {
                        if (!bExistVideoInfo)
                        {
                            bExistVideoInfo = true;
                            m_nVideoCodec = ((VideoFrame)frame).m_nCodecType;
                            m_nWidth = ((VideoFrame)frame).m_nWidth;
                            m_nHeight = ((VideoFrame)frame).m_nHeight;
                        }
                    }
                    else if (frame.GetType() == typeof(AudioFrame))
                    {
                        if (!bExistAudioInfo)
                        {
                            bExistAudioInfo = true;
                            m_nAudioCodec = ((AudioFrame)frame).m_nCodecType;
                        }
                    }
                }
            }
            else if (m_SecVer == 3)
            {
                ReadSecHeader3();

                m_fsReader.Seek(0, SeekOrigin.Begin);
                m_nCurPosition = 0;

                while (!bExistVideoInfo || !bExistAudioInfo)
                {
                    frame = GetNextFrame(MEDIA_TYPE.NONE);
                    if (frame == null)
                        break;

                    if (frame.GetType() == typeof(VideoFrame))
                    {
                        if (!bExistVideoInfo)
                        {
                            bExistVideoInfo = true;
                            m_nVideoCodec = ((VideoFrame)frame).m_nCodecType;
                            m_nWidth = ((VideoFrame)frame).m_nWidth;
                            m_nHeight = ((VideoFrame)frame).m_nHeight;
                        }
                    }
                    else if (frame.GetType() == typeof(AudioFrame))
                    {
                        if (!bExistAudioInfo)
                        {
                            bExistAudioInfo = true;
                            m_nAudioCodec = ((AudioFrame)frame).m_nCodecType;
                        }
                    }
                }
            }
            // Restores the cursor saved on entry, so probing the stream does not disturb a
            // caller's playback position.
            m_nCurPosition = curPosition;
        }

        /// <summary>
        /// Reads the recorded-period index and, from the bytes after it, decides the file version
        /// and the encryption flag. The last 10 bytes of the file hold two packed 5-byte offsets:
        /// the time index at -10 and the I-frame index at -5. Each index block begins with a packed
        /// 5-byte size that counts the size field itself, followed by 11-byte entries.
        /// </summary>
        protected override void ReadTimeIndex()
        {
            if (m_fsReader.Length < 10)
                return;

            byte[] btBuff = new byte[5];

            // time index pos
            long nReadPos = m_fsReader.Length - 10;
            m_fsReader.Seek(-10, SeekOrigin.End);
            m_fsReader.Read(btBuff, 0, btBuff.Length);
            // Same 32-bit unpacking as the PTS fields. An offset of 0, or one at or beyond the
            // file length, means there is no usable index, and the version stays as it was.
            long nTimeIndexPos = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);
            if (0 >= nTimeIndexPos || nTimeIndexPos >= m_fsReader.Length)
                return;

            m_fsReader.Seek(nTimeIndexPos, SeekOrigin.Begin);

            m_fsReader.Read(btBuff, 0, btBuff.Length);
            // Example: a size of 38 covers the 5-byte size field plus three 11-byte entries, so
            // the loop below reads three entries.
            long nReadSize = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);

            m_lstTimeIndex.Clear();

            // Reads whole entries until the block end. A final partial entry is still marshalled,
            // with its missing bytes left zero.
            while (m_fsReader.Position < nTimeIndexPos + nReadSize)
            {
                byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_TIME_INDEX))];
                // Read returns 0 only at end of file, which ends the loop even if the size
                // promised more entries.
                if (m_fsReader.Read(buff, 0, buff.Length) == 0)
                    break;
                GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);

                SEC_TIME_INDEX ansHeader = (SEC_TIME_INDEX)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_TIME_INDEX));
                handle.Free();
                m_lstTimeIndex.Add(ansHeader);
            }

            /* digicap export format */
            byte[] temp = new byte[256];
            // A fixed 552-byte block (256 + 256 + 20 + 20) follows the time index. It is skipped,
            // and the offset after it, refPosition, is where the version-dependent tail starts.
            m_fsReader.Read(temp, 0, temp.Length); //digicap name : char[256]
            m_fsReader.Read(temp, 0, temp.Length);//prostream extension : char[256]
            m_fsReader.Read(temp, 0, 20);//reserved1 : char[20] 
            m_fsReader.Read(temp, 0, 20);//reserved1 : char[20]
            long refPosition = m_fsReader.Position;
            m_fsReader.Seek(-12, SeekOrigin.End);
            // Two marker bytes sit just before the two trailing offsets: an extension version at
            // -12 and fAlarm at -11.
            Int32 origin_ext_ver = m_fsReader.ReadByte();

            m_fsReader.Seek(-11, SeekOrigin.End);
            int fAlarm = m_fsReader.ReadByte();

            // Either marker selects version 3, for example an extension version of 2, or an fAlarm
            // of 7 with an extension version of 1. The flag byte at refPosition then gives the
            // encryption flag, and ReadPrivacyMaskIndex parses the rest of the tail.
            if (origin_ext_ver > 1 || fAlarm >= 7) // encrypt data version : entire file is encrypted 
            {
                m_SecVer = 3;
                m_fsReader.Position = refPosition;
                m_fsReader.Read(btBuff, 0, 1);
                m_bEncrypt = (btBuff[0] == 0) ? false : true;
                // Called after m_bEncrypt is set, because ReadPrivacyMaskIndex chooses its layout
                // from bEncrypt.
                ReadPrivacyMaskIndex(refPosition);
            }
            else
            {
                m_fsReader.Seek(refPosition, SeekOrigin.Begin);

                // If only the 10 trailing offset bytes remain after the 552-byte block, there is
                // no flag byte; the file is treated as version 1 and m_bEncrypt is left unchanged.
                if ((m_fsReader.Length - m_fsReader.Position) == 10) //old file ;; before PRP sec
                {
                    m_SecVer = 1;
                    return;
                }

                // Any longer tail is version 2, whose first tail byte is the encryption flag; any
                // nonzero value counts as encrypted.
                m_SecVer = 2;
                m_fsReader.Read(btBuff, 0, 1);
                m_bEncrypt = (btBuff[0] == 0) ? false : true;
            }
        }

        /// <summary>
        /// Loads the I-frame index pointed to by the last 5 bytes and fixes where frame data ends.
        /// The block has the same shape as the time index: a packed size that counts itself, then
        /// 11-byte entries.
        /// </summary>
        protected override void ReadIFrameIndex()
        {
            byte[] btBuff = new byte[5];

            // IFrame Index Pos
            long nReadPos = m_fsReader.Length - 5;
            m_fsReader.Seek(-5, SeekOrigin.End);
            m_fsReader.Read(btBuff, 0, btBuff.Length);
            long nIFrameIndexPos = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);
            // On an invalid offset, both the list and m_nEndFramePosition are left as they were.
            if (0 >= nIFrameIndexPos || nIFrameIndexPos >= m_fsReader.Length)
                return;

            m_fsReader.Seek(nIFrameIndexPos, SeekOrigin.Begin);

            m_fsReader.Read(btBuff, 0, btBuff.Length);
            long nReadSize = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);


            m_lstIFrameIndex.Clear();

            while (m_fsReader.Position < nIFrameIndexPos + nReadSize)
            {
                byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_IFRAME_INDEX))];
                if (m_fsReader.Read(buff, 0, buff.Length) == 0)
                    break;
                GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);

                SEC_IFRAME_INDEX ansHeader = (SEC_IFRAME_INDEX)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_IFRAME_INDEX));
                handle.Free();

                // Only video entries are kept, so list positions count video I-frames alone.
                if (ansHeader.MediaType == MEDIA_TYPE.VIDEO)
                    m_lstIFrameIndex.Add(ansHeader);
            }

            // GetNextFrame returns null once the cursor reaches this bound; for example, an index
            // block at 50,000 gives a bound of 49,999.
            m_nEndFramePosition = nIFrameIndexPos - 1;
        }

        #endregion

        /// <summary>
        /// Reads records from m_nCurPosition until one matches nMediaType and returns it as a
        /// VideoFrame or AudioFrame. Each record is a header followed by FrameLength minus the
        /// header size in payload bytes. The cursor moves past every record read, including skipped
        /// ones, so the next call continues after them. It returns null at the end bound, on a
        /// header exception, a bad length, a short read, or an encrypted record without a verified
        /// password.
        /// </summary>
        public override Frame GetNextFrame(MEDIA_TYPE nMediaType)
        {
            if (m_nCurPosition >= m_nEndFramePosition)
                return null;

            Frame frame = null;

            // The stream is re-positioned on every call because the index and password readers
            // move it too.
            m_fsReader.Seek(m_nCurPosition, SeekOrigin.Begin);
            long nSizeOfSEC_HEADER = 0;
            
            if (m_SecVer == 1)
            {
                while (true)
                {
                    SEC_HEADER HEADER;
                    try
                    {
                        HEADER = ReadSecHeader();
                    }
                    catch
                    {
                        // Any exception while reading or marshalling the header becomes a null
                        // frame instead of propagating.
                        return null;
                    }
                    // Payload size is FrameLength minus the 48-byte header; FrameLength 4144, for
                    // example, gives 4096 bytes.
                    nSizeOfSEC_HEADER = HEADER.FrameLength - Marshal.SizeOf(typeof(SEC_HEADER));

                    // Rejects a length shorter than the header, or one reaching past the file end,
                    // before allocating, so the buffer never exceeds the bytes left in the file.
                    if (nSizeOfSEC_HEADER < 0 || nSizeOfSEC_HEADER > m_fsReader.Length - m_fsReader.Position)
                    {
                        return null;
                    }

                    byte[] pData = new byte[nSizeOfSEC_HEADER];

                    if (m_fsReader.Read(pData, 0, pData.Length) != pData.Length)
                    {
                        return null;
                    }
                    // The cursor advances before the type test, so a record that does not match
                    // the filter is consumed and the loop moves on to the next one.
                    m_nCurPosition = m_fsReader.Position;


                    // A filter whose byte value is 0 matches both kinds; VIDEO and AUDIO each
                    // match only their own kind.
                    if (HEADER.MediaType == MEDIA_TYPE.VIDEO && (nMediaType == MEDIA_TYPE.VIDEO || (byte)nMediaType == 0))
                    {
                        frame = new VideoFrame();
                        frame.m_nCodecType = HEADER.CodecType;
                        frame.m_tRecTime = HEADER.RecTime;
                        frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                        ((VideoFrame)frame).raw = pData;
                        ((VideoFrame)frame).m_nFrameType = HEADER.FrameType;
                        ((VideoFrame)frame).m_nWidth = (UInt16)HEADER.Width;
                        ((VideoFrame)frame).m_nHeight = (UInt16)HEADER.Height;
                        return frame;
                    }
                    // Audio frames get no m_tRecTime; only the timestamp is copied from the
                    // header.
                    if (HEADER.MediaType == MEDIA_TYPE.AUDIO && (nMediaType == MEDIA_TYPE.AUDIO || (byte)nMediaType == 0))
                    {
                        frame = new AudioFrame();
                        frame.m_nCodecType = HEADER.CodecType;
                        frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                        ((AudioFrame)frame).raw = pData;

                        // For G726_VER, the header's width and height fields carry the sample bit
                        // count and the sampling rate, and the channel count is fixed at 1; AAC
                        // takes only the sampling rate, from the height field.
                        if (HEADER.CodecType == CODEC_TYPE.G726_VER)
                        {
                            ((AudioFrame)frame).m_nChannel = 1;
                            ((AudioFrame)frame).m_nBits = (UInt16)HEADER.Width;
                            ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                        }
                        else if (HEADER.CodecType == CODEC_TYPE.AAC)
                        {
                            ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                        }
                        return frame;
                    }
                }
            }
            else if (m_SecVer == 2)
            {
                while (true)
                {
                    SEC_HEADER2 HEADER;
                    try
                    {
                        HEADER = ReadSecHeader2();
                    }
                    catch
                    {
                        return null;
                    }
                    // Version-2 headers are 53 bytes, so FrameLength 4149 leaves 4096 payload
                    // bytes.
                    nSizeOfSEC_HEADER = HEADER.FrameLength - Marshal.SizeOf(typeof(SEC_HEADER2));

                    if (nSizeOfSEC_HEADER < 0 || nSizeOfSEC_HEADER > m_fsReader.Length - m_fsReader.Position)
                    {
                        return null;
                    }

                    byte[] pData = new byte[nSizeOfSEC_HEADER];

                    if (m_fsReader.Read(pData, 0, pData.Length) != pData.Length)
                    {
                        return null;
                    }
                    m_nCurPosition = m_fsReader.Position;

                    // This check comes after the cursor has moved, so with an unverified password
                    // each call discards one record and returns null.
                    if (m_bEncrypt)
                    {
                        if (m_bWrongPWD)
                        {
                            return null;
                        }
                        else
                        {
                            OpenSSLDecryptor de = new OpenSSLDecryptor();
                            // The decrypted bytes become the frame's raw data, while the header
                            // fields are read directly as stored.
                            byte[] decData = de.OpenSSLDecrypt(pData, m_btPassword);

                            if (HEADER.MediaType == MEDIA_TYPE.VIDEO && (nMediaType == MEDIA_TYPE.VIDEO || (byte)nMediaType == 0))
                            {
                                frame = new VideoFrame();
                                frame.m_nCodecType = HEADER.CodecType;
                                frame.m_tRecTime = HEADER.RecTime;
                                frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                                ((VideoFrame)frame).raw = decData;
                                ((VideoFrame)frame).m_nFrameType = HEADER.FrameType;
                                ((VideoFrame)frame).m_nWidth = (UInt16)HEADER.Width;
                                ((VideoFrame)frame).m_nHeight = (UInt16)HEADER.Height;
                                return frame;
                            }
                            if (HEADER.MediaType == MEDIA_TYPE.AUDIO && (nMediaType == MEDIA_TYPE.AUDIO || (byte)nMediaType == 0))
                            {
                                frame = new AudioFrame();
                                frame.m_nCodecType = HEADER.CodecType;
                                frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                                ((AudioFrame)frame).raw = decData;

                                if (HEADER.CodecType == CODEC_TYPE.G726_VER)
                                {
                                    ((AudioFrame)frame).m_nChannel = 1;
                                    ((AudioFrame)frame).m_nBits = (UInt16)HEADER.Width;
                                    ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                                }
                                else if (HEADER.CodecType == CODEC_TYPE.AAC)
                                {
                                    ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                                }
                                return frame;
                            }
                        }
                    }
                    else
                    {
                        // Unencrypted version-2 records are built exactly like version-1 records;
                        // only the header size differs.
                        if (HEADER.MediaType == MEDIA_TYPE.VIDEO && (nMediaType == MEDIA_TYPE.VIDEO || (byte)nMediaType == 0))
                        {
                            frame = new VideoFrame();
                            frame.m_nCodecType = HEADER.CodecType;
                            frame.m_tRecTime = HEADER.RecTime;
                            frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                            ((VideoFrame)frame).raw = pData;
                            ((VideoFrame)frame).m_nFrameType = HEADER.FrameType;
                            ((VideoFrame)frame).m_nWidth = (UInt16)HEADER.Width;
                            ((VideoFrame)frame).m_nHeight = (UInt16)HEADER.Height;
                            return frame;
                        }
                        if (HEADER.MediaType == MEDIA_TYPE.AUDIO && (nMediaType == MEDIA_TYPE.AUDIO || (byte)nMediaType == 0))
                        {
                            frame = new AudioFrame();
                            frame.m_nCodecType = HEADER.CodecType;
                            frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                            ((AudioFrame)frame).raw = pData;

                            if (HEADER.CodecType == CODEC_TYPE.G726_VER)
                            {
                                ((AudioFrame)frame).m_nChannel = 1;
                                ((AudioFrame)frame).m_nBits = (UInt16)HEADER.Width;
                                ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                            }
                            else if (HEADER.CodecType == CODEC_TYPE.AAC)
                            {
                                ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                            }
                            return frame;
                        }
                    }
                }
            }
            else if (m_SecVer == 3)
            {
                while (true)
                {
                    SEC_HEADER3 HEADER;
                    try
                    {
                        HEADER = ReadSecHeader3();
                    }
                    catch
                    {
                        return null;
                    }
                    // Version 3 also uses a 53-byte header.
                    nSizeOfSEC_HEADER = HEADER.FrameLength - Marshal.SizeOf(typeof(SEC_HEADER3));

                    if (nSizeOfSEC_HEADER < 0 || nSizeOfSEC_HEADER > m_fsReader.Length - m_fsReader.Position)
                    {
                        return null;
                    }

                    byte[] pData = new byte[nSizeOfSEC_HEADER];

                    if (m_fsReader.Read(pData, 0, pData.Length) != pData.Length)
                    {
                        return null;
                    }
                    m_nCurPosition = m_fsReader.Position;

                    if (m_bEncrypt)
                    {
                        if (m_bWrongPWD)
                        {
                            return null;
                        }
                        else
                        {
                            OpenSSLDecryptor de = new OpenSSLDecryptor();
                            byte[] decData = de.OpenSSLDecrypt(pData, m_btPassword);

                            // Metadata records are decrypted too, but they match neither branch,
                            // so the loop discards them and reads on.
                            if (HEADER.MediaType == MEDIA_TYPE.VIDEO && (nMediaType == MEDIA_TYPE.VIDEO || (byte)nMediaType == 0))
                            {
                                frame = new VideoFrame();
                                frame.m_nCodecType = HEADER.CodecType;
                                frame.m_tRecTime = HEADER.RecTime;
                                frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                                ((VideoFrame)frame).raw = decData;
                                ((VideoFrame)frame).m_nFrameType = HEADER.FrameType;
                                ((VideoFrame)frame).m_nWidth = (UInt16)HEADER.Width;
                                ((VideoFrame)frame).m_nHeight = (UInt16)HEADER.Height;
                                return frame;
                            }
                            if (HEADER.MediaType == MEDIA_TYPE.AUDIO && (nMediaType == MEDIA_TYPE.AUDIO || (byte)nMediaType == 0))
                            {
                                frame = new AudioFrame();
                                frame.m_nCodecType = HEADER.CodecType;
                                frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                                ((AudioFrame)frame).raw = decData;

                                if (HEADER.CodecType == CODEC_TYPE.G726_VER)
                                {
                                    ((AudioFrame)frame).m_nChannel = 1;
                                    ((AudioFrame)frame).m_nBits = (UInt16)HEADER.Width;
                                    ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                                }
                                else if (HEADER.CodecType == CODEC_TYPE.AAC)
                                {
                                    ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                                }
                                return frame;
                            }
                        }
                    }
                    else
                    {
                        // METADATA records match neither test below, so they are consumed and the
                        // loop reads the next record.
                        if (HEADER.MediaType == MEDIA_TYPE.VIDEO && (nMediaType == MEDIA_TYPE.VIDEO || (byte)nMediaType == 0))
                        {
                            frame = new VideoFrame();
                            frame.m_nCodecType = HEADER.CodecType;
                            frame.m_tRecTime = HEADER.RecTime;
                            frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                            ((VideoFrame)frame).raw = pData;
                            ((VideoFrame)frame).m_nFrameType = HEADER.FrameType;
                            ((VideoFrame)frame).m_nWidth = (UInt16)HEADER.Width;
                            ((VideoFrame)frame).m_nHeight = (UInt16)HEADER.Height;
                            return frame;
                        }
                        if (HEADER.MediaType == MEDIA_TYPE.AUDIO && (nMediaType == MEDIA_TYPE.AUDIO || (byte)nMediaType == 0))
                        {
                            frame = new AudioFrame();
                            frame.m_nCodecType = HEADER.CodecType;
                            frame.m_nTimeStamp = (UInt32)HEADER.TimeStamp;

                            ((AudioFrame)frame).raw = pData;

                            if (HEADER.CodecType == CODEC_TYPE.G726_VER)
                            {
                                ((AudioFrame)frame).m_nChannel = 1;
                                ((AudioFrame)frame).m_nBits = (UInt16)HEADER.Width;
                                ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                            }
                            else if (HEADER.CodecType == CODEC_TYPE.AAC)
                            {
                                ((AudioFrame)frame).m_nSampling = (UInt16)HEADER.Height;
                            }
                            return frame;
                        }
                    }
                }
            }
            // Reached only when m_SecVer is not 1, 2 or 3, in which case frame is still null.
            return frame;
        }

        /// <summary>
        /// Picks the I-frame entry to jump to for fast playback. Going forward it returns the first
        /// later entry whose RecTime is at least speed/8 ticks after the start entry; going
        /// backward, the first earlier entry at least |speed|/8 ticks before it. If no entry
        /// qualifies, or speed is 0, or index is -1, the start index is returned unchanged.
        /// </summary>
        private int FindNextIFrameIndex(int index, int speed)
        {
            int nSearchIndex = index;

            if (index != -1)
            {
                if (speed > 0)
                {
                    for (int i = 1; index + i < m_lstIFrameIndex.Count; i++)
                    {
                        // Integer division truncates: speed 16 needs a 2-tick gap, while any speed
                        // from 1 to 7 gives 0, so the very next entry is chosen.
                        if (m_lstIFrameIndex[index + i].RecTime.Ticks - m_lstIFrameIndex[index].RecTime.Ticks >=
                            speed / 8)
                        {
                            nSearchIndex = index + i;
                            break;
                        }
                    }
                }
                else if (speed < 0)
                {
                    for (int i = 1; index - i >= 0; i++)
                    {
                        // Going back, the difference is negative and is compared to a negative
                        // threshold: speed -16 needs an entry at least 2 ticks earlier, and speeds
                        // -1 to -7 give 0, which picks the previous entry.
                        if ((int)(m_lstIFrameIndex[index - i].RecTime.Ticks - m_lstIFrameIndex[index].RecTime.Ticks) <=
                            speed / 8)
                        {
                            nSearchIndex = index - i;
                            break;
                        }
                    }
                }
            }

            return nSearchIndex;
        }


        #region Read API

        /// <summary>
        /// Chooses the next I-frame for trick play relative to the current cursor and reads it. The
        /// search starts from the entry just before the first entry at or after the cursor, so a
        /// cursor that has just read I-frame k searches from k.
        /// </summary>
        public override Frame GetNextVideoIFrame(int nSpeed)
        {
            if (m_fsReader == null)
                return null;

            if (m_lstIFrameIndex.Count <= 0)
                return null;

            m_fsReader.Seek(m_nCurPosition, SeekOrigin.Begin);
            // Relies on entries ascending by position; -1 means every entry lies before the
            // cursor.
            int index = m_lstIFrameIndex.FindIndex(iIndex => iIndex.Position >= m_nCurPosition);

            if (index > -1)
            {
                // Indexes 0 and 1 both start the search at entry 0, and from 2 upward it starts at
                // index - 1. Example: a cursor between entries 3 and 4 gives index 4, so the
                // search starts from 3.
                if (index > 1)
                {
                    m_nCurIFrameIndex = FindNextIFrameIndex(index - 1, nSpeed);
                }
                else
                {
                    m_nCurIFrameIndex = FindNextIFrameIndex(0, nSpeed);
                }
            }
            else if (index == -1 && nSpeed < 0)
            {
                // Past the last I-frame and moving backward, playback goes to the second-to-last
                // entry.
                if (m_lstIFrameIndex[m_lstIFrameIndex.Count - 1].Position <= m_nCurPosition)
                {
                    // With a single entry nothing changes and the previous m_nCurIFrameIndex is
                    // used; moving forward past the last entry also leaves it unchanged.
                    if (m_lstIFrameIndex.Count >= 2)
                    {
                        m_nCurIFrameIndex = m_lstIFrameIndex.Count - 2;
                    }
                }
            }

            // GetVideoIFrame indexes the list directly, so m_nCurIFrameIndex must be in range
            // here.
            return GetVideoIFrame(m_nCurIFrameIndex);
        }

        /// <summary>
        /// Jumps to I-frame entry nIFrameIndex and reads from there; the List indexer throws
        /// ArgumentOutOfRangeException for a negative index or one past the end. It returns the
        /// first video record at or after the entry's position and records the entry as current for
        /// later relative moves.
        /// </summary>
        public override Frame GetVideoIFrame(int nIFrameIndex)
        {
            SEC_IFRAME_INDEX idx = m_lstIFrameIndex[nIFrameIndex];

            m_nCurPosition = idx.Position;
            m_nCurIFrameIndex = nIFrameIndex;

            return GetNextFrame(MEDIA_TYPE.VIDEO);
        }

        /// <summary>
        /// Moves the cursor to the last I-frame not later than tRecTime, or to the first one when
        /// tRecTime is before the whole index, then reads the first video frame from there. Example
        /// with entries at times 10, 20 and 30: a target of 25 lands on 20, a target of 30 or more
        /// lands on 30, and a target of 5 lands on 10.
        /// </summary>
        public override Frame GetVideoIFrame(SYSTEM_TIME tRecTime)
        {
            if (m_lstIFrameIndex.Count <= 0)
                return null;

            SEC_IFRAME_INDEX tempIFrame;
            // tempIFrame trails one entry behind the loop, so it holds the candidate just before
            // the first later entry.
            tempIFrame = m_lstIFrameIndex[0];

            for (int i = 0; i < m_lstIFrameIndex.Count; i++)
            {
                SEC_IFRAME_INDEX idx = m_lstIFrameIndex[i];

                if (i == 0)
                {
                    // The first entry is tested only against an earlier-or-equal target here;
                    // later entries use the branches below.
                    if (idx.RecTime.Ticks >= tRecTime.Ticks)
                    {
                        m_nCurPosition = m_lstIFrameIndex[0].Position;
                        m_nCurIFrameIndex = 0;
                        break;
                    }
                }
                else if (idx.RecTime.Ticks == tRecTime.Ticks)
                {
                    m_nCurPosition = idx.Position;
                    m_nCurIFrameIndex = i;
                    break;
                }
                else if (idx.RecTime.Ticks > tRecTime.Ticks)
                {
                    m_nCurPosition = tempIFrame.Position;
                    m_nCurIFrameIndex = i;
                    break;
                }
                else
                {
                    // Among entries still earlier than the target, only the last one can be
                    // chosen; the others fall through and become tempIFrame.
                    if (i == m_lstIFrameIndex.Count - 1)
                    {
                        if (idx.RecTime.Ticks <= tRecTime.Ticks)
                        {
                            m_nCurPosition = m_lstIFrameIndex[i].Position;
                            m_nCurIFrameIndex = i;
                            break;
                        }
                    }
                }


                tempIFrame = m_lstIFrameIndex[i];
            }

            m_fsReader.Seek(m_nCurPosition, SeekOrigin.Begin);
            return GetNextFrame(MEDIA_TYPE.VIDEO);
        }

        /// <summary>
        /// Collects the video frames of one group, starting at I-frame entry nIFrameIndex and
        /// stopping before the next I-frame. The first frame is kept even though it is itself an
        /// I-frame, because the boundary test requires at least one frame in the list. The stopping
        /// I-frame has already been read, so afterwards m_nCurPosition lies past it. An index at or
        /// past the end gives null, and a negative one throws from the list indexer.
        /// </summary>
        public override List<Frame> GetVideoFramesByGOP(int nIFrameIndex)
        {
            if (nIFrameIndex >= m_lstIFrameIndex.Count)
                return null;

            SEC_IFRAME_INDEX idx = m_lstIFrameIndex[nIFrameIndex];

            Frame frame = null;

            List<Frame> frames = new List<Frame>();
            m_nCurPosition = idx.Position;

            frame = GetNextFrame(MEDIA_TYPE.VIDEO);
            while (frame != null)
            {
                // Frames whose FrameType is NONE do not end the group; only I_FRAME does.
                if (frame.GetType() == typeof(VideoFrame) && frames.Count > 0
                    && ((VideoFrame)frame).m_nFrameType == FRAME_TYPE.I_FRAME)
                {
                    break;
                }

                frames.Add(frame);
                frame = GetNextFrame(MEDIA_TYPE.VIDEO);
            }
            return frames;
        }
        #endregion

        #region Function

        /// <summary>
        /// Reads one 48-byte version-1 header at the stream's current position and marshals it. The
        /// byte count read is not checked: at end of file the buffer stays all zero, FrameLength
        /// decodes to 0, and GetNextFrame's size check then returns null.
        /// </summary>
        private SEC_HEADER ReadSecHeader()
        {
            byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_HEADER))];
            m_fsReader.Read(buff, 0, buff.Length);
            // The buffer is pinned only for the duration of PtrToStructure; freeing the handle
            // right after keeps pinned handles from piling up across many frames.
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            SEC_HEADER HEADER = (SEC_HEADER)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_HEADER));
            handle.Free();
            return HEADER;
        }

        /// <summary>
        /// Same as ReadSecHeader, but with the 53-byte version-2 layout.
        /// </summary>
        private SEC_HEADER2 ReadSecHeader2()
        {
            byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_HEADER2))];
            m_fsReader.Read(buff, 0, buff.Length);
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            SEC_HEADER2 HEADER = (SEC_HEADER2)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_HEADER2));
            handle.Free();
            return HEADER;
        }

        /// <summary>
        /// Same again for the 53-byte version-3 layout; only MediaType differs from version 2.
        /// </summary>
        private SEC_HEADER3 ReadSecHeader3()
        {
            byte[] buff = new byte[Marshal.SizeOf(typeof(SEC_HEADER3))];
            m_fsReader.Read(buff, 0, buff.Length);
            GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            SEC_HEADER3 HEADER = (SEC_HEADER3)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(SEC_HEADER3));
            handle.Free();
            return HEADER;
        }

        /// <summary>
        /// Turns the loaded time index into a SearchTime for the current camera, marking the stream
        /// as a playback file and each period as a manual recording. The result has no records when
        /// ReadTimeIndex found no index.
        /// </summary>
        public RENSATO.SSM.Libraries.DataStructure.Control.SearchTime GetTimeIndexInfo()
        {
            RENSATO.SSM.Libraries.DataStructure.Control.SearchTime st = new RENSATO.SSM.Libraries.DataStructure.Control.SearchTime();
            st.m_lstCamUuid.Add(m_nCamUuid);
            st.m_nStreamType = STREAM_TYPE.PLAYBACK_FILE;
            st.m_nRecType = RECORD_TYPE.MANUAL;

            foreach (SEC_TIME_INDEX ti in m_lstTimeIndex)
            {
                SearchTime.Record r = new SearchTime.Record();
                r.m_CamUuid = m_nCamUuid;
                r.m_tStart = ti.StartTime;
                r.m_tEnd = ti.EndTime;
                r.m_nRecType = RECORD_TYPE.MANUAL;
                st.m_lstRecData.Add(r);
            }
            return st;
        }

        /// <summary>
        /// Reflects the flag byte read by ReadTimeIndex; it is false on a fresh reader until that
        /// byte is read.
        /// </summary>
        public bool bEncrypt
        {
            get
            {
                return m_bEncrypt;
            }
        }

        /// <summary>
        /// Checks a password against the encrypted verification block and, on success, enables
        /// decryption in GetNextFrame. Returns 1 when the block decrypts to the expected text; 0
        /// when there is nothing to check (file under 10 bytes, no time index, an old file, or a
        /// zero flag); -1 for an empty password, a bad block length, a failed decryption or a
        /// mismatch. It follows the same trailer path as ReadTimeIndex and leaves the stream
        /// wherever it stops.
        /// </summary>
        public int SetPassword(String strPassword)
        {

            if (strPassword == "")
                return -1;

            m_strPassword = strPassword;
            // search time index SEC 시청 프로그램에서 만드는 index 검색

            // time index pos
            byte[] btBuff = new byte[5];
            if (m_fsReader.Length < 10)
                return 0;

            long nReadPos = m_fsReader.Length - 10;
            m_fsReader.Seek(-10, SeekOrigin.End);
            m_fsReader.Read(btBuff, 0, btBuff.Length);
            long nTimeIndexPos = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);
            if (0 >= nTimeIndexPos || nTimeIndexPos >= m_fsReader.Length)
                return 0;

            m_fsReader.Seek(nTimeIndexPos, SeekOrigin.Begin);

            m_fsReader.Read(btBuff, 0, btBuff.Length);
            long nReadSize = ((btBuff[0] & 0x7F) << 25) | (btBuff[1] << 17) | ((btBuff[2] & 0x7F) << 10) | (btBuff[3] << 2) | ((btBuff[4] & 0x60) >> 5);

            // Advances 11 bytes per entry without reading, stopping at the block end or the file
            // end, to reach where ReadTimeIndex's entry loop ends.
            while (m_fsReader.Position < nTimeIndexPos + nReadSize && m_fsReader.Position < m_fsReader.Length)
            {
                m_fsReader.Seek(Marshal.SizeOf(typeof(SEC_TIME_INDEX)), SeekOrigin.Current);
            }

            /* digicap export format */
            m_fsReader.Seek(256, SeekOrigin.Current);//digicap name : char[256]
            m_fsReader.Seek(256, SeekOrigin.Current);//prostream extension : char[256]
            m_fsReader.Seek(20, SeekOrigin.Current);//reserved1 : char[20] 
            m_fsReader.Seek(20, SeekOrigin.Current);//reserved1 : char[20]


            // Same old-file test as ReadTimeIndex: when exactly the 10 trailing offset bytes are
            // left, there is no encryption flag.
            if ((m_fsReader.Length - m_fsReader.Position) == 10) //old file
            {
                return 0;
            }

            // This is the flag byte at the same offset that ReadTimeIndex reads for m_bEncrypt.
            m_fsReader.Read(btBuff, 0, 1);

            if ((btBuff[0] == 0) ? false : true)
            {
                m_fsReader.Read(btBuff, 0, 4);

                // Big-endian 32-bit length of the verification block. A first byte of 0x80 or more
                // makes it negative, which the check below rejects along with lengths beyond the
                // file end.
                int nFlagLength = (btBuff[0] << 24) + (btBuff[1] << 16) + (btBuff[2] << 8) + (btBuff[3] & 0xFF);
                if (nFlagLength < 0 || nFlagLength > m_fsReader.Length - m_fsReader.Position)
                {
                    return -1;
                }

                byte[] flag1 = new byte[nFlagLength];
                m_fsReader.Read(flag1, 0, flag1.Length); //postprocessinfo := [magic word] + [version] + [ciphertext] + [checksum]


                // The block must decrypt to exactly this text, compared after UTF-8 decoding with
                // the ordinal, case-sensitive string equality.
                string verify_string = "quavilor backupviewer sec file";
                m_btPassword = System.Text.Encoding.UTF8.GetBytes(m_strPassword);//password := input user
                OpenSSLDecryptor de = new OpenSSLDecryptor();

                // A null result from the decryptor is treated as a wrong password.
                byte[] ret = de.OpenSSLDecrypt(flag1, m_btPassword); //plaintext := [verify string]

                if (ret == null)
                {
                    return -1;
                }

                if (System.Text.Encoding.UTF8.GetString(ret) == verify_string)
                {
                    // Only this path clears m_bWrongPWD, which is what lets GetNextFrame decrypt
                    // records.
                    m_bWrongPWD = false;
                    return 1;
                }

                return -1;
            }
            return 0;
        }

        #endregion
    }
}

/**
 * @file    SecReader.cs
 *
 * @brief   SEC 파일을 읽는 클래스
 */
