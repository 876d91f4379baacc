using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DllSystemMan;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.deviceold;
using mediaserver.recorder;
using mediaserver.service;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using XNSHelper;
using Newtonsoft.Json.Linq;
using SSM.Tests.GatewayService;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.DeviceLayer
{
    /// <summary>
    /// A front manager of the hub as the test: joined to SystemMan like the Cs/RTSP/SM managers,
    /// so SystemMan's events for the SM manager (EVT_DEV_CONNECT/DISCONNECT) reach it.
    /// </summary>
    public class TestFrontInput : IManInput
    {
        public readonly BlockingCollection<EventObj> Events = new BlockingCollection<EventObj>();

        public TestFrontInput()
        {
            m_nManType = MAN_TYPE.SM_MAN;
        }

        public override int OnResponse(RequestObj ResObj) { return 0; }

        public override int OnEvent(EventObj EvtObj)
        {
            Events.Add(EvtObj);
            return 0;
        }

        public List<string> Seen = new List<string>();
        public EventObj WaitEvent(EVENT_TYPE type, Guid uuid, int millis)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(millis);
            while (DateTime.UtcNow < until)
            {
                if (Events.TryTake(out EventObj e, 100))
                {
                    Seen.Add(e.m_nCommand + ":" + string.Join(",", e.m_lstData.Select(o => o.GetType().Name + "/" + o.Uuid)));
                    if (e.m_nCommand == type && e.m_lstData.Any(o => o.Uuid == uuid)) return e;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The hub and the device layer joined as Service1.Initialize joins them: SystemMan (singleton)
    /// with DeviceMan on its VIEW (= CONTROL) input and the System Manager client SmClientMan on its
    /// CMS input, the recorder started (Lombok.start) and the managers started. The cameras are the
    /// System Manager's (the stand-in in this process, its data given here: one recorder per stand-in
    /// camera on 127.0.0.1), loaded into the hub by SmClientMan. Requests enter through
    /// SystemMan.RequestEx to the device manager, the call SystemMan's own handlers make once a
    /// request passed its checks (its licence gate stays in force and refuses connects and media
    /// without a licence). The hub's device events for the System Manager client are watched by a
    /// front joined beside it (Front).
    /// </summary>
    public class DeviceLayerFixture : IDisposable
    {
        private const int CameraCount = 12;
        public readonly SystemMan Sys;
        public readonly DeviceMan Dev;
        public readonly SmClientJoin SmClient;
        public readonly TestFrontInput Front = new TestFrontInput();
        private readonly int _firstPort = 47000 + new Random().Next(2000);
        private int _nextCamera;
        private readonly HubState m_Hub;

        public DeviceLayerFixture()
        {
            Sys = SystemMan.GetInstance();
            m_Hub = new HubState(Sys);
            Dev = new DeviceMan();
            SmClient = new SmClientJoin(Sys, CameraData);
            // VIEW and CONTROL name the device manager (021 MAN_TYPE), so one input serves both.
            Dev.AcceptInput(Sys.GetInput(MAN_TYPE.VIEW));
            Sys.AcceptInput(Front);
            Lombok.start();
            Sys.ServiceStart();
            Dev.ServiceStart();
            SmClient.Start(() => Units.inst().GetChannel(CameraUuid(CameraCount - 1)) != null);
        }

        private static Guid CameraUuid(int i) { return new Guid(0x7e000000 + i, 0, 0, new byte[8]); }
        private static Guid DeviceUuid(int i) { return new Guid(0x7d000000 + i, 0, 0, new byte[8]); }

        /// <summary>The System Manager's data: the gateway's recorders, one stand-in camera each.</summary>
        private void CameraData(JObject data)
        {
            JArray recorders = new JArray(), channels = new JArray();
            for (int i = 0; i < CameraCount; i++)
            {
                JObject recorder = (JObject)data["recorders"][0].DeepClone();
                recorder["guid"] = DeviceUuid(i).ToString();
                recorder["name"] = "Device " + i;
                recorder["recorderType"] = 0;
                recorder["deviceId"] = "device-" + i;
                recorders.Add(recorder);
                JObject camera = (JObject)data["channels"][0].DeepClone();
                camera["guid"] = CameraUuid(i).ToString();
                camera["parentGuid"] = camera["componentGuid"] = DeviceUuid(i).ToString();
                camera["name"] = "Stand-in camera " + i;
                camera["deviceId"] = "device-" + i;
                camera["networkInfo"]["portList"]["tcpPort"] = _firstPort + i;
                camera["networkInfo"]["password"] = "";
                channels.Add(camera);
            }
            data["recorders"] = recorders;
            data["channels"] = channels;
        }

        public void Dispose()
        {
            SmClient.Dispose();
            Dev.ServiceStop();
            Dev.Release();
            m_Hub.Dispose();
        }

        /// <summary>Sends a request to the device manager through the hub and waits for its answer.</summary>
        public RequestObj Send(RequestObj req, int millis = 10000)
        {
            RequestObj answer = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.funcOnResponse = res => { answer = res; done.Set(); return 0; };
            int sent = Sys.RequestEx(ref req, MAN_TYPE.DevMan);
            Assert.True(sent == 0, "SystemMan.RequestEx(DevMan) returned " + sent + " (no device manager input on the hub?)");
            Assert.True(done.Wait(millis), "no answer to " + req.m_nCommand);
            return answer;
        }

        /// <summary>The next camera SmClientMan loaded, its stand-in camera on 127.0.0.1 running, connected.</summary>
        public Camera ConnectNewCamera()
        {
            int i = Interlocked.Increment(ref _nextCamera) - 1;
            Camera camera = (Camera)Units.inst().GetChannel(CameraUuid(i));
            StandInCamera.Add("127.0.0.1", camera.NetInfo.GetPort(ADDRESS_TYPE.MANAGE), 1);

            RequestObj answer = Send(Req(REQ_TYPE.CAMERA_CONNECT, camera));
            Assert.Equal(RES_CODE.OK, answer.m_nResCode);
            Assert.True(Front.WaitEvent(EVENT_TYPE.EVT_DEV_CONNECT, camera.Uuid, 10000) != null, camera.Uuid + " connected=" + Dev.Center.FindSession(camera.Uuid)?.IsConnected() + " seen: " + string.Join(" | ", Front.Seen));
            return camera;
        }

        public static RequestObj Req(REQ_TYPE command, params BaseObject[] data)
        {
            RequestObj req = new RequestObj(command);
            req.m_lstData.AddRange(data);
            return req;
        }
    }

    public class DeviceLayerJobTests : IClassFixture<DeviceLayerFixture>
    {
        private readonly DeviceLayerFixture f;

        public DeviceLayerJobTests(DeviceLayerFixture fixture)
        {
            f = fixture;
        }

        private static StandInCamera CameraOf(Camera camera)
        {
            return StandInCamera.Find("127.0.0.1", camera.NetInfo.GetPort(ADDRESS_TYPE.MANAGE));
        }

        [Fact]
        public void CameraConnectAndDisconnectEventsReachSystemMan()
        {
            Camera camera = f.ConnectNewCamera();
            Assert.Equal(ENTITY_STATUS.ON, Units.inst().GetChannel(camera.Uuid).Status);

            // The camera drops: the device layer tells the hub, which updates the camera's status.
            CameraOf(camera).Unplug();
            EventObj lost = f.Front.WaitEvent(EVENT_TYPE.EVT_DEV_DISCONNECT, camera.ParentUuid, 10000);
            Assert.True(lost != null, "connected=" + f.Dev.Center.FindSession(camera.Uuid)?.IsConnected() + " seen: " + string.Join(" | ", f.Front.Seen));
            Assert.Equal(ENTITY_STATUS.CHANNEL_LOST, Units.inst().GetChannel(camera.Uuid).Status);

            // Back on the network: the device center reconnects by itself.
            CameraOf(camera).Plug();
            Assert.NotNull(f.Front.WaitEvent(EVENT_TYPE.EVT_DEV_CONNECT, camera.Uuid, 10000));

            // A disconnect asked for is answered and the session is gone (no reconnect).
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.CAMERA_DISCONNECT, camera)).m_nResCode);
            Assert.Null(f.Dev.Center.FindSession(camera.Uuid));
        }

        [Fact]
        public void LiveMediaOpenDeliversDeviceFramesToTheRequester()
        {
            Camera camera = f.ConnectNewCamera();
            BlockingCollection<MEDIA> frames = new BlockingCollection<MEDIA>();
            MediaReq mediaReq = new MediaReq { Uuid = camera.Uuid, ParentUuid = camera.ParentUuid, m_nProfile = 2, m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA };
            mediaReq.funcOnMedia = m => { frames.Add(m); return 0; };
            RequestObj open = DeviceLayerFixture.Req(REQ_TYPE.MEDIA_OPEN, mediaReq);
            open.m_nSessID = 77;

            RequestObj answer = f.Send(open);
            Assert.Equal(RES_CODE.OK, answer.m_nResCode);
            uint clientMID = ((MediaReq)answer.m_lstData[0]).m_nMediaID;
            Assert.NotEqual(0u, clientMID);

            List<MEDIA> got = new List<MEDIA>();
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (got.Count < 20 && DateTime.UtcNow < until)
            {
                if (frames.TryTake(out MEDIA m, 200)) got.Add(m);
            }
            Assert.True(got.Count >= 20, "frames: " + got.Count);
            Assert.All(got, m => { Assert.Equal(clientMID, m.m_nMediaID); Assert.Equal(camera.Uuid, m.m_Uuid); });
            // The first frame of a stream is a key frame (SPS first), profile 2 is 640x360 H.264.
            VideoFrame first = (VideoFrame)got[0].frames[0];
            Assert.Equal(FRAME_TYPE.I_FRAME, first.m_nFrameType);
            Assert.Equal(0x67, first.raw[4]);
            Assert.Equal(640, first.m_nWidth);
            Assert.Equal(CODEC_TYPE.H264, first.m_nCodecType);

            // Closing the client's media stops its frames.
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_CLOSE, new MediaReq { Uuid = camera.Uuid, m_nMediaID = clientMID })).m_nResCode);
            Thread.Sleep(300);
            while (frames.TryTake(out _)) { }
            Thread.Sleep(500);
            Assert.Empty(frames);
        }

        [Fact]
        public void PtzMoveAndPresetListReachTheCamera()
        {
            Camera camera = f.ConnectNewCamera();
            // A move as 025 ptzcontrol.cgi names it (Pan > 0).
            PtzCtrl move = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.cmd_center, m_nAction = PTZ_ACTION.action_right, m_nSpeed = 100 };
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, move)).m_nResCode);
            Thread.Sleep(600);
            PtzCtrl stop = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.MOVE, m_nAction = PTZ_ACTION.MOVE_STOP };
            RequestObj stopped = f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, stop));
            Assert.Equal(RES_CODE.OK, stopped.m_nResCode);
            float pan = ((PtzCtrl)stopped.m_lstData[0]).m_fPan;
            Assert.True(pan > 0, "pan " + pan);

            // Store the position as preset 3, then list the presets as 025 ptzconfig.cgi asks for them.
            PtzCtrl add = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.PRESET, m_nAction = PTZ_ACTION.ADD_PRESET };
            add.m_lstItem.Add(new PtzCtrl.ListItem(3, "gate", 0, 0, 0, 0));
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, add)).m_nResCode);
            PtzCtrl list = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.PTZ_COMMAND_VIEW_PRESET, m_nAction = PTZ_ACTION.PTZ_ACTION_VIEW_LIST };
            RequestObj listed = f.Send(DeviceLayerFixture.Req(REQ_TYPE.REQ_GET, list));
            Assert.Equal(RES_CODE.OK, listed.m_nResCode);
            PtzCtrl.ListItem item = Assert.Single(((PtzCtrl)listed.m_lstData[0]).m_lstItem, i => i.m_nIndex == 3);
            Assert.Equal("gate", item.m_strName);
            Assert.Equal(pan, item.m_fPan);
        }

        [Fact]
        public void RecordStartStopThenCalendarAndTimelineAnswerFromTheRecorder()
        {
            Camera camera = f.ConnectNewCamera();
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.DEVICE_RECORD_START, camera)).m_nResCode);
            Thread.Sleep(2500);
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.DEVICE_RECORD_STOP, camera)).m_nResCode);
            DateTime after = DateTime.UtcNow.AddSeconds(1);

            // As the web server asks: the device in Uuid, the camera in the camera list.
            DateTime today = DateTime.Now;
            SearchTime calendar = new SearchTime { Uuid = camera.ParentUuid, m_tStart = new SYSTEM_TIME(today), m_tEnd = new SYSTEM_TIME(today) };
            calendar.m_lstCamUuid.Add(camera.Uuid);
            RequestObj cal = f.Send(DeviceLayerFixture.Req(REQ_TYPE.SEARCH_CALENDAR, calendar));
            Assert.Equal(RES_CODE.OK, cal.m_nResCode);
            Assert.Equal(1, calendar.m_aCalendar[today.Day - 1]);
            // Only today has recordings, and the day the recording began when it ran over midnight.
            int began = before.AddSeconds(1).ToLocalTime().Day;
            Assert.All(Enumerable.Range(1, 31).Where(d => calendar.m_aCalendar[d - 1] != 0), d => Assert.True(d == today.Day || d == began, "day " + d));

            SearchOverlapTrack overlap = new SearchOverlapTrack { Uuid = camera.Uuid, m_tStart = new SYSTEM_TIME(before.AddMinutes(-5)), m_tEnd = new SYSTEM_TIME(after.AddMinutes(5)) };
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.OVERLAP_TRACK_INFO, overlap)).m_nResCode);
            int track = Assert.Single(overlap.m_lstTrackID);

            SearchTime timeline = new SearchTime { Uuid = camera.Uuid, m_nTrackID = track, m_tStart = new SYSTEM_TIME(before.AddMinutes(-5)), m_tEnd = new SYSTEM_TIME(after.AddMinutes(5)) };
            RequestObj tl = f.Send(DeviceLayerFixture.Req(REQ_TYPE.SEARCH_TIMELINE, timeline));
            Assert.Equal(RES_CODE.OK, tl.m_nResCode);
            SearchTime.Record rec = Assert.Single(timeline.m_lstRecData);
            TimeSpan length = rec.m_tEnd.ToDateTime() - rec.m_tStart.ToDateTime();
            Assert.InRange(length.TotalSeconds, 1.5, 4.5);
            Assert.InRange(rec.m_tStart.ToDateTime(), before.AddSeconds(-1), after);
            // Another track has nothing.
            SearchTime other = new SearchTime { Uuid = camera.Uuid, m_nTrackID = track + 1, m_tStart = timeline.m_tStart, m_tEnd = timeline.m_tEnd };
            f.Send(DeviceLayerFixture.Req(REQ_TYPE.SEARCH_TIMELINE, other));
            Assert.Empty(other.m_lstRecData);
        }

        [Fact]
        public void AutoRecoveryBackupFillsTheRecordingGapFromTheCamera()
        {
            Camera camera = f.ConnectNewCamera();
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.DEVICE_RECORD_START, camera)).m_nResCode);
            Thread.Sleep(1500);

            // The camera drops for a few seconds; it keeps recording on its own storage.
            DateTime dropped = DateTime.UtcNow;
            CameraOf(camera).Unplug();
            Assert.NotNull(f.Front.WaitEvent(EVENT_TYPE.EVT_DEV_DISCONNECT, camera.ParentUuid, 10000));
            Assert.Single(Rows(camera));
            Thread.Sleep(4000);
            CameraOf(camera).Plug();
            Assert.NotNull(f.Front.WaitEvent(EVENT_TYPE.EVT_DEV_CONNECT, camera.Uuid, 10000));
            DateTime back = DateTime.UtcNow;
            // Until the backup ran, the recorder has nothing for the gap (it plays back after 5 s).
            Assert.Empty(Lombok.recorder_service.GetEngine().SearchTimeline(CommUtil.GetNextSeqID(), camera.Uuid.ToString(), dropped.AddSeconds(1), back.AddSeconds(-1)));

            // Overlap track, timeline, playback of the gap into the recorder, close: the row goes.
            DateTime until = DateTime.UtcNow.AddSeconds(40);
            while (Rows(camera).Count > 0 && DateTime.UtcNow < until)
            {
                Thread.Sleep(250);
            }
            Assert.Empty(Rows(camera));

            List<RecordRange> inGap = Lombok.recorder_service.GetEngine().SearchTimeline(CommUtil.GetNextSeqID(), camera.Uuid.ToString(), dropped.AddSeconds(1), back.AddSeconds(-1));
            Assert.NotEmpty(inGap);
            TimeSpan covered = TimeSpan.FromTicks(inGap.Sum(r => (r.End - r.Start).Ticks));
            // The recorder keeps whole seconds: the gap's inside is covered but for a second at most.
            TimeSpan inside = back.AddSeconds(-1) - dropped.AddSeconds(1);
            Assert.True(covered >= inside - TimeSpan.FromSeconds(1), "covered " + covered + " of " + inside);
            f.Send(DeviceLayerFixture.Req(REQ_TYPE.DEVICE_RECORD_STOP, camera));
        }

        [Fact]
        public void LiveMediaIsSharedPerProfileAndClosesWithItsLastClient()
        {
            Camera camera = f.ConnectNewCamera();
            BlockingCollection<MEDIA> a = new BlockingCollection<MEDIA>(), b = new BlockingCollection<MEDIA>();
            uint midA = Open(camera, 1, a), midB = Open(camera, 1, b);
            Assert.NotEqual(midA, midB);
            // One device media (channel, profile) with a receiver per client.
            Assert.Single(f.Dev.Center.FindSession(camera.Uuid).GetAllLiveMediaInfo());
            Assert.True(a.TryTake(out _, 3000) && b.TryTake(out _, 3000));

            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_CLOSE, new MediaReq { Uuid = camera.Uuid, m_nMediaID = midA })).m_nResCode);
            Thread.Sleep(300);
            while (b.TryTake(out _)) { }
            Assert.True(b.TryTake(out MEDIA stillB, 3000), "the other client lost its media");
            Assert.Equal(midB, stillB.m_nMediaID);

            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_CLOSE, new MediaReq { Uuid = camera.Uuid, m_nMediaID = midB })).m_nResCode);
            Assert.Empty(f.Dev.Center.FindSession(camera.Uuid).GetAllLiveMediaInfo());
            // A second close of the same client media finds nothing.
            Assert.Equal(RES_CODE.VIDEO_STREAM_NOT_FOUND, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_CLOSE, new MediaReq { Uuid = camera.Uuid, m_nMediaID = midB })).m_nResCode);
        }

        private uint Open(Camera camera, uint profile, BlockingCollection<MEDIA> sink)
        {
            MediaReq mediaReq = new MediaReq { Uuid = camera.Uuid, m_nProfile = profile, m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA };
            mediaReq.funcOnMedia = m => { sink.Add(m); return 0; };
            RequestObj answer = f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_OPEN, mediaReq));
            Assert.Equal(RES_CODE.OK, answer.m_nResCode);
            return ((MediaReq)answer.m_lstData[0]).m_nMediaID;
        }

        [Fact]
        public void ConnectSendsTheCameraAccountAndReportsRefusal()
        {
            int port = 46000 + new Random().Next(900);
            StandInCamera stand = StandInCamera.Add("127.0.0.1", port, 1);
            stand.User = "admin";
            stand.Password = "cam-pass";
            BaseComponent device = new BaseComponent(Guid.NewGuid(), Guid.Empty, CHANNEL_TYPE.MEDIA_DEVICE);
            Camera camera = new Camera(Guid.NewGuid(), device.Uuid);
            camera.NetInfo.SetAddress(ADDRESS_TYPE.MANAGE, "127.0.0.1", (ushort)port);
            camera.NetInfo.m_strID = StrongPW.EncryptUserID("admin");           // stored forms, as the System Manager sends them
            camera.NetInfo.m_strPassword = StrongPW.EncryptPassword("wrong");
            Units.inst().AddChannel(device);
            Units.inst().AddChannel(camera);

            Assert.Equal(RES_CODE.COMMON_ERROR, f.Send(DeviceLayerFixture.Req(REQ_TYPE.CAMERA_CONNECT, camera)).m_nResCode);
            Assert.False(f.Dev.Center.FindSession(camera.Uuid).IsConnected());

            camera.NetInfo.m_strPassword = StrongPW.EncryptPassword("cam-pass");
            Assert.Equal(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.CAMERA_CONNECT, camera)).m_nResCode);
            Assert.NotNull(f.Front.WaitEvent(EVENT_TYPE.EVT_DEV_CONNECT, camera.Uuid, 10000));

            // Without a MANAGE address there is nothing to connect to.
            Camera bare = new Camera(Guid.NewGuid(), device.Uuid);
            Assert.Equal(RES_CODE.RES_PARAM_INVALID, f.Send(DeviceLayerFixture.Req(REQ_TYPE.CAMERA_CONNECT, bare)).m_nResCode);
        }

        [Fact]
        public void RequestsForUnknownCamerasOrUnknownActionsAreAnsweredWithErrors()
        {
            Guid nobody = Guid.NewGuid();
            Assert.Equal(RES_CODE.VIDEO_STREAM_NOT_FOUND, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_OPEN, new MediaReq { Uuid = nobody, m_nProfile = 1 })).m_nResCode);
            Assert.Equal(RES_CODE.NOT_FOUND_CHANNEL, f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, new PtzCtrl { Uuid = nobody, m_nAction = PTZ_ACTION.MOVE_LEFT })).m_nResCode);
            Assert.Equal(RES_CODE.NOT_FOUND_CHANNEL, f.Send(DeviceLayerFixture.Req(REQ_TYPE.DEVICE_RECORD_START, new Camera(nobody, Guid.Empty))).m_nResCode);

            Camera camera = f.ConnectNewCamera();
            // An action that is no move, preset or stop is not sent to the camera.
            Assert.Equal(RES_CODE.NOT_SUPPORT, f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, new PtzCtrl { Uuid = camera.Uuid, m_nAction = PTZ_ACTION.IRIS_OPEN })).m_nResCode);
            // Going to a preset the camera does not have is refused by the camera.
            PtzCtrl go = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.MOVE_TO_PRESET, m_nAction = PTZ_ACTION.GOTO_PRESET };
            go.m_lstItem.Add(new PtzCtrl.ListItem(99, "", 0, 0, 0, 0));
            Assert.NotEqual(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.PTZ_CONTROL, go)).m_nResCode);
            // A profile the camera does not have gives no media, and nothing stays open.
            MediaReq bad = new MediaReq { Uuid = camera.Uuid, m_nProfile = 9 };
            Assert.NotEqual(RES_CODE.OK, f.Send(DeviceLayerFixture.Req(REQ_TYPE.MEDIA_OPEN, bad)).m_nResCode);
            Assert.Empty(f.Dev.Center.FindSession(camera.Uuid).GetAllLiveMediaInfo());
        }

        private static List<AutoRecoveryBackup> Rows(Camera camera)
        {
            List<AutoRecoveryBackup> rows = new List<AutoRecoveryBackup>();
            Lombok.recorder_service.GetAutoRecoveryBackupFromDB(camera.Uuid.ToString(), rows);
            return rows;
        }
    }
}
