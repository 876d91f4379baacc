using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Runtime.InteropServices;


namespace RTPLib
{
    /// <summary>
    /// Converts one audio frame at a time to G.711 and keeps the native decoder and encoder handles
    /// and work buffers alive between calls, so one instance should serve a single audio stream.
    /// </summary>
    public class AudioTranscoder
    {
        private IntPtr m_pADecID;
        private IntPtr m_pAEncID = IntPtr.Zero;

        private CODEC_TYPE m_DecCodecAudio;
        private UInt32 m_nBitrate;

        private byte[] m_btTmpDecFrame;
        private byte[] m_btTmpEncFrame;

        private const int DL_AUDIO_PCM = 0x1000;
        private const int DL_AUDIO_IMA_PENTA = 0x1001;
        private const int DL_AUDIO_PENTA_ALAW = 0x1002;
        private const int DL_AUDIO_G711LITE = 0x1003;
        private const int DL_AUDIO_G723LITE = 0x1004;
        private const int DL_AUDIO_G726LITE = 0x1005;
        private const int DL_AUDIO_G726_DVRLITE = 0x1006;
        private const int DL_AUDIO_NVR_G723 = 0x1007;
        private const int DL_AUDIO_DVI4LITE = 0x1008;
        private const int DL_AUDIO_G711ULITE = 0x1009;
        private const int DL_AUDIO_G726_VERLITE = 0x100A;
        private const int DL_AUDIO_AAC = 0x100D;

        //include DLL functions
        //////////////////////////////////////////////////////////////////////
        /// DEC_CreateAudio
        /// 원하는 디코딩 방식을 선택합니다 (nDecType에 디코딩 방식을 넣어준다)
        //
        /// Return : 디코드 아이디
        ///
        /// nDecType        = 디코딩 타입(DL_AUDIO_* 값)
        //
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DEC_CreateAudio(int nDecType);

        //////////////////////////////////////////////////////////////////////
        /// DEC_Release
        /// 디코드 아이디를 초기화 시킨다(nDecID에 초기화 시킬 디코딩 아이디 지정)
        //
        /// Return : void
        ///
        /// nDecID        = 디코딩 아이디(초기화 시킬 디코딩 아이디)
        //
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DEC_Release(IntPtr hDecID);

        //////////////////////////////////////////////////////////////////////
        /// DEC_DecodeAudio
        /// 오디오 데이터를 디코딩 합니다(IN버퍼에 디코딩할 데이터, OUT버퍼에 디코딩한 데이터 지정)
        //
        /// Return : DR_NO_ERROR / DR_MEMORY_INSUFFICIENT / DR_INVALID_PARAM / DR_DECODE_ERROR
        ///
        /// hDecID        = 디코딩 아이디
        /// nKbps         = Audio Bitrate (예 : 64k bps -> 8000 Bytes)
        /// pInBuf        = 디코딩할 데이터가 저장되는 버퍼의 포인터
        /// nInLength     = 디코딩할 데이터의 버퍼 크기
        /// pOutBuf       = 디코딩한 데이터를 저장할 버퍼의 포인터
        /// pnOutLength   = 디코딩 후 데이터의 크기가 보관되는 버퍼의 크기 포인터
        //
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DEC_DecodeAudio(IntPtr hDecID, Int32 nKbps, Int32 nHz, IntPtr pInBuf, Int32 nInLength, IntPtr pOutBuf, ref Int32 pnOutLength);

