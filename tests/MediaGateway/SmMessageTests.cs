using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using mediaserver.weldelor.units;
using Newtonsoft.Json.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using SSM.Tests.DeviceLayer;
using Xunit;
using BaseObject = mediaserver.weldelor.objects.BaseObject;

namespace SSM.Tests.GatewayService
{
    /// <summary>Changes the System Manager stand-in's data through its /stub/data door (which publishes the DB update message).</summary>
    internal static class StandInData
    {
        /// <summary>
        /// The item is the JSON text of one entry; posting an entry whose id already exists is how
        /// the channel test renames it.
        /// </summary>
        public static void Post(GatewayProcess gw, string list, string item) { Send(gw, "POST", "/stub/data/" + list, item); }

        /// <summary>
        /// The id goes in the path and the body is empty.
        /// </summary>
        public static void Delete(GatewayProcess gw, string list, string id) { Send(gw, "DELETE", "/stub/data/" + list + "/" + id, ""); }

        /// <summary>The stand-in's door for a broker message (an action of the System Manager's rules).</summary>
        public static void Publish(GatewayProcess gw, string topic, string body) { Send(gw, "POST", "/stub/mq/" + topic, body); }

        private static void Send(GatewayProcess gw, string method, string path, string body)
        {
            using (var web = new WebClient()) web.UploadString("http://127.0.0.1:" + gw.SmPort + path, method, body);
        }
    }

    /// <summary>A gateway of its own (MediaGatewayService + stand-in processes): these tests change the stand-in's data.</summary>
    public sealed class SmMessageFixture : IDisposable
    {
        /// <summary>
        /// IClassFixture builds this once for the test class, so every test in it shares one
        /// gateway process and sees the data changes of earlier tests.
        /// </summary>
        public readonly GatewayProcess Gateway = new GatewayProcess();

        public SmMessageFixture()
        {
            // Tests start only after the gateway logs its login, so the data read at login is
            // already in place; the wait gives up after 30.
            GatewayProcess.WaitFor(() => Gateway.ReadLogs().Contains("SmClientMan: logged in"), 30);
        }

        /// <summary>
        /// Ending the process ends every gateway these tests started.
        /// </summary>
        public void Dispose() { Gateway.Dispose(); }
    }

    [Collection("MediaGateway")]
    public class SmMessageTests : IClassFixture<SmMessageFixture>
    {
        private const string Recorder1 = "b0000000-0000-0000-0000-000000000001";
        private const string Camera3 = "c0000000-0000-0000-0000-000000000003";
        private readonly GatewayProcess m_Gw;

        public SmMessageTests(SmMessageFixture fixture) { m_Gw = fixture.Gateway; }

        /// <summary>
        /// The debug door returns one JSON object keyed by channel uuid, and the JObject indexer
        /// gives null for a missing key, so a deleted channel reads as null here.
        /// </summary>
        private JToken Channel(string uuid)
        {
            return JObject.Parse(m_Gw.Get("/debug/channels", null, null).Body)[uuid];
        }

        /// <summary>
        /// Both posts in the channel test use the same guid, Camera3, under Recorder1, so only the
        /// name differs and the second post is an update of the first.
        /// </summary>
        private static string Camera(string name)
        {
            return new JObject
            {
                ["guid"] = Camera3, ["parentGuid"] = Recorder1, ["componentGuid"] = Recorder1,
                ["serverGuid"] = GatewayProcess.GatewayUuid, ["type"] = 8, ["name"] = name, ["oid"] = "1.3.6.1.4.1.99999.1.3", ["channelIndex"] = 2,
            }.ToString();
        }

        [Fact]
        public void ChannelAddedRenamedAndDeletedAtTheSystemManagerFollowsInTheHub()
        {
            // First post adds the channel; the wait ends when the hub's unit carries the posted
            // name.
            StandInData.Post(m_Gw, "channels", Camera("Camera 3"));
            GatewayProcess.WaitFor(() => (string)Channel(Camera3)["m_Unit"]["Name"] == "Camera 3", 20);
            Assert.Equal(Recorder1, (string)Channel(Camera3)["m_Unit"]["ParentUuid"]);

            // Same guid again: the hub keeps the channel and only its name changes.
            StandInData.Post(m_Gw, "channels", Camera("Lobby"));
            GatewayProcess.WaitFor(() => (string)Channel(Camera3)["m_Unit"]["Name"] == "Lobby", 20);

            StandInData.Delete(m_Gw, "channels", Camera3);
            // Deleting the camera must take it out of the hub, and the following assert checks
            // that its parent recorder stays.
            GatewayProcess.WaitFor(() => Channel(Camera3) == null, 20);
            Assert.NotNull(Channel(Recorder1));
        }

