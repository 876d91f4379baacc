/*
 * Receives RTP packets from one UDP multicast group and rebuilds them into H.264, H.265, MPEG-4 or
 * MJPEG video frames, or G.711/G.726 audio frames, for the media delegate. OnReceived reads each
 * packet's sequence number, marker bit and payload type. It queues audio packets directly and
 * keeps video packets in sequence order, using a side buffer for early arrivals. A marker packet
 * makes the matching Make*Frame method drain rtpPacketQueue under its lock, run the codec
 * extractors, and stamp size, type, sequence and a millisecond timestamp. Shared fields, chiefly
 * isFrameDrop, carry state between frames and decide which finished video frames are dispatched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.MediaService
{
    /// <summary>
    /// One instance listens on one multicast port. A second instance, held in audioSession, can be
    /// created for a separate audio port and reports through the same media delegate.
    /// </summary>
    internal class MulticastSession : BaseSession
    {
        #region 현재 세션의 영상/음성 정보 및 버퍼링 처리에 필요한 데이터
        /// <summary>
        /// Counts marker-bit packets that arrived out of sequence. Reaching two triggers a full
        /// resynchronisation in OnReceived, which resets it to zero.
        /// </summary>
        private int markerCount;                                            // 마커 IN 프레임 수
        /// <summary>
        /// Incremented once per built video frame and advanced by 2 on a resync. As a ushort it
        /// wraps from 65535 to 0.
        /// </summary>
        private ushort videoSequence = 0;                                   // 영상 셋팅 SEQ
        private uint profile;                                               // 영상 셋팅 프로파일
        private uint mediaID;                                               // 영상 셋팅 MEDIA_ID
        #endregion

        #region 이벤트 딜리게이트
        /// <summary>
        /// Called with every finished frame this session dispatches; nothing is sent while it is
        /// null.
        /// </summary>
        private DeleOnMedia D_OnMedia = null;                               // 미디어 서비스
        private DeleOnConnected D_OnConnected = null;                       // 연결 이벤트
        private DeleOnDisConnected D_OnDisConnected = null;                 // 해제 이벤트
        #endregion

        /// <summary>
        /// The RTP sequence number OnReceived expects next. It is compared as a 16-bit value, so
        /// the wrap after 65535 is followed.
        /// </summary>
        private ushort nextExpectedSequenceNumber = 0;                      // SEQ 연속성 처리에 사용
        /// <summary>
        /// Until this is set, the first video packet is accepted whatever its sequence number, and
        /// it seeds nextExpectedSequenceNumber.
        /// </summary>
        private bool haveSeenFirstPacket = false;                           // 첫 패킷 올 때까지 대기에 사용
        /// <summary>
        /// Payload type 0 and the four G726 types below are the ones OnReceived routes to the audio
        /// path.
        /// </summary>
        private readonly int G711_PAYLOAD_TYPE = 0;                         // G711 PAYLOAD_TYPE [시그널링과 별개의 오디오 패킷 처리를 위해 추가]
        /// <summary>
        /// Set when an H.264 SPS packet is extracted and cleared after each H.264 frame. While it
        /// is set, a starting FU-A fragment gets a three-byte start code instead of four bytes.
        /// </summary>
        private bool isSpS = false;                                         // SPS 프레임 여부
        /// <summary>
        /// Marker bit of the packet being handled in OnReceived. The reorder drain can also set it
        /// when a released packet carries the marker, and that is what triggers frame building.
        /// </summary>
        private bool isMarker = false;                                      // 마커세트 여부
        /// <summary>
        /// Last known picture size. The H.264, H.265 and MPEG-4 builders update it from parameter
        /// data, and it is kept for frames that carry none.
        /// </summary>
        private int height = 0;                                             // H264,H265,MPEG4 ES HEIGHT
        private int width = 0;                                              // H264,H265,MPEG4 ES WIDTH
        /// <summary>
        /// Created and replaced by SetAudioSession, and disposed together with this session.
        /// </summary>
        private BaseSession audioSession = null;                            // 다중감시 AUDIO SESSION [같은 클라이언트에 AUDIO 하나만 출력할 수 있도록 구성]

        /// <summary>
        /// Video packets whose sequence number is ahead of the expected one wait here. The list is
        /// guarded by its own lock, separate from the queue's lock.
        /// </summary>
        private List<RecvPacket> m_lstReorderingBuffer = new List<RecvPacket>();

        /// <summary>
        /// True lets OnReceived dispatch the next finished video frame. An I-frame, or any MJPEG
        /// packet, sets it. A builder that empties the queue without meeting a marker, or a resync,
        /// clears it, so later frames are held back until an I-frame sets it again.
        /// </summary>
        private bool isFrameDrop = true;                                    // [스위칭 처리] 하나의 프레임에 마커비트 패킷이 포함되지 않았다면 버림
        private Guid mediaServerUuid = Guid.Empty;                          // 미디어 서버 UUID
        private Guid cameraUuid = Guid.Empty;                               // 연결하고자 하는 카메라의 UUID
        /// <summary>
        /// Packets of the frame being collected, in arrival order. Every access is made under a
        /// lock on this queue, and the same lock guards the isFrameDrop read in OnReceived.
        /// </summary>
        private Queue rtpPacketQueue = new Queue();                         // DEPACKETIZING QUEUE
        /// <summary>
        /// Payload type 98 is treated as either H.264 or H.265. OnReceived tells them apart by
        /// inspecting the first queued payload with IsH264Codec.
        /// </summary>
        private readonly int H264_PAYLOAD_TYPE = 98;                        // H264, H265 PAYLOAD_TYPE
        private readonly int MJPEG_PAYLOAD_TYPE = 26;                       // MJPEG PAYLOAD_TYPE
        private readonly int MPEG4_PAYLOAD_TYPE = 96;                       // MPEG4 PAYLOAD_TYPE
        /// <summary>
        /// Each of these four payload types selects a different m_nBits value in MakeAudioFrame.
        /// </summary>
        private readonly int G726_PAYLOAD_TYPE1 = 97;                       // G726 PAYLOAD_TYPE
        private readonly int G726_PAYLOAD_TYPE2 = 99;                       // G726 PAYLOAD_TYPE
        private readonly int G726_PAYLOAD_TYPE3 = 100;                      // G726 PAYLOAD_TYPE
        private readonly int G726_PAYLOAD_TYPE4 = 101;                      // G726 PAYLOAD_TYPE

        #region H264, H265 NAL UNIT 정보
        /// <summary>
        /// Starting capacity of each frame buffer. When a frame needs more, the builder grows to
        /// the exact size and raises this field, so later frames of any codec in this session start
        /// with the larger capacity.
        /// </summary>
        private int FRAME_BUFFER_SIZE = 10000;                              // 프레임 처리버퍼 10KByte
        private int AGGREGATION_PACKET = 48;                                // H265 AGGREGATION PACKET
        private int SINGLE_PACKET = 1;                                      // H265 SINGLE PACKET
        private int H265_FRAGMENT_PACKET = 49;                              // H265 FRAGMENTATION PACKET
        private int H264_CODED_SLICE_OF_A_NON_IDR_PICTURE = 1;              // H264 P-FRAME
        private int H264_FRAGMENT_A_UNIT = 28;                              // H264 FRAGMENTATION 
        private int H264_SUPPLEMENTAL_ENHANCEMENT_INFORMATION = 6;         // H264 SEI FRAME
        private int H264_SEQUENCE_PARAMETER_SET = 7;                        // H264 SPS FRAME
        private int H264_PICTURE_PARAMETER_SET = 8;                         // H264 PPS FRAME
        /// <summary>
        /// Position of the first aggregated unit's two-byte NAL header in an H.265 aggregation
        /// packet, which comes after the two-byte payload header and the two-byte unit size.
        /// </summary>
        private int AGGREGATION_PACKET_SIZE_POSITION_BIT1 = 4;              // H265 FIRST AGGREGATION PACKET-UNIT POSITION
        private int AGGREGATION_PACKET_SIZE_POSITION_BIT2 = 5;              // H265 FIRST AGGREGATION PACKET-UNIT POSITION
        #endregion

        #region 멀티캐스트 세션 생성 & 소멸자
        /// <summary>
        /// Fixes the session as live multicast over UDP and stores the identity values and the
        /// media delegate. It then joins the group at strAddress and nPort through the base class.
        /// </summary>
        public MulticastSession(
            Guid mg_uuid, Guid cam_uuid, uint nProfile, uint nMediaID, string strAddress, ushort nPort, DeleOnMedia _OnMedia)
        {
            m_nSessType = (uint)SESSION_TYPE.LIVE_MULTICAST;
            m_nPtclType = PROTOCOL_TYPE.UDP;

            mediaServerUuid = mg_uuid;
            cameraUuid = cam_uuid;
            profile = nProfile;
            mediaID = nMediaID;
            D_OnMedia = _OnMedia;

            AddMulticastMembership(strAddress, nPort);
        }

        ~MulticastSession()
        {

        }
        #endregion

        #region 멀티캐스트 세션 자원할당 해제
        /// <summary>
        /// Disposes the audio session first, then the base session.
        /// </summary>
        public override void Dispose()
        {
            if (audioSession != null)
            {
                audioSession.Dispose();
            }
            audioSession = null;
            base.Dispose();
        }

        /// <summary>
        /// Replaces any existing audio session with a new one on nPort, using this session's
        /// camera, profile, media ID and media delegate, so its frames reach the same consumer. A
        /// port of 0 only removes the current audio session.
        /// </summary>
        public void SetAudioSession(ushort nPort)
        {
            //  이미 생성되어 있는 매체서비스에 하나만 생성
            if (audioSession != null)
            {
                audioSession.Dispose();
            }
            audioSession = null;
            if (nPort == 0)
            {
                return;
            }
            audioSession = new MulticastSession(
                mediaServerUuid, cameraUuid, profile, mediaID, strAddress, nPort, D_OnMedia);
        }
        #endregion

        #region 멀티 케스트 RTP 처리 함수

        /// <summary>
        /// Payload type is the low seven bits of the second RTP header byte. For a byte of 0xE0 the
        /// result is 0x60 = 96, and the marker bit is also set.
        /// </summary>
        public int ExtractPayLoadType(Byte[] rtpPacket)
        {
            return rtpPacket[1] & 0x7F;
        }

        /// <summary>
        /// The marker bit is the top bit of the second RTP header byte. The frame builders and
        /// OnReceived treat it as the end-of-frame signal.
        /// </summary>
        public bool ExtractMarkerBit(Byte[] rtpPacket)
        {
            if ((rtpPacket[1] & 0x80) == 0x80)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the 32-bit RTP timestamp from bytes 4 to 7 in big-endian order; bytes 00 01 5F 90
        /// give 90000.
        /// </summary>
        public uint ExtractTimeStamp(byte[] retPacket)
        {
            return (uint)((retPacket[4] << 24) | (retPacket[5] << 16) | (retPacket[6] << 8) | retPacket[7]);
        }

        // 실시간 송/수신 단일 RTP 패킷 기준으로 I 프레임 P 프레임 추출
        public FRAME_TYPE ExtractFrameType(byte[] payload)
        {
            int t_Version = (payload[0] & 0x00);
            int t_Codec = ((payload[0] & 0x1F) == H264_FRAGMENT_A_UNIT) ? (payload[1] & 0x1F) : (payload[0] & 0x1F);
            if (t_Codec == 5)   // H264 IDR
            {
                return FRAME_TYPE.I_FRAME;
            }
            else if (t_Codec == H264_CODED_SLICE_OF_A_NON_IDR_PICTURE)
            {
                return FRAME_TYPE.P_FRAME;
            }
            else
            {
                return FRAME_TYPE.NONE;
            }
        }

        // HEVC 프레임 구분 및 H265 프로파일 정보 추출
        public int ExtractH265NALUnit(byte[] payload, ref byte[] frame, ref int nStartBit, ref int nEndBit, ref int nWidth, ref int nHeight)
        {
            // Turns one H.265 RTP payload into Annex-B bytes returned through frame, and returns a
            // NAL type. The packet type is bits 1 to 6 of the first byte: 0x62 gives (0x62 & 0x7E)
            // >> 1 = 49, a fragmentation unit, and 0x60 gives 48, an aggregation packet. nStartBit
            // and nEndBit are written only for fragments, and nWidth and nHeight only for a VPS
            // aggregation, so callers must reset them between calls. If no branch fills it, frame
            // is set to null.
            int NAL_UNIT_TYPE = 0;
            // Four-byte start code placed before each NAL unit written out.
            byte[] NAL_HEADER = new byte[4] {
                0,0,0,1
            };
            byte[] NalUnit = null;

            int nPayloadOffset = 3;
            int nPacketType = (payload[0] & 0x7E) >> 1;
            // SINGLE_PACKET
            if (nPacketType == SINGLE_PACKET)
            {
                // A single NAL unit packet is already a whole unit, so only the start code is
                // prepended. The returned type is the packet type, which in this branch is 1.
                NAL_UNIT_TYPE = nPacketType;
                NalUnit = new byte[payload.Length + NAL_HEADER.Length];
                Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, 0, NAL_HEADER.Length);
                Buffer.BlockCopy(payload, 0, NalUnit, NAL_HEADER.Length, payload.Length);
            }
            else if (nPacketType == AGGREGATION_PACKET)
            {
                #region H265.AGGREGATION_PACKET
                // The header of the first aggregated unit, at bytes 4 and 5, decides the branch. A
                // VPS starts the parameter-set bundle; anything else is handled as a list of coded
                // units.
                if ((NAL_UNIT_TYPE = H265CodecInfo.Read_NALUnitHeader(new byte[2] { payload[AGGREGATION_PACKET_SIZE_POSITION_BIT1], payload[AGGREGATION_PACKET_SIZE_POSITION_BIT2] })) == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_VPS)
                {
                    // 【VPS,SPS,SPEI 추출】
                    int NAL_UNIT_OFFSET = 0, NAL_UNIT_SIZE = 0;
                    // Each aggregated unit is a two-byte big-endian size followed by the unit. The
                    // output is sized payload.Length + 8 because each of up to four units (VPS,
                    // SPS, PPS, SEI) trades its two size bytes for a four-byte start code, adding
                    // 2 bytes apiece.
                    NAL_UNIT_SIZE = payload[2] << 8;
                    NAL_UNIT_SIZE |= payload[3];
                    NalUnit = new byte[payload.Length + 8];
                    Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, 0, NAL_HEADER.Length);
                    Buffer.BlockCopy(payload, 4, NalUnit, NAL_HEADER.Length, NAL_UNIT_SIZE);
                    NAL_UNIT_OFFSET = (NAL_UNIT_SIZE + NAL_HEADER.Length);
                    // nUnitOffset walks the input, past the two-byte payload header, two size
                    // bytes and the VPS, while NAL_UNIT_OFFSET walks the output. The next two
                    // input bytes are the SPS size.
                    int nUnitOffset = NAL_UNIT_SIZE + 4;

                    int nUnitSize = ((payload[nUnitOffset++] << 8));
                    nUnitSize |= payload[nUnitOffset++];

                    Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, NAL_UNIT_OFFSET, NAL_HEADER.Length);
                    NAL_UNIT_OFFSET += NAL_HEADER.Length;
                    Buffer.BlockCopy(payload, nUnitOffset, NalUnit, NAL_UNIT_OFFSET, nUnitSize);
                    // A separate copy of the SPS body is parsed to get the picture size and the
                    // cropping window.
                    byte[] nSPS = new byte[nUnitSize];
                    Buffer.BlockCopy(payload, nUnitOffset, nSPS, 0, nUnitSize);

                    H265CodecInfo.H265Info nSPSInfo = H265CodecInfo.GetH265CodecInfo(nSPS, H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_SPS);
                    // Cropping offsets are counted in chroma units, so they are scaled by the
                    // subsampling: 2 by 2 for chroma_format_idc 1, 2 by 1 for 2, and 1 by 1
                    // otherwise. With 4:2:0, a picture 1088 high and conf_win_bottom_offset 4
                    // gives 1088 - 2*4 = 1080.
                    int width_division = 1, height_division = 1;
                    if (nSPSInfo.chroma_format_idc == 2)
                    {
                        width_division = 2;
                        height_division = 1;
                    }
                    else if (nSPSInfo.chroma_format_idc == 1)
                    {
                        width_division = 2;
                        height_division = 2;
                    }

                    nWidth = nSPSInfo.pic_width_in_luma_samples - ((width_division * nSPSInfo.conf_win_right_offset) + (width_division * nSPSInfo.conf_win_left_offset));
                    nHeight = nSPSInfo.pic_height_in_luma_samples - ((height_division * nSPSInfo.conf_win_bottom_offset) + (height_division * nSPSInfo.conf_win_top_offset));

                    nUnitOffset += nUnitSize;
                    NAL_UNIT_OFFSET += nUnitSize;
                    // The PPS follows the SPS in the same size-plus-body form.
                    int nPPSSize = payload[nUnitOffset++] << 8;
                    nPPSSize |= payload[nUnitOffset++];

                    Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, NAL_UNIT_OFFSET, NAL_HEADER.Length);
                    NAL_UNIT_OFFSET += NAL_HEADER.Length;
                    Buffer.BlockCopy(payload, nUnitOffset, NalUnit, NAL_UNIT_OFFSET, nPPSSize);
                    nUnitOffset += nPPSSize;
                    NAL_UNIT_OFFSET += nPPSSize;

                    int nSEISize = 0;
                    // An SEI unit is read only when more than two bytes remain. Otherwise nSEISize
                    // stays 0 and adds nothing to the output length.
                    if ((nUnitOffset + 2) < payload.Length)
                    {
                        nSEISize = payload[nUnitOffset++] << 8;
                        nSEISize |= payload[nUnitOffset++];

                        Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, NAL_UNIT_OFFSET, NAL_HEADER.Length);
                        NAL_UNIT_OFFSET += NAL_HEADER.Length;
                        Buffer.BlockCopy(payload, nUnitOffset, NalUnit, NAL_UNIT_OFFSET, nSEISize);
                    }
                    NAL_UNIT_OFFSET += nSEISize;

                    // Trims the output to the bytes actually written, dropping the unused spare
                    // bytes, for example when no SEI is present.
                    if (NalUnit.Length > NAL_UNIT_OFFSET)
                    {
                        Array.Resize(ref NalUnit, NAL_UNIT_OFFSET);
                    }
                }
                else
                {
                    // 【VCL NAL UNIT 추출】
                    NAL_UNIT_TYPE = (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_TRAIL_R;
                    // Every aggregated unit from offset 2 on is read as size plus body and given
                    // its own start code; the loop ends when the offset reaches the payload end.
                    // Two units of 5 and 3 bytes yield pieces of 9 and 7 bytes, which are then
                    // joined into 16.
                    List<Byte[]> UnitList = new List<byte[]>();
                    int UnitSize = 0;
                    int NalUnitSize = 2;
                    while (NalUnitSize < payload.Length)
                    {
                        UnitSize = payload[NalUnitSize++] << 8;
                        UnitSize |= payload[NalUnitSize++];

                        Byte[] nUnitArray = new byte[UnitSize + NAL_HEADER.Length];
                        Buffer.BlockCopy(NAL_HEADER, 0, nUnitArray, 0, NAL_HEADER.Length);
                        Buffer.BlockCopy(payload, NalUnitSize, nUnitArray, NAL_HEADER.Length, UnitSize);

                        NalUnitSize += UnitSize;

                        UnitList.Add(nUnitArray);
                    }
                    // Joins the per-unit arrays in order, growing NalUnit to the running total
                    // each time.
                    int OffSet = 0;
                    foreach (Byte[] nUnitArray in UnitList)
                    {
                        OffSet += nUnitArray.Length;
                        if (NalUnit == null)
                        {
                            NalUnit = new byte[nUnitArray.Length];
                            Buffer.BlockCopy(nUnitArray, 0, NalUnit, 0, OffSet);
                        }
                        else
                        {
                            Array.Resize(ref NalUnit, OffSet);
                            Buffer.BlockCopy(nUnitArray, 0, NalUnit, OffSet - nUnitArray.Length, nUnitArray.Length);
                        }
                    }
                }

                #endregion
            }
            else if (nPacketType == H265_FRAGMENT_PACKET)  // H265.FRAGMENTATION_PACKET
            {
                // The FU header is the third byte: 0x80 marks the first fragment, 0x40 the last,
                // and the low six bits carry the fragmented unit's NAL type, which this branch
                // returns.
                nStartBit = payload[2] & 0x80;
                nEndBit = payload[2] & 0x40;
                NAL_UNIT_TYPE = (payload[2] & 0x3F);
                if (nStartBit == 0x80)
                {
                    // A first fragment of an IDR or TRAIL_R unit gets a start code and a fixed
                    // two-byte NAL header chosen by type, then the data after the three header
                    // bytes. 1400 input bytes give 4 + 2 + 1397 = 1403. A first fragment of any
                    // other type leaves frame null.
                    int headerMargin = 2;
                    if (NAL_UNIT_TYPE == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_IDR_N_LP || NAL_UNIT_TYPE == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_IDR_W_RADL)
                    {
                        nPayloadOffset = 3;
                        byte[] I_FRAME_FIRST_VCL_NAL = new byte[2] { 0x26, 0x01 };
                        NalUnit = new byte[payload.Length + (NAL_HEADER.Length - nPayloadOffset) + headerMargin];
                        Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, 0, NAL_HEADER.Length);
                        Buffer.BlockCopy(I_FRAME_FIRST_VCL_NAL, 0, NalUnit, NAL_HEADER.Length, I_FRAME_FIRST_VCL_NAL.Length);
                        Buffer.BlockCopy(payload, nPayloadOffset, NalUnit, NAL_HEADER.Length + I_FRAME_FIRST_VCL_NAL.Length, payload.Length - nPayloadOffset);
                    }
                    else if (NAL_UNIT_TYPE == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_TRAIL_R)
                    {
                        nPayloadOffset = 3;
                        byte[] P_FRAME_FIRST_VCL_NAL = new byte[2] { 0x02, 0x01 };
                        NalUnit = new byte[payload.Length + (NAL_HEADER.Length - nPayloadOffset) + headerMargin];
                        Buffer.BlockCopy(NAL_HEADER, 0, NalUnit, 0, NAL_HEADER.Length);
                        Buffer.BlockCopy(P_FRAME_FIRST_VCL_NAL, 0, NalUnit, NAL_HEADER.Length, P_FRAME_FIRST_VCL_NAL.Length);
                        Buffer.BlockCopy(payload, nPayloadOffset, NalUnit, NAL_HEADER.Length + P_FRAME_FIRST_VCL_NAL.Length, payload.Length - nPayloadOffset);
                    }

                }
                else
                {
                    // Continuation and last fragments contribute only their data; the two-byte
                    // payload header and the FU header are dropped.
                    nPayloadOffset = 3;
                    NalUnit = new byte[payload.Length - nPayloadOffset];
                    Buffer.BlockCopy(payload, nPayloadOffset, NalUnit, 0, NalUnit.Length);
                }
            }

            frame = NalUnit;
            return NAL_UNIT_TYPE;
        }

        /// <summary>
        /// Chooses between H.264 and H.265 for payload type 98, checking the H.264 reading first:
        /// low five bits of 1, 7, 8 or 28 return true. Otherwise bits 1 to 6 are read as an H.265
        /// type, and 1, 48 or 49 return false; anything else returns true. An H.264 IDR byte 0x65
        /// misses the first list (type 5) and reads as H.265 type 50, so it returns true. The order
        /// matters because one byte can fit both readings.
        /// </summary>
        public bool IsH264Codec(byte[] payload)
        {
            int NAL_UNIT_TYPE = (payload[0] & 0x1F);

            // H264 CODEC NAL UNIT TYPE
            if (NAL_UNIT_TYPE == H264_CODED_SLICE_OF_A_NON_IDR_PICTURE ||
                NAL_UNIT_TYPE == H264_SEQUENCE_PARAMETER_SET ||
                NAL_UNIT_TYPE == H264_PICTURE_PARAMETER_SET ||
                NAL_UNIT_TYPE == H264_FRAGMENT_A_UNIT)
            {
                return true;
            }

            // H265 CODEC NAL UNIT TYPE
            NAL_UNIT_TYPE = (payload[0] & 0x7E) >> 1;
            if (NAL_UNIT_TYPE == SINGLE_PACKET
                || NAL_UNIT_TYPE == AGGREGATION_PACKET
                || NAL_UNIT_TYPE == H265_FRAGMENT_PACKET)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns Annex-B bytes for one H.264 RTP payload. Version keeps the top three bits of the
        /// first byte and NAL_UNIT_TYPE is the low five bits of the second. ORed together they
        /// rebuild an FU-A fragment's original NAL header byte, which is compared against four
        /// accepted values. Single SPS, PPS and SEI packets get start codes, and any other payload
        /// is returned unchanged with no start code.
        /// </summary>
        public byte[] ExtractH264NALUnit(byte[] payload)
        {
            Byte[] NAL_Header = { 0, 0, 0, 1 };

            Byte[] NAL_UNIT = null;
            int Version = payload[0] & 0xE0;
            int NAL_UNIT_TYPE = payload[1] & 0x1F;

            int FU_A_START_BIT = payload[1] & 0x80;
            int FU_A_END_BIT = payload[1] & 0x40;
            int CODEC_TYPE = payload[0] & 0x1F;

            // 필요한 NAL UNIT (FU-A IDR || FU-A P Frame || SEI || PPS || FU-A.START || FU-A.END )
            if ((Version | NAL_UNIT_TYPE) == 0x65 ||
                (Version | NAL_UNIT_TYPE) == 0x61 ||
                (Version | NAL_UNIT_TYPE) == 0x21 ||
                (Version | NAL_UNIT_TYPE) == 0x25)
            {
                #region FU-A 패킷
                // A first fragment keeps the FU header byte in the copy, then overwrites it with
                // the rebuilt NAL header: at index 3 after a three-byte start code, or at index 4
                // after a four-byte one. A 1000-byte payload gives 3 + 999 = 1002 or 4 + 999 =
                // 1003 bytes.
                if (FU_A_START_BIT == 0x80)
                {
                    // After an SPS extracted within the same frame, a three-byte start code is
                    // used instead of four bytes.
                    if (isSpS)
                    {
                        Byte[] NAL_Extra_Header = { 0, 0, 1 };
                        NAL_UNIT = new byte[NAL_Extra_Header.Length + payload.Length - 1];
                        Buffer.BlockCopy(NAL_Extra_Header, 0, NAL_UNIT, 0, NAL_Extra_Header.Length);
                        Buffer.BlockCopy(payload, 1, NAL_UNIT, NAL_Extra_Header.Length, payload.Length - 1);
                        NAL_UNIT[3] = (byte)(Version | NAL_UNIT_TYPE);
                    }
                    else
                    {
                        NAL_UNIT = new byte[NAL_Header.Length + payload.Length - 1];
                        Buffer.BlockCopy(NAL_Header, 0, NAL_UNIT, 0, NAL_Header.Length);
                        Buffer.BlockCopy(payload, 1, NAL_UNIT, NAL_Header.Length, payload.Length - 1);
                        NAL_UNIT[4] = (byte)(Version | NAL_UNIT_TYPE);
                    }
                    return NAL_UNIT;
                }
                #endregion

                // Middle and last fragments drop the FU indicator and FU header and get no start
                // code, so they append directly to the first fragment's data.
                NAL_UNIT = new byte[payload.Length - 2];
                Buffer.BlockCopy(payload, 2, NAL_UNIT, 0, payload.Length - 2);
                return NAL_UNIT;
            }
            // An SPS packet sets isSpS, which MakeH264Frame clears after the frame, and is
            // returned with a four-byte start code.
            if (CODEC_TYPE == H264_SEQUENCE_PARAMETER_SET)
            {
                // 서버의 SPS S처리들이 잘못되어 있기 때문에 SPS-S가 두개가 존재하는 상황에서 4바이트 헤더가 연속적으로 붙는 현상을 해결
                isSpS = true;
                NAL_UNIT = new byte[NAL_Header.Length + payload.Length];
                Buffer.BlockCopy(NAL_Header, 0, NAL_UNIT, 0, NAL_Header.Length);
                Buffer.BlockCopy(payload, 0, NAL_UNIT, NAL_Header.Length, payload.Length);
                return NAL_UNIT;
            }
            // PPS and SEI packets get a three-byte start code.
            if (CODEC_TYPE == H264_PICTURE_PARAMETER_SET || CODEC_TYPE == H264_SUPPLEMENTAL_ENHANCEMENT_INFORMATION)
            {
                Byte[] NAL_Extra_Header = { 0, 0, 1 };
                NAL_UNIT = new byte[NAL_Extra_Header.Length + payload.Length];
                Buffer.BlockCopy(NAL_Extra_Header, 0, NAL_UNIT, 0, NAL_Extra_Header.Length);
                Buffer.BlockCopy(payload, 0, NAL_UNIT, NAL_Extra_Header.Length, payload.Length);
                return NAL_UNIT;
            }
            // Single-NAL payloads of other types, such as a whole non-IDR slice, are returned as
            // they arrived.
            return payload;
        }

        /// <summary>
        /// Copies everything after the first 12 bytes, the size of the fixed RTP header, up to
        /// RecvLength rather than the full buffer length.
        /// </summary>
        public byte[] GetPayLoad(RecvPacket packet)
        {
            byte[] Payload = new byte[packet.RecvLength - 12];
            Buffer.BlockCopy(packet.Buffer, 12, Payload, 0, packet.RecvLength - 12);
            return Payload;
        }
        #endregion

        #region MJPEG RTP 처리 함수

        // MJPEG 프로파일 정보 추출
        public byte[] ExtractJPEGPayLoad(byte[] payload)
        {
            // Converts one MJPEG RTP payload into JPEG bytes; picture size is read as bytes 6 and
            // 7 times 8. The header is 12 bytes when jType is 1 and 16 bytes otherwise, with the
            // table size in its last two bytes. When MJPEGHeader.GetFragmentOffset reports 0, a
            // full JPEG header is built and prefixed. Later fragments lose only 8 or 12 header
            // bytes.
            byte[] NAL_UNIT = null;
            int jType = payload[4];
            int typespec = payload[5];
            int width = payload[6] << 3;
            int height = payload[7] << 3;

            byte[] Qtables = null;
            int nQTablSize = 0;
            byte[] quality = new byte[4];
            ushort length = 0;

            if (jType == 1)
            {
                int tmp1 = payload[8];
                int tmp2 = payload[9];
                nQTablSize = (payload[10] << 8);
                nQTablSize = (nQTablSize | payload[11]);
            }
            else
            {
                // Bytes 8 and 9 go low-first into a four-byte buffer, so on a little-endian host
                // ToInt32 yields payload[8] << 8 | payload[9]. For example, 0x00 0x80 gives 128,
                // which is passed to CreateJPEGHeader.
                quality[0] = payload[9];
                quality[1] = payload[8];
                length = (ushort)BitConverter.ToInt32(quality, 0);
                int MBZ = payload[12];
                int precision = payload[13];
                nQTablSize = (payload[14] << 8);
                nQTablSize = nQTablSize | payload[15];
            }

            // 첫번째 MJPEG 프레임 (JPGHEADER 생성)
            if (MJPEGHeader.GetFragmentOffset(payload) == 0)
            {
                int nQTablOffset = 0;
                int nJPGHeaderStartOffset = 0;
                // Scratch buffer for CreateJPEGHeader; only the first nJPGHeaderSize bytes it
                // reports are used.
                Byte[] pJPGHeader = new byte[1024];
                if (jType == 1)
                {
                    nJPGHeaderStartOffset = 12;
                }
                else
                {
                    nJPGHeaderStartOffset = 16;
                }

                // Q-TABLE 추출 @ length → length는 데이터 길이가 아니라 Q-TABLE 정보 길이
                Qtables = MJPEGHeader.ExtractQtables(payload, nJPGHeaderStartOffset, nQTablSize);
                nQTablOffset = Qtables.Length; // quantization table 길이

                // JPGHEADER + Q-TABLE 생성 
                int nJPGHeaderSize = MJPEGHeader.CreateJPEGHeader(pJPGHeader, jType, width, height, Qtables, nQTablOffset, length);

                // JPGHEADER + Q-TABLE + ePayload HEADER 제거
                NAL_UNIT = new byte[nJPGHeaderSize + payload.Length - (nJPGHeaderStartOffset + nQTablOffset)];

                // JPGHEADER + Q-TABLE
                Buffer.BlockCopy(pJPGHeader, 0, NAL_UNIT, 0, nJPGHeaderSize);

                //JPGHEADER + Q-TABLE + DATA
                Buffer.BlockCopy(payload, nJPGHeaderStartOffset + nQTablOffset, NAL_UNIT, nJPGHeaderSize, payload.Length - (nJPGHeaderStartOffset + nQTablOffset));
            }
            else
            {
                // Later fragments carry no tables: 8 bytes are dropped when jType is 1, and 12
                // bytes otherwise.
                int nPayloadOffset = 0;
                if (jType == 1)
                {
                    NAL_UNIT = new byte[payload.Length - 8];
                    nPayloadOffset = 8;
                }
                else
                {
                    NAL_UNIT = new byte[payload.Length - 12];
                    nPayloadOffset = 12;
                }
                Buffer.BlockCopy(payload, nPayloadOffset, NAL_UNIT, 0, payload.Length - nPayloadOffset);
            }
            return NAL_UNIT;
        }

        /// <summary>
        /// Width and height are carried in units of 8 pixels, so 80 and 60 give 640 by 480.
        /// </summary>
        public void ExtractMJPEGSize(byte[] payload, ref int nJPGWidth, ref int nJPGHeight)
        {
            nJPGWidth = payload[6] << 3;
            nJPGHeight = payload[7] << 3;
        }
        #endregion

        #region MEDIA OBJECT 재조합 생성 함수
        /// <summary>
        /// Builds one H.265 frame by draining rtpPacketQueue up to the first marker packet. Only
        /// chunks whose RTP timestamp equals the first queued packet's are copied, so packets of
        /// another picture are consumed but discarded. Size comes from a VPS aggregation in the
        /// frame, and the type from first fragments: IDR gives I_FRAME and sets isFrameDrop,
        /// TRAIL_R gives P_FRAME, and anything else leaves NONE, which OnReceived does not
        /// dispatch.
        /// </summary>
        private BaseFrame MakeH265Frame()
        {
            bool marker = false;
            FRAME_TYPE nFrameType = FRAME_TYPE.NONE;
            BaseFrame mediaFrame = new VideoFrame();
            lock (rtpPacketQueue)
            {
                byte[] nFrameBuffer = new byte[FRAME_BUFFER_SIZE];
                int nStartBit = 0;
                int nEndBit = 0;
                int nFrameBufferOffset = 0;
                uint nRTPTimeStamp = 0;
                // The first queued packet's timestamp becomes both the frame timestamp and the
                // filter value for every chunk.
                if (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Peek();
                    nRTPTimeStamp = ExtractTimeStamp(packet.Buffer);
                }

                while (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Dequeue();

                    byte[] Payload = GetPayLoad(packet);
                    marker = ExtractMarkerBit(packet.Buffer);
                    uint nTimeStamp = ExtractTimeStamp(packet.Buffer);

                    byte[] nFrameChunk = null;
                    int nFileterWidth = 0, nFilterHeight = 0;
                    int nNALUnitType = ExtractH265NALUnit(Payload, ref nFrameChunk, ref nStartBit, ref nEndBit, ref nFileterWidth, ref nFilterHeight);

                    // 17.10.17 [멀티캐스트 세션 버그 수정]
                    if (nFileterWidth != 0 && nFilterHeight != 0)
                    {
                        // Only a VPS aggregation fills these outputs. Zero means none was present,
                        // so the previous size is kept.
                        this.width = nFileterWidth;
                        this.height = nFilterHeight;
                    }

                    if (nFrameChunk != null && nRTPTimeStamp == nTimeStamp)
                    {
                        // A chunk that fits below capacity is copied in place. Otherwise the
                        // buffer grows to exactly the needed length and FRAME_BUFFER_SIZE is
                        // raised to match. With capacity 10000, offset 9500 and a 1400-byte chunk,
                        // both become 10900.
                        int nFrameLength = (nFrameBufferOffset + nFrameChunk.Length);
                        if (nFrameLength < FRAME_BUFFER_SIZE)
                        {
                            Buffer.BlockCopy(nFrameChunk, 0, nFrameBuffer, nFrameBufferOffset, nFrameChunk.Length);
                            nFrameBufferOffset += nFrameChunk.Length;
                        }
                        else
                        {
                            Array.Resize(ref nFrameBuffer, nFrameBufferOffset + nFrameChunk.Length);
                            Buffer.BlockCopy(nFrameChunk, 0, nFrameBuffer, nFrameBufferOffset, nFrameChunk.Length);
                            nFrameBufferOffset += nFrameChunk.Length;
                            FRAME_BUFFER_SIZE = nFrameLength;
                        }
                    }

                    if (nStartBit == 0x80)
                    {
                        if (nNALUnitType == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_IDR_N_LP ||
                            nNALUnitType == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_IDR_W_RADL)
                        {
                            nFrameType = FRAME_TYPE.I_FRAME;
                            isFrameDrop = true;
                        }
                        else if (nNALUnitType == (int)H265CodecInfo.H265_NAL_UNIT_TYPE.NAL_TRAIL_R)
                        {
                            nFrameType = FRAME_TYPE.P_FRAME;
                        }
                    }

                    // ExtractH265NALUnit writes these flags only for fragments, so they are reset
                    // here to keep a stale start flag from being read for the next packet.
                    nStartBit = 0;
                    nEndBit = 0;

                    if (marker)
                    {
                        break;
                    }
                }

                // Trims the buffer to the bytes written; after a growth step the capacity already
                // equals the length.
                if (FRAME_BUFFER_SIZE > nFrameBufferOffset)
                {
                    Array.Resize(ref nFrameBuffer, nFrameBufferOffset);
                }

                // The queue ran out before a marker packet, so the flag is cleared and dispatch
                // waits until a later I-frame sets it again.
                if (!marker)
                {
                    isFrameDrop = false;
                }

                // 17.05.31 하나의 RTP Session에 여러개의 I-FRAME, P-FRAME 생성 REVERSED SEQ 적용
                mediaFrame.m_nSequence = videoSequence++;
                // Width and height come from the fields, so a frame without a VPS reports the last
                // size seen. The RTP timestamp is divided by 90 to turn 90 kHz clock ticks into
                // milliseconds, so 900000 becomes 10000.
                mediaFrame.m_nCodecType = CODEC_TYPE.H265;
                mediaFrame.m_tRecTime = SYSTEM_TIME.Now;
                ((VideoFrame)mediaFrame).m_nWidth = (ushort)width;
                ((VideoFrame)mediaFrame).m_nHeight = (ushort)height;
                ((VideoFrame)mediaFrame).m_nFrameType = nFrameType;
                ((BaseFrame)((VideoFrame)mediaFrame)).m_nCodecType = CODEC_TYPE.H265;
                ((BaseFrame)((VideoFrame)mediaFrame)).m_nTimeStamp = nRTPTimeStamp / 90;
                mediaFrame.m_btFrame = nFrameBuffer;
            }

            return mediaFrame;
        }

        /// <summary>
        /// Builds one H.264 frame by draining rtpPacketQueue up to and including the first marker
        /// packet, concatenating the output of ExtractH264NALUnit for each. There is no timestamp
        /// filter here, and the frame timestamp is that of the last packet taken. The size fields,
        /// isFrameDrop and FRAME_BUFFER_SIZE follow the same rules as in the H.265 builder.
        /// </summary>
        private BaseFrame MakeH264Frame()
        {
            FRAME_TYPE nFrameType = FRAME_TYPE.NONE;
            BaseFrame mediaFrame = new VideoFrame();
            int nFrameBufferOffset = 0;
            bool isMarker = false;
            lock (rtpPacketQueue)
            {
                byte[] nFrameBuffer = new byte[FRAME_BUFFER_SIZE];
                uint nRTPTimeStamp = 0;
                while (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Dequeue();
                    byte[] Payload = GetPayLoad(packet);
                    isMarker = ExtractMarkerBit(packet.Buffer);
                    nRTPTimeStamp = ExtractTimeStamp(packet.Buffer);

                    // 17.10.17    H.264 SPS 파싱 코드 추가 
                    int tmp_u8 = Payload[0] & 0x1F;
                    // An SPS packet (type 7 in the low five bits) is parsed for picture size,
                    // which persists in the fields for later frames.
                    if (tmp_u8 == H264_SEQUENCE_PARAMETER_SET)
                    {
                        H264CodecInfo.H264Info nH264Info = H264CodecInfo.GetH264CodecInfo(Payload);

                        this.width = nH264Info.pic_width;
                        this.height = nH264Info.pic_height;
                    }

                    // 17.10.17 H.264 IDR || P || B 프레임일 경우만 프레임 타입 저장
                    if (tmp_u8 != H264_SEQUENCE_PARAMETER_SET
                        && tmp_u8 != H264_PICTURE_PARAMETER_SET
                        && tmp_u8 != H264_SUPPLEMENTAL_ENHANCEMENT_INFORMATION)
                    {
                        // The type is recomputed for every slice packet, so the last one read
                        // decides the frame type. An IDR sets isFrameDrop, letting this frame and
                        // following ones be dispatched.
                        nFrameType = ExtractFrameType(Payload);
                        if (nFrameType == FRAME_TYPE.I_FRAME)
                        {
                            isFrameDrop = true;
                        }
                    }

                    byte[] frameBuffer = ExtractH264NALUnit(Payload);   // Fragmentation-A Packet
                    if (frameBuffer != null)
                    {
                        // Same growth rule as the H.265 builder: an exact resize plus a raised
                        // capacity when the chunk does not fit below FRAME_BUFFER_SIZE.
                        int nFrameLength = (nFrameBufferOffset + frameBuffer.Length);
                        if (nFrameLength < FRAME_BUFFER_SIZE)
                        {
                            Buffer.BlockCopy(frameBuffer, 0, nFrameBuffer, nFrameBufferOffset, frameBuffer.Length);
                            nFrameBufferOffset += frameBuffer.Length;
                        }
                        else
                        {
                            Array.Resize(ref nFrameBuffer, nFrameBufferOffset + frameBuffer.Length);
                            Buffer.BlockCopy(frameBuffer, 0, nFrameBuffer, nFrameBufferOffset, frameBuffer.Length);
                            nFrameBufferOffset += frameBuffer.Length;
                            FRAME_BUFFER_SIZE = nFrameLength;
                        }
                    }

                    if (isMarker)
                    {
                        break;
                    }
                }

                if (FRAME_BUFFER_SIZE > nFrameBufferOffset)
                {
                    Array.Resize(ref nFrameBuffer, nFrameBufferOffset);
                }

                if (!isMarker)
                {
                    isFrameDrop = false;
                }

                // Cleared per frame, so the three-byte start code for a first fragment is used
                // only after an SPS seen within the same frame.
                isSpS = false;
                mediaFrame.m_nSequence = videoSequence++;

                mediaFrame.m_nCodecType = CODEC_TYPE.H264;
                mediaFrame.m_tRecTime = SYSTEM_TIME.Now;
                ((VideoFrame)mediaFrame).m_nWidth = (ushort)width;
                ((VideoFrame)mediaFrame).m_nHeight = (ushort)height;
                ((VideoFrame)mediaFrame).m_nFrameType = nFrameType;
                ((BaseFrame)((VideoFrame)mediaFrame)).m_nCodecType = CODEC_TYPE.H264;
                ((BaseFrame)((VideoFrame)mediaFrame)).m_nTimeStamp = nRTPTimeStamp / 90;
                mediaFrame.m_btFrame = nFrameBuffer;
            }
            return mediaFrame;
        }

        /// <summary>
        /// Builds one MPEG-4 frame. Before draining, the first queued packet is inspected for frame
        /// type, and on an I-frame its picture size is written straight into the width and height
        /// fields. Payloads are then concatenated as received, with no start codes added, until a
        /// marker packet. The timestamp is that of the last packet taken.
        /// </summary>
        public BaseFrame MakeMPEG4Frame()
        {
            byte[] nBuffer = null;
            BaseFrame frame = new VideoFrame();
            FRAME_TYPE nFrameType = FRAME_TYPE.NONE;

            int nFrameBufferOffset = 0;
            bool isMarker = false;
            uint nRTPTimeStamp = 0;
            lock (rtpPacketQueue)
            {
                byte[] nFrameBuffer = new byte[FRAME_BUFFER_SIZE];

                if (rtpPacketQueue.Count != 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Peek();
                    nFrameType = ExtractMPEG4FrameType(GetPayLoad(packet), ref width, ref height);
                    if (nFrameType == FRAME_TYPE.I_FRAME)
                    {
                        isFrameDrop = true;
                    }
                }
                nRTPTimeStamp = 0;
                while (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Dequeue();
                    isMarker = ExtractMarkerBit(packet.Buffer);
                    nRTPTimeStamp = ExtractTimeStamp(packet.Buffer);
                    nBuffer = GetPayLoad(packet);

                    int nFrameLength = (nFrameBufferOffset + nBuffer.Length);
                    if (nFrameLength < FRAME_BUFFER_SIZE)
                    {
                        Buffer.BlockCopy(nBuffer, 0, nFrameBuffer, nFrameBufferOffset, nBuffer.Length);
                        nFrameBufferOffset += nBuffer.Length;
                    }
                    else
                    {
                        Array.Resize(ref nFrameBuffer, nFrameBufferOffset + nBuffer.Length);
                        Buffer.BlockCopy(nBuffer, 0, nFrameBuffer, nFrameBufferOffset, nBuffer.Length);
                        nFrameBufferOffset += nBuffer.Length;

                        FRAME_BUFFER_SIZE = nFrameLength;
                    }

                    if (isMarker)
                    {
                        break;
                    }
                }

                if (FRAME_BUFFER_SIZE > nFrameBufferOffset)
                {
                    Array.Resize(ref nFrameBuffer, nFrameBufferOffset);
                }

                if (!isMarker)
                {
                    isFrameDrop = false;
                }

                frame.m_nSequence = videoSequence++;
                ((VideoFrame)frame).m_nFrameType = nFrameType;
                ((VideoFrame)frame).m_nWidth = (ushort)width;
                ((VideoFrame)frame).m_nHeight = (ushort)height;
                ((BaseFrame)((VideoFrame)frame)).m_nTimeStamp = nRTPTimeStamp / 90;
                frame.m_nCodecType = CODEC_TYPE.MPEG4;
                frame.m_btFrame = nFrameBuffer;
                frame.m_tRecTime = SYSTEM_TIME.Now;
            }
            return frame;
        }

        /// <summary>
        /// Builds one MJPEG frame. The local width and height, read from the first queued payload,
        /// hide the fields of the same name, so MJPEG sizes are not kept on the session. Each
        /// payload goes through ExtractJPEGPayLoad, which adds a JPEG header only for the fragment
        /// at offset 0. Every frame is reported as I_FRAME.
        /// </summary>
        public BaseFrame MakeMJPEGFrame()
        {
            byte[] nBuffer = null;
            bool isMarker = false;
            BaseFrame frame = new VideoFrame();
            int width = 0, height = 0;
            int nBufferOffset = 0;

            lock (rtpPacketQueue)
            {
                byte[] nFrameBuffer = new byte[FRAME_BUFFER_SIZE];
                if (rtpPacketQueue.Count != 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Peek();
                    ExtractMJPEGSize(GetPayLoad(packet), ref width, ref height);
                }
                uint nRTPTimeStamp = 0;
                while (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Dequeue();
                    isMarker = ExtractMarkerBit(packet.Buffer);
                    nRTPTimeStamp = ExtractTimeStamp(packet.Buffer);

                    nBuffer = ExtractJPEGPayLoad(GetPayLoad(packet));

                    int nFrameLength = (nBufferOffset + nBuffer.Length);
                    if (nFrameLength < FRAME_BUFFER_SIZE)
                    {
                        Buffer.BlockCopy(nBuffer, 0, nFrameBuffer, nBufferOffset, nBuffer.Length);
                        nBufferOffset += nBuffer.Length;
                    }
                    else
                    {
                        Array.Resize(ref nFrameBuffer, nBufferOffset + nBuffer.Length);
                        Buffer.BlockCopy(nBuffer, 0, nFrameBuffer, nBufferOffset, nBuffer.Length);
                        nBufferOffset += nBuffer.Length;
                        FRAME_BUFFER_SIZE = nFrameLength;
                    }

                    // Set per packet rather than per frame because each MJPEG frame is a complete
                    // picture. A frame that reaches its marker leaves the flag set.
                    isFrameDrop = true;
                    if (isMarker)
                    {
                        break;
                    }
                }

                if (FRAME_BUFFER_SIZE > nBufferOffset)
                {
                    Array.Resize(ref nFrameBuffer, nBufferOffset);
                }

                if (!isMarker)
                {
                    isFrameDrop = false;
                }

                // 17.05.31 하나의 RTP Session에 여러개의 I-FRAME, P-FRAME 생성 REVERSED SEQ 적용
                frame.m_nSequence = videoSequence++;

                frame.m_nCodecType = CODEC_TYPE.MJPEG;
                frame.m_tRecTime = SYSTEM_TIME.Now;
                ((VideoFrame)frame).m_nWidth = (ushort)width;
                ((VideoFrame)frame).m_nHeight = (ushort)height;
                ((VideoFrame)frame).m_nFrameType = FRAME_TYPE.I_FRAME;
                ((BaseFrame)(VideoFrame)frame).m_nCodecType = CODEC_TYPE.MJPEG;
                ((BaseFrame)(VideoFrame)frame).m_nTimeStamp = nRTPTimeStamp / 90;
                frame.m_btFrame = nFrameBuffer;
            }
            return frame;
        }

        /// <summary>
        /// Joins the payloads of every queued packet, without stopping at a marker, into one frame
        /// with channel 1 and sampling 8. The timestamp is the last packet's RTP timestamp divided
        /// by 8, so 16000 becomes 2000. Payload type 0 is reported as G711A with m_nBits 8; 97, 99,
        /// 100 and 101 are G726 with m_nBits 4, 2, 3 and 5. An empty queue leaves the frame data
        /// null and the timestamp 0.
        /// </summary>
        public BaseFrame MakeAudioFrame(int nPayLoadType)
        {
            byte[] nBuffer = null;
            BaseFrame audio = new AudioFrame();

            lock (rtpPacketQueue)
            {
                Byte[] btPayLoad = null;
                uint nRTPTimeStamp = 0;
                while (rtpPacketQueue.Count > 0)
                {
                    RecvPacket packet = (RecvPacket)rtpPacketQueue.Dequeue();
                    btPayLoad = GetPayLoad(packet);
                    nRTPTimeStamp = ExtractTimeStamp(packet.Buffer);
                    // The first payload is used as is, and each later one is appended by resizing,
                    // so the buffer grows to the exact total.
                    if (nBuffer == null)
                    {
                        nBuffer = btPayLoad;
                    }
                    else
                    {
                        int nOffSet = nBuffer.Length;
                        Array.Resize(ref nBuffer, nBuffer.Length + btPayLoad.Length);
                        Buffer.BlockCopy(btPayLoad, 0, nBuffer, nOffSet, btPayLoad.Length);
                    }
                }
                audio.m_btFrame = nBuffer;
                ((AudioFrame)audio).m_nChannel = 1;
                ((AudioFrame)audio).m_nSampling = 8;
                ((BaseFrame)(AudioFrame)audio).m_nTimeStamp = nRTPTimeStamp / 8;
                if (nPayLoadType == G711_PAYLOAD_TYPE)
                {
                    ((AudioFrame)audio).m_nBits = 8;
                    ((BaseFrame)(AudioFrame)audio).m_nCodecType = CODEC_TYPE.G711A;
                }
                else
                {
                    if (nPayLoadType == G726_PAYLOAD_TYPE1)
                    {
                        ((AudioFrame)audio).m_nBits = 4;
                    }
                    else if (nPayLoadType == G726_PAYLOAD_TYPE2)
                    {
                        ((AudioFrame)audio).m_nBits = 2;
                    }
                    else if (nPayLoadType == G726_PAYLOAD_TYPE3)
                    {
                        ((AudioFrame)audio).m_nBits = 3;
                    }
                    else if (nPayLoadType == G726_PAYLOAD_TYPE4)
                    {
                        ((AudioFrame)audio).m_nBits = 5;
                    }
                    ((BaseFrame)(AudioFrame)audio).m_nCodecType = CODEC_TYPE.G726;
                }
            }
            return audio;
        }
        // MPEG4_PACKET
        public FRAME_TYPE ExtractMPEG4FrameType(byte[] payload, ref int nWidth, ref int nHeight)
        {
            // Finds the first 00 00 01 B6 start code and classifies the next byte by its top two
            // bits: 00 is an I-frame, 01 a P-frame, and anything else NONE; byte 0x42 gives 0x40,
            // so P_FRAME. For an I-frame, MPEG4CodecInfo parses the data after 00 00 01 20, or the
            // whole payload if that code is absent. Only nonzero sizes overwrite nWidth and
            // nHeight.
            byte[] VISUAL_OBJECT_HEADER = new byte[4] { 0, 0, 1, 0xB6 };
            byte[] VOL_HEADER = new byte[4] { 0, 0, 1, 0x20 };

            int nFrameStart = 0;
            for (int i = 0; i < payload.Length; i++)
            {
                nFrameStart = i;
                if (payload[nFrameStart] == VISUAL_OBJECT_HEADER[0] &&
                    payload[nFrameStart + 1] == VISUAL_OBJECT_HEADER[1] &&
                    payload[nFrameStart + 2] == VISUAL_OBJECT_HEADER[2] &&
                    payload[nFrameStart + 3] == VISUAL_OBJECT_HEADER[3])
                {
                    nFrameStart += 4;
                    break;
                }
            }

            if ((payload[nFrameStart] & 0xC0) == 0x00)  // i-frame
            {
                int nVOLHeader = 0;
                int nVolStart = 0;
                for (int i = 0; i < payload.Length; i++)
                {
                    nVOLHeader = i;
                    if (payload[nVOLHeader] == VOL_HEADER[0] &&
                        payload[nVOLHeader + 1] == VOL_HEADER[1] &&
                        payload[nVOLHeader + 2] == VOL_HEADER[2] &&
                        payload[nVOLHeader + 3] == VOL_HEADER[3])
                    {
                        nVolStart = nVOLHeader + 4;
                        break;
                    }
                }

                byte[] VolNalUnit = new byte[payload.Length - nVolStart];
                Buffer.BlockCopy(payload, nVolStart, VolNalUnit, 0, VolNalUnit.Length);

                MPEG4CodecInfo.MPEG4Info nMPEG4CodecInfo = MPEG4CodecInfo.GetMPEG4CodecInfo(VolNalUnit);
                if (nMPEG4CodecInfo.Video_object_layer_width != 0)
                {
                    nWidth = nMPEG4CodecInfo.Video_object_layer_width;
                }
                if (nMPEG4CodecInfo.Video_object_layer_height != 0)
                {
                    nHeight = nMPEG4CodecInfo.Video_object_layer_height;
                }
                return FRAME_TYPE.I_FRAME;
            }
            else if ((payload[nFrameStart] & 0xC0) == 0x40)  // p-frame
            {
                return FRAME_TYPE.P_FRAME;
            }
            else
            {
                return FRAME_TYPE.NONE;
            }
        }

        /// <summary>
        /// The RTP sequence number is bytes 2 and 3 in big-endian order. Placing them low byte
        /// first lets BitConverter on a little-endian host read it, so 0x12 0x34 gives 0x1234 =
        /// 4660.
        /// </summary>
        public ushort ExtractSeqNum(RecvPacket packet)
        {
            byte[] tmp = new byte[4]  {
                packet.Buffer[3], packet.Buffer[2], 0, 0
            };
            return BitConverter.ToUInt16(tmp, 0);
        }
        #endregion

        #region 오버라이딩 멀티케스트 세션
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            return false;
        }

        /// <summary>
        /// Forwards the connect result, with this session in place of state, only when a connected
        /// delegate is assigned.
        /// </summary>
        public override void OnConnected(int nErrCode, object state)
        {
            if (D_OnConnected != null)
            {
                D_OnConnected(nErrCode, this);
            }
        }

        public override void OnDisConnected()
        {
            if (D_OnDisConnected != null)
            {
                D_OnDisConnected(this);
            }
        }

        /// <summary>
        /// Handles each received packet as one RTP packet. Audio types (0, 97, 99, 100, 101) are
        /// queued and become a frame on the marker bit. Video types (98, 96, 26) are
        /// sequence-checked: in-order packets are queued, early ones wait in m_lstReorderingBuffer,
        /// and late ones are dropped unless they carry the marker. A marker then triggers the
        /// matching builder, and other payload types are ignored.
        /// </summary>
        public override void OnReceived(RecvPacket packet)
        {

            try
            {
                ushort nCurSeq = ExtractSeqNum(packet);
                isMarker = ExtractMarkerBit(packet.Buffer);
                int nPayLoadType = ExtractPayLoadType(packet.Buffer);

                BaseFrame frame = null;

                // 오디오 패킷일 경우만 채우기
                if (nPayLoadType == G711_PAYLOAD_TYPE ||
                    nPayLoadType == G726_PAYLOAD_TYPE1 ||
                    nPayLoadType == G726_PAYLOAD_TYPE2 ||
                    nPayLoadType == G726_PAYLOAD_TYPE3 ||
                    nPayLoadType == G726_PAYLOAD_TYPE4)
                {
                    lock (rtpPacketQueue)
                    {
                        rtpPacketQueue.Enqueue(packet);
                    }

                    // A marker closes the audio frame. MakeAudioFrame drains the whole queue, and
                    // the result goes out with the parent session ID, camera UUID and media ID.
                    if (isMarker)
                    {
                        frame = (AudioFrame)MakeAudioFrame(nPayLoadType);
                    }

                    if (frame != null)
                    {
                        MediaObj mediaObj = new MediaObj();
                        mediaObj.m_nSessID = this.m_nParentSessID;
                        mediaObj.m_Uuid = this.cameraUuid;
                        mediaObj.m_nMediaID = this.mediaID;
                        mediaObj.m_lstFrame.Add(frame);

                        if (D_OnMedia != null)
                        {
                            D_OnMedia(mediaObj);
                        }
                    }
                }
                // 영상일 경우만 버퍼 정렬 수행
                else if (nPayLoadType == H264_PAYLOAD_TYPE ||
                         nPayLoadType == MPEG4_PAYLOAD_TYPE ||
                         nPayLoadType == MJPEG_PAYLOAD_TYPE)
                {
                    // The first video packet is accepted whatever its number, and the expected
                    // number is set to one past it.
                    if (haveSeenFirstPacket == false)
                    {
                        haveSeenFirstPacket = true;
                        nextExpectedSequenceNumber = (ushort)(nCurSeq + 1);

                        lock (rtpPacketQueue)
                        {
                            rtpPacketQueue.Enqueue(packet);
                        }
                    }
                    else if (nCurSeq != nextExpectedSequenceNumber)
                    {
                        // Casting the 16-bit difference to short tells ahead from behind across
                        // the wrap. With 65535 expected and 2 received, 2 - 65535 = -65533, which
                        // as a short is 3, so the packet counts as ahead. A packet that is behind
                        // is kept only if it carries the marker.
                        if ((short)(nCurSeq - nextExpectedSequenceNumber) > 0 || isMarker)
                        {
                            lock (m_lstReorderingBuffer)
                            {
                                m_lstReorderingBuffer.Add(packet);
                            }

                            if (isMarker)
                            {
                                // On the second out-of-sequence marker, both buffers are emptied
                                // and isFrameDrop is cleared. The expected number is
                                // resynchronised to this packet plus one, and videoSequence is
                                // advanced by 2. Dispatch then waits for the next I-frame or MJPEG
                                // packet to set the flag again.
                                ++markerCount;
                                if (markerCount == 2)
                                {
                                    lock (rtpPacketQueue)
                                    {
                                        rtpPacketQueue.Clear();
                                        isFrameDrop = false;
                                    }

                                    lock (m_lstReorderingBuffer)
                                    {
                                        m_lstReorderingBuffer.Clear();
                                    }

                                    nextExpectedSequenceNumber = (ushort)(nCurSeq + 1);
                                    videoSequence += 2;
                                    markerCount = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        lock (rtpPacketQueue)
                        {
                            rtpPacketQueue.Enqueue(packet);
                        }

                        // Starting with expect equal to the current number, each pass moves a
                        // buffered packet whose number equals expect into the queue and advances
                        // expect past it. Passes stop when one finds nothing or the buffer is
                        // empty. If nothing was moved, expect becomes the current number plus one.
                        bool done = false;
                        ushort expect = nextExpectedSequenceNumber;
                        lock (m_lstReorderingBuffer)
                        {
                            if (m_lstReorderingBuffer.Count != 0)
                            {
                                bool found;
                                do
                                {
                                    found = false;
                                    for (int i = 0; i < m_lstReorderingBuffer.Count; i++)
                                    {
                                        RecvPacket reorderedPacket = m_lstReorderingBuffer[i];
                                        ushort reorderedSeq = ExtractSeqNum(reorderedPacket);

                                        if (reorderedSeq == expect)
                                        {
                                            // A released marker packet sets isMarker, so the frame
                                            // is built below even though the current packet had no
                                            // marker.
                                            if (ExtractMarkerBit(reorderedPacket.Buffer))
                                            {
                                                isMarker = true;
                                            }

                                            lock (rtpPacketQueue)
                                            {
                                                rtpPacketQueue.Enqueue(reorderedPacket);
                                            }

                                            // RemoveAt is followed at once by break, so no index
                                            // is used after the list shifts.
                                            m_lstReorderingBuffer.RemoveAt(i);
                                            expect = (ushort)(reorderedSeq + 1);
                                            done = true;
                                            found = true;
                                            break;
                                        }
                                    }
                                } while (m_lstReorderingBuffer.Count != 0 && found != false);
                            }
                            if (!done)
                            {
                                expect = (ushort)(nCurSeq + 1);
                            }
                        }

                        nextExpectedSequenceNumber = expect;
                    }

                    if (isMarker)
                    {
                        if (nPayLoadType == H264_PAYLOAD_TYPE)
                        {
                            // Payload type 98 serves both H.264 and H.265, so the first queued
                            // payload is peeked to choose the builder. With an empty queue no
                            // frame is built.
                            RecvPacket packetChunk = null;
                            lock (rtpPacketQueue)
                            {
                                if (rtpPacketQueue.Count > 0)
                                {
                                    packetChunk = (RecvPacket)rtpPacketQueue.Peek();
                                }
                            }

                            // 17.10.17  H.264 or H.265 조건절 추가
                            if (packetChunk != null)
                            {
                                byte[] nH26xPayloadChunk = GetPayLoad(packetChunk);
                                if (IsH264Codec(nH26xPayloadChunk))
                                {
                                    frame = (VideoFrame)MakeH264Frame();
                                }
                                else
                                {
                                    frame = (VideoFrame)MakeH265Frame();
                                }
                            }
                        }
                        else if (nPayLoadType == MJPEG_PAYLOAD_TYPE)
                        {
                            frame = (VideoFrame)MakeMJPEGFrame();
                        }
                        else if (nPayLoadType == MPEG4_PAYLOAD_TYPE)
                        {
                            frame = (VideoFrame)MakeMPEG4Frame();
                        }

                        // 17.10.11 드랍 처리 수정
                        bool drop_confirm = false;
                        // isFrameDrop is read under the queue lock because the builders write it
                        // under that same lock.
                        lock (rtpPacketQueue)
                        {
                            drop_confirm = isFrameDrop;
                        }

                        // A frame is dispatched only if it was built, isFrameDrop allows it, and
                        // its type is known. MJPEG frames are always I_FRAME, so only the flag
                        // gates them.
                        if (frame != null && drop_confirm && ((VideoFrame)frame).m_nFrameType != FRAME_TYPE.NONE)
                        {
                            MediaObj mediaObj = new MediaObj();
                            mediaObj.m_nSessID = this.m_nParentSessID;
                            mediaObj.m_Uuid = this.cameraUuid;
                            mediaObj.m_nMediaID = this.mediaID;
                            mediaObj.m_lstFrame.Add(frame);

                            if (D_OnMedia != null)
                            {
                                D_OnMedia(mediaObj);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        public override void OnSent(SendPacket packet)
        {
            // Disposes each packet passed back here as sent.
            packet.Dispose();
        }

        public override void OnBlockSendBuffer()
        {
        }
        #endregion

        #region 프로퍼티
        public override String Key
        {
            get
            {
                // Joins the session type name, camera UUID and profile with underscores, for
                // example LIVE_MULTICAST_<camera guid>_2. The port and media ID are not part of
                // the key.
                return ((SESSION_TYPE)m_nSessType).ToString() + "_" + cameraUuid.ToString() + "_" + profile.ToString();
            }
        }

        public Guid CameraUuid
        {
            get
            {
                return cameraUuid;
            }
            set
            {
                // Changing the camera UUID changes Key and the UUID stamped on every later
                // MediaObj.
                cameraUuid = value;
            }
        }

        public uint Profile
        {
            get
            {
                return profile;
            }
            set
            {
                // Changing the profile changes Key.
                profile = value;
            }
        }

        public uint MediaID
        {
            get
            {
                return mediaID;
            }
            set
            {
                // The media ID is stamped on every MediaObj this session dispatches.
                mediaID = value;
            }
        }
        #endregion
    }
}
