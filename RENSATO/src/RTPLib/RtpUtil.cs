/*
 * Reverses a byte range in place, turning little-endian fields into network byte order.
 */
namespace RTPLib
{
    public class RtpUtil
    {
        /// <summary>
        /// Lengths 0 and 1 are left alone; 12 34 56 78 at startIndex becomes 78 56 34 12.
        /// </summary>
        public static void ConvertEndian(ref byte[] src, int startIndex, int length)
        {
            if (length > 1)
            {
                byte[] buffer = new byte[length];
                for (int i = 0; i < length; i++)
                {
                    buffer[i] = src[(startIndex + length) - 1 - i];
                }
                for (int j = 0; j < length; j++)
                {
                    src[startIndex + j] = buffer[j];
                }
            }
        }
    }
}
