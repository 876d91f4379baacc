using System;
using System.Collections.Concurrent;
using System.Linq;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using SSM.Tests.FrontServers;
using Xunit;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The hub's requests to the System Manager client, from a front manager of the hub (in the
    /// web server's place) through SystemMan to SmClientMan logged in to the stand-in
    /// (FrontServersFixture: the managers joined as Service1.Initialize joins them).
    /// </summary>
    [Collection("FrontServers")]
    public class SmClientManHubTests
    {
        private readonly FrontServersFixture g;
        private static TestFrontMan s_Front;

        public SmClientManHubTests(FrontServersFixture fixture)
        {
            g = fixture;
            if (s_Front == null)
            {
                s_Front = new TestFrontMan(MAN_TYPE.WEBSERVER_MAN);
                g.Hub.AcceptInput(s_Front.Input);
            }
        }

        [Fact]
        public void DeviceRegistrationGetsItsIdFromTheSystemManager()
        {
            Recorder recorder = new Recorder(Guid.Empty, Guid.Empty, RECORDER_TYPE.NVR);
            recorder.Name = "NVR-new";
            recorder.m_lstTempParam[TEMP_PARAM_KEY.OID] = "1.3.6.1.4.1.99999.9";
            RequestObj req = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.DEVICE_REGISTRATION);
            req.m_lstData.Add(recorder);

            RequestObj answer = s_Front.Send(req);

            Assert.Equal(RES_CODE.SUCCESS, answer.m_nResCode);
            Guid uuid = answer.m_lstData[0].Uuid;
            Assert.NotEqual(Guid.Empty, uuid);
            lock (g.SystemManager.Data)
            {
                var registered = g.SystemManager.Data["recorders"].Single(r => (string)r["guid"] == uuid.ToString());
                Assert.Equal("1.3.6.1.4.1.99999.9", (string)registered["oid"]);
                Assert.Equal((long)UNIT_TYPE.RECORDER, (long)registered["type"]);
                Assert.Equal(GatewayProcess.GatewayUuid, (string)registered["serverGuid"]);
            }
        }

        [Fact]
        public void DeviceDeleteGoesToTheSystemManagerAndIsAnswered()
        {
            RequestObj req = new RequestObj(REQ_TYPE.DEVICE_DELETE, SUB_REQ_TYPE.DEVICE_REGIST);
            req.m_lstData.Add(new Recorder(g.Recorder2Uuid, Guid.Empty, RECORDER_TYPE.NONE));

            RequestObj answer = s_Front.Send(req);

            // Res_DeviceDisConnect passed it to the System Manager side (m_nParam 1) and answered
            // on its return.
            Assert.Equal(RES_CODE.SUCCESS, answer.m_nResCode);
            Assert.Equal(1, answer.m_nParam);
            Assert.Null(Units.inst().GetChannel(g.Recorder2Uuid));
            lock (g.SystemManager.Data)
                Assert.DoesNotContain(g.SystemManager.Data["recorders"], r => (string)r["guid"] == g.Recorder2Uuid.ToString());
        }

        [Fact]
        public void CameraDisconnectIsAnsweredAfterTheSystemManagerSide()
        {
            RequestObj req = new RequestObj(REQ_TYPE.CAMERA_DISCONNECT);
            req.m_lstData.Add(new Camera(g.CameraUuid, g.RecorderUuid));

            RequestObj answer = s_Front.Send(req);

            // Res_CameraDisconnect passed the device layer's answer to the System Manager side
            // (m_nParam 1); its return answered the requester.
            Assert.Equal(REQ_TYPE.CAMERA_DISCONNECT, answer.m_nCommand);
            Assert.Equal(1, answer.m_nParam);
        }
    }
}