        [Fact]
        public void RecordScheduleChangeReachesTheRecorder()
        {
            // Read at login ...
            Assert.Contains("record schedule 51000000-0000-0000-0000-000000000001 of c0000000-0000-0000-0000-000000000001 handed to the recorder", m_Gw.ReadLogs());

            // ... and again when the System Manager says it changed.
            StandInData.Post(m_Gw, "recordSchedules", new JObject
            {
                ["UID"] = "51000000-0000-0000-0000-000000000002", ["ParentUID"] = "c0000000-0000-0000-0000-000000000002", ["Revision"] = 1,
                ["RecordingScheduleMapping"] = new JArray(new JObject { ["EventType"] = 1, ["ScheduleUID"] = "50000000-0000-0000-0000-000000000001" }),
            }.ToString());
            // The login read logs "handed to", while the change message logs "updated", so this
            // wait passes only through the change path.
            GatewayProcess.WaitFor(() => m_Gw.ReadLogs().Contains("record schedule 51000000-0000-0000-0000-000000000002 of c0000000-0000-0000-0000-000000000002 updated in the recorder"), 20);
        }

        [Fact]
        public void ActionMessageBecomesTheHubsRequest()
        {
            // Alarm out on, off again after 5 s: SystemMan reserves the automatic control.
            StandInData.Publish(m_Gw, "ACTION_TOPIC",
                "{\"id\":\"1\",\"type\":\"ActionAlarmOutAutoOff\",\"param\":{\"uid\":\"c0000000-0000-0000-0000-000000000021\",\"interval\":5000}}");
            // The 5000 of the message's interval shows up in the log as Duration5000.
            GatewayProcess.WaitFor(() => m_Gw.ReadLogs().Contains("[Req_ReserveAlarmOutAutoControl] Status(1) Duration5000"), 20);
        }
    }

    /// <summary>
    /// SmClientMan, the hub and the device layer joined in this process as Service1.Initialize joins
    /// them (DeviceLayerFixture: its one SmClientMan logged in to the System Manager stand-in in this
    /// process); the broker SmClientMan sends its messages to (MQPort) is the stand-in process's.
    /// </summary>
    public sealed class SmClientManInProcessFixture : IDisposable
    {
        /// <summary>
        /// Only this process's MqPort and output are used; Dispose ends it.
        /// </summary>
        public readonly GatewayProcess StandIn = new GatewayProcess(false);
        public readonly DeviceLayerFixture Devices;
        private readonly string m_ConfigPath;
        private readonly string m_ConfigBefore;
        private readonly MODEL_TYPE m_OldModelType;

        public SmClientManInProcessFixture()
        {
            // The old model type is kept so Dispose can restore it for later tests in the process.
            m_OldModelType = CommUtil.GetModelType();
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_SERVER);
            // The config file's earlier text is kept (null when it had none), so Dispose can write
            // it back or delete the file.
            m_ConfigPath = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            m_ConfigBefore = File.Exists(m_ConfigPath) ? File.ReadAllText(m_ConfigPath) : null;
            // MQPort is set before the device layer is built, so SmClientMan sends to the other
            // process's broker.
            SystemConfig.SetValue("MQPort", StandIn.MqPort);
            Devices = new DeviceLayerFixture();
        }

        public void Dispose()
        {
            // Shutdown runs in the reverse order of setup: the device layer first, then the broker
            // process, then config and model type.
            Devices.Dispose();
            StandIn.Dispose();
            if (m_ConfigBefore == null) File.Delete(m_ConfigPath); else File.WriteAllText(m_ConfigPath, m_ConfigBefore);
            CommUtil.SetModelType(m_OldModelType);
        }
    }

    [Collection("MediaGateway")]
    public class SmClientManInProcessTests : IClassFixture<SmClientManInProcessFixture>
    {
        private readonly SmClientManInProcessFixture f;

        public SmClientManInProcessTests(SmClientManInProcessFixture fixture) { f = fixture; }

        [Fact]
        public void DeviceConnectReachesTheSystemManagerAsEventMessage()
        {
            Camera camera = f.Devices.ConnectNewCamera();
            // The event is found by the new camera's uuid as SourceID in the other process's
            // output; only then is the keyword checked.
            GatewayProcess.WaitFor(() => f.StandIn.Output.Contains("\"SourceID\":\"" + camera.Uuid + "\""), 20);
            Assert.Contains("\"ResultKeyword\":\"EVT_DEV_CONNECT\"", f.StandIn.Output);
        }

        [Fact]
        public void LoginKeepsEachUserGroupsChannels()
        {
            // Operators (stand-in data) see Camera 2 only.
            Guid operators = Guid.Parse("f0000000-0000-0000-0000-000000000002");
            Assert.True(ChannelAssignInfo.hasChannelUuidInUserGroup(operators, Guid.Parse("c0000000-0000-0000-0000-000000000002"), BaseObject.ObjectType.CHANNEL));
            Assert.False(ChannelAssignInfo.hasChannelUuidInUserGroup(operators, Guid.Parse("c0000000-0000-0000-0000-000000000001"), BaseObject.ObjectType.CHANNEL));
        }
    }
}
