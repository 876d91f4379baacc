/*
 * Checks XScreen's tile layout, media requests and drawing inside a borderless 656x519 form. Wall
 * hosts the control and records each MediaRequest with a D_OnMedia delegate that is sent to its
 * manager. It also lets a test open cameras, pump the message loop and capture the screen. Tests
 * hand tiles solid-colour 320x240 JPEGs through D_OnMedia, pump so the frames are decoded and
 * drawn, then compare tile status and captured pixels. Close joins the render thread before the
 * form's windows go.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11;
using Xunit;
using MediaRequest = RENSATO.SSM.Libraries.DataStructure.Control.MediaReq;
using MEDIA = mediaserver.weldelor.objects.MEDIA;

namespace SSM.Tests.XScreen
{
    // 017 XScreen hosted in a Form (under Xvfb): layout, media requests to the manager, frames
    // handed back through the request's D_OnMedia, decoding and drawing through the stand-ins.
    public class XScreenTests
    {
        static readonly Color[] Colors = { Color.FromArgb(200, 0, 0), Color.FromArgb(0, 160, 0), Color.FromArgb(0, 0, 200), Color.FromArgb(230, 140, 0),
            Color.FromArgb(0, 180, 180), Color.FromArgb(180, 0, 180) };

        sealed class Wall : IDisposable
        {
            public readonly Form Form = new Form { Width = 656, Height = 519, FormBorderStyle = FormBorderStyle.None };
            public readonly RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen Screen;
            public readonly List<MediaRequest> Opened = new List<MediaRequest>();
            public readonly DataCenter Data = new DataCenter { SysInfo = new SystemInfo() };

            public Wall(int maxTiles)
            {
                Screen = new RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen(Data) { Dock = DockStyle.Fill };
                Screen.nInitLayoutPattern = TilePatternData.MakeTilePatternData(1, 1);
                Form.Controls.Add(Screen);
                Form.Show();
                Screen.Initialize(1, (ref mediaserver.weldelor.objects.RequestObj req) =>
                {
                    // Only requests with a D_OnMedia delegate are kept, since that delegate is how
                    // Hand delivers frames.
                    foreach (var o in req.m_lstData)
                        if (o is MediaRequest mr && mr.D_OnMedia != null) Opened.Add(mr);
                    return 0;
                }, maxTiles, SCREEN_TYPE.CAMERA, MAN_TYPE.MONITORING, null, false);
            }

            public void OpenCameras(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    // One request per camera with new camera and parent ids, so each call has to
                    // find an empty tile.
                    var req = new List<MediaRequest> { new MediaRequest { Uuid = Guid.NewGuid(), ParentUuid = Guid.NewGuid(), m_nStreamType = STREAM_TYPE.LIVE } };
                    Assert.Equal(0, Screen.MediaOpen_FromEmptyTile(ref req));
                }
            }

            public void Pump(int ms)
            {
                // Runs the message loop every 20 ms; Pump(800) gives 40 rounds.
                for (int waited = 0; waited < ms; waited += 20) { Application.DoEvents(); Thread.Sleep(20); }
            }

            public Bitmap Capture()
            {
                byte[] bmp = null;
                // The capture comes back through deleResScreenCapture; up to 100 pumps of 20 ms,
                // about 2 s, before asserting it arrived.
                Screen.deleResScreenCapture = (ref byte[] b) => bmp = b;
                Screen.GetScreenCapture();
                for (int i = 0; i < 100 && bmp == null; i++) Pump(20);
                Assert.NotNull(bmp);
                return new Bitmap(new MemoryStream(bmp));
            }

            public void Dispose()
            {
                // Tiles first, then Close, then Dispose, so no frame is drawn into a disposed
                // window.
                Screen.MediaClose_AllTiles();
                Close(Form, Screen);
                Form.Dispose();
            }
        }

        /// <summary>
        /// Closes the form of an XScreen: its FormClosing handler stops the render thread, which
        /// is let finish its last frame before the form's windows go (a frame drawn into a gone
        /// window is an X error).
        /// </summary>
        internal static void Close(Form form, RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen screen)
        {
            // Reads the private render thread by reflection; a null thread is allowed, and the
            // join waits up to 5 s inside FormClosing.
            Thread render = (Thread)typeof(RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen)
                .GetField("m_hRenderThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            form.FormClosing += (s, e) => render?.Join(5000);
            form.Close();
        }

        static byte[] Jpeg(Color c)
        {
            // 320x240 is the image size the tests expect each tile to report.
            using (var bmp = new Bitmap(320, 240))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(c);
                var ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        static int Hand(MediaRequest opened, params byte[][] frames)
        {
            // One MEDIA holding every frame as MJPEG; the result is D_OnMedia's code, SUCCESS when
            // the tile takes it.
            var media = new MEDIA();
            foreach (var f in frames)
                media.m_lstFrame.Add(new VideoFrame { m_btFrame = f, m_nCodecType = CODEC_TYPE.MJPEG });
            return opened.D_OnMedia(media);
        }

        static void AssertNear(Color expected, Color actual)
        {
            // Each channel may differ by under 40, which absorbs JPEG and scaling drift; for
            // example, expected (200,0,0) passes for (185,20,10).
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
                "expected " + expected + " got " + actual);
        }

        [Fact]
        public void PatternWithASpanningCell_FramesHandedToTheTiles_AreDrawnInTheirCells()
        {
            // 3x3 grid: cell 0 spans 2x2 at the top left, five single cells around it.
            var pattern = new TilePatternData { m_nTotalColums = 3, m_nTotalRows = 3, ScreenMode = SCREEN_MODE.CAMERA };
            // Tuples are (x, y, span), with equal row and column span: four cells for tile 0 plus
            // five singles fill all nine.
            foreach (var c in new[] { (0, 0, 2), (2, 0, 1), (2, 1, 1), (0, 2, 1), (1, 2, 1), (2, 2, 1) })
                pattern.m_lstTileRect.Add(new TilePatternData.TileRect { m_nX = c.Item1, m_nY = c.Item2, m_nColumnSpan = c.Item3, m_nRowSpan = c.Item3 });
            using (var wall = new Wall(6))
            {
                wall.Screen.SetLayoutPattern(pattern);
                wall.OpenCameras(6);
                Assert.Equal(6, wall.Opened.Count);
                for (int i = 0; i < 6; i++)
                    Assert.Equal((int)RES_CODE.SUCCESS, Hand(wall.Opened[i], Jpeg(Colors[i])));
                wall.Pump(800);

                List<TileStatus> open = wall.Screen.GetMediaOpenedTilesStatus();
                Assert.Equal(6, open.Count);
                Assert.All(open, s => { Assert.Equal(320, s.m_nImgWidth); Assert.Equal(240, s.m_nImgHeight); Assert.True(s.m_bMediaRecved); });
                // Compared sorted, so here only the set of cameras is checked; the pixel checks
                // below tie colours to cells.
                Assert.Equal(wall.Opened.Select(r => r.Uuid).OrderBy(g => g), open.Select(s => s.m_CamUuid).OrderBy(g => g));

                using (Bitmap shot = wall.Capture())
                {
                    // With w = 656, cell 0 covers x below 437; w/2 + w/12 = 328 + 54 = 382 still
                    // falls in it, and 5w/6 = 546 is in the third column.
                    int w = wall.Screen.Width, h = wall.Screen.Height;
                    AssertNear(Colors[0], shot.GetPixel(w / 3, h / 3));
                    AssertNear(Colors[0], shot.GetPixel(w / 2 + w / 12, h / 2 + h / 12));
                    AssertNear(Colors[1], shot.GetPixel(5 * w / 6, h / 6));
                    AssertNear(Colors[2], shot.GetPixel(5 * w / 6, h / 2));
                    AssertNear(Colors[3], shot.GetPixel(w / 6, 5 * h / 6));
                    AssertNear(Colors[4], shot.GetPixel(w / 2, 5 * h / 6));
                    AssertNear(Colors[5], shot.GetPixel(5 * w / 6, 5 * h / 6));
                }
            }
        }

        [Fact]
        public void SwitchingToOneByOne_FirstTileFillsTheScreen_OthersAreClosedButKeepTheirCamera()
        {
            using (var wall = new Wall(4))
            {
                wall.Screen.SetLayoutPattern(TilePatternData.MakeTilePatternData(2, 2));
                wall.OpenCameras(4);
                for (int i = 0; i < 4; i++)
                    Hand(wall.Opened[i], Jpeg(Colors[i]));
                wall.Pump(500);

                // Back to one tile after all four tiles got frames.
                wall.Screen.SetLayoutPattern(TilePatternData.MakeTilePatternData(1, 1));
                wall.Pump(500);

                List<TileStatus> open = wall.Screen.GetMediaOpenedTilesStatus();
                Assert.Single(open);
                Assert.Equal(wall.Opened[0].Uuid, open[0].m_CamUuid);
                // The hidden tiles were closed as "fake": they keep their camera for a later reopen.
                for (int i = 1; i < 4; i++)
                    Assert.False(wall.Screen.GetTileStatusFromCamUID(wall.Opened[i].Uuid)?.m_bMediaOpen ?? false);

                using (Bitmap shot = wall.Capture())
                {
                    // The quarter and three-quarter points both show the first colour, so its tile
                    // fills the screen.
                    AssertNear(Colors[0], shot.GetPixel(wall.Screen.Width / 4, wall.Screen.Height / 4));
                    AssertNear(Colors[0], shot.GetPixel(3 * wall.Screen.Width / 4, 3 * wall.Screen.Height / 4));
                }
                // A frame for a closed tile is refused.
                Assert.NotEqual((int)RES_CODE.SUCCESS, Hand(wall.Opened[1], Jpeg(Colors[1])));
            }
        }

        [Fact]
        public void AutoLayout_OpeningACameraAlreadyShown_OpensNoOtherTile()
        {
            using (var wall = new Wall(4))
            {
                wall.Screen.SetLayoutPattern(TilePatternData.MakeTilePatternData(2, 2));
                // Auto layout is turned on before any camera opens.
                wall.Screen.SetAutoLayoutMode(true);
                wall.OpenCameras(3);
                // The first tile is free again, ahead of the two still open.
                wall.Screen.MediaClose_WithCamUID(wall.Opened[0].Uuid);

                // Reopens the camera already shown in the second tile; the call still returns 0.
                var again = new List<MediaRequest> { new MediaRequest { Uuid = wall.Opened[1].Uuid, ParentUuid = wall.Opened[1].ParentUuid, m_nStreamType = STREAM_TYPE.LIVE } };
                Assert.Equal(0, wall.Screen.MediaOpen_FromEmptyTile(ref again));

                // No new request went out and two tiles remain open, so the freed first tile stays
                // empty.
                Assert.Equal(3, wall.Opened.Count);
                Assert.Equal(2, wall.Screen.GetMediaOpenedTilesStatus().Count);
            }
        }

        [Fact]
        public void SuccessfulMediaOpenResponse_LeavesTheTileOpen()
        {
            using (var wall = new Wall(4))
            {
                wall.Screen.SetLayoutPattern(TilePatternData.MakeTilePatternData(2, 2));
                wall.OpenCameras(1);
                MediaRequest opened = wall.Opened[0];
                // Registers the opened camera in the DataCenter before the response arrives.
                wall.Data.AddChannel(new Camera(opened.Uuid, Guid.Empty));

                // A MEDIA_OPEN answer with SRES_SUCCESS for the same screen id, carrying the
                // opened request itself.
                var response = new mediaserver.weldelor.objects.RequestObj(REQ_TYPE.MEDIA_OPEN) { m_nScreenID = opened.m_nScreenID, m_nResCode = RES_CODE.SRES_SUCCESS };
                response.m_lstData.Add(opened);
                wall.Screen.OnResponse(response);

                Assert.Equal(opened.Uuid, Assert.Single(wall.Screen.GetMediaOpenedTilesStatus()).m_CamUuid);
            }
        }
    }
}
