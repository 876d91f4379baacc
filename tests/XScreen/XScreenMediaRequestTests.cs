/*
 * Hosts an XScreen in a form, gives it a callback that collects every MediaRequest it sends, and
 * opens three cameras with a single MediaOpen_FromEmptyTile call. The test checks that the
 * requests go out in camera order. It also checks that three tiles report open media and that each
 * request gets a different tile id written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11;
using Xunit;
using MediaRequest = RENSATO.SSM.Libraries.DataStructure.Control.MediaReq;

namespace SSM.Tests.XScreen
{
    // 017 XScreen hosted in a Form (under Xvfb): one media request naming several cameras.
    public class XScreenMediaRequestTests
    {
        [Fact]
        public void OneRequestWithThreeCameras_OpensThreeTilesAndWritesTheirIdsBack()
        {
            var sent = new List<MediaRequest>();
            using (var form = new Form { Width = 656, Height = 519 })
            {
                var screen = new RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11.XScreen(new DataCenter { SysInfo = new SystemInfo() }) { Dock = DockStyle.Fill };
                // Set before the control joins the form; the 2x2 layout set after Initialize gives
                // four tiles for the three cameras.
                screen.nInitLayoutPattern = TilePatternData.MakeTilePatternData(1, 1);
                form.Controls.Add(screen);
                form.Show();
                // Screen id 1 and at most 4 tiles; the callback returns 0 for every request it is
                // handed.
                screen.Initialize(1, (ref mediaserver.weldelor.objects.RequestObj req) =>
                {
                    sent.AddRange(req.m_lstData.OfType<MediaRequest>());
                    return 0;
                }, 4, SCREEN_TYPE.CAMERA, MAN_TYPE.MONITORING, null, false);
                screen.SetLayoutPattern(TilePatternData.MakeTilePatternData(2, 2));
                try
                {
                    var cameras = Enumerable.Range(0, 3).Select(i => new MediaRequest { Uuid = Guid.NewGuid(), ParentUuid = Guid.NewGuid(), m_nStreamType = STREAM_TYPE.LIVE }).ToList();
                    var request = new List<MediaRequest>(cameras);

                    // Passed by ref, so the tile ids below are read from the list as the call
                    // leaves it.
                    Assert.Equal(0, screen.MediaOpen_FromEmptyTile(ref request));

                    Assert.Equal(cameras.Select(c => c.Uuid), sent.Select(r => r.Uuid));
                    Assert.Equal(3, screen.GetMediaOpenedTilesStatus().Count);
                    // Each request learns the tile it was opened in, one tile each.
                    Assert.Equal(3, request.Select(r => r.m_nTileID).Distinct().Count());
                }
                finally
                {
                    // Tiles are closed before the form goes.
                    screen.MediaClose_AllTiles();
                    // Closing (not only disposing) the form stops XScreen's render thread.
                    XScreenTests.Close(form, screen);
                }
            }
        }
    }
}
