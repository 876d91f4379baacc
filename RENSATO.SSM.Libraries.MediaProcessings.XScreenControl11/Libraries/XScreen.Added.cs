// XScreen members that XScreen's own files call but no piece of it defines, written from their
// callers: the render loop, the menu switch, the screen-capture and map handlers, the profile
// switching of tiles and the user messages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LogLib;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XMapTile11;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public partial class XScreen
    {
        /// <summary>Time between two drawn frames of the render loop (about 30 frames a second).</summary>
        private const int RENDER_INTERVAL_MS = 33;

        private string strLogName;

        /// <summary>
        /// The render loop (started by Initialize, stopped by clearing m_bRenderThread): it answers a
        /// hold request of the graphics by reporting RENDER_LESS, applies a pending resize to the
        /// device and the layout, draws the scene, and re-creates the device when drawing fails.
        /// </summary>
        private void Thread_VideoRender()
        {
            while (m_bRenderThread)
            {
                DXGraphics dx = m_DxGraphics;
                TileCenter tileCenter = m_TileCenter;
                if (dx == null || tileCenter == null)
                    break;

                if (dx.m_DxState == DxGraphicsState.RENDER_HOLD_REQ)
                    dx.m_DxState = DxGraphicsState.RENDER_LESS;
                if (dx.m_DxState != DxGraphicsState.RENDER_RUN)
                {
                    Thread.Sleep(5);
                    continue;
                }

                try
                {
                    if (m_isOnResized)
                    {
                        m_isOnResized = false;
                        dx.OnResized();
                        tileCenter.SetScreenSize(Width, Height);
                        tileCenter.SetLayoutPattern(m_Params.ScreenMode, tileCenter.nLayoutPattern, false);
                    }

                    DxLibD3D11.ResultCode result = dx.DrawScene(m_bDrawSelectLine, m_Params.ScreenMode);
                    if (result != DxLibD3D11.ResultCode.SUCCESS && m_bRenderThread)
                        dx.OnDeviceLost();
                }
                catch (Exception ex)
                {
                    LogManager.OutputDebugString(LogTag.Error, this, "[EXCEPTION] XScreen.Thread_VideoRender: " + ex.Message);
                }

                Thread.Sleep(RENDER_INTERVAL_MS);
            }
        }

        /// <summary>Builds the tile and figure context menus (the designer half) once, or closes them.</summary>
        public void SetSupportPopupMenu(bool bSupport)
        {
            if (bSupport)
            {
                if (m_TileMenu == null)
                    InitializeComponent();
            }
            else
            {
                m_TileMenu?.Close();
                m_FigureMenu?.Close();
            }
        }

        /// <summary>Default handler of a configuration change: the map order is carried out on this screen.</summary>
        private void ChangeConfigurationList(MapOrder order)
        {
            Req_MapOrderToXScreen(ref order);
        }

        /// <summary>A screen capture from the graphics: handed to whoever set deleResScreenCapture.</summary>
        private void ResScreenCapture(ref byte[] arrBitmap)
        {
            DeleResScreenCapture handler = deleResScreenCapture;
            if (handler != null)
                handler(ref arrBitmap);
        }

        /// <summary>Default capture handler: the bitmap is saved in the user's pictures folder.</summary>
        private void ScreenShotProcess(ref byte[] arrBitmap)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "XScreen_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".bmp"), arrBitmap);
        }

        /// <summary>The layout asks a tile's stream to close (false) or to open again with the tile's camera (true).</summary>
        private void TileMediaControl(Tile tile, bool bMediaOpen)
        {
            if (tile == null)
                return;
            if (!bMediaOpen)
            {
                if (tile.bMediaOpen)
                    Req_MediaClose(tile, true);
                return;
            }
            if (tile.nCamUID == Guid.Empty || tile.bMediaOpen)
                return;
            Req_MediaOpen(tile, tile.nDeviceUID, tile.nCamUID, tile.nStreamType, tile.tRecTime, "", tile.Status.m_nTrackID, false,
                tile.Status.m_PlaybackSessionID, tile.nCurProfile);
        }

        /// <summary>The layout asks an open dual-stream tile to switch to another profile.</summary>
        private void TileProfileTypeControl(Tile tile, PROFILE_TYPE profileType)
        {
            if (tile == null || !tile.bMediaOpen)
                return;
            Req_MediaControl(tile, MEDIA_CONTROL.PLAYBACK_PROFILE_CHANGE, tile.Status.m_nPbSpeed, tile.tRecTime, tile.Status.m_nTrackID,
                profileType, tile.Status.m_PlaybackSessionID);
        }

        /// <summary>Every open tile takes the profile that fits its size.</summary>
        private void AutoProfileChange()
        {
            if (m_TileCenter == null || m_DataCenter == null)
                return;
            foreach (BaseTile baseTile in m_TileCenter.TileList.ToArray())
            {
                Tile tile = baseTile as Tile;
                if (tile == null || !tile.bMediaOpen)
                    continue;
                Camera camera = m_DataCenter.GetChannel(tile.nCamUID) as Camera;
                if (camera != null)
                    AutoProfileChange(tile, camera);
            }
        }

        /// <summary>
        /// A tile at least HighProfileTileWidth x HighProfileTileHeight shows the high profile, a smaller
        /// one the low profile: a multi-profile stream is reopened on the other profile, a dual stream
        /// switches between PROFILE_4 (small) and PROFILE_6 (large).
        /// </summary>
        private void AutoProfileChange(Tile tile, Camera camera)
        {
            if (tile == null || camera == null || !tile.bMediaOpen || !tile.bVisible)
                return;
            bool bLarge = tile.TileRect.Width >= m_Params.HighProfileTileWidth && tile.TileRect.Height >= m_Params.HighProfileTileHeight;
            TileStatus status = tile.Status;
            if (status.m_nStreamType == STREAM_TYPE.STREAM_XVC)
            {
                uint wanted = bLarge ? status.m_nProfileHigh : status.m_nProfileLow;
                if (status.m_nProfileHigh * status.m_nProfileLow != 0 && status.m_nCurProfile != wanted)
                {
                    tile.bSaveProfile = true;
                    TileMediaControl(tile, false);
                    TileMediaControl(tile, true);
                }
            }
            else if (status.m_nStreamType == STREAM_TYPE.STREAM_DUAL)
            {
                PROFILE_TYPE wanted = bLarge ? PROFILE_TYPE.PROFILE_6 : PROFILE_TYPE.PROFILE_4;
                if (status.m_nProfileType != wanted)
                    TileProfileTypeControl(tile, wanted);
            }
        }

        /// <summary>A warning shown once per key until it is closed.</summary>
        private void MessageBoxSingleton(string title, string message, string singletoneKey)
        {
            InvokeShowMessage(MessageBoxIcon.Warning, MessageBoxButtons.OK, title, message, false, true, singletoneKey, this);
        }

        private void ShowRecordOffMessage()
        {
            MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_STOP_MANUAL_RECORD"), "RECORD_OFF");
        }

        private void ShowMicSpeakerOFFMessage()
        {
            MessageBoxSingleton(Language.GetInstance().GetText("IDS_CMS_WARNING"), Language.GetInstance().GetText("IDS_CMS_MIC"), "MIC_SPEAKER_OFF");
        }

        /// <summary>
        /// A tile moved on the map: its map position is taken back from its screen position, the
        /// inverse of Get2DPointBy3DPointInMap for the map viewport.
        /// </summary>
        private void Set3DPointByTileRectInMap(Tile tile)
        {
            DxLibD3D11.DxViewport viewport = m_DxGraphics == null ? null : m_DxGraphics.m_DxDeviceMapViewport;
            if (tile == null || viewport == null || viewport.Width == 0 || viewport.Height == 0)
                return;
            float zoom = tile.MapZoomRatioRatio == 0 ? 1 : tile.MapZoomRatioRatio;
            float ndcX = (tile.TileRect.X - viewport.X) * 2 / viewport.Width - 1;
            float ndcY = 1 - (tile.TileRect.Y - viewport.Y) * 2 / viewport.Height;
            tile.Set3DPointInMap(ndcX / zoom, ndcY, 0);
        }

        /// <summary>Loads the map of the tile's layout the first time the map tile is shown.</summary>
        private void CreateMapTile(MapTile mapTile)
        {
            if (mapTile == null || mapTile.m_bMapCreated)
                return;
            mapTile.RestoreMap(m_DxGraphics.dxDevice, m_DxGraphics.m_dxShaderManager);
        }

        private void DisposeMapTile(MapTile mapTile)
        {
            if (mapTile != null)
                mapTile.ReleaseMap();
        }

        /// <summary>A layout was deleted: tiles showing it as a map close it.</summary>
        private void DeleteLayoutOnXScreen(Layout layout)
        {
            MapTile mapTile = m_TileCenter == null ? null : m_TileCenter.GetMapTile();
            if (layout != null && mapTile != null && mapTile.LayoutUID == layout.Uuid)
                DisposeMapTile(mapTile);
        }

        /// <summary>
        /// A tile's control-panel arrow was pressed: the camera pans or tilts as with the tile's own
        /// arrow regions (XScreen_MouseDown), and the tile shows the pressed arrow until mouse up.
        /// </summary>
        private void ControlbuttonCallback(BaseTile tile, REGION_TYPE button)
        {
            Tile videoTile = tile as Tile;
            if (videoTile == null)
                return;
            PTZ_ACTION action;
            switch (button)
            {
                case REGION_TYPE.REGION_TOP: action = PTZ_ACTION.TILT_UP; break;
                case REGION_TYPE.REGION_BOTTOM: action = PTZ_ACTION.TILT_DOWN; break;
                case REGION_TYPE.REGION_LEFT: action = PTZ_ACTION.PAN_LEFT; break;
                case REGION_TYPE.REGION_RIGHT: action = PTZ_ACTION.PAN_RIGHT; break;
                default: return;
            }
            Req_PtzControl(videoTile, action);
            videoTile.ArrowStatus = button;
        }

        /// <summary>A map tile's request goes to the manager like the screen's own.</summary>
        private void Maptile_OnRequest(RequestObj req)
        {
            if (RequestEx != null)
                RequestEx(ref req);
        }

        private void Maptile_DoDragDrop(object data)
        {
            if (data != null)
                DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
        }
    }

    public partial class TileCenter
    {
        /// <summary>Gap in pixels kept between a tile and the screen edge.</summary>
        public const int TILE_GAP = 2;

        /// <summary>Number of tiles the center holds.</summary>
        public int nTileCnt { get { return Count; } }

        public int ScreenWidth
        {
            get { return m_ScreenSize.Width; }
            set { m_ScreenSize.Width = value; }
        }

        public int ScreenHeight
        {
            get { return m_ScreenSize.Height; }
            set { m_ScreenSize.Height = value; }
        }
    }

    public partial class DXGraphics
    {
        /// <summary>Whether the device takes NV12 textures; the GDI+ stand-in device takes only RGB.</summary>
        private bool CheckNV12Texture()
        {
            return false;
        }
    }
}
