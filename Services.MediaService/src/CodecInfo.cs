/*
 * Reads picture size and related header fields from H.264, H.265 and MPEG-4 Part 2 headers, and
 * builds JPEG headers for RTP/JPEG frames. BitReader is the shared piece: each parser copies its
 * input into one, stripping emulation-prevention bytes for H.264 and H.265. The parser then walks
 * the syntax fields in order, reading the ones it keeps and skipping the rest. Running off the end
 * of the data throws ArgumentOutOfRangeException, which each parser catches before returning
 * whatever it had filled. MJPEGHeader works on raw byte arrays and writes whole JPEG marker
 * segments in order into a caller's buffer.
 */
using System;
using System.Collections.Generic;

namespace Services.MediaService
{
    /// <summary>
    /// Reads the bits of a NAL unit payload (emulation-prevention bytes 0x000003 removed),
    /// including Exp-Golomb codes (H.264 / H.265 parameter sets).
    /// </summary>
    class BitReader
    {
        /// <summary>
        /// These are the payload bytes from the start offset on, with emulation-prevention bytes
        /// already removed when asked. bitPos indexes them in bits, most significant bit first.
        /// </summary>
        private readonly byte[] data;
        private int bitPos;

        public BitReader(byte[] nal, int offset, bool removeEmulation)
        {
            // The bytes are copied into a new list, so the caller's array is not modified; the
            // result may be shorter than the input.
            List<byte> bytes = new List<byte>(nal.Length);
            int zeros = 0;
            for (int i = offset; i < nal.Length; i++)
            {
                // A 0x03 after two or more zero bytes is dropped as an emulation-prevention byte.
                // Resetting the count means only two fresh zeros can arm another removal; for
                // example 00 00 03 01 becomes 00 00 01.
                if (removeEmulation && zeros >= 2 && nal[i] == 0x03)
                {
                    zeros = 0;
                    continue;
                }
                zeros = (nal[i] == 0) ? zeros + 1 : 0;
                bytes.Add(nal[i]);
            }
            data = bytes.ToArray();
        }

        public int Bit()
        {
            // Reading past the end throws, and the parsers rely on this exception as their stop
            // for truncated input.
            if (bitPos >= data.Length * 8) throw new ArgumentOutOfRangeException("nal", "end of data");
            // bitPos >> 3 picks the byte and 7 - (bitPos & 7) the shift, so each byte is read high
            // bit first; for example bitPos 10 reads the bit shifted by 5 in byte 1.
            int bit = (data[bitPos >> 3] >> (7 - (bitPos & 7))) & 1;
            bitPos++;
            return bit;
        }

        public int Bits(int count)
        {
            int value = 0;
            // Bits are shifted in high bit first, so count must stay at or below 31 to fit an int;
            // for example bits 1, 0, 1 give 5.
            for (int i = 0; i < count; i++) value = (value << 1) | Bit();
            return value;
        }

        public void Skip(int count)
        {
            // Skip only moves the position without a bounds check; a skip past the end surfaces at
            // the next Bit call.
            bitPos += count;
        }

        public int UE()
        {
            // Exp-Golomb decoding counts zeros up to the first 1, which the loop consumes, then
            // reads that many more bits. For example 00111 has two zeros and then 11 = 3, giving
            // (1 << 2) - 1 + 3 = 6.
            int leadingZeros = 0;
            while (Bit() == 0) leadingZeros++;
            return (1 << leadingZeros) - 1 + Bits(leadingZeros);
        }

        public int SE()
        {
            int k = UE();
            // Odd codes map to positive and even codes to negative values: k = 0, 1, 2, 3, 4 give
            // 0, 1, -1, 2, -2, and k = 6 gives -3.
            return ((k & 1) != 0) ? (k + 1) / 2 : -(k / 2);
        }
    }

