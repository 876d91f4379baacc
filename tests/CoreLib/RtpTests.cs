using System;
using System.Collections.Generic;
using System.Linq;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RTPLib;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// RtpH264Standard packetises one H.264 frame as the RTSP and CS servers do: SPS/PPS whole,
    /// slices as FU-A fragments of at most 1400 bytes, marker bit on the frame's last packet.
    /// RTPH264 (32-byte header with the 'YJ' record-time extension) writes the same fixed header.
    /// </summary>
    public class RtpTests
    {
        static readonly byte[] StartCode = { 0, 0, 1 };

        static byte[] Slice(byte header, int length)
        {
            byte[] nal = new byte[length];
            nal[0] = header;
            for (int i = 1; i < length; i++)
                nal[i] = (byte)(i % 250 + 1); // never 0, so no start code inside
            return nal;
        }

        static MEDIA Media(uint mediaId, uint timeStamp, params byte[][] nals)
        {
            List<byte> raw = new List<byte>();
            foreach (byte[] nal in nals)
            {
                raw.AddRange(StartCode);
                raw.AddRange(nal);
            }
            VideoFrame frame = new VideoFrame();
            frame.raw = raw.ToArray();
            frame.m_nTimeStamp = timeStamp;
            MEDIA media = new MEDIA();
            media.m_nMediaID = mediaId;
            media.frames.Add(frame);
            return media;
        }

        static ushort Seq(byte[] p) { return (ushort)(p[2] << 8 | p[3]); }
        static uint Be32(byte[] p, int o) { return (uint)(p[o] << 24 | p[o + 1] << 16 | p[o + 2] << 8 | p[o + 3]); }

        [Fact]
        public void H264FrameIsPacketisedWithSequenceNumbersMarkerAndFuAFragments()
        {
            byte[] sps = { 0x67, 0x42, 0x00, 0x1f, 0xe9 };
            byte[] pps = { 0x68, 0xce, 0x3c, 0x80 };
            byte[] idr = Slice(0x65, 3000);
            ushort seq = 65534;

            List<byte[]> packets = RtpH264Standard.GetH264(Media(0x11223344, 40, sps, pps, idr), ref seq);

            // SPS, PPS, then 2999 slice bytes in fragments of 1400 + 1400 + 199.
            Assert.Equal(5, packets.Count);
            Assert.Equal(new ushort[] { 65534, 65535, 0, 1, 2 }, packets.Select(Seq).ToArray());
            Assert.Equal(3, seq);
            foreach (byte[] p in packets)
            {
                Assert.Equal(0x80, p[0]);
                Assert.Equal(40u * 90, Be32(p, 4));
                Assert.Equal(0x11223344u, Be32(p, 8));
                Assert.True(p.Length <= 12 + 2 + 1400);
            }
            // Marker bit (0x80 of byte 1, payload type 98) only on the frame's last packet.
            Assert.Equal(new byte[] { 0x62, 0x62, 0x62, 0x62, 0xe2 }, packets.Select(p => p[1]).ToArray());

            Assert.Equal(sps, packets[0].Skip(12).ToArray());
            Assert.Equal(pps, packets[1].Skip(12).ToArray());

            // FU indicator keeps F/NRI of the NAL header with type 28; FU header: S, none, E.
            Assert.All(packets.Skip(2), p => Assert.Equal(0x7c, p[12]));
            Assert.Equal(new byte[] { 0x85, 0x05, 0x45 }, packets.Skip(2).Select(p => p[13]).ToArray());
            byte[] joined = packets.Skip(2).SelectMany(p => p.Skip(14)).ToArray();
            Assert.Equal(idr.Skip(1).ToArray(), joined);
        }

        [Fact]
        public void H264SliceThatFitsOnePacketIsSentWhole()
        {
            byte[] slice = Slice(0x41, 500);
            ushort seq = 7;

            List<byte[]> packets = RtpH264Standard.GetH264(Media(1, 40, slice), ref seq);

            // One single-NAL-unit packet, not one FU-A fragment with both start and end bits.
            Assert.Single(packets);
            Assert.Equal(slice, packets[0].Skip(12).ToArray());
        }

        [Fact]
        public void H264WithRecordTimeExtensionCarriesNinetyKilohertzTimestampAndSsrcInNetworkOrder()
        {
            MEDIA media = Media(0x11223344, 40, Slice(0x65, 3000));
            media.frames[0].m_tRecTime = new SYSTEM_TIME(new DateTime(2024, 5, 1, 12, 0, 0));

            List<byte[]> packets = RTPH264.GetH264(media);

            Assert.Equal(3, packets.Count);
            foreach (byte[] p in packets)
            {
                Assert.Equal(40u * 90, Be32(p, 4));
                Assert.Equal(0x11223344u, Be32(p, 8));
            }
        }
    }
}
