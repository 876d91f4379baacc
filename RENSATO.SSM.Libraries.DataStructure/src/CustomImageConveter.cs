/*
 * Builds and draws on System.Drawing bitmaps: it scales images, stamps lines of text, fills
 * masking rectangles and turns raw bytes into a 24-bit bitmap. WriteDateTimetoBitmap and both
 * DrawMaskRect overloads draw into the bitmap they are given, so the caller's image is changed in
 * place. ResizeBitmap and CopyDataToBitmap return new bitmaps. WriteDateTimetoBitmap calls
 * ResizeBitmap to double the height, and it calls CountEnterKey to place text at the bottom edge.
 * One DrawMaskRect overload first scales a point-defined rectangle from a reference size to the
 * bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public class CustomImageConveter 
    {

        /// <summary>
        /// Returns a new bitmap stretched to nWidth x nHeight without keeping the aspect ratio; the
        /// source bitmap is left unchanged and stays owned by the caller.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap CapturedBitmap, int nWidth, int nHeight)
        {
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage((Image)result))
                g.DrawImage(CapturedBitmap, 0, 0, nWidth, nHeight);
            return result;
        }

        /// <summary>
        /// Option bits choose which entries are drawn in Tahoma at nFontSize pixels. Bit 1 draws
        /// entry 0 at the top. Bit 2 draws entry 1 below it, or at the top when entry 0 was
        /// skipped. Bit 4 draws every later entry anchored to the bottom edge. Text is written into
        /// the passed bitmap itself.
        /// </summary>
        public static Bitmap WriteDateTimetoBitmap(Bitmap bit, List<string> attachedTextList, int Option, bool bDobuleHeight, Color textColor, int nFontSize = 20, FontStyle fontStyle = FontStyle.Regular)
        {
            Bitmap bitmap1 = bit;
            using (Graphics g = Graphics.FromImage((Image)bitmap1))
            {
                Brush brush = (Brush)new SolidBrush(textColor);
                FontFamily fontFamily = new FontFamily("Tahoma");
                Font font = new Font(fontFamily, (float)nFontSize, fontStyle, GraphicsUnit.Pixel);
                // Line height in pixels; it stacks the second entry under the first and lifts
                // bottom text by its number of lines.
                int height = (int)font.GetHeight();
                // num1 counts the entries seen and selects the branch, num2 is the y position for
                // the current entry, and flag records whether entry 0 was drawn.
                int num1 = 0;
                int num2 = 0;
                bool flag = true;
                string text = "";

                foreach (string attachedText in attachedTextList)
                {
                    text = attachedText;
                    if (num1 == 0)
                    {
                        num2 = 0;
                        ++num1;
                        if ((Option & 1) != 0)
                        {
                            PointF point2 = new PointF(0.0f, (float)num2);
                            g.DrawString(text, font, brush, point2);
                            continue;
                        }
                        // Entry 0 was not drawn, so entry 1 is allowed to use the top row.
                        flag = false;
                        continue;
                    }
                    if (num1 == 1)
                    {
                        if (!flag)
                            num2 = 0;
                        else
                            num2 = height;
                        ++num1;
                        if ((Option & 2) != 0)
                        {
                            PointF point2 = new PointF(0.0f, (float)num2);
                            g.DrawString(text, font, brush, point2);
                            continue;
                        }
                        continue;
                    }
                    // From the third entry on, text is placed so that its last line touches the
                    // bottom of the bitmap; text wider than the image is wrapped first.
                    Size size = CommUtil.MeasureString(attachedText, font);
                    if (size.Width > bitmap1.Width)
                    {
                        // 1줄을 넘어설때..
                        double value = (double)bitmap1.Width * (double)attachedText.Length / (double)size.Width;
                        int num4 = (int)Math.Truncate(value);
                        int num5 = 1;
                        // Inserts "\r\n" roughly every num4 characters of the growing string and
                        // counts the resulting rows in num5; the wrapped text, not attachedText,
                        // is what gets drawn.
                        for (int index = 0; index < text.Length; index++)
                        {
                            index += num4;
                            if (index < text.Length)
                            {
                                text = text.Insert(index, "\r\n");
                                ++num5;
                            }
                        }
                        // Starts one line height above the bottom per row: 3 rows of 24 pixels on
                        // a 480-pixel-high image start at y = 408.
                        num2 = bitmap1.Size.Height - height * num5;
                    }
                    else
                    {
                        // Counts the pieces split on '\n', so "a\nb" gives 2 lines and text
                        // without breaks gives 1.
                        int num3 = CustomImageConveter.CountEnterKey(attachedText);
                        num2 = bitmap1.Size.Height - height * num3;
                    }
                    ++num1;
                    if ((Option & 4) != 0)
                    {
                        PointF point2 = new PointF(0.0f, (float)num2);
                        g.DrawString(text, font, brush, point2);
                    }
                }
                g.DrawImage((Image)bitmap1, new Point(0, 0));
                if (font != null)
                    font.Dispose();
                if (brush != null)
                    brush.Dispose();
                if (fontFamily != null)
                    fontFamily.Dispose();
            }
            // Doubling returns a new, taller bitmap, while the text is already written into the
            // caller's bitmap.
            if (bDobuleHeight)
                return CustomImageConveter.ResizeBitmap(bitmap1, bitmap1.Width, bitmap1.Height * 2);
            else
                return bitmap1;
        }

        /// <summary>
        /// Fills and outlines a rectangle built from at least four points; with null or fewer
        /// points the bitmap is returned untouched. Only points 0, 1 and 2 are read: the width
        /// comes from points 0 and 1, the height from points 0 and 2.
        /// </summary>
        public static Bitmap DrawMaskRect(Bitmap bit, List<Point> m_lstPoints, Size m_SizeOrg, 
            bool m_bOvered, bool m_bSeleted, int nFigureType)
        {
            Bitmap orgBitMap = bit;
            Graphics g = Graphics.FromImage((Image)orgBitMap);
            if (m_lstPoints != null && m_lstPoints.Count >= 4)
            {
                Rectangle rect = new Rectangle(
                    m_lstPoints[0].X,
                    m_lstPoints[0].Y,
                    Math.Abs(m_lstPoints[1].X - m_lstPoints[0].X),
                    Math.Abs(m_lstPoints[2].Y - m_lstPoints[0].Y)
                    );
                int nWidthDiff = m_lstPoints[1].X - m_lstPoints[0].X;
                int nHeightDiff = m_lstPoints[2].Y - m_lstPoints[0].Y;

                // A negative difference means the points run left or up, so the origin takes its X
                // and/or Y from point 2 to keep the rectangle on the marked area.
                if (nWidthDiff < 0 && nHeightDiff < 0)
                {
                    rect.X = m_lstPoints[2].X;
                    rect.Y = m_lstPoints[2].Y;
                }
                else if (nWidthDiff >= 0 && nHeightDiff < 0)
                {
                    rect.Y = m_lstPoints[2].Y;
                }
                else if (nWidthDiff < 0 && nHeightDiff >= 0)
                {
                    rect.X = m_lstPoints[2].X;
                }

                // Points are given in m_SizeOrg coordinates and are scaled per axis when that size
                // differs from the bitmap: x = 100 with a 320-wide reference on a 640-wide bitmap
                // becomes 200.
                if (m_SizeOrg.Width != orgBitMap.Size.Width || m_SizeOrg.Height != orgBitMap.Size.Height)
                {
                    rect.X = (int)(rect.X * ((float)orgBitMap.Size.Width / (float)m_SizeOrg.Width));
                    rect.Y = (int)(rect.Y * ((float)orgBitMap.Size.Height / (float)m_SizeOrg.Height));

                    rect.Width = (int)(rect.Width * ((float)orgBitMap.Size.Width / (float)m_SizeOrg.Width));
                    rect.Height = (int)(rect.Height * ((float)orgBitMap.Size.Height / (float)m_SizeOrg.Height));
                }

                // Figure types 0 and 1 fill with opaque grays; any other value fills with
                // translucent white at alpha 100.
                Brush br = null;
                if (nFigureType == 0)
                {
                    br = new SolidBrush(Color.FromArgb(255, 100, 100, 100));
                }
                else if (nFigureType == 1)
                {
                    br = new SolidBrush(Color.FromArgb(255, 100, 100, 150));
                }
                else
                {
                    br = new SolidBrush(Color.FromArgb(100, 255, 255, 255));
                }
                g.FillRectangle(br, rect);

                float width = 2.0f;

                Pen redPen = new Pen(Color.FromArgb(255, 255, 0, 0), width);
                Pen greenPen = new Pen(Color.FromArgb(255, 0, 255, 0), width);
                Pen bluePen = new Pen(Color.FromArgb(255, 0, 0, 255), width);

                // The outline colour follows the flags: green when m_bOvered is set, else blue
                // when m_bSeleted is set, else red.
                if (m_bOvered)
                {
                    g.DrawRectangle(greenPen, rect);
                }
                else if (m_bSeleted)
                {
                    g.DrawRectangle(bluePen, rect);
                }
                else
                {
                    g.DrawRectangle(redPen, rect);
                }

                g.DrawImage(orgBitMap, new Point(0, 0));

                br.Dispose();
                redPen.Dispose();
                greenPen.Dispose();
                bluePen.Dispose();
            
            }
            if(g != null)
            {
                g.Dispose();
            }

            return orgBitMap;
        }
        /// <summary>
        /// Fills rect with an opaque gray-blue directly in bitmap coordinates, with no outline or
        /// scaling, and returns the same bitmap.
        /// </summary>
        public static Bitmap DrawMaskRect(Bitmap bit, Rectangle rect)
        {
            Bitmap orgBitMap = bit;
            using (Graphics g = Graphics.FromImage((Image)orgBitMap))
            {
                using (Brush br = new SolidBrush(Color.FromArgb(255, 100, 100, 150)))
                {
                    g.FillRectangle(br, rect);
                }
            }
            return orgBitMap;
        }

        private static int CountEnterKey(string strKey)
        {
            return strKey.Split('\n').Length;
        }
        /// <summary>
        /// Copies data straight into the locked buffer from Scan0. The bytes must already be laid
        /// out row by row, with each row padded to the bitmap's stride (a multiple of 4 bytes).
        /// data.Length must not exceed stride x height.
        /// </summary>
        public static Bitmap CopyDataToBitmap(int Bitmap_Width, int Bitmap_Height, byte[] data)
        {
            Bitmap bmp= new Bitmap(Bitmap_Width, Bitmap_Height, PixelFormat.Format24bppRgb);
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            Marshal.Copy(data, 0, bmpData.Scan0, data.Length);
            bmp.UnlockBits(bmpData);
            return bmp;
        }
    }
}