        //////////////////////////////////////////////////////////////////////
        /// DEC_EncodeAudio
        /// 오디오 데이터를 인코딩 합니다(IN버퍼에 인코딩할 데이터, OUT버퍼에 인코딩한 데이터 지정)
        //
        /// Return : DR_NO_ERROR / DR_MEMORY_INSUFFICIENT / DR_INVALID_PARAM / DR_DECODE_ERROR
        ///
        /// hDecID        = 디코딩 아이디
        /// pInBuf        = 인코딩할 데이터가 저장되는 버퍼의 포인터
        /// nInLength     = 인코딩할 데이터의 버퍼 크기
        /// pOutBuf       = 인코딩한 데이터를 저장할 버퍼의 포인터
        /// pnOutLength   = 인코딩 후 데이터의 크기가 보관되는 버퍼의 크기 포인터
        //
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DEC_EncodeAudio(IntPtr hDecID, IntPtr pInBuf, Int32 nInLength, IntPtr pOutBuf, ref Int32 pnOutLength);

        //////////////////////////////////////////////////////////////////////

        public unsafe int TranscodeToG711(ref AudioFrame medObj)
        {
            int nOutLength = 0;
            UInt32 nSampling = 0;
            if (m_pADecID != IntPtr.Zero)
            {
                // The decoder is created for one codec and one bits × sampling × channel product.
                // When either changes, both native handles and both buffers are dropped so the
                // next steps rebuild them for the new format.
                if ((m_DecCodecAudio != medObj.m_nCodecType)
                     || (m_nBitrate != medObj.m_nBits * medObj.m_nSampling * medObj.m_nChannel))
                {
                    DEC_Release(m_pADecID);
                    m_pADecID = IntPtr.Zero;
                    m_btTmpDecFrame = null;
                    // The encoder is reset as well because its output buffer was sized from the
                    // previous input length.
                    if (m_pAEncID != IntPtr.Zero)
                    {
                        DEC_Release(m_pAEncID);
                    }
                    m_pAEncID = IntPtr.Zero;
                    m_btTmpEncFrame = null;
                }
            }
            // decode
            if ((medObj.m_nCodecType == CODEC_TYPE.PCM) || (medObj.m_nCodecType == CODEC_TYPE.PCM_WESP))
            {
                // PCM needs no decoding. The frame's own array becomes the decode result and goes
                // straight to the sample reduction or encode step.
                m_btTmpDecFrame = medObj.raw;
                nOutLength = medObj.raw.Length;
            }
            else
            {
                if (m_pADecID == IntPtr.Zero)
                {
                    m_pADecID = AudioTranscoder.DEC_CreateAudio(AudioCodecConv(medObj.m_nCodecType));
                    m_DecCodecAudio = medObj.m_nCodecType;
                    m_nBitrate = medObj.m_nBits * medObj.m_nSampling * medObj.m_nChannel;
                }
                // The decode buffer is allocated for every call, so the decoder always gets the
                // full capacity and never writes into an array kept from an earlier frame.
                m_btTmpDecFrame = new byte[20000];
                if (medObj.m_nCodecType == CODEC_TYPE.AAC)
                {
                    // AAC always decodes into a 2048-byte buffer, whatever size was kept from
                    // earlier calls.
                    Array.Resize(ref m_btTmpDecFrame, 2048);
                }

                fixed (byte* pIn = medObj.raw)
                {
                    fixed (byte* pOut = m_btTmpDecFrame)
                    {
                        IntPtr pIn2 = new IntPtr(pIn);
                        IntPtr pOut2 = new IntPtr(pOut);
                        nOutLength = m_btTmpDecFrame.Length;
                        UInt32 nBitrate = 0;
                        if (medObj.m_nCodecType == CODEC_TYPE.AAC)
                        {
                            // Only AAC passes a real sample rate. Every other codec gets 0 Hz and
                            // relies on the bitrate argument.
                            nSampling = medObj.m_nSampling;
                        }
                        nBitrate = medObj.m_nBits * medObj.m_nChannel * medObj.m_nSampling;
                        // A return of 0 means success, and nOutLength then holds the decoded byte
                        // count. The buffer is trimmed to that count so later steps can use its
                        // Length as the data size.
                        if (AudioTranscoder.DEC_DecodeAudio(m_pADecID, (int)nBitrate, (int)nSampling, pIn2, medObj.raw.Length, pOut2, ref nOutLength) == 0)
                        {
                            if (m_btTmpDecFrame.Length > nOutLength)
                            {
                                byte[] btTmpFrame = new byte[nOutLength];
                                Array.Copy(m_btTmpDecFrame, 0, btTmpFrame, 0, nOutLength);
                                m_btTmpDecFrame = null;
                                m_btTmpDecFrame = btTmpFrame;
                            }
                        }
                        else
                        {
                            // On failure the buffer takes whatever length the decoder reported,
                            // and the frame is rejected.
                            if (m_btTmpDecFrame.Length != nOutLength)
                            {
                                Array.Resize(ref m_btTmpDecFrame, nOutLength);
                            }
                            return -1;
                        }
                    }
                }
            }
            byte[] inByteArray = null;
            switch (medObj.m_nCodecType)
            {
                case CODEC_TYPE.G723_SOLO:
                case CODEC_TYPE.PCM_WESP:
                    // Keeps the first 2 bytes of every 4, so every other 16-bit sample is dropped.
                    // For example, 640 decoded bytes become 320. A trailing remainder under 4
                    // bytes is ignored.
                    inByteArray = new byte[nOutLength / 2];
                    for (int i = 0; i < (nOutLength / 4); i++)
                    {
                        inByteArray[i * 2] = m_btTmpDecFrame[i * 4];
                        inByteArray[i * 2 + 1] = m_btTmpDecFrame[i * 4 + 1];
                    }
                    break;
                case CODEC_TYPE.AAC:
                    // Only 16 kHz AAC is halved the same way. 8 kHz and every other rate pass
                    // through unchanged.
                    if (nSampling == 16000)
                    {
                        inByteArray = new byte[nOutLength / 2];
                        for (int i = 0; i < (nOutLength / 4); i++)
                        {
                            inByteArray[i * 2] = m_btTmpDecFrame[i * 4];
                            inByteArray[i * 2 + 1] = m_btTmpDecFrame[i * 4 + 1];
                        }
                    }
                    else if (nSampling == 8000)
                    {
                        inByteArray = m_btTmpDecFrame;
                    }
                    else
                    {
                        inByteArray = m_btTmpDecFrame;
                    }
                    break;
                default:
                    inByteArray = m_btTmpDecFrame;
                    break;
            }
            // No case assigns null here. This check only covers a null decode buffer reaching the
            // switch.
            if (inByteArray == null)
            {
                return -1;
            }

            // encode
            if (m_pAEncID == IntPtr.Zero)
            {
                // The G.711 encoder is created with the same native create call, using the
                // G711LITE type.
                m_pAEncID = AudioTranscoder.DEC_CreateAudio(DL_AUDIO_G711LITE);
            }
            if ((m_btTmpEncFrame == null) || (m_btTmpEncFrame.Length < inByteArray.Length / 2))
            {
                // The encode buffer is half the input: 16-bit samples become 8-bit G.711 bytes, so
                // 320 bytes give 160. It is sized again whenever it is smaller than that.
                m_btTmpEncFrame = new byte[inByteArray.Length / 2];
            }

            fixed (byte* pIn = inByteArray)
            {
                fixed (byte* pOut = m_btTmpEncFrame)
                {
                    IntPtr pIn2 = new IntPtr(pIn);
                    IntPtr pOut2 = new IntPtr(pOut);
                    nOutLength = m_btTmpEncFrame.Length;
                    // As with decoding, 0 means success and the buffer is trimmed to the encoded
                    // length.
                    if (AudioTranscoder.DEC_EncodeAudio(m_pAEncID, pIn2, inByteArray.Length, pOut2,
                        ref nOutLength) == 0)
                    {
                        if (m_btTmpEncFrame.Length > nOutLength)
                        {
                            byte[] btTmpFrame = new byte[nOutLength];
                            Array.Copy(m_btTmpEncFrame, 0, btTmpFrame, 0, nOutLength);
                            m_btTmpEncFrame = btTmpFrame;
                        }
                    }
                    else
                    {
                        if (m_btTmpEncFrame.Length != nOutLength)
                        {
                            m_btTmpEncFrame = new byte[nOutLength];
                        }
                        return -1;
                    }
                }
            }
            // re casting
            medObj.m_nCodecType = CODEC_TYPE.G711_IPCAM;
            // The frame now points at the instance's internal buffer. A later call may replace
            // that buffer, so callers should finish with the bytes first.
            medObj.raw = m_btTmpEncFrame;
            return 0;
        }

