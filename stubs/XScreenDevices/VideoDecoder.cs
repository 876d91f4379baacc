// Stand-in for RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary, the native video decoder.
// It decodes what GDI+ can read (JPEG, PNG, BMP frames, as an MJPEG stream sends them) into a
// 32-bit bitmap; other codecs (H.264, H.265) it cannot decode and returns null.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DecoderLibrary
{
    public class VideoDecoder : IDisposable
    {
        public Bitmap Decode(byte[] frame, int length)
        {
            if (frame == null || length <= 0) return null;
            try
            {
                using (var ms = new MemoryStream(frame, 0, Math.Min(length, frame.Length)))
                using (var img = Image.FromStream(ms))
                {
                    var bmp = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb);
                    using (Graphics g = Graphics.FromImage(bmp)) g.DrawImage(img, 0, 0, img.Width, img.Height);
                    return bmp;
                }
            }
            catch (ArgumentException) { return null; }
        }

        public void Dispose() { }
    }
}
