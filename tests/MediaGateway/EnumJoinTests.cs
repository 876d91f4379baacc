using System;
using System.Collections.Concurrent;
using System.Reflection;
using DllSmClientMan;
using DllSystemMan;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.deviceold;
using mediaserver.service;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using Xunit;

namespace SSM.Tests.GatewayService
{
    /// <summary>A front manager of the hub in the place of the type given (the RTSP server's by default): it sends requests and keeps the answers.</summary>
    public class TestFrontMan : BaseMan
    {
        public readonly BlockingCollection<RequestObj> Answers = new BlockingCollection<RequestObj>();
        public readonly IManInput Input;

        public TestFrontMan(MAN_TYPE type = MAN_TYPE.RTSPSERVER_MAN)
        {
            m_nManType = type;
            Input = new FrontInput(this);
        }

        /// <summary>Sends as CsServerMan.RequestEx does: this manager pushed as requestor, the hub's input called.</summary>
        public RequestObj Send(RequestObj req, int millis = 10000)
        {
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.PushRequestor(m_nManType);
            Input.Request(ref req);
            DateTime until = DateTime.UtcNow.AddMilliseconds(millis);
            while (DateTime.UtcNow < until)
            {
                if (Answers.TryTake(out RequestObj answer, 100) && answer.m_nSeqID == req.m_nSeqID) return answer;
            }
            throw new TimeoutException("no answer to " + req.m_nCommand + "/" + req.m_nSubCommand);
        }

        public override int AcceptInput(IManInput Input) { return 0; }
        public override int ServiceStart() { return 0; }
        public override int ServiceStop() { return 0; }
        public override int Request(ref RequestObj ReqObj) { return 0; }
        public override int OnResponse(RequestObj ResObj) { Answers.Add(ResObj); return 0; }
        public override int OnEvent(EventObj EvtObj) { return 0; }

        private class FrontInput : IManInput
        {
            public FrontInput(TestFrontMan man) : base(man) { m_nManType = man.m_nManType; }
            public override int OnResponse(RequestObj ResObj) { return ((TestFrontMan)m_BaseMan).OnResponse(ResObj); }
            public override int OnEvent(EventObj EvtObj) { return ((TestFrontMan)m_BaseMan).OnEvent(EvtObj); }
        }
    }

    /// <summary>The gateway's device manager, keeping a copy of each request that reaches it.</summary>
    public class SeenDeviceMan : DeviceMan
    {
        public readonly BlockingCollection<RequestObj> Seen = new BlockingCollection<RequestObj>();

        public override int Request(ref RequestObj ReqObj)
        {
            Seen.Add(ReqObj);
            return base.Request(ref ReqObj);
        }