        ~AudioTranscoder()
        {
            if (m_pADecID != IntPtr.Zero)
            {
                DEC_Release(m_pADecID);
            }
            if (m_pAEncID != IntPtr.Zero)
            {
                DEC_Release(m_pAEncID);
            }
        }

        /// <summary>
        /// Maps the shared codec enum to the native library's type code. Unlisted codecs map to 0,
        /// which matches none of the DL_AUDIO_* values.
        /// </summary>
        public int AudioCodecConv(CODEC_TYPE nCodecType)
        {
            switch (nCodecType)
            {
                case CODEC_TYPE.PCM_WESP:       return DL_AUDIO_PCM;            // PCM32(ADPCM)
                case CODEC_TYPE.PCM:            return DL_AUDIO_PCM;            // PCM64
                case CODEC_TYPE.AAC:            return DL_AUDIO_AAC;            //! AAC is IPC Cam codec, slightly change fixed 10ms framesize
                case CODEC_TYPE.G726_VER:       return DL_AUDIO_G726_VERLITE;   //! DVR G.726 1Ch only
                case CODEC_TYPE.G711U_HISILICON: return DL_AUDIO_G711ULITE;      //! g.711 uLaw(hisilicon)
                case CODEC_TYPE.DVI4_HISILICON: return DL_AUDIO_DVI4LITE;        //! DVI4 ADPCM(hisilicon)
                case CODEC_TYPE.G726_SNR:       return DL_AUDIO_G726_DVRLITE;    //! G.726 4~8ch (SNR)
                case CODEC_TYPE.G723_SVR:       return DL_AUDIO_NVR_G723;        //! G.723 only NVR - START
                case CODEC_TYPE.G726_504X:      return DL_AUDIO_G726_DVRLITE;    //! G.726 DVR 5042 (SR300 series)

                // NVR - END
                case CODEC_TYPE.G726_4XXX:      return DL_AUDIO_G726LITE;        //! G.726 DVR 4XXX (SR200 series)
                case CODEC_TYPE.G723_SOLO:      return DL_AUDIO_G723LITE;        //! G.723
                case CODEC_TYPE.G711_IPCAM:     return DL_AUDIO_G711LITE;        //! G.711 uLaw
                case CODEC_TYPE.G711_PENTA:     return DL_AUDIO_PENTA_ALAW;      //! G.711 aLaw
                case CODEC_TYPE.IMA_ADPCM:      return DL_AUDIO_IMA_PENTA;       //! IMA ADPCM
                default:                        return 0;
            }
        }
        /// <summary>
        /// Treats m_nSampling as an AAC sampling-frequency index from 0 to 12. Any other index
        /// returns 0.
        /// </summary>
        private int Get_AAC_SampleFrequency(AudioFrame frame)
        {
            switch (frame.m_nSampling)
            {
                case 0: return 96000;
                case 1: return 88200;
                case 2: return 64000;
                case 3: return 48000;
                case 4: return 44100;
                case 5: return 32000;
                case 6: return 24000;
                case 7: return 22050;
                case 8: return 16000;
                case 9: return 12000;
                case 10: return 11025;
                case 11: return 8000;
                case 12: return 7350;

                default: return 0;
            }
        }
    }
}
