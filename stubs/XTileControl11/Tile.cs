// Stand-in for the absent console client's tile library (XTileControl11), its working core: a
// tile's place on the screen, its media state, the frames it is handed, their decoding (decoder
// stand-in) and drawing (renderer stand-in, stubs/XScreenDevices).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DecoderLibrary;
using DxLibD3D11;
using DxLibD3D11Sound;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.MediaProcessings.XTileControl11
{
    public partial class BaseTile
    {
        protected XParams m_Params = new XParams();

        public TileStatus Status { get; set; } = new TileStatus();
        public uint nTileID { get; set; }
        public Guid nCamUID { get { return Status.m_CamUuid; } }

        /// <summary>The tile's cell on the screen.</summary>
        public Rectangle TileRect { get; protected set; }
        /// <summary>The part of the cell the picture takes (all of it, or less to keep the aspect ratio).</summary>
        public Rectangle DispRect { get; protected set; }

        public bool bSelected { get { return Status.m_bSelect; } set { Status.m_bSelect = value; } }
        public bool bVisible { get { return Status.m_bVisible; } set { Status.m_bVisible = value; } }
        public bool bLocated { get { return Status.m_bLocated; } set { Status.m_bLocated = value; } }
        public bool bFullScreen { get { return Status.m_bFullScreen; } set { Status.m_bFullScreen = value; } }
        public bool bKeepAspectRatio { get { return Status.m_bKeepAspectRatio; } set { Status.m_bKeepAspectRatio = value; } }
        public bool bSetupMode { get; set; }
        public bool bHide { get; set; }

        public virtual void SetXParams(XParams param) { m_Params = param ?? new XParams(); }

        public virtual void SetTileRect(Rectangle rect, Size screenSize)
        {
            TileRect = rect;
            DispRect = rect;
        }

        public virtual void Render(bool drawSelectLine) { }

        public virtual void Dispose() { }
    }

    public partial class Tile
    {
        private readonly object frameLock = new object();
        private readonly Queue<BaseFrame> frames = new Queue<BaseFrame>();
        private readonly VideoDecoder decoder = new VideoDecoder();
        private Bitmap decodedPicture;
        private Bitmap shownPicture;
        private DxTexture texture;
        private DxDevice dxDevice;
        private DxSprite dxSprite;
        private DxLine dxLine;

        /// <summary>Frames waiting to be decoded beyond this many are dropped (oldest first).</summary>
        private const int MAX_QUEUED_FRAMES = 30;

        public int m_nFakeCloseState;
        public DeleRegisterDecodingThread RegisterDecodingThread;
        public DeleUnregisterDecodingThread UnregisterDecodingThread;
        public DeleOnDecodedVideoFrame OnDecodedVideoFrame;
        public DeleOnNotifyReceiveMedia OnNotifyReceiveMedia;
        public DeleOnPlaybackTime OnPlaybackTime;

        public Tile(Control owner, uint nScreenID, uint nTileID, DataCenter dataCenter, bool qsvSupport, bool nv12Support)
        {
            this.nTileID = nTileID;
            Status.m_nScreenID = nScreenID;
            Status.m_nTileID = nTileID;
        }

        public void Initialize(DxSoundDevice dsDevice, DxDevice device, DxShaderManager shaderManager, DxCamera camera, DxSprite sprite,
            DxLine line, DxTexture[] commonTextures, DxAnmatedTexture waitTexture)
        {
            dxDevice = device;
            dxSprite = sprite;
            dxLine = line;
        }

        /// <summary>The renderer was rebuilt after a lost device: the tile draws with its new device, sprite and line.</summary>
        public void ResetDxDevice(DxDevice dx, DxShaderManager shader, DxCamera camera, DxSprite dxSprite, DxLine dxLine,
            DxTexture[] lstTexture, DxAnmatedTexture aniTexture)
        {
            lock (frameLock)
            {
                dxDevice = dx;
                this.dxSprite = dxSprite;
                this.dxLine = dxLine;
            }
        }

        public XParams GetParams() { return m_Params; }

        public bool bMediaOpen { get { return Status.m_bMediaOpen; } set { Status.m_bMediaOpen = value; } }
        public bool bMediaRecved { get { return Status.m_bMediaRecved; } set { Status.m_bMediaRecved = value; } }
        public Guid nDeviceUID { get { return Status.m_DeviceUuid; } }
        public uint nMediaID { get { return Status.m_nMediaID; } }
        public STREAM_TYPE nStreamType { get { return Status.m_nStreamType; } }
        public uint nCurProfile { get { return Status.m_nCurProfile; } }
        public SYSTEM_TIME tRecTime { get; set; }
        /// <summary>Decoding load of the tile for the decoding pool: grows with the picture size.</summary>
        public int DecodingUsageScore
        {
            get { return bMediaOpen ? Math.Max(1, Status.m_nImgWidth * Status.m_nImgHeight / (1920 * 1080 / 25)) : 0; }
        }

        /// <summary>Marks the tile open on a stream; a decoding thread takes the tile on.</summary>
        public void MediaOpen(STREAM_TYPE nStreamType, Guid nDeviceUID, Guid nCamUID, uint nProfile, uint nMediaID, SYSTEM_TIME tStart, bool bRes,
            int nTrackID, CHANNEL_SUB_TYPE nChannelSubType, bool isNoRight, PROFILE_TYPE nProfileType, bool bBackupPb, Guid playbackSessionID)
        {
            Status.m_nStreamType = nStreamType;
            Status.m_DeviceUuid = nDeviceUID;
            Status.m_CamUuid = nCamUID;
            Status.m_nCurProfile = nProfile;
            Status.m_nMediaID = nMediaID;
            Status.m_nTrackID = nTrackID;
            Status.m_nChannelSubType = nChannelSubType;
            Status.m_bNoRight = isNoRight;
            Status.m_nProfileType = nProfileType;
            Status.m_PlaybackSessionID = playbackSessionID;
            Status.m_bConnect = bRes;
            Status.m_bFakeMediaClosed = false;
            tRecTime = tStart;
            bMediaOpen = true;
            RegisterDecodingThread?.Invoke(this);
        }

        /// <summary>Closes the stream and forgets the camera.</summary>
        public void MediaClose()
        {
            Close();
            Status.ResetMediaStatus(false);
            Status.m_bMediaOpen = false;
        }

        /// <summary>Closes the stream but keeps the camera, so the tile can be opened again on it.</summary>
        public void MediaCloseFakeTile()
        {
            Close();
            Status.ResetMediaStatus(true);
            Status.m_bMediaOpen = false;
        }

        private void Close()
        {
            UnregisterDecodingThread?.Invoke(this);
            lock (frameLock)
            {
                frames.Clear();
                decodedPicture?.Dispose();
                decodedPicture = null;
                shownPicture?.Dispose();
                shownPicture = null;
                texture?.Dispose();
                texture = null;
            }
        }

        /// <summary>Media from the manager: the video frames are queued for decoding.</summary>
        public int OnMedia(MediaObj media)
        {
            if (media == null || !bMediaOpen)
                return (int)RES_CODE.ERR_NOT_CONNECTED;
            bool first = !bMediaRecved;
            lock (frameLock)
            {
                foreach (BaseFrame frame in media.m_lstFrame)
                {
                    if (frame == null || frame.nMediaType != MEDIA_TYPE.VIDEO)
                        continue;
                    frames.Enqueue(frame);
                    m_nReceivedFPS_calc++;
                    m_nBandwidth_calc += frame.nLength;
                    while (frames.Count > MAX_QUEUED_FRAMES)
                    {
                        frames.Dequeue();
                        m_nDeletedFPS_calc++;
                    }
                }
            }
            bMediaRecved = true;
            if (first)
                OnNotifyReceiveMedia?.Invoke(this);
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>Decodes the oldest queued frame into the tile's next picture.</summary>
        public void DecodeNextVideoFrame()
        {
            BaseFrame frame;
            lock (frameLock)
            {
                if (frames.Count == 0)
                    return;
                frame = frames.Dequeue();
            }
            Bitmap picture = decoder.Decode(frame.m_btFrame, frame.nLength);
            if (picture == null)
            {
                m_nLossFPS_calc++;
                return;
            }
            m_nDecFPS_calc++;
            m_nFirstFrameDecoded++;
            Status.m_nImgWidth = picture.Width;
            Status.m_nImgHeight = picture.Height;
            Status.m_nVideoCodec = frame.m_nCodecType;
            tRecTime = frame.m_tRecTime;
            lock (frameLock)
            {
                decodedPicture?.Dispose();
                decodedPicture = picture;
            }
            if (OnDecodedVideoFrame != null)
                OnDecodedVideoFrame(nMediaID, (ushort)picture.Width, (ushort)picture.Height, frame.m_tRecTime, Pixels(picture));
            if (nStreamType != STREAM_TYPE.LIVE)
                OnPlaybackTime?.Invoke(nTileID, nMediaID, frame.m_tRecTime);
        }

        /// <summary>The decoded picture becomes the texture the tile draws.</summary>
        public void RenderNextVideoFrame()
        {
            lock (frameLock)
            {
                if (decodedPicture == null || dxDevice == null)
                    return;
                texture?.Dispose();
                texture = new DxTexture(dxDevice.PtrOutDevice, dxDevice.PtrOutDeviceContext, new Bitmap(decodedPicture));
                shownPicture?.Dispose();
                shownPicture = decodedPicture;
                decodedPicture = null;
            }
        }

        public override void SetTileRect(Rectangle rect, Size screenSize)
        {
            TileRect = rect;
            DispRect = FitPicture(rect);
        }

        /// <summary>
        /// The picture's place in the cell: the whole cell, or with KeepAspectRatio the largest
        /// rectangle of the picture's aspect ratio, centred. E.g. a 320x240 picture in a 400x200
        /// cell takes 266x200 at x+67.
        /// </summary>
        private Rectangle FitPicture(Rectangle cell)
        {
            int w = Status.m_nImgWidth, h = Status.m_nImgHeight;
            if (!bKeepAspectRatio || w <= 0 || h <= 0 || cell.Width <= 0 || cell.Height <= 0)
                return cell;
            if ((long)cell.Width * h > (long)cell.Height * w)
            {
                int fitW = (int)((long)cell.Height * w / h);
                return new Rectangle(cell.X + (cell.Width - fitW) / 2, cell.Y, fitW, cell.Height);
            }
            int fitH = (int)((long)cell.Width * h / w);
            return new Rectangle(cell.X, cell.Y + (cell.Height - fitH) / 2, cell.Width, fitH);
        }

        /// <summary>Draws the tile's picture in its cell, and a frame around a selected tile.</summary>
        public override void Render(bool drawSelectLine)
        {
            if (!bVisible || TileRect.Width <= 0 || TileRect.Height <= 0 || dxSprite == null)
                return;
            DxTexture tex;
            lock (frameLock)
            {
                tex = texture;
                if (tex != null)
                {
                    DispRect = FitPicture(TileRect);
                    dxSprite.Begin();
                    dxSprite.Draw2DF(tex.PtrOutTextureView, new Rectangle(0, 0, tex.Width, tex.Height), DispRect.Size, DispRect.Location, Color.White.ToArgb());
                    dxSprite.End();
                    nRenderIPS++;
                }
            }
            if (dxLine != null)
            {
                dxLine.DrawRectangle(TileRect, Color.FromArgb(64, 64, 64), 1);
                if (drawSelectLine && bSelected)
                    dxLine.DrawRectangle(TileRect, Color.FromArgb(255, 200, 0), 2);
            }
        }

        /// <summary>The picture the tile shows now, as 32-bit BGRA rows.</summary>
        public void GetCaptureImage(ref int nWidth, ref int nHeight, ref byte[] btImage)
        {
            lock (frameLock)
            {
                Bitmap shown = shownPicture;
                if (shown == null)
                {
                    nWidth = 0; nHeight = 0; btImage = null;
                    return;
                }
                nWidth = shown.Width;
                nHeight = shown.Height;
                btImage = Pixels(shown);
            }
        }

        private static byte[] Pixels(Bitmap picture)
        {
            BitmapData data = picture.LockBits(new Rectangle(0, 0, picture.Width, picture.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return bytes;
            }
            finally { picture.UnlockBits(data); }
        }

        public override void Dispose()
        {
            Close();
            decoder.Dispose();
        }
    }
}
