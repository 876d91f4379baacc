/*
 * Owns the Direct3D 11 device, the sound device and the shared drawing resources for one XScreen
 * window, and builds each frame from a map tile, the video tiles of a TileCenter and a minimap.
 * Callers set XParams, call Initialize to create the device and every resource, then call
 * DrawScene once per frame. DrawScene can draw everything into an offscreen merge target and copy
 * a sub-rectangle of it to the backbuffer, and can grab the finished frame as a BMP for a capture
 * callback. OnDeviceLost tears down and rebuilds every device resource and hands the new objects
 * back to the TileCenter and the map tiles. HoldDisplay and ResumeDisplay coordinate a rendering
 * pause through m_DxState.
 */
using DxLibD3D11;
using DxLibD3D11Sound;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using LogLib;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class DXGraphics : IDisposable
    {
        /// <summary>
        /// Native entry point in the decoder library, called with the C calling convention.
        /// CheckIQSEnable passes 0 as nDecType and treats either a positive return value or a
        /// positive nCreatedCount as support.
        /// </summary>
        [DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DEC_GetCreatableIQSDecoderCount(Int32 nDecType, ref Int32 nCreatedCount);

        /// <summary>
        /// Guards Dispose(bool) so a second Dispose call or the finalizer after Dispose does
        /// nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Static, so a single lock object is shared by every DXGraphics instance in the process.
        /// </summary>
        public static readonly object m_sDxDeviceLock = new object();
        /// <summary>
        /// Clear value used for the red, green and blue channels of the backbuffer, the map render
        /// target and the merge render target.
        /// </summary>
        private const float f_backColor = 0.1484375f;

        /// <summary>
        /// Together with m_DispRect, drives the merge source rectangle in DrawScene and is passed
        /// to TileCenter.Render. A zero width or height in either rectangle turns off the first
        /// merge-mode rule.
        /// </summary>
        public Rectangle m_FullRect = new Rectangle(0, 0, 0, 0);
        public Rectangle m_DispRect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// One slot per COMMON_TEXTURE_INDEX value, filled by InitCommTexture and passed to the
        /// TileCenter on device restore.
        /// </summary>
        public DxTexture[] m_lstCommTexture = new DxTexture[35];
        /// <summary>
        /// Manifest resource names for the texture slots. A slot left null or empty gets a
        /// generated 1x1 texture instead of a resource image.
        /// </summary>
        private String[] m_lstCommTexturePath = new string[35];
        /// <summary>
        /// Receives the encoded BMP bytes produced by GetDeviceBackbufferImage. If it is null, the
        /// capture is made and then dropped.
        /// </summary>
        public DeleResScreenCapture deleResScreenCapture = null;
        /// <summary>
        /// Written by HoldDisplay and ResumeDisplay; HoldDisplay waits for it to become
        /// RENDER_LESS.
        /// </summary>
        public DxGraphicsState m_DxState { get; set; }

        #region RenderTarget을 이용한 Map 관련
        public delegate void DeleResScreenCapture(ref Byte[] arrBitmap);
        #endregion

        #region Member.
        private XParams m_rParams = null;
        private XScreen m_rXScreen = null;
        private TileCenter m_rTileCenter = null;

        private bool m_bUseMap = false;
        /// <summary>
        /// Set only through the nScreenMode property and read by DrawScene to decide whether the
        /// map and minimap are drawn.
        /// </summary>
        private SCREEN_MODE m_nScreenMode;
        private DxDevice m_DxDevice = null;
        private DxSoundDevice m_DsDevice = null;
        private DxSprite m_DxSprite = null;
        private DxLine m_DxLine = null;
        /// <summary>
        /// Set by GetScreenCapture and cleared by GetDeviceBackbufferImage, so one request yields
        /// one capture on the next DrawScene.
        /// </summary>
        private bool m_bScreenCapture = false;

        public DxShaderManager m_dxShaderManager = null;
        public DxCamera m_xtileCamera = null;

        public EventTable EventTable;

        /// <summary>
        /// Result of CheckIQSEnable, exposed as QsvSupport and passed to the device on creation and
        /// on restore.
        /// </summary>
        private bool m_isEnabledIQSSettings = false;
        /// <summary>
        /// Set true by ReleaseDxResource and by the failure paths of DrawScene and OnDeviceLost;
        /// cleared only at the end of a successful InitDxResource. HoldDisplay does nothing while
        /// it is true.
        /// </summary>
        private bool m_bDeviceLost = false;
        /// <summary>
        /// Stays true until Initialize stores its argument. CheckIQSEnable and OnDeviceLost reuse
        /// the stored value.
        /// </summary>
        private bool m_bDoCheckDxAdapter = true;
        private bool m_isSupportNV12Texture = false;
        #endregion

        #region RenderTarget을 이용한 Map 관련

        /// <summary>
        /// Receives the device viewport during InitDxResource and again each time the map render
        /// target is bound.
        /// </summary>
        public DxViewport m_DxDeviceMapViewport = null;

        /// <summary>
        /// Starts at 1x1, so the first map render target is tiny until RenderMapTile sees the map
        /// tile's real size and rebuilds it.
        /// </summary>
        private Rectangle m_RectMapTile = new Rectangle(0, 0, 1, 1);
        private DxRenderTargetTexture m_texMiniMapTileRenderTarget = null;

        private DxMatrix m_minimapProjectionMatrix = null;
        private Rectangle m_minimapRectangle;
        private SizeF m_minimapSize;
        private PointF m_minimapPoint;

        /// <summary>
        /// Starts at 400x300, the initial size of the minimap render target before
        /// RenderMinimapMapTile adopts the tile's size.
        /// </summary>
        private Rectangle m_RectMiniMapTile = new Rectangle(0, 0, 400, 300);
        private DxRenderTargetTexture m_texMapTileRenderTarget = null;

        private DxMatrix m_mapProjectionMatrix = null;
        private Rectangle m_mapRectangle;
        private SizeF m_mapSize;
        private PointF m_mapPoint;

        #endregion

        #region spritexDevice 드로잉 룰렛 관련
        public DxAnmatedTexture m_videoWaitTexture = null;
        #endregion

        /// <summary>
        /// Offscreen target the size of the device, created only for VT_NORMAL_MERGE_MODE viewers.
        /// When merge mode is active, tiles and maps draw into it instead of the backbuffer.
        /// </summary>
        private DxRenderTargetTexture m_vmdTileRenderTarget = null;
        /// <summary>
        /// Part of the merge target that DrawScene stretches over the whole backbuffer. If a later
        /// frame skips the computation, the previous value is kept.
        /// </summary>
        Rectangle m_vmdSrcRect;

        /// <summary>
        /// Only stores references; no GPU or sound object exists until Initialize is called.
        /// </summary>
        public DXGraphics(XScreen xScreen, TileCenter Center, bool bUseMap)
        {
            m_rXScreen = xScreen;
            m_rTileCenter = Center;
            m_bUseMap = bUseMap;   
        }

        ~DXGraphics()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does the same release work whether called from Dispose or the finalizer. Device-created
        /// resources are released before the device itself, and the sound device last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            ReleaseDxResource();
            if (m_DxDevice != null)
                m_DxDevice.Dispose();
            m_DxDevice = null;
            ReleaseDirectSound();
            disposed = true;

        }

        /// <summary>
        /// Decides m_isEnabledIQSSettings. It is false when adapter checking is off or the viewer
        /// type is neither VT_NORMAL nor VT_NORMAL_PANORAMA_MODE; otherwise the native decoder
        /// count is queried. With checking on, m_rParams must already be set through SetXParams or
        /// this dereferences null.
        /// </summary>
        private void CheckIQSEnable()
        {
            Int32 nCreatedMaxCount_H264 = 0;
            // Reset first so every early return leaves the flag false.
            m_isEnabledIQSSettings = false;
            if (m_bDoCheckDxAdapter == false)
            {
                m_isEnabledIQSSettings = false;
                return;
            }

            if (m_rParams.ViewerType != VIEWER_TYPE.VT_NORMAL && m_rParams.ViewerType != VIEWER_TYPE.VT_NORMAL_PANORAMA_MODE)
            {
                m_isEnabledIQSSettings = false;
                return;
            }

            Int32 nResult = DEC_GetCreatableIQSDecoderCount(0, ref nCreatedMaxCount_H264);

            if (nResult > 0 || nCreatedMaxCount_H264 > 0)
                m_isEnabledIQSSettings = true;
        }

        /// <summary>
        /// D3DGraphics를 초기화 한다.
        /// 그래픽을 초기화 할 때는 다음 절차를 거친다.
        /// 1. 그래픽 어댑터(비디오 카드)에 대한 정보 검색
        /// 2. Device에 대한 디바이스 초기화
        /// 3. RenderTarget을 위한 기타 초기화 작업
        /// </summary>
        /// <returns>초기화 성공 여부</returns>
        /// 
        public bool Initialize(bool doCheckDxAdapter)
        {
            #region 검사
            // Repeat calls are no-ops once a device exists and return true without redoing any
            // step.
            if (m_DxDevice != null) return true;
            #endregion

            #region 초기화
            // Must be stored before CheckIQSEnable, which reads it.
            m_bDoCheckDxAdapter = doCheckDxAdapter;

            // 그래픽카드에 IQS 지원되는 여부 검출
            CheckIQSEnable();

            m_DxDevice = new DxDevice();

            LogManager.OutputDebugString(LOG_LEVEL.L_INFO, this, "[INFO] DXGraphics.Initialize() : WINDOW width=" + m_rXScreen.Width + ", height=" + m_rXScreen.Height);

            // The monitor holding the window supplies the device name and full-screen bounds
            // passed to the device alongside the window's client size.
            Screen screen = Screen.FromControl(m_rXScreen);

            // 2. Device에 대한 디바이스 초기화
            if (m_DxDevice.Initialize(m_rXScreen.Handle, screen.DeviceName, screen.Bounds.Width,  screen.Bounds.Height, m_rXScreen.Width, m_rXScreen.Height, m_isEnabledIQSSettings, m_bDoCheckDxAdapter) == false)
                return false;

            // The sound device is created only after the graphics device succeeds. Its failure is
            // not reflected in the return value unless it throws.
            InitDirectSound();

            return InitDxResource();

        }
        #endregion
        #region private DirectSound Method
        /// <summary>
        /// Replaces any existing sound device. If creating it or setting Priority cooperation
        /// throws, the error is logged, the partial device is disposed and the whole creation is
        /// tried once more. A second failure propagates to the caller.
        /// </summary>
        private void InitDirectSound()
        {
            ReleaseDirectSound();
            try
            {
                m_DsDevice = new DxSoundDevice();
                m_DsDevice.SetCooperativeLevel(m_rXScreen.Handle, CooperativeLevel.Priority);
            }
            catch (Exception ex)
            {
                LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "[EXCEPTION] DXGraphics.InitDirectSound() : " + ex.Message);
                if (m_DsDevice != null)
                {
                    m_DsDevice.Dispose();
                    m_DsDevice = null;
                }

                m_DsDevice = new DxSoundDevice();
                m_DsDevice.SetCooperativeLevel(m_rXScreen.Handle, CooperativeLevel.Priority);
            }
        }

        private void ReleaseDirectSound()
        {
            if (m_DsDevice != null)
                m_DsDevice.Dispose();
            m_DsDevice = null;
        }
        #endregion

        #region private DirectX Resource control method

        /// <summary>
        /// Disposes the common textures, sprite, line, shaders, camera, viewport, both map render
        /// targets with their projection matrices, and the merge target, nulling each field. It
        /// then marks the device lost, so HoldDisplay does nothing until InitDxResource runs again.
        /// </summary>
        private void ReleaseDxResource()
        {
            ReleaseCommTexture();

            if (m_DxSprite != null)
            {
                m_DxSprite.Dispose();
                m_DxSprite = null;
            }

            if (m_DxLine != null)
            {
                m_DxLine.Dispose();
                m_DxLine = null;
            }

            if (m_dxShaderManager != null)
            {
                m_dxShaderManager.Dispose();
                m_dxShaderManager = null;
            }

            if (m_xtileCamera != null)
            {
                m_xtileCamera.Dispose();
                m_xtileCamera = null;
            }

            if (m_DxDeviceMapViewport != null)
            {
                m_DxDeviceMapViewport.Dispose();
                m_DxDeviceMapViewport = null;
            }

            if (m_texMiniMapTileRenderTarget != null)
            {
                m_texMiniMapTileRenderTarget.Dispose();
                m_texMiniMapTileRenderTarget = null;
            }

            if (m_minimapProjectionMatrix != null)
            {
                m_minimapProjectionMatrix.Dispose();
                m_minimapProjectionMatrix = null;
            }

            if (m_texMapTileRenderTarget != null)
            {
                m_texMapTileRenderTarget.Dispose();
                m_texMapTileRenderTarget = null;
            }

            if (m_mapProjectionMatrix != null)
            {
                m_mapProjectionMatrix.Dispose();
                m_mapProjectionMatrix = null;
            }

            if (m_vmdTileRenderTarget != null)
            {
                m_vmdTileRenderTarget.Dispose();
                m_vmdTileRenderTarget = null;
            }

            m_bDeviceLost = true;

        }

        /// <summary>
        /// Builds everything that depends on the device. NV12 support is probed first. If the
        /// shader manager fails to initialize, the method returns false before m_bDeviceLost is
        /// cleared and before the sprite, line, textures and targets exist.
        /// </summary>
        private bool InitDxResource()
        {
            #region 개체 생성
            m_isSupportNV12Texture =  CheckNV12Texture();

            m_dxShaderManager = new DxShaderManager();
            if (m_dxShaderManager.Initialize(m_DxDevice.PtrOutDevice) == false)
                return false;

            m_xtileCamera = new DxCamera();

            // Places the camera on the negative Z axis, 10 units back from the origin.
            m_xtileCamera.SetPosition(0, 0, -10);

            m_DxSprite = new DxSprite(m_DxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext);
            m_DxLine = new DxLine(m_DxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext);
            // Needs the device pointers, so it runs only after the device exists; it also creates
            // m_videoWaitTexture.
            InitCommTexture();

            #region Map
            // The minimap target gets its depth buffer and a perspective projection matching its
            // pixel size, so the minimap renders with its own aspect ratio instead of the main
            // scene's.
            m_texMiniMapTileRenderTarget = new DxRenderTargetTexture(dxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext, (int)m_RectMiniMapTile.Width, (int)m_RectMiniMapTile.Height);
            m_minimapProjectionMatrix = new DxMatrix();
            m_texMiniMapTileRenderTarget.CreateDepthStencilBuffer();
            m_minimapProjectionMatrix.PerspectiveFovLH(m_RectMiniMapTile.Width, m_RectMiniMapTile.Height);

            // The cached rectangle, size and point are what the sprite uses when the target
            // texture is drawn back onto the screen.
            m_minimapRectangle = new Rectangle(0, 0, (int)m_RectMiniMapTile.Width, (int)m_RectMiniMapTile.Height);
            m_minimapSize = new SizeF((float)m_RectMiniMapTile.Width, (float)m_RectMiniMapTile.Height);
            m_minimapPoint = new PointF(m_RectMiniMapTile.X, m_RectMiniMapTile.Y);

            m_texMapTileRenderTarget = new DxRenderTargetTexture(dxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext, (int)m_RectMapTile.Width, (int)m_RectMapTile.Height);
            m_mapProjectionMatrix = new DxMatrix();
            m_texMapTileRenderTarget.CreateDepthStencilBuffer();
            m_mapProjectionMatrix.PerspectiveFovLH(m_RectMapTile.Width, m_RectMapTile.Height);
            m_mapRectangle = new Rectangle(0, 0, (int)m_RectMapTile.Width, (int)m_RectMapTile.Height);
            m_mapSize = new SizeF((float)m_RectMapTile.Width, (float)m_RectMapTile.Height);
            m_mapPoint = new PointF(m_RectMapTile.X, m_RectMapTile.Y);

            m_DxDeviceMapViewport = new DxViewport();
            // Stores the current device viewport in the viewport object.
            m_DxDevice.GetViewport(m_DxDeviceMapViewport.PtrOutViewport);

            #endregion

            #endregion
            // The merge target exists only for this viewer type, and DrawScene enters merge mode
            // only when it exists.
            if (m_rXScreen.m_nViewerType == VIEWER_TYPE.VT_NORMAL_MERGE_MODE)
                m_vmdTileRenderTarget = new DxRenderTargetTexture(dxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext, dxDevice.DeviceWidth, dxDevice.DeviceHeight);

            m_bDeviceLost = false;
            return true;
        }
        #endregion

        #region Public Method

        public void SetXParams(XParams Params)
        {
            m_rParams = Params;
        }

        /// <summary>
        /// Copies the current backbuffer into a 24-bit bitmap of the device size, encodes it as BMP
        /// and passes the bytes by reference to deleResScreenCapture. The buffer length is
        /// Height*Stride because GDI+ pads each row to 4 bytes. For example, width 1366 gives 4098
        /// bytes per row padded to a stride of 4100, so a height of 768 needs 3,148,800 bytes.
        /// </summary>
        private void GetDeviceBackbufferImage()
        {
            if (m_DxDevice != null)
            {
                try
                {
                    using (Bitmap bitmap = new Bitmap(m_DxDevice.DeviceWidth, m_DxDevice.DeviceHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    {
                        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);

                        Byte[] image = new Byte[bitmapData.Height * bitmapData.Stride];
                        // If the device cannot fill the buffer, the copy is skipped but the bitmap
                        // is still encoded and delivered.
                        if (m_DxDevice.GetScreenBitmap(image, bitmapData.Stride))
                        {
                            System.Runtime.InteropServices.Marshal.Copy(image, 0, bitmapData.Scan0, image.Length);
                        }

                        bitmap.UnlockBits(bitmapData);

                        using (MemoryStream ms = new MemoryStream())
                        {
                            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                            Byte[] arrBitmap = ms.ToArray();
                            if (deleResScreenCapture != null)
                                deleResScreenCapture(ref arrBitmap);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Capture errors are only logged, so a failed capture never aborts the frame.
                    LogManager.OutputDebugString(LOG_LEVEL.L_DEBUG, this, "[EXCEPTION] DXGraphics.GetDeviceBackbufferImage() : Exception, " + ex.Message + ex.StackTrace);
                }
            }
            // Cleared on every path, including a null device or an exception, so a capture is
            // attempted for only one frame per request.
            m_bScreenCapture = false;
        }

        #region RenderTarget을 이용한 맵 관련
        /// <summary>
        /// Rebuilds the minimap target and depth buffer at the new pixel size and recomputes the
        /// existing projection matrix in place, keeping the rendered image undistorted after a
        /// resize.
        /// </summary>
        private void ResetMiniMapRenderTargetResorce(int nWidth, int nHeight)
        {
            if (m_texMiniMapTileRenderTarget != null)
            {
                m_texMiniMapTileRenderTarget.Dispose();
            }
            m_texMiniMapTileRenderTarget = null;
            m_texMiniMapTileRenderTarget = new DxRenderTargetTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext, nWidth, nHeight);
            m_texMiniMapTileRenderTarget.CreateDepthStencilBuffer();

            m_minimapProjectionMatrix.PerspectiveFovLH(nWidth, nHeight);
        }

        /// <summary>
        /// Same rebuild as for the minimap, applied to the main map target and its projection
        /// matrix.
        /// </summary>
        private void ResetMapRenderTargetResorce(int nWidth, int nHeight)
        {
            if (m_texMapTileRenderTarget != null)
            {
                m_texMapTileRenderTarget.Dispose();
            }
            m_texMapTileRenderTarget = null;
            m_texMapTileRenderTarget = new DxRenderTargetTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext, nWidth, nHeight);
            m_texMapTileRenderTarget.CreateDepthStencilBuffer();

            m_mapProjectionMatrix.PerspectiveFovLH(nWidth, nHeight);
        }
        //-----------------------------------------------------------------
        private void RenderMapTile(bool drawSelectLine, bool bVMDmergeMode)
        {
            MapTile mapTile = m_rTileCenter.GetMapTile();
            if (mapTile != null)
            {
                // A size change rebuilds the target before drawing. Otherwise the texture would be
                // stretched or cropped to the old size.
                if (m_RectMapTile.Width != mapTile.TileRect.Width || m_RectMapTile.Height != mapTile.TileRect.Height)
                {
                    mapTile.SetIconRatio();
                    m_RectMapTile = mapTile.TileRect;
                    ResetMapRenderTargetResorce(m_RectMapTile.Width, m_RectMapTile.Height);
                }

                if (mapTile.bVisible)
                {
                    m_RectMapTile = mapTile.TileRect;
                    m_mapRectangle = new Rectangle(0, 0, (int)m_RectMapTile.Width, (int)m_RectMapTile.Height);
                    m_mapSize = new SizeF((float)m_RectMapTile.Width, (float)m_RectMapTile.Height);
                    m_mapPoint = new PointF(m_RectMapTile.X, m_RectMapTile.Y);

                    // The device's projection is swapped for the map's own projection during the
                    // map pass and restored before the sprite draw, so the tiles rendered
                    // afterwards use the normal 3D projection.
                    var buf3DProjectionMatrix = dxDevice.ProjectionMatrix.PtrOutMatrix;

                    dxDevice.ProjectionMatrix.PtrOutMatrix = m_mapProjectionMatrix.PtrOutMatrix;
                    dxDevice.SetRenderTarget(m_texMapTileRenderTarget.PtrOutRenderTarget, m_texMapTileRenderTarget.PtrOutDepthStencilView, (int)m_RectMapTile.Width, (int)m_RectMapTile.Height);
                    m_DxDevice.GetViewport(m_DxDeviceMapViewport.PtrOutViewport);

                    // Cleared with the same background as the scene, so areas the map does not
                    // cover match the screen.
                    m_texMapTileRenderTarget.ClearRenderTarget(f_backColor, f_backColor, f_backColor, 1);
                    mapTile.Render(drawSelectLine);
                    dxDevice.ProjectionMatrix.PtrOutMatrix = buf3DProjectionMatrix;

                    // Returns to the surface the frame is being composed on: the merge target in
                    // merge mode, otherwise the backbuffer. Without this, the sprite and later
                    // tiles would draw into the map texture.
                    if (bVMDmergeMode && m_vmdTileRenderTarget != null)
                        dxDevice.SetRenderTarget(m_vmdTileRenderTarget.PtrOutRenderTarget, m_vmdTileRenderTarget.PtrOutDepthStencilView, m_vmdTileRenderTarget.nWidth, m_vmdTileRenderTarget.nHeight);
                    else
                        dxDevice.SetBackbufferRenderTarget();


                    m_DxSprite.Begin();
                    // Alpha 255 draws the map fully opaque.
                    m_DxSprite.Draw2DF(m_texMapTileRenderTarget.PtrOutTextureView, m_mapRectangle, m_mapSize, m_mapPoint, System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb());
                    m_DxSprite.End();
                }
            }
        }

        /// <summary>
        /// Minimap counterpart of RenderMapTile, drawn after the video tiles so it appears on top.
        /// Unlike RenderMapTile, it does not null-check m_rTileCenter.MiniMapTile, so a minimap
        /// tile must exist whenever it is called.
        /// </summary>
        private void RenderMinimapMapTile(bool drawSelectLine, bool bVMDmergeMode)
        {
            if (m_RectMiniMapTile.Width != m_rTileCenter.MiniMapTile.TileRect.Width || m_RectMiniMapTile.Height != m_rTileCenter.MiniMapTile.TileRect.Height)
            {
                m_rTileCenter.MiniMapTile.SetIconRatio();
                m_RectMiniMapTile = m_rTileCenter.MiniMapTile.TileRect;
                ResetMiniMapRenderTargetResorce(m_RectMiniMapTile.Width, m_RectMiniMapTile.Height);
            }

            if (m_rTileCenter.MiniMapTile.bVisible)
            {
                m_RectMiniMapTile = m_rTileCenter.MiniMapTile.TileRect;
                m_minimapRectangle = new Rectangle(0, 0, (int)m_RectMiniMapTile.Width, (int)m_RectMiniMapTile.Height);
                m_minimapSize = new SizeF((float)m_RectMiniMapTile.Width, (float)m_RectMiniMapTile.Height);
                m_minimapPoint = new PointF(m_RectMiniMapTile.X, m_RectMiniMapTile.Y);

                var buf3DProjectionMatrix = dxDevice.ProjectionMatrix.PtrOutMatrix;

                dxDevice.ProjectionMatrix.PtrOutMatrix = m_minimapProjectionMatrix.PtrOutMatrix;
                dxDevice.SetRenderTarget(m_texMiniMapTileRenderTarget.PtrOutRenderTarget, m_texMiniMapTileRenderTarget.PtrOutDepthStencilView, (int)m_RectMiniMapTile.Width, (int)m_RectMiniMapTile.Height);

                // Cleared to opaque white, unlike the main map's background.
                m_texMiniMapTileRenderTarget.ClearRenderTarget(1, 1, 1, 1);
                m_rTileCenter.RenderMiniMapTile(drawSelectLine);
                dxDevice.ProjectionMatrix.PtrOutMatrix = buf3DProjectionMatrix;

                if (bVMDmergeMode && m_vmdTileRenderTarget != null)
                    dxDevice.SetRenderTarget(m_vmdTileRenderTarget.PtrOutRenderTarget, m_vmdTileRenderTarget.PtrOutDepthStencilView, m_vmdTileRenderTarget.nWidth, m_vmdTileRenderTarget.nHeight);
                else
                    dxDevice.SetBackbufferRenderTarget();

                // Alpha blending is enabled only for this sprite draw, so the alpha 200 tint makes
                // the minimap partly transparent over the tiles. The default blend state is
                // restored afterwards.
                dxDevice.SetBlandState(BlendStateOption.AlphaBlend);

                m_DxSprite.Begin();
                m_DxSprite.Draw2DF(m_texMiniMapTileRenderTarget.PtrOutTextureView, m_minimapRectangle, m_minimapSize, m_minimapPoint, System.Drawing.Color.FromArgb(200, 255, 255, 255).ToArgb());
                m_DxSprite.End();

                // In merge mode, the target is switched back to the backbuffer after the minimap
                // is drawn into the merge target.
                if (bVMDmergeMode && m_vmdTileRenderTarget != null)
                    dxDevice.SetBackbufferRenderTarget();

                dxDevice.SetBlandState(BlendStateOption.Default);
            }
        }
        #endregion

        #region Frame/Contourline Work
        /// <summary>
        /// 렌더
        /// ! 이 부분의 코드는 수정 없이 반드시 유지되어야 합니다.
        /// </summary>
        /// <returns></returns>
        public DxLibD3D11.ResultCode DrawScene(bool drawSelectLine, SCREEN_MODE ScreenMode)
        {
            bool bVMDmergeMode = false;
            try
            {
                // Starts the frame by clearing to f_backColor; every later draw composes on top of
                // this clear.
                m_DxDevice.BeginScene(f_backColor, f_backColor, f_backColor, 1);

                if (m_vmdTileRenderTarget != null)
                {
                    // Recreates the merge target when the device size has changed, for example
                    // after OnResized, so the final copy still covers the whole backbuffer.
                    if (m_DxDevice.DeviceWidth != m_vmdTileRenderTarget.nWidth || m_DxDevice.DeviceHeight != m_vmdTileRenderTarget.nHeight)
                    {
                        if (m_vmdTileRenderTarget != null)
                        {
                            m_vmdTileRenderTarget.Dispose();
                            m_vmdTileRenderTarget = null;
                        }
                        m_vmdTileRenderTarget = new DxRenderTargetTexture(m_DxDevice.PtrOutDevice, m_DxDevice.PtrOutDeviceContext, m_DxDevice.DeviceWidth, m_DxDevice.DeviceHeight);
                    }

                    // First merge rule: both rectangles must be non-empty and differ in size, and
                    // either the layout does not have exactly one tile rectangle or the screen is
                    // in normal play mode.
                    if ((m_FullRect.Width != 0 && m_FullRect.Height != 0) && (m_DispRect.Width != 0 && m_DispRect.Height != 0))
                    {
                        if (m_FullRect.Width != m_DispRect.Width || m_FullRect.Height != m_DispRect.Height)
                        {
                            if (m_rTileCenter.nLayoutPattern.m_lstTileRect.Count != 1 || m_nScreenMode == SCREEN_MODE.SCREEN_NORMAL_PLAY_MODE)
                            {   // VMD 전체화면에서 멀티일때 비율맞으려면 Width는 width/width 로 나뉘어져야 함
                                // Integer arithmetic, multiplying before dividing. For example,
                                // with m_FullRect 1920x1080 and m_DispRect at (960,540) size
                                // 960x540, X=960*960/1920=480, Y=540*540/1080=270, Width=480 and
                                // Height=270, a quarter of the merge target.
                                m_vmdSrcRect.X = m_DispRect.Left * m_DispRect.Width / m_FullRect.Width;
                                m_vmdSrcRect.Y = m_DispRect.Top * m_DispRect.Height / m_FullRect.Height;
                                m_vmdSrcRect.Width = m_DispRect.Width * m_DispRect.Width / m_FullRect.Width;
                                m_vmdSrcRect.Height = m_DispRect.Height * m_DispRect.Height / m_FullRect.Height;
                                bVMDmergeMode = true;
                            }
                        }
                    }

                    // Second merge rule, checked only if the first did not apply: a 1x1 layout
                    // with bMergeEvent set and at least one open tile whose image is taller than
                    // wide. The first such tile ends the search.
                    if (bVMDmergeMode == false && m_rTileCenter.nLayoutPattern.m_nTotalRows == 1 && m_rTileCenter.nLayoutPattern.m_nTotalColums == 1 && m_rXScreen.bMergeEvent)
                    {
                        foreach (BaseTile tile in m_rTileCenter.TileList.ToArray())
                        {
                            if (tile.Status.m_bMediaOpen && tile.Status.m_nImgHeight > tile.Status.m_nImgWidth)
                            {
                                // If m_FullRect is empty, merge mode is still turned on but the
                                // previous m_vmdSrcRect is reused.
                                if (m_FullRect.Width != 0 && m_FullRect.Height != 0)
                                {
                                    m_vmdSrcRect.X = m_DispRect.Left * m_DispRect.Width / m_FullRect.Width;
                                    m_vmdSrcRect.Y = m_DispRect.Top * m_DispRect.Height / m_FullRect.Height;
                                    m_vmdSrcRect.Width = m_DispRect.Width * m_DispRect.Width / m_FullRect.Width;
                                    m_vmdSrcRect.Height = m_DispRect.Height * m_DispRect.Height / m_FullRect.Height;
                                }
                                bVMDmergeMode = true;
                                break;
                            }
                        }
                    }

                    // All following map, tile and minimap drawing goes into the cleared merge
                    // target until the final copy.
                    if (bVMDmergeMode && m_vmdTileRenderTarget != null)
                    {
                        m_DxDevice.SetRenderTarget(m_vmdTileRenderTarget.PtrOutRenderTarget, m_vmdTileRenderTarget.PtrOutDepthStencilView, m_vmdTileRenderTarget.nWidth, m_vmdTileRenderTarget.nHeight);
                        m_vmdTileRenderTarget.ClearRenderTarget(f_backColor, f_backColor, f_backColor, 1);
                    }
                }

                // The map is drawn only in the three modes listed, and before the tiles so it
                // stays underneath them.
                if (m_nScreenMode == SCREEN_MODE.SCREEN_MAP_PLAY_MODE || m_nScreenMode == SCREEN_MODE.SCREEN_NORMAL_PLAY_MODE || m_nScreenMode == SCREEN_MODE.SCREEN_NORMAL_MAP_MODE)
                    RenderMapTile(drawSelectLine, bVMDmergeMode);

                m_rTileCenter.Render(drawSelectLine, m_FullRect, m_DispRect);

                if (m_nScreenMode == SCREEN_MODE.SCREEN_MAP_PLAY_MODE || m_nScreenMode == SCREEN_MODE.SCREEN_NORMAL_PLAY_MODE || m_nScreenMode == SCREEN_MODE.SCREEN_NORMAL_MAP_MODE)
                {
                    if (m_rXScreen.bRenderMiniMap)
                        RenderMinimapMapTile(drawSelectLine, bVMDmergeMode);
                }


                // Copies m_vmdSrcRect of the merge target stretched over the full backbuffer,
                // producing the magnified view.
                if (m_vmdTileRenderTarget != null && bVMDmergeMode)
                {
                    m_DxDevice.SetBackbufferRenderTarget();

                    Rectangle backbufferRect = new Rectangle(0, 0, m_DxDevice.DeviceWidth, m_DxDevice.DeviceHeight);

                    m_DxSprite.Begin();
                    m_DxSprite.Draw2DWithSrcRect(m_vmdTileRenderTarget.PtrOutTextureView, m_vmdSrcRect, backbufferRect);
                    m_DxSprite.End();
                }

                // Runs after every draw and before EndScene, so the capture contains the finished
                // frame.
                if (m_bScreenCapture)
                    GetDeviceBackbufferImage();

                // A failed EndScene is reported as device loss. The caller is expected to react,
                // for example through OnDeviceLost.
                if (m_DxDevice.EndScene() == false)
                {
                    LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "[EXCEPTION] Maybe DEVICE LOST");
                    m_bDeviceLost = true;
                    return ResultCode.PRESENT_FAILED_DEVICELOST;
                }
            }
            catch (Exception ex)
            {
                // Any exception while drawing is also treated as a lost device and reported as an
                // invalid call, so the caller gets a result code instead of an exception.
                LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "[EXCEPTION] DXGraphics.DrawScene() : Exception, " + ex.Message + ex.StackTrace);
                m_bDeviceLost = true;
                return ResultCode.PRESENT_FAILED_INVALID_CALL;
            }
            return 0;
        }

        /// <summary>
        /// Fills every m_lstCommTexture slot. Named slots load PNG resources embedded in this
        /// assembly; resource names are the root namespace plus the file name. Slots with no path
        /// become 1x1 textures in a solid colour for the listed indices. The logo slot can be
        /// overridden from a file, and the 19-frame loading animation is built last.
        /// </summary>
        private void InitCommTexture()
        {
            string textureRootPath = "RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.image.";

            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ARROW_UP1] = textureRootPath + "leftframe_videoarea_zoom_arrow_up.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ARROW_UP2] = textureRootPath + "leftframe_videoarea_zoom_arrow_down.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ARROW_UP3] = textureRootPath + "leftframe_videoarea_zoom_arrow_left.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ARROW_UP4] = textureRootPath + "leftframe_videoarea_zoom_arrow_right.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_STATUS_PTZ] = textureRootPath + "status_PTZ.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_STATUS_SOUND] = textureRootPath + "status_speaker.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_STATUS_MIC] = textureRootPath + "status_MIC.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_ALARM] = textureRootPath + "videoarea_frame_icon_arlam.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_MD] = textureRootPath + "videoarea_frame_icon_motion.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_IV] = textureRootPath + "videoarea_frame_icon_iv.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_REC] = textureRootPath + "videoarea_frame_icon_rec.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_BEFORE10] = textureRootPath + "status_REC.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_ICON_SoundDetect] = textureRootPath + "videoarea_frame_icon_sound_detect.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_FRAME_BG_LEFT] = textureRootPath + "video_frame_icon_bg_left.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_FRAME_BG_CENTER] = textureRootPath + "video_frame_icon_bg_center.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_FRAME_BG_RIGHT] = textureRootPath + "video_frame_icon_bg_right.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_QUAVILOR_LOGO] = textureRootPath + "videoarea_icon_quavilor_logo.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_DISABLE] = textureRootPath + "videoarea_icon_disable.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_CONNECT_ERROR] = textureRootPath + "videoarea_icon_connect_error.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_FULLUSER] = textureRootPath + "videoarea_icon_user_full.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_VIDEO_LOSS] = textureRootPath + "videoarea_icon_video_loss.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_DIR_ERROR] = textureRootPath + "videoarea_icon_nosavefile.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PTZ1] = textureRootPath + "status_PTZ.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PTZ2] = textureRootPath + "status_PTZ.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PTZ3] = textureRootPath + "status_PTZ.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PTZ4] = textureRootPath + "status_PTZ.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_NO_RIGHT] = textureRootPath + "videoarea_icon_noright.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PANORAMA_ERROR] = textureRootPath + "videoarea_icon_panorama_error.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_PLAYBACK] = textureRootPath + "status_playback.png";
            m_lstCommTexturePath[(int)COMMON_TEXTURE_INDEX.CT_LINK] = textureRootPath + "status_link.png";

            // Iterates over all 35 slots, not only the named ones, so every slot ends up with a
            // texture.
            for (int i = 0; i < m_lstCommTexture.Length; i++)
            {
                Bitmap tileBitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                MemoryStream ms = new MemoryStream();

                if (string.IsNullOrEmpty(m_lstCommTexturePath[i]) == true)
                {
                    Graphics g = Graphics.FromImage(tileBitmap);
                    // Only the listed indices are cleared to a colour. Any other pathless slot
                    // gets the 1x1 bitmap as created.
                    switch ((COMMON_TEXTURE_INDEX)i)
                    {
                        case COMMON_TEXTURE_INDEX.CT_VIDEOLOSS_BACK:
                            g.Clear(Color.FromArgb(38, 38, 38));
                            break;
                        case COMMON_TEXTURE_INDEX.CT_SCREEN_BACK:
                            g.Clear(Color.White);
                            break;
                        case COMMON_TEXTURE_INDEX.CT_WIN_BORDER_BACK:
                            g.Clear(Color.FromArgb(24, 24, 24));
                            break;

                        case COMMON_TEXTURE_INDEX.CT_FISHEYE_TEXT:
                        case COMMON_TEXTURE_INDEX.CT_FISHEYE_TEXT_BG:
                            g.Clear(Color.FromArgb(251, 251, 251));
                            break;
                    }

                    tileBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    g.Dispose();
                }
                else
                {
                    using (Stream manifestResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(m_lstCommTexturePath[i]))
                    {

                        tileBitmap.Dispose();
                        // The resource image is copied into a new Bitmap before re-encoding, and
                        // that copy's width and height are passed to the texture.
                        tileBitmap = new Bitmap(Image.FromStream(manifestResource));

                        tileBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }

                Byte[] buf = ms.ToArray();

                // gdi 이비지로부터 Texture 생성a
                m_lstCommTexture[i] = new DxTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext, buf, tileBitmap.Width, tileBitmap.Height);
                ms.Dispose();
                tileBitmap.Dispose();

            }

            // 로고는 리소스에서 가지고 가지 않고 특정 위치에서 가지고 간다.
            string strFensafenLogoFilePath = Application.StartupPath + "\\System\\Images\\FensafenLogo.png";
            // When the logo file exists under the startup folder, its texture replaces the
            // embedded one. The old texture is disposed first so it is not left behind.
            if (File.Exists(strFensafenLogoFilePath))
            {
                if (m_lstCommTexture[(int)COMMON_TEXTURE_INDEX.CT_QUAVILOR_LOGO] != null)
                    m_lstCommTexture[(int)COMMON_TEXTURE_INDEX.CT_QUAVILOR_LOGO].Dispose();

                m_lstCommTexture[(int)COMMON_TEXTURE_INDEX.CT_QUAVILOR_LOGO] = new DxTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext, strFensafenLogoFilePath);
            }

            #region 애니메이팅 텍스쳐 생성
            m_videoWaitTexture = new DxAnmatedTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext);
            // Frames are loading_01 through loading_19, since the "D2" format zero-pads the index
            // to two digits. Frames are added in this order, which is their playback order.
            for (int i = 1; i <= 19; i++)
            {
                Bitmap tileBitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                MemoryStream ms = new MemoryStream();

                string strPath = textureRootPath + "loading_" + i.ToString("D2") + ".png";

                using (Stream manifestResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(strPath))
                {
                    tileBitmap.Dispose();
                    tileBitmap = new Bitmap(Image.FromStream(manifestResource));
                    tileBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                }

                Byte[] buf = ms.ToArray();
                m_videoWaitTexture.AddTexture(buf, tileBitmap.Width, tileBitmap.Height);
                ms.Dispose();
                tileBitmap.Dispose();
            }
            LogManager.OutputDebugString(LOG_LEVEL.L_VERBOSE, this, "DXGraphics.InitCommTexture() END");

            #endregion
        }

        /// <summary>
        /// Disposes each existing common texture and the animated loading texture. The array keeps
        /// its entries, and InitCommTexture assigns every slot again on the next initialization.
        /// </summary>
        private void ReleaseCommTexture()
        {
            if (m_lstCommTexture != null)
            {
                for (int i = 0; i < m_lstCommTexture.Length; i++)
                {
                    var buf = m_lstCommTexture[i];

                    if (buf != null)
                        buf.Dispose();

                    buf = null;
                }
            }


            if (m_videoWaitTexture != null)
            {
                m_videoWaitTexture.Dispose();
                m_videoWaitTexture = null;
            }
        }

        /// <summary>
        /// Only raises the capture flag; the capture happens at the end of the next DrawScene and
        /// is delivered through deleResScreenCapture.
        /// </summary>
        public void GetScreenCapture()
        {
            m_bScreenCapture = true;

        }

        /// <summary>
        /// Requests a pause and polls every 5 ms for m_DxState to become RENDER_LESS. Returns
        /// immediately if a hold is already requested or active, or if the device is lost.
        /// </summary>
        public void HoldDisplay()
        {
            if (m_DxState == DxGraphicsState.RENDER_HOLD_REQ || m_DxState == DxGraphicsState.RENDER_LESS)
            {
                LogManager.OutputDebugString(LOG_LEVEL.L_EXECUTE, this, "[EXECUTE] DXGraphics.HoldDisplay - already Holded");
                return;
            }

            if (m_bDeviceLost == true)
            {
                LogManager.OutputDebugString(LOG_LEVEL.L_EXECUTE, this, "[EXECUTE] DXGraphics.HoldDisplay - device losted..");
                return;
            }

            LogManager.OutputDebugString(LOG_LEVEL.L_EXECUTE, this, "[EXECUTE] DXGraphics.HoldDisplay");

            Int32 nRenderLessWaitCount = 0;
            m_DxState = DxGraphicsState.RENDER_HOLD_REQ;
            while (m_DxState != DxGraphicsState.RENDER_LESS)
            {
                // The count is checked before each sleep, so at most 101 sleeps of 5 ms (at least
                // about 505 ms) happen before giving up.
                if (nRenderLessWaitCount > 100)
                {
                    LogManager.OutputDebugString(LOG_LEVEL.L_EXECUTE, this, "[EXECUTE] DXGraphics.HoldDisplay - Renderless wait count exceeded");
                    break;
                }

                Thread.Sleep(5);
                nRenderLessWaitCount++;
            }

            // Reached after a timeout as well, so the decoders are held even when the renderless
            // state was never reported.
            m_rTileCenter.HoldRenderingOfDecoder();
        }

        /// <summary>
        /// Sets RENDER_RUN unconditionally, even if no hold was requested, then resumes decoder
        /// rendering in the TileCenter.
        /// </summary>
        public void ResumeDisplay()
        {
            LogManager.OutputDebugString(LOG_LEVEL.L_EXECUTE, this, "[EXECUTE] DXGraphics.ResumeDisplay");
            m_DxState = DxGraphicsState.RENDER_RUN;
            m_rTileCenter.ResumeRenderingOfDecoder();

        }
        #endregion

        #endregion
        #region Properties
        /// <summary>
        /// Null before Initialize and after Dispose.
        /// </summary>
        public DxDevice dxDevice
        {
            get
            {
                return m_DxDevice;
            }
        }

        public bool QsvSupport
        {
            get
            {
                return m_isEnabledIQSSettings;
            }
        }

        public bool NV12Support
        {
            get
            {
                return m_isSupportNV12Texture;
            }
        }

        public DxSoundDevice DsDevice
        {
            get
            {
                return m_DsDevice;
            }
        }

        public DxSprite dxSprite
        {
            get { return m_DxSprite; }
        }

        public DxLine dxLine
        {
            get { return m_DxLine; }
        }

        /// <summary>
        /// Write-only; DrawScene reads the stored mode instead of its own ScreenMode argument.
        /// </summary>
        public SCREEN_MODE nScreenMode
        {
            set { m_nScreenMode = value; }
        }

        /// <summary>
        /// A value whose size differs from the map tile's rectangle causes the next RenderMapTile
        /// to rebuild the target and overwrite it with the tile's rectangle.
        /// </summary>
        public Rectangle RectMapTile
        {
            get { return m_RectMapTile; }
            set { m_RectMapTile = value; }
        }
        #endregion

        #region  Restore

        /// <summary>
        /// Only resizes the device for the window's current client size and monitor. The merge
        /// target follows lazily in DrawScene, and the map targets follow when the tile sizes
        /// change.
        /// </summary>
        public bool OnResized()
        {
            return m_DxDevice.HandleOnResize(m_rXScreen.Handle, Screen.FromControl(m_rXScreen).DeviceName, m_rXScreen.Width, m_rXScreen.Height);
        }

        /// <summary>
        /// Rebuild order matters. The TileCenter is told its resources are invalid, every device
        /// resource is released, a collection is forced, IQS support is re-checked, the device is
        /// restored, and resources are recreated. Only then are the new objects handed to the
        /// TileCenter and the map tiles. Returns false on device restore failure or any exception.
        /// </summary>
        public bool OnDeviceLost()
        {
            try
            {
                m_bDeviceLost = true;
                LogManager.OutputDebugString(LOG_LEVEL.L_DEBUG, this, "========Device1 Restore Start=======");
                m_rTileCenter.SetRestoreStatus(false, false);

                ReleaseDxResource();

                GC.Collect();

                // Re-evaluated because the restored device may sit on a different adapter or
                // monitor.
                CheckIQSEnable();
                Screen screen = Screen.FromControl(m_rXScreen);
                if (m_DxDevice.HandleOnDeviceLost(m_rXScreen.Handle, screen.DeviceName, screen.Bounds.Width, screen.Bounds.Height, m_rXScreen.Width, m_rXScreen.Height, m_isEnabledIQSSettings, m_bDoCheckDxAdapter) == false)
                    return false;

                // Its return value is ignored, so a shader initialization failure here still
                // reports success.
                InitDxResource();

                // The TileCenter gets the new device, shaders, camera, sprite, line, common
                // textures and loading animation. Without this it would keep the disposed objects.
                m_rTileCenter.RestoreDxResource(this.dxDevice, m_dxShaderManager, m_xtileCamera, this.dxSprite, this.dxLine, m_lstCommTexture, m_videoWaitTexture);
                m_rTileCenter.SetRestoreStatus(true, m_isEnabledIQSSettings);

                MapTile mapTile = m_rTileCenter.GetMapTile();
                // Both the map and the minimap are optional here and are restored only if present.
                if (mapTile != null) mapTile.RestoreMap(this.dxDevice, m_dxShaderManager);

                if (m_rTileCenter.MiniMapTile != null) m_rTileCenter.MiniMapTile.RestoreMap(this.dxDevice, m_dxShaderManager);

                LogManager.OutputDebugString(LOG_LEVEL.L_DEBUG, this, "========Device1 Restore Success=======");
            }
            catch (Exception ex)
            {
                LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "[EXCEPTION] DXGraphics.OnDeviceLost() : " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recreates the sound device and passes it to the TileCenter. Failures are logged and not
        /// rethrown, and the closing log line is written in either case.
        /// </summary>
        public void RestoreDxSound()
        {
            LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "========Dxsound Restore Start=======");

            try
            {
                InitDirectSound();
                m_rTileCenter.RestoreDxSound(m_DsDevice);
            }
            catch (Exception ex)
            {
                LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "[EXCEPTION] Dxsound Restore Fail : " + ex.Message + " Locate : " + ex.StackTrace);
            }
            LogManager.OutputDebugString(LOG_LEVEL.L_ERROR, this, "========Dxsound Restore Success=======");
        }
        #endregion

    }
}
