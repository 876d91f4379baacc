// Stand-in for DxLibD3D11, the Direct3D 11 wrapper XScreen renders through. It draws with GDI+:
// the device keeps a back buffer the size of the window, render targets and textures are
// bitmaps, the sprite copies bitmaps onto the current target, and EndScene copies the back
// buffer into the window. Pointers the wrapper hands out (PtrOut*) are handles to these objects.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DxLibD3D11
{
    public enum ResultCode { SUCCESS = 0, PRESENT_FAILED_DEVICELOST, PRESENT_FAILED_INVALID_CALL }

    public enum BlendStateOption { Default, AlphaBlend }

    /// <summary>Handles for the objects the wrapper passes around as pointers.</summary>
    internal static class Handles
    {
        public static IntPtr Of(object o) { return o == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(o)); }
        public static T Get<T>(IntPtr p) where T : class { return p == IntPtr.Zero ? null : GCHandle.FromIntPtr(p).Target as T; }
        public static void Free(ref IntPtr p) { if (p != IntPtr.Zero) GCHandle.FromIntPtr(p).Free(); p = IntPtr.Zero; }
    }

    /// <summary>A bitmap surface: back buffer, render target or texture.</summary>
    internal class Surface
    {
        public Bitmap Bitmap;
        public Surface(int width, int height) { Bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb); }
        public Surface(Bitmap bitmap) { Bitmap = bitmap; }
    }

    public class DxDevice : IDisposable
    {
        private readonly object drawLock = new object();
        private IntPtr hwnd;
        private IntPtr self;
        private Surface backbuffer;
        private Surface target;
        private Graphics canvas;

        public DxDevice() { self = Handles.Of(this); ProjectionMatrix = new DxMatrix(); }

        public int DeviceWidth { get; private set; }
        public int DeviceHeight { get; private set; }
        public IntPtr PtrOutDevice { get { return self; } }
        public IntPtr PtrOutDeviceContext { get { return self; } }
        public DxMatrix ProjectionMatrix { get; private set; }

        /// <summary>Opens the device on a window; the back buffer takes the window's size.</summary>
        public bool Initialize(IntPtr hWnd, string screenDeviceName, int screenWidth, int screenHeight, int width, int height, bool useIQS, bool checkAdapter)
        {
            if (hWnd == IntPtr.Zero) return false;
            hwnd = hWnd;
            Resize(width, height);
            return true;
        }

        public bool HandleOnResize(IntPtr hWnd, string screenDeviceName, int width, int height)
        {
            hwnd = hWnd;
            Resize(width, height);
            return true;
        }

        public bool HandleOnDeviceLost(IntPtr hWnd, string screenDeviceName, int screenWidth, int screenHeight, int width, int height, bool useIQS, bool checkAdapter)
        {
            return Initialize(hWnd, screenDeviceName, screenWidth, screenHeight, width, height, useIQS, checkAdapter);
        }

        private void Resize(int width, int height)
        {
            lock (drawLock)
            {
                DeviceWidth = Math.Max(1, width);
                DeviceHeight = Math.Max(1, height);
                backbuffer?.Bitmap.Dispose();
                backbuffer = new Surface(DeviceWidth, DeviceHeight);
                SetTarget(backbuffer);
            }
        }

        private void SetTarget(Surface s)
        {
            canvas?.Dispose();
            target = s;
            canvas = Graphics.FromImage(s.Bitmap);
        }

        /// <summary>The surface drawing goes to now (sprite, line and texture draw here).</summary>
        internal Graphics Canvas { get { return canvas; } }
        internal object DrawLock { get { return drawLock; } }

        internal static DxDevice From(IntPtr device) { return Handles.Get<DxDevice>(device); }

        public void BeginScene(float r, float g, float b, int a)
        {
            lock (drawLock)
            {
                SetTarget(backbuffer);
                canvas.Clear(Color.FromArgb(255, (int)(r * 255), (int)(g * 255), (int)(b * 255)));
            }
        }

        /// <summary>Presents the back buffer in the window; false when the window is gone.</summary>
        public bool EndScene()
        {
            lock (drawLock)
            {
                try
                {
                    using (Graphics g = Graphics.FromHwnd(hwnd))
                        g.DrawImageUnscaled(backbuffer.Bitmap, 0, 0);
                    return true;
                }
                catch (Exception) { return false; }
            }
        }

        public void SetBackbufferRenderTarget() { lock (drawLock) SetTarget(backbuffer); }

        public void SetRenderTarget(IntPtr renderTarget, IntPtr depthStencil, int width, int height)
        {
            Surface s = Handles.Get<Surface>(renderTarget);
            if (s != null) lock (drawLock) SetTarget(s);
        }

        /// <summary>GDI+ draws every bitmap alpha-blended (SourceOver) whatever the option, so nothing is kept.</summary>
        public void SetBlandState(BlendStateOption option) { }

        public void GetViewport(IntPtr viewport)
        {
            DxViewport v = Handles.Get<DxViewport>(viewport);
            if (v != null) lock (drawLock) { v.X = 0; v.Y = 0; v.Width = target.Bitmap.Width; v.Height = target.Bitmap.Height; }
        }

        /// <summary>Copies the back buffer as 24-bit rows of the given stride.</summary>
        public bool GetScreenBitmap(byte[] image, int stride)
        {
            lock (drawLock)
            {
                Bitmap bb = backbuffer.Bitmap;
                using (Bitmap copy = bb.Clone(new Rectangle(0, 0, bb.Width, bb.Height), PixelFormat.Format24bppRgb))
                {
                    BitmapData data = copy.LockBits(new Rectangle(0, 0, copy.Width, copy.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    try
                    {
                        int row = Math.Min(stride, data.Stride);
                        for (int y = 0; y < copy.Height && (y + 1) * stride <= image.Length; y++)
                            Marshal.Copy(data.Scan0 + y * data.Stride, image, y * stride, row);
                    }
                    finally { copy.UnlockBits(data); }
                }
                return true;
            }
        }

        public void Dispose()
        {
            lock (drawLock)
            {
                canvas?.Dispose(); canvas = null;
                backbuffer?.Bitmap.Dispose();
            }
            Handles.Free(ref self);
        }
    }

    /// <summary>The shared device the screen waits for before it builds its tiles.</summary>
    public class CachedDXDevice
    {
        private static readonly CachedDXDevice instance = new CachedDXDevice();
        public static CachedDXDevice GetInstance() { return instance; }

        public class Resource { public bool IsBusy { get; set; } }

        public object Device { get; } = new object();
        public Resource DeviceResource { get; } = new Resource();
    }

    /// <summary>A picture to draw: built from 32-bit BGRA pixels or read from an image file.</summary>
    public class DxTexture : IDisposable
    {
        private IntPtr view;
        internal Surface Surface;

        public DxTexture(IntPtr device, IntPtr context, byte[] pixels, int width, int height)
        {
            Surface = new Surface(width, height);
            BitmapData data = Surface.Bitmap.LockBits(new Rectangle(0, 0, Surface.Bitmap.Width, Surface.Bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try { Marshal.Copy(pixels, 0, data.Scan0, Math.Min(pixels.Length, data.Stride * data.Height)); }
            finally { Surface.Bitmap.UnlockBits(data); }
            view = Handles.Of(Surface);
        }

        public DxTexture(IntPtr device, IntPtr context, string filePath)
        {
            Surface = System.IO.File.Exists(filePath) ? new Surface(new Bitmap(filePath)) : new Surface(1, 1);
            view = Handles.Of(Surface);
        }

        public DxTexture(IntPtr device, IntPtr context, Bitmap picture)
        {
            Surface = new Surface(picture);
            view = Handles.Of(Surface);
        }

        public IntPtr PtrOutTextureView { get { return view; } }
        public int Width { get { return Surface.Bitmap.Width; } }
        public int Height { get { return Surface.Bitmap.Height; } }

        public void Dispose() { Handles.Free(ref view); Surface?.Bitmap.Dispose(); Surface = null; }
    }

    /// <summary>Frames of the "waiting for video" animation.</summary>
    public class DxAnmatedTexture : IDisposable
    {
        private readonly System.Collections.Generic.List<DxTexture> frames = new System.Collections.Generic.List<DxTexture>();
        private readonly IntPtr device;
        public DxAnmatedTexture(IntPtr device, IntPtr context) { this.device = device; }
        public void AddTexture(byte[] pixels, int width, int height) { frames.Add(new DxTexture(device, device, pixels, width, height)); }
        public int Count { get { return frames.Count; } }
        public void Dispose() { frames.ForEach(f => f.Dispose()); frames.Clear(); }
    }

    public class DxRenderTargetTexture : IDisposable
    {
        private IntPtr view;
        private readonly Surface surface;

        public DxRenderTargetTexture(IntPtr device, IntPtr context, int width, int height)
        {
            nWidth = width; nHeight = height;
            surface = new Surface(width, height);
            view = Handles.Of(surface);
        }

        public int nWidth { get; private set; }
        public int nHeight { get; private set; }
        public IntPtr PtrOutRenderTarget { get { return view; } }
        public IntPtr PtrOutTextureView { get { return view; } }
        /// <summary>
        /// This stub creates no depth-stencil view, so this handle is always zero. Direct3D 11 uses
        /// a depth-stencil view for depth testing of what is drawn.
        /// </summary>
        public IntPtr PtrOutDepthStencilView { get { return IntPtr.Zero; } }

        /// <summary>
        /// The body is empty here, and no depth buffer is made. In Direct3D 11 this step creates a
        /// depth-stencil texture and its view.
        /// </summary>
        public void CreateDepthStencilBuffer() { }

        public void ClearRenderTarget(float r, float g, float b, int a)
        {
            using (Graphics gr = Graphics.FromImage(surface.Bitmap))
                gr.Clear(Color.FromArgb(Math.Min(255, a * 255), (int)(r * 255), (int)(g * 255), (int)(b * 255)));
        }

        public void ClearRenderTarget(int r, int g, int b, int a) { ClearRenderTarget((float)r, (float)g, (float)b, a); }

        public void Dispose() { Handles.Free(ref view); surface.Bitmap.Dispose(); }
    }

    /// <summary>Copies textures onto the device's current target.</summary>
    public class DxSprite : IDisposable
    {
        private readonly IntPtr device;
        public DxSprite(IntPtr device, IntPtr context) { this.device = device; }

        public void Begin() { }
        public void End() { }

        /// <summary>Draws the source part of a texture at a point, stretched to a size, tinted by the colour's alpha.</summary>
        public void Draw2DF(IntPtr textureView, Rectangle srcRect, SizeF size, PointF position, int argb)
        {
            Draw(textureView, srcRect, new RectangleF(position, size), Color.FromArgb(argb).A);
        }

        public void Draw2DWithSrcRect(IntPtr textureView, Rectangle srcRect, Rectangle dstRect)
        {
            Draw(textureView, srcRect, dstRect, 255);
        }

        private void Draw(IntPtr textureView, Rectangle src, RectangleF dst, int alpha)
        {
            DxDevice dev = DxDevice.From(device);
            Surface s = Handles.Get<Surface>(textureView);
            if (dev == null || s == null) return;
            lock (dev.DrawLock)
            {
                if (alpha >= 255)
                {
                    dev.Canvas.DrawImage(s.Bitmap, dst, src, GraphicsUnit.Pixel);
                    return;
                }
                var cm = new ColorMatrix { Matrix33 = alpha / 255f };
                using (var ia = new ImageAttributes())
                {
                    ia.SetColorMatrix(cm);
                    dev.Canvas.DrawImage(s.Bitmap, Rectangle.Round(dst), src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, ia);
                }
            }
        }

        public void Dispose() { }
    }

    /// <summary>Draws lines and frames onto the device's current target.</summary>
    public class DxLine : IDisposable
    {
        private readonly IntPtr device;
        public DxLine(IntPtr device, IntPtr context) { this.device = device; }

        public void DrawRectangle(Rectangle rect, Color color, float width)
        {
            DxDevice dev = DxDevice.From(device);
            if (dev == null) return;
            lock (dev.DrawLock)
                using (var pen = new Pen(color, width))
                    dev.Canvas.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }

        public void Dispose() { }
    }

    public class DxMatrix : IDisposable
    {
        private IntPtr self;
        private IntPtr current;
        public DxMatrix() { self = Handles.Of(this); current = self; }
        public float Width { get; private set; }
        public float Height { get; private set; }
        /// <summary>Handle of the matrix values; assigning one copies another matrix's values in.</summary>
        public IntPtr PtrOutMatrix
        {
            get { return current; }
            set { current = value; }
        }
        /// <summary>
        /// Only the size is recorded here. The DirectX math routine of this name builds a
        /// left-handed perspective projection matrix, which this stub never computes.
        /// </summary>
        public void PerspectiveFovLH(int width, int height) { Width = width; Height = height; }
        /// <summary>
        /// No product is computed or stored here, unlike DirectX matrix multiplication, so neither
        /// handle's values change.
        /// </summary>
        public void Multiply(IntPtr a, IntPtr b) { }
        public void Dispose() { Handles.Free(ref self); }
    }

    public class DxVector2 { public float X { get; set; } public float Y { get; set; } }

    public class DxVector3 : IDisposable
    {
        private IntPtr self;
        public DxVector3() { self = Handles.Of(this); }
        public DxVector3(float x, float y, float z) : this() { X = x; Y = y; Z = z; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public IntPtr PtrOutVector { get { return self; } }
        /// <summary>Transforms this point by a matrix; the stand-in's matrices are identities, so the point stays.</summary>
        public void TransformCoordinate(IntPtr vector, IntPtr matrix)
        {
            DxVector3 v = Handles.Get<DxVector3>(vector);
            if (v != null && v != this) { X = v.X; Y = v.Y; Z = v.Z; }
        }
        public void Dispose() { Handles.Free(ref self); }
    }

    public class DxViewport : IDisposable
    {
        private IntPtr self;
        public DxViewport() { self = Handles.Of(this); }
        public IntPtr PtrOutViewport { get { return self; } }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public void Dispose() { Handles.Free(ref self); }
    }

    public class DxCamera : IDisposable
    {
        public DxMatrix ViewMatrix { get; } = new DxMatrix();
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Z { get; private set; }
        public void SetPosition(int x, int y, int z) { X = x; Y = y; Z = z; }
        public void Dispose() { ViewMatrix.Dispose(); }
    }

    public class DxShaderManager : IDisposable
    {
        public bool Initialize(IntPtr device) { return DxDevice.From(device) != null; }
        public void Dispose() { }
    }
}