    /// <summary>Picture size from an H.264 sequence parameter set (NAL type 7, header byte included).</summary>
    static class H264CodecInfo
    {
        /// <summary>
        /// These are the SPS fields the parser keeps; pic_width and pic_height are already reduced
        /// by the cropping window.
        /// </summary>
        public struct H264Info
        {
            public int profile_idc;
            public int level_idc;
            public int chroma_format_idc;
            public int pic_width;
            public int pic_height;
        }

        public static H264Info GetH264CodecInfo(byte[] sps)
        {
            H264Info info = new H264Info();
            // chroma_format_idc is assumed to be 1 whenever the profile has no such field; it is
            // also what comes back if reading stops before it.
            info.chroma_format_idc = 1;
            try
            {
                // Offset 1 skips the one-byte NAL header, so the first three bytes read are
                // profile_idc, the constraint flags and level_idc.
                BitReader br = new BitReader(sps, 1, true);
                info.profile_idc = br.Bits(8);
                br.Skip(8);                                 // constraint flags
                info.level_idc = br.Bits(8);
                br.UE();                                    // seq_parameter_set_id
                int separateColourPlane = 0;
                // Only the listed profile_idc values carry the chroma, bit-depth and
                // scaling-matrix fields; any other profile goes straight to
                // log2_max_frame_num_minus4.
                switch (info.profile_idc)
                {
                    case 100: case 110: case 122: case 244: case 44: case 83:
                    case 86: case 118: case 128: case 138: case 139: case 134: case 135:
                        info.chroma_format_idc = br.UE();
                        // separate_colour_plane_flag exists only for chroma_format_idc 3; when it
                        // is set, the chroma array type below becomes 0.
                        if (info.chroma_format_idc == 3) separateColourPlane = br.Bit();
                        br.UE();                            // bit_depth_luma_minus8
                        br.UE();                            // bit_depth_chroma_minus8
                        br.Bit();                           // qpprime_y_zero_transform_bypass_flag
                        if (br.Bit() == 1)                  // seq_scaling_matrix_present_flag
                        {
                            // 4:4:4 streams have 12 scaling lists instead of 8; the first six hold
                            // 16 coefficients and the rest 64.
                            int lists = (info.chroma_format_idc != 3) ? 8 : 12;
                            for (int i = 0; i < lists; i++)
                            {
                                // A list is present only if its flag is 1, and a present list has
                                // to be walked because its length in bits varies.
                                if (br.Bit() == 1) SkipScalingList(br, (i < 6) ? 16 : 64);
                            }
                        }
                        break;
                }
                br.UE();                                    // log2_max_frame_num_minus4
                // pic_order_cnt_type decides which fields follow: type 0 has one, type 1 a
                // variable-length cycle, and any other type none.
                int pocType = br.UE();
                if (pocType == 0)
                {
                    br.UE();                                // log2_max_pic_order_cnt_lsb_minus4
                }
                else if (pocType == 1)
                {
                    br.Bit();                               // delta_pic_order_always_zero_flag
                    br.SE();                                // offset_for_non_ref_pic
                    br.SE();                                // offset_for_top_to_bottom_field
                    int cycle = br.UE();
                    // The cycle has one offset_for_ref_frame per entry.
                    for (int i = 0; i < cycle; i++) br.SE();
                }
                br.UE();                                    // max_num_ref_frames
                br.Bit();                                   // gaps_in_frame_num_value_allowed_flag
                // Sizes are coded minus one: width in 16-pixel macroblocks, height in map units,
                // which are field pairs when frame_mbs_only_flag is 0.
                int widthInMbs = br.UE() + 1;
                int heightInMapUnits = br.UE() + 1;
                int frameMbsOnly = br.Bit();
                // Streams that allow field coding (frame_mbs_only_flag 0) carry one extra flag
                // here.
                if (frameMbsOnly == 0) br.Bit();            // mb_adaptive_frame_field_flag
                br.Bit();                                   // direct_8x8_inference_flag
                int cropLeft = 0, cropRight = 0, cropTop = 0, cropBottom = 0;
                if (br.Bit() == 1)                          // frame_cropping_flag
                {
                    // Crop offsets are counted in crop units, not pixels; they are scaled below.
                    cropLeft = br.UE();
                    cropRight = br.UE();
                    cropTop = br.UE();
                    cropBottom = br.UE();
                }
                int chromaArrayType = (separateColourPlane == 1) ? 0 : info.chroma_format_idc;
                // The horizontal crop unit is 2 for chroma types 1 and 2 and 1 for types 0 and 3.
                // Vertically it is 2 only for type 1, and it doubles again when
                // frame_mbs_only_flag is 0.
                int cropUnitX = (chromaArrayType == 0) ? 1 : ((chromaArrayType == 3) ? 1 : 2);
                int cropUnitY = ((chromaArrayType == 1) ? 2 : 1) * (2 - frameMbsOnly);
                info.pic_width = widthInMbs * 16 - cropUnitX * (cropLeft + cropRight);
                // For 1080p, widthInMbs 120, heightInMapUnits 68, frameMbsOnly 1, chroma 1 and
                // cropBottom 4 give 120*16 = 1920 and 68*16 - 2*4 = 1080.
                info.pic_height = (2 - frameMbsOnly) * heightInMapUnits * 16 - cropUnitY * (cropTop + cropBottom);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            // Width and height are set only after every read succeeds, so a truncated SPS returns
            // them as 0 with the earlier fields filled.
            return info;
        }

        /// <summary>
        /// Walks one scaling list only to consume its bits; no value is kept. Once next reaches 0
        /// no further deltas are read for that list.
        /// </summary>
        private static void SkipScalingList(BitReader br, int size)
        {
            int last = 8, next = 8;
            for (int j = 0; j < size; j++)
            {
                // Adding 256 before the modulo keeps the value in 0..255 for negative deltas; for
                // example last 8 and delta -10 give 254.
                if (next != 0) next = (last + br.SE() + 256) % 256;
                last = (next == 0) ? last : next;
            }
        }
    }

