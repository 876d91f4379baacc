/*
 * Collects the values ParseJpegImage reads from a JPEG's markers: size, sampling type, table ids,
 * restart interval and the header/payload split. It also preallocates sixteen 64-byte quantization
 * table slots.
 */
namespace RTPLib
{
    public class JPEG_INFO
    {
        public byte precision;
        public byte type;
        public int width;
        public int height;
        public byte components;
        public int luma_table;
        public int chroma_table;
        public short dri;
        public int headerSize;
        public int payloadLength;
        public byte[][] quantTable;

        public JPEG_INFO()
        {
            this.quantTable = new byte[0x10][];
            for (int i = 0; i < 0x10; i++)
            {
                this.quantTable[i] = new byte[0x40];
            }
        }
    }
}
