/*
 * Drives a SystemService joined to three recording peers through the client's MAN_SYSTEM input,
 * and checks where login, PTZ, focus and alarm-out requests end up. Each Peer keeps the requests,
 * responses and events it receives in lists locked on themselves. Its optional Answer delegate
 * replies by feeding a copied request back through OnResponseEx. The constructor joins every input
 * before ServiceStart, and Dispose stops and releases the service. Tests begin with LogIn, then
 * poll rather than read once, since answers may arrive later on another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Xunit;

namespace SSM.Tests.SystemService
{
    /// <summary>
    /// SystemService joined as 011 ClientManager.Initialize joins it: its MAN_DATABASE input is
    /// accepted by the media side, its MAN_RECORDSET input by the data side, and the client's
    /// MAN_SYSTEM input by SystemService; then ServiceStart. The three other managers are small
    /// recording managers here; the data side answers the way 023 DataService does (LOG_IN, then
    /// GET_OBJECT/ALL_NODE with the object tree that fills the DataCenter).
    /// </summary>
    public partial class SystemServiceRoutingTests : IDisposable
    {
        /// <summary>
        /// Used for the client, the data side and the media side; each list is locked because tests
        /// read it while the service may still be adding to it.
        /// </summary>
        class Peer : BaseMan
        {
            public readonly List<RequestObj> Requests = new List<RequestObj>();
            public readonly List<RequestObj> Responses = new List<RequestObj>();
            public Func<RequestObj, int> Answer;
            public Peer(MAN_TYPE type) { m_nManType = type; }
            /// <summary>
            /// Wraps itself in a new PeerSink, registers that sink and lets it accept the input, so
            /// requests the service sends over this link reach Request below.
            /// </summary>
            public override int AcceptInput(IManInput input)
            {
                var sink = new PeerSink(this);
                AddInputSink(sink);
                return sink.AcceptInput(input);
            }
            public override int Request(ref RequestObj req)
            {
                // Records first, then answers; with no Answer set the call returns 0 and no
                // response is produced.
                lock (Requests) Requests.Add(req);
                return Answer != null ? Answer(req) : 0;
            }
            public override int OnResponse(RequestObj res) { lock (Responses) Responses.Add(res); return 0; }
            public readonly List<EventObj> Events = new List<EventObj>();
            public override int OnEvent(EventObj evt) { lock (Events) Events.Add(evt); return 0; }
            public override int ServiceStart() { return 0; }
            public override int ServiceStop() { return 0; }
            /// <summary>
            /// Returns a copy taken under the lock, so callers can count or index it while more
            /// requests come in.
            /// </summary>
            public RequestObj[] Got(REQ_TYPE cmd) { lock (Requests) return Requests.Where(r => r.m_nCommand == cmd).ToArray(); }
        }

        class PeerSink : IManInputSink
        {
            /// <summary>
            /// Takes the owning peer's manager type and forwards every Request to that peer.
            /// </summary>
            public PeerSink(BaseMan man) : base(man) { m_nManType = man.ManType; }
            public override int Request(ref RequestObj req) { return ((BaseMan)m_BaseMan).Request(ref req); }
        }

        // ClientManager's IClientManagerInput: the client end of the MAN_SYSTEM link.
        class ClientInput : IManInput
        {
            /// <summary>
            /// Typed as MAN_CLIENT talking to MAN_SYSTEM; responses and events sent back over it
            /// land in the client peer's lists.
            /// </summary>
            public ClientInput(BaseMan man) : base(man) { m_nManType = MAN_TYPE.MAN_CLIENT; m_nDestManType = MAN_TYPE.MAN_SYSTEM; }
            public override int OnResponse(RequestObj res) { return ((BaseMan)m_BaseMan).OnResponse(res); }
            public override int OnEvent(EventObj evt) { return ((BaseMan)m_BaseMan).OnEvent(evt); }
        }

        readonly DataCenter dataCenter = new DataCenter();
        readonly Services.SystemService.SystemService system;
        readonly Peer client = new Peer(MAN_TYPE.MAN_CLIENT);
        readonly Peer data = new Peer(MAN_TYPE.EXTERNAL);       // 023 DataService's own type
        readonly Peer media = new Peer(MAN_TYPE.MEDIA);         // 013 MediaService's own type
        readonly ClientInput clientInput;
        /// <summary>
        /// New for each test instance, so the object tree built in DataAnswers has uuids of its
        /// own.
        /// </summary>
        readonly Guid domainUuid = Guid.NewGuid(), siteUuid = Guid.NewGuid(), recorderUuid = Guid.NewGuid();
        readonly Guid cameraUuid = Guid.NewGuid(), relayUuid = Guid.NewGuid();

        public SystemServiceRoutingTests()
        {
            // Every input is joined before ServiceStart, because the first test expects
            // ServiceStart to have sent one SATRT to each peer.
            system = new Services.SystemService.SystemService(dataCenter);
            media.AcceptInput(system.GetInput(MAN_TYPE.MAN_DATABASE));
            data.AcceptInput(system.GetInput(MAN_TYPE.MAN_RECORDSET));
            clientInput = new ClientInput(client);
            system.AcceptInput(clientInput);
            system.ServiceStart();
        }

        public void Dispose()
        {
            system.ServiceStop();
            system.Release();
        }

        // ClientManager.Request: the client pushes itself, then calls through its input.
        int Send(RequestObj req)
        {
            // The sequence id lets the client's answer be matched to the request the data side
            // saw, and MAN_CLIENT on the requestor stack gives the answer its way back. Returns
            // the service's immediate result, for example INVALID_CHANNEL for an unknown camera.
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.PushRequestor(MAN_TYPE.MAN_CLIENT);
            return clientInput.Request(ref req);
        }

        static RequestObj WaitResponse(Peer peer, REQ_TYPE cmd)
        {
            // Up to 300 polls 10 ms apart, about 3 s; returns the first response with that
            // command, or null. The sleep is outside the lock.
            for (int i = 0; i < 300; i++)
            {
                lock (peer.Responses)
                {
                    var res = peer.Responses.FirstOrDefault(r => r.m_nCommand == cmd);
                    if (res != null) return res;
                }
                Thread.Sleep(10);
            }
            return null;
        }

        // DataService answers LOG_IN with resLogin and GET_OBJECT/ALL_NODE with the object tree
        // (DataService.Req_GetObject + OnResponse: back along the requestor stack).
        void DataAnswers(RES_CODE resLogin)
        {
            data.Answer = req =>
            {
                // Copying keeps the request's sequence id and requestor stack on the response.
                var res = req.Copy();
                if (req.m_nCommand == REQ_TYPE.LOG_IN) res.m_nResCode = resLogin;
                else if (req.m_nCommand == REQ_TYPE.GET_OBJECT && req.m_nSubCommand == SUB_REQ_TYPE.ALL_NODE)
                {
                    // Each object names the one before it as parent: the domain under Guid.Empty,
                    // the site under the domain, the recorder under the site, and the camera and
                    // relay under the recorder.
                    res.m_lstData.Add(new Domain(domainUuid, Guid.Empty));
                    res.m_lstData.Add(new Site(siteUuid, domainUuid));
                    res.m_lstData.Add(new Recorder(recorderUuid, siteUuid, RECORDER_TYPE.NVR));
                    res.m_lstData.Add(new Camera(cameraUuid, recorderUuid));
                    res.m_lstData.Add(new Relay(relayUuid, recorderUuid));
                }
                else return 0;
                // Other commands get 0 and no response; the two handled ones answer through
                // OnResponseEx inside the same Request call.
                return data.OnResponseEx(res);
            };
        }

        void LogIn()
        {
            DataAnswers(RES_CODE.SUCCESS);
            Send(new RequestObj(REQ_TYPE.REQ_USER_AUTHENTICATION));
            Assert.NotNull(WaitResponse(client, REQ_TYPE.LOG_IN));
            // Waits up to about 3 s for the relay, the last object of the tree, without asserting;
            // a missing tree shows up in the later asserts.
            for (int i = 0; i < 300 && dataCenter.GetChannel(relayUuid) == null; i++) Thread.Sleep(10);
        }

        [Fact]
        public void Login_ReachesDataService_AnswersClient_AndLoadsObjectTree()
        {
            // ServiceStart announced itself to both joined services (no null Request on either input).
            Assert.Single(data.Got(REQ_TYPE.SATRT));
            Assert.Single(media.Got(REQ_TYPE.SATRT));

            LogIn();

            var login = data.Got(REQ_TYPE.LOG_IN).Single();
            var res = WaitResponse(client, REQ_TYPE.LOG_IN);
            Assert.Equal(RES_CODE.RES_SUCCESS, res.m_nResCode);
            // The client's answer keeps the sequence id of the LOG_IN the data side received.
            Assert.Equal(login.m_nSeqID, res.m_nSeqID);
            Assert.Equal(SERVICE_STATUS.SVR_INIT_DONE, system.Status);
            Assert.Single(data.Got(REQ_TYPE.GET_OBJECT));
            Assert.IsType<Camera>(dataCenter.GetChannel(cameraUuid));
            Assert.Equal(domainUuid, dataCenter.MgmtUuid);
            Assert.Equal(siteUuid, dataCenter.DefaultSiteUuid);
        }

        [Fact]
        public void Login_RefusedOrRepeated_IsAnsweredWithoutLoadingObjects()
        {
            DataAnswers(RES_CODE.ERR_LOGIN_WRONG_INFO);
            Send(new RequestObj(REQ_TYPE.REQ_USER_AUTHENTICATION));
            Assert.Equal(RES_CODE.ERR_LOGIN_WRONG_INFO, WaitResponse(client, REQ_TYPE.LOG_IN).m_nResCode);
            Assert.NotEqual(SERVICE_STATUS.SVR_INIT_DONE, system.Status);
            Assert.Empty(data.Got(REQ_TYPE.GET_OBJECT));

            // Cleared so that LogIn's WaitResponse finds the new LOG_IN answer rather than the
            // refused one.
            lock (client.Responses) client.Responses.Clear();
            LogIn();
            Send(new RequestObj(REQ_TYPE.AUTH_LOGIN));
            // The second login is answered by SystemService itself; the data service saw two.
            Assert.Equal(RES_CODE.RES_ALREADY_LOGIN, client.Responses.Last().m_nResCode);
            // Two LOG_IN requests in total, the refused one and the successful one; AUTH_LOGIN
            // added none.
            Assert.Equal(2, data.Got(REQ_TYPE.LOG_IN).Length);
        }

        [Fact]
        public void Ptz_FromWebClient_GoesToMediaGateway_OnlyForKnownCamera()
        {
            LogIn();
            var ptz = new PtzCtrl { Uuid = cameraUuid, m_nAction = PTZ_ACTION.PTZ_ACTION_UP };
            var req = new RequestObj(REQ_TYPE.CTRL_PTZ);      // 025 PtzControlModule's request
            req.m_lstData.Add(ptz);
            Send(req);

            // CTRL_PTZ reaches the media peer as DEV_PTZ carrying the same PtzCtrl object, with
            // SYSTEM above MAN_CLIENT on the requestor stack.
            var sent = media.Got(REQ_TYPE.DEV_PTZ).Single();
            Assert.Same(ptz, sent.m_lstData[0]);
            Assert.Equal(new[] { MAN_TYPE.SYSTEM, MAN_TYPE.MAN_CLIENT }, sent.m_stkReqMan.ToArray());

            var unknown = new RequestObj(REQ_TYPE.CTRL_PTZ);
            unknown.m_lstData.Add(new PtzCtrl { Uuid = Guid.NewGuid() });
            // An unknown camera is refused through Send's return value, and the media peer still
            // holds only the first DEV_PTZ.
            Assert.Equal((int)RES_CODE.INVALID_CHANNEL, Send(unknown));
            Assert.Single(media.Got(REQ_TYPE.DEV_PTZ));
        }

        [Fact]
        public void ImageFocus_FromWebClient_GoesToMediaGateway()
        {
            LogIn();
            var focus = new ImageFocusControl { Uuid = cameraUuid, m_nFocus = 12 };
            var req = new RequestObj(REQ_TYPE.CM_SET_IMAGE_FOCUS_CTRL);   // 025 ImageModule's request
            req.m_lstData.Add(focus);
            Send(req);

            // CM_SET_IMAGE_FOCUS_CTRL arrives as RequestImageFocusControl with the same control
            // object.
            Assert.Same(focus, media.Got(REQ_TYPE.RequestImageFocusControl).Single().m_lstData[0]);
        }

        [Fact]
        public void AlarmOut_ClosesRelay_WhenGatewayConfirms()
        {
            LogIn();
            // The media side confirms the command back along the requestor stack.
            media.Answer = r => { var res = r.Copy(); res.m_nResCode = RES_CODE.SUCCESS; return media.OnResponseEx(res); };
            var req = new RequestObj(REQ_TYPE.MANUAL_CTRL_PIPE_ALARM);   // 025 io.cgi's request
            req.m_lstData.Add(new AlarmOutCtrl { Uuid = relayUuid, m_nStatus = 1 });
            Send(req);

            Assert.Equal(RES_CODE.SUCCESS, WaitResponse(client, REQ_TYPE.ALARMOUT_CTRL).m_nResCode);
            // Only the Relay_CLOSE bits are checked, so other status flags may be set alongside
            // them.
            Assert.True((dataCenter.GetChannel(relayUuid).Status & ENTITY_STATUS.Relay_CLOSE) == ENTITY_STATUS.Relay_CLOSE);
        }

        [Fact]
        public void AlarmOut_ForUnknownRelay_IsRefused()
        {
            LogIn();
            var req = new RequestObj(REQ_TYPE.MANUAL_CTRL_PIPE_ALARM);
            req.m_lstData.Add(new AlarmOutCtrl { Uuid = cameraUuid, m_nStatus = 1 });   // not a relay
            Send(req);

            // Read with Single and no waiting: the refusal reaches the client during Send.
            Assert.Equal(RES_CODE.ERR_INVALID_VALUE, client.Responses.Single(r => r.m_nCommand == REQ_TYPE.ALARMOUT_CTRL).m_nResCode);
            Assert.Empty(media.Got(REQ_TYPE.ALARMOUT_CTRL));
        }
    }
}