    /// <summary>NAL unit types and picture size of an H.265 sequence parameter set.</summary>
    static class H265CodecInfo
    {
        public enum H265_NAL_UNIT_TYPE
        {
            NAL_TRAIL_N = 0,
            NAL_TRAIL_R = 1,
            NAL_IDR_W_RADL = 19,
            NAL_IDR_N_LP = 20,
            NAL_VPS = 32,
            NAL_SPS = 33,
            NAL_PPS = 34,
        }

        /// <summary>
        /// The conformance-window offsets are returned as read; unlike the H.264 result, the
        /// picture size here is not reduced by them.
        /// </summary>
        public struct H265Info
        {
            public int chroma_format_idc;
            public int pic_width_in_luma_samples;
            public int pic_height_in_luma_samples;
            public int conf_win_left_offset;
            public int conf_win_right_offset;
            public int conf_win_top_offset;
            public int conf_win_bottom_offset;
        }

        /// <summary>nal_unit_type of the 2-byte NAL unit header.</summary>
        public static int Read_NALUnitHeader(byte[] header)
        {
            // The top bit of the first byte is forbidden_zero_bit and the next six are the type;
            // for example 0x42 gives 33 (NAL_SPS) and 0x40 gives 32 (NAL_VPS).
            return (header[0] >> 1) & 0x3F;
        }