        public RequestObj WaitFor(REQ_TYPE command, int millis = 10000)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(millis);
            while (DateTime.UtcNow < until)
            {
                if (Seen.TryTake(out RequestObj req, 100) && req.m_nCommand == command) return req;
            }
            return null;
        }
    }

    /// <summary>
    /// The hub joined as Service1.Initialize joins it: SystemMan with the device manager on its VIEW
    /// input and the System Manager client on its CMS input, a front manager accepted as an input.
    /// </summary>
    public class GatewayHubFixture : IDisposable
    {
        public readonly SystemMan Sys = SystemMan.GetInstance();
        public readonly SeenDeviceMan Dev = new SeenDeviceMan();
        public readonly SmClientMan Sm = new SmClientMan();
        public readonly TestFrontMan Front = new TestFrontMan();
        private readonly HubState m_Hub;

        public GatewayHubFixture()
        {
            m_Hub = new HubState(Sys);
            Sys.AcceptInput(Front.Input);
            Dev.AcceptInput(Sys.GetInput(MAN_TYPE.VIEW));
            Sm.AcceptInput(Sys.GetInput(MAN_TYPE.CMS));
            Lombok.start();
            if (Sys.Status == SERVICE_STATUS.SERVICE_STOPPED) Sys.ServiceStart();
            Dev.ServiceStart();
        }

        public void Dispose()
        {
            Dev.ServiceStop();
            Dev.Release();
            m_Hub.Dispose();
        }
    }

    /// <summary>Answers that come back to SystemMan reach the Res_* handler of the request that went out.</summary>
    public class EnumJoinTests : IClassFixture<GatewayHubFixture>
    {
        private readonly GatewayHubFixture f;

        public EnumJoinTests(GatewayHubFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void CameraDeleteIsAnsweredThroughResCameraDelete()
        {
            if (GlobalValue.RecordingServerUuid == Guid.Empty) GlobalValue.RecordingServerUuid = Guid.NewGuid();
            if (Units.inst().GetChannel(GlobalValue.RecordingServerUuid) == null)
                Units.inst().AddChannel(new BaseComponent(GlobalValue.RecordingServerUuid, Guid.Empty, CHANNEL_TYPE.RECORDING_SERVER));
            Camera camera = new Camera(Guid.NewGuid(), GlobalValue.RecordingServerUuid);
            camera.m_strDeviceID = "delete-" + camera.Uuid;
            Units.inst().AddChannel(camera);

            RequestObj delete = new RequestObj(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST);
            delete.m_lstData.Add(camera);
            RequestObj answer = f.Front.Send(delete);

            // Req_CameraDelete removed the channel; Res_CameraDelete took the device layer's answer,
            // passed it to the System Manager side (m_nParam 3) and answered the requester on its return.
            Assert.Null(Units.inst().GetChannel(camera.Uuid));
            Assert.Equal(REQ_TYPE.DELETE_OBJECT, answer.m_nCommand);
            Assert.Equal(3, answer.m_nParam);
        }

        [Fact]
        public void TalkAudioReachesTheDeviceManager()
        {
            // AudioCapture (which needs the native audio encoder, not on this machine) hands each
            // encoded chunk and its final stop to the callback SystemMan gives it.
            Del_TalkMediaData onTalkMediaData = (Del_TalkMediaData)Delegate.CreateDelegate(typeof(Del_TalkMediaData), f.Sys,
                typeof(SystemMan).GetMethod("OnTalkMediaData", BindingFlags.NonPublic | BindingFlags.Instance));
            Guid camera = Guid.NewGuid(), device = Guid.NewGuid();
            byte[] chunk = { 1, 2, 3, 4 };

            onTalkMediaData(camera, device, CODEC_TYPE.CODEC_G711U, chunk, REQ_TYPE.REQ_TALK_MEDIA_DATA, null, MAN_TYPE.RTSPSERVER_MAN);
            RequestObj data = f.Dev.WaitFor(REQ_TYPE.TALK_MEDIA_DATA);
            Assert.NotNull(data);
            MediaTalkCtrl talk = (MediaTalkCtrl)data.m_lstData[0];
            Assert.Equal(camera, talk.m_lstEntry[0].m_Uuid);
            Assert.Equal(chunk, talk.m_btFrameData);

            onTalkMediaData(camera, device, CODEC_TYPE.CODEC_G711U, chunk, REQ_TYPE.REQ_STOP_TALK, new TalkInfo(), MAN_TYPE.RTSPSERVER_MAN);
            Assert.NotNull(f.Dev.WaitFor(REQ_TYPE.TALK_STOP_NOTIFY));
        }

        [Fact]
        public void RtspSessionKeyListAskedByTheMediaServiceIsAnsweredByTheHub()
        {
            // 013 MediaService asks each gateway with GETALL_RTSPSESSIONKEY and an RtspSessionKeyInfo.
            uint key = (uint)new Random().Next(1, int.MaxValue);
            Units.inst().AddRtspSessionKey(key);
            RequestObj ask = new RequestObj(REQ_TYPE.GETALL_RTSPSESSIONKEY);
            ask.m_lstData.Add(new RtspSessionKeyInfo());
            RequestObj answer = f.Front.Send(ask);
            Assert.NotEqual(RES_CODE.NOT_SUPPORT, answer.m_nResCode);
            Assert.Contains(key, ((RtspSessionKeyInfo)answer.m_lstData[0]).SessionKeyList);
            Units.inst().DeleteRtspSessionKey(key);
        }
    }
}