        /// <summary>Reads a parameter set (2-byte NAL header included); only an SPS gives values.</summary>
        public static H265Info GetH265CodecInfo(byte[] nal, H265_NAL_UNIT_TYPE type)
        {
            H265Info info = new H265Info();
            // Any other NAL type, a null array or fewer than three bytes returns all zeros without
            // reading.
            if (type != H265_NAL_UNIT_TYPE.NAL_SPS || nal == null || nal.Length < 3)
            {
                return info;
            }
            try
            {
                // Offset 2 skips the two-byte NAL header.
                BitReader br = new BitReader(nal, 2, true);
                br.Skip(4);                                 // sps_video_parameter_set_id
                // sps_max_sub_layers_minus1 sizes the sub-layer loops below; as three bits it lies
                // in 0 to 7.
                int maxSubLayersMinus1 = br.Bits(3);
                br.Skip(1);                                 // sps_temporal_id_nesting_flag
                // The general part of profile_tier_level is read as one block of 88 profile bits
                // followed by general_level_idc.
                br.Skip(88 + 8);                            // general profile (88 bits) and level
                // With maxSubLayersMinus1 0 these arrays are empty and the loops below do nothing.
                bool[] profilePresent = new bool[maxSubLayersMinus1];
                bool[] levelPresent = new bool[maxSubLayersMinus1];
                for (int i = 0; i < maxSubLayersMinus1; i++)
                {
                    profilePresent[i] = br.Bit() == 1;
                    levelPresent[i] = br.Bit() == 1;
                }
                if (maxSubLayersMinus1 > 0)
                {
                    // The flag pairs are padded out to eight sub-layer slots; for example
                    // maxSubLayersMinus1 2 leaves 6 slots, which is 12 reserved bits.
                    br.Skip(2 * (8 - maxSubLayersMinus1));  // reserved_zero_2bits
                }
                for (int i = 0; i < maxSubLayersMinus1; i++)
                {
                    // A present sub-layer profile takes 88 bits and a present level 8, the same
                    // sizes as the general ones.
                    if (profilePresent[i]) br.Skip(88);
                    if (levelPresent[i]) br.Skip(8);
                }
                br.UE();                                    // sps_seq_parameter_set_id
                info.chroma_format_idc = br.UE();
                if (info.chroma_format_idc == 3) br.Bit();  // separate_colour_plane_flag
                // Width and height are in luma samples, before any conformance window is applied.
                info.pic_width_in_luma_samples = br.UE();
                info.pic_height_in_luma_samples = br.UE();
                if (br.Bit() == 1)                          // conformance_window_flag
                {
                    info.conf_win_left_offset = br.UE();
                    info.conf_win_right_offset = br.UE();
                    info.conf_win_top_offset = br.UE();
                    info.conf_win_bottom_offset = br.UE();
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            return info;
        }
    }

    /// <summary>Picture size of an MPEG-4 Part 2 video object layer (bytes after the 00 00 01 2x start code).</summary>
    static class MPEG4CodecInfo
    {
        public struct MPEG4Info
        {
            public int Video_object_layer_width;
            public int Video_object_layer_height;
        }

        public static MPEG4Info GetMPEG4CodecInfo(byte[] vol)
        {
            MPEG4Info info = new MPEG4Info();
            try
            {
                // No emulation removal is done, and offset 0 means vol starts directly with
                // random_accessible_vol.
                BitReader br = new BitReader(vol, 0, false);
                br.Skip(1);                                 // random_accessible_vol
                br.Skip(8);                                 // video_object_type_indication
                // video_object_layer_verid is 1 unless a layer identifier gives it; it gates the
                // shape extension below.
                int verid = 1;
                if (br.Bit() == 1)                          // is_object_layer_identifier
                {
                    verid = br.Bits(4);
                    br.Skip(3);                             // video_object_layer_priority
                }
                // aspect_ratio_info 15 is followed by 8-bit par_width and par_height.
                if (br.Bits(4) == 15) br.Skip(16);          // aspect_ratio_info: extended PAR
                if (br.Bit() == 1)                          // vol_control_parameters
                {
                    br.Skip(2 + 1);                         // chroma_format, low_delay
                    // vbv_parameters hold the bit rate, buffer size and occupancy split into parts
                    // with marker bits, 79 bits in all.
                    if (br.Bit() == 1) br.Skip(15 + 1 + 15 + 1 + 15 + 1 + 3 + 11 + 1 + 15 + 1);   // vbv_parameters
                }
                // Only shape 0 carries width and height below.
                int shape = br.Bits(2);
                if (shape == 3 && verid != 1) br.Skip(4);   // video_object_layer_shape_extension
                br.Skip(1);                                 // marker
                int resolution = br.Bits(16);               // vop_time_increment_resolution
                br.Skip(1);                                 // marker
                if (br.Bit() == 1)                          // fixed_vop_rate
                {
                    // fixed_vop_time_increment takes the fewest bits, at least 1, for which 1 <<
                    // bits reaches the resolution; for example 30 and 25 give 5 bits and 16 gives
                    // 4.
                    int bits = 1;
                    while ((1 << bits) < resolution) bits++;
                    br.Skip(bits);                          // fixed_vop_time_increment
                }
                if (shape == 0)                             // rectangular
                {
                    br.Skip(1);
                    // Width and height are 13-bit fields between marker bits, so each is at most
                    // 8191.
                    info.Video_object_layer_width = br.Bits(13);
                    br.Skip(1);
                    info.Video_object_layer_height = br.Bits(13);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            // Non-rectangular shapes and truncated data both leave width and height at 0.
            return info;
        }
    }

    /// <summary>
    /// RTP/JPEG (RFC 2435): fragment offset and quantization tables of the payload header, and the
    /// JFIF headers (SOI, DQT, [DRI], SOF0, DHT, SOS) put in front of the first fragment's data.
    /// </summary>
    static class MJPEGHeader
    {
        public static int GetFragmentOffset(byte[] payload)
        {
            // Bytes 1 to 3 of the RTP/JPEG header form a 24-bit big-endian offset, so the payload
            // needs at least four bytes; for example 00 00 05 DC gives 1500.
            return (payload[1] << 16) | (payload[2] << 8) | payload[3];
        }

        public static byte[] ExtractQtables(byte[] payload, int offset, int size)
        {
            // A negative size, or one running past the payload, is cut to the bytes left after
            // offset; for example a 100-byte payload with offset 12 and size 128 copies 88 bytes.
            if (size < 0 || offset + size > payload.Length) size = Math.Max(0, payload.Length - offset);
            byte[] tables = new byte[size];
            Buffer.BlockCopy(payload, offset, tables, 0, size);
            return tables;
        }

        /// <summary>
        /// Writes the headers into p and returns their length. type 1 (and other odd types) is
        /// 4:2:0, else 4:2:2; dri != 0 adds a restart interval. qtables holds one or two 64-byte tables.
        /// </summary>
        public static int CreateJPEGHeader(byte[] p, int type, int width, int height, byte[] qtables, int qtLength, ushort dri)
        {
            int pos = 0;
            // 128 or more table bytes give separate luma and chroma tables; fewer give one shared
            // table.
            int tableCount = (qtLength >= 128) ? 2 : 1;
            p[pos++] = 0xFF; p[pos++] = 0xD8;                                   // SOI
            for (int t = 0; t < tableCount; t++)                                // DQT
            {
                p[pos++] = 0xFF; p[pos++] = 0xDB;
                // The DQT length 67 is 2 length bytes, 1 precision/id byte and 64 entries; the id
                // byte t leaves the precision nibble at 0.
                p[pos++] = 0; p[pos++] = 67;
                p[pos++] = (byte)t;
                Buffer.BlockCopy(qtables, t * 64, p, pos, Math.Min(64, qtables.Length - t * 64));
                pos += 64;
            }
            if (dri != 0)                                                       // DRI
            {
                p[pos++] = 0xFF; p[pos++] = 0xDD;
                p[pos++] = 0; p[pos++] = 4;
                // The restart interval is written big-endian, and the DRI length 4 counts its own
                // two bytes.
                p[pos++] = (byte)(dri >> 8); p[pos++] = (byte)dri;
            }
            p[pos++] = 0xFF; p[pos++] = 0xC0;                                   // SOF0
            // The SOF0 length 17 is 2 length bytes, 1 precision, 2 height, 2 width, 1 component
            // count and 3 components of 3 bytes.
            p[pos++] = 0; p[pos++] = 17;
            p[pos++] = 8;
            p[pos++] = (byte)(height >> 8); p[pos++] = (byte)height;
            p[pos++] = (byte)(width >> 8); p[pos++] = (byte)width;
            p[pos++] = 3;
            // Component 0 uses sampling 0x22 for odd types and 0x21 otherwise, with quantization
            // table 0.
            p[pos++] = 0; p[pos++] = (byte)(((type & 1) != 0) ? 0x22 : 0x21); p[pos++] = 0;
            // Both remaining components use 1x1 sampling and table tableCount - 1, so with one
            // table they share table 0.
            p[pos++] = 1; p[pos++] = 0x11; p[pos++] = (byte)(tableCount - 1);
            p[pos++] = 2; p[pos++] = 0x11; p[pos++] = (byte)(tableCount - 1);
            // Luma DC and AC tables get id 0 and chroma tables id 1, with class 0 for DC and 1 for
            // AC.
            pos = HuffmanTable(p, pos, LumDcCodelens, LumDcSymbols, 0, 0);     // DHT
            pos = HuffmanTable(p, pos, LumAcCodelens, LumAcSymbols, 0, 1);
            pos = HuffmanTable(p, pos, ChmDcCodelens, ChmDcSymbols, 1, 0);
            pos = HuffmanTable(p, pos, ChmAcCodelens, ChmAcSymbols, 1, 1);
            p[pos++] = 0xFF; p[pos++] = 0xDA;                                   // SOS
            // The SOS length 12 is 2 length bytes, 1 count, 3 components of 2 bytes and 3 spectral
            // bytes; selectors 0x00 and 0x11 pair each component with the DHT ids written above.
            p[pos++] = 0; p[pos++] = 12;
            p[pos++] = 3;
            p[pos++] = 0; p[pos++] = 0x00;
            p[pos++] = 1; p[pos++] = 0x11;
            p[pos++] = 2; p[pos++] = 0x11;
            // Spectral selection runs from 0 to 63 with no successive approximation; entropy-coded
            // data follows this segment.
            p[pos++] = 0; p[pos++] = 63; p[pos++] = 0;
            // The returned length is where the scan data starts; p must have room for every
            // segment written.
            return pos;
        }

        /// <summary>
        /// Writes one DHT segment at pos and returns the position after it.
        /// </summary>
        private static int HuffmanTable(byte[] p, int pos, byte[] codelens, byte[] symbols, int tableNo, int tableClass)
        {
            p[pos++] = 0xFF; p[pos++] = 0xC4;
            // The length counts its own 2 bytes, the class/id byte, the 16 code-length counts and
            // every symbol.
            int length = 3 + codelens.Length + symbols.Length;
            p[pos++] = (byte)(length >> 8); p[pos++] = (byte)length;
            // The high nibble is the class and the low nibble the table id.
            p[pos++] = (byte)((tableClass << 4) | tableNo);
            Buffer.BlockCopy(codelens, 0, p, pos, codelens.Length);
            pos += codelens.Length;
            Buffer.BlockCopy(symbols, 0, p, pos, symbols.Length);
            return pos + symbols.Length;
        }

        // Standard Huffman tables of the JPEG specification (ITU T.81, Annex K.3), as RFC 2435 uses them.
        private static readonly byte[] LumDcCodelens = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] LumDcSymbols = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        private static readonly byte[] LumAcCodelens = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
        private static readonly byte[] LumAcSymbols = {
            0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
            0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0,
            0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
            0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
            0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
            0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
            0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7,
            0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5,
            0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
            0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
            0xf9, 0xfa };
        private static readonly byte[] ChmDcCodelens = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
        private static readonly byte[] ChmDcSymbols = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        private static readonly byte[] ChmAcCodelens = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
        private static readonly byte[] ChmAcSymbols = {
            0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71,
            0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0,
            0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
            0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48,
            0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68,
            0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
            0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5,
            0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3,
            0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
            0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8,
            0xf9, 0xfa };
    }
}
