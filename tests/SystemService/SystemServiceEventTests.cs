using System.Drawing;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Xunit;

namespace SSM.Tests.SystemService
{
    /// <summary>
    /// Events the data service (023) and the media service (013) send under their own names reach
    /// SystemService's handlers (same join as SystemServiceRoutingTests).
    /// </summary>
    public partial class SystemServiceRoutingTests
    {
        [Fact]
        public void EventsOfDataAndMediaService_ReachTheirHandlers()
        {
            LogIn();
            // 023 NotifyCameraMask: the camera's privacy mask as the System Manager holds it.
            var mask = new CameraMask { Uuid = cameraUuid };
            mask.m_ltMask.Add(new MaskRect { sizeOrg = new Size(640, 480) });
            var maskEvt = new EventObj(EVENT_TYPE.NOTICE_PRIVACY_MASK);
            maskEvt.m_lstData.Add(mask);
            data.OnEventEx(maskEvt, null);
            Assert.True(Until(() => ((Camera)dataCenter.GetChannel(cameraUuid)).m_ltMask.Count == 1));
            Assert.Equal(640, ((Camera)dataCenter.GetChannel(cameraUuid)).m_ltMask[0].sizeOrg.Width);

            // 013 Evt_DeviceDisconnect: the recorder went off-line; its channels follow.
            dataCenter.GetChannel(cameraUuid).Status = ENTITY_STATUS.ON;
            var offline = new EventObj(EVENT_TYPE.DISCONNECT, SUB_EVENT_TYPE.RECORDER);
            offline.m_lstData.Add(dataCenter.GetChannel(recorderUuid));
            media.OnEventEx(offline, null);
            Assert.True(Until(() => dataCenter.GetChannel(cameraUuid).Status == ENTITY_STATUS.Nothing));
        }

        [Fact]
        public void FailBack_WithAUnitNotInTheDataCenter_StillUpdatesTheRestAndUnlocks()
        {
            LogIn();
            // A fail-over completion that names a camera this DataCenter does not hold, then a known one.
            var failBack = new EventObj(EVENT_TYPE.EVT_UPDATE, SUB_EVENT_TYPE.FAIL_OVER_COMPLETE) { m_nParam = 2 };
            failBack.m_lstData.Add(new Camera(System.Guid.NewGuid(), recorderUuid));
            failBack.m_lstData.Add(new Camera(cameraUuid, recorderUuid) { FailoverStatus = FAILOVER_STATUS.ACTIVATE });
            data.OnEventEx(failBack, null);

            Camera camera = (Camera)dataCenter.GetChannel(cameraUuid);
            Assert.True(Until(() => camera.FailoverStatus == FAILOVER_STATUS.ACTIVATE));
            // Another thread still gets into the DataCenter afterwards.
            var lookup = System.Threading.Tasks.Task.Run(() => dataCenter.GetChannel(recorderUuid));
            Assert.True(lookup.Wait(3000));
        }

        [Fact]
        public void AlarmUpdate_ReachesTheClientWithTheStoredUnit()
        {
            LogIn();
            // The media side reports a camera's new status in the alarm context.
            var alarm = new EventObj(EVENT_TYPE.EVT_UPDATE, SUB_EVENT_TYPE.OBJECT) { m_nParam = 1 };
            alarm.m_lstData.Add(new Camera(cameraUuid, recorderUuid) { Status = ENTITY_STATUS.ON });
            media.OnEventEx(alarm, null);

            Assert.True(Until(() => { lock (client.Events) return client.Events.Exists(e => e.m_nCommand == EVENT_TYPE.EVT_UPDATE); }));
            EventObj got;
            lock (client.Events) got = client.Events.Find(e => e.m_nCommand == EVENT_TYPE.EVT_UPDATE);
            Assert.Same(dataCenter.GetChannel(cameraUuid), Assert.Single(got.m_lstData));
            Assert.Equal(ENTITY_STATUS.ON, dataCenter.GetChannel(cameraUuid).Status);
        }

        [Fact]
        public void AddCamera_WithARegisteredUuid_IsRefusedAndKeepsTheStoredCamera()
        {
            LogIn();
            var stored = dataCenter.GetChannel(cameraUuid);
            // An add outside the merge (m_nParam not 2) that names a camera already held.
            var again = new EventObj(EVENT_TYPE.EVT_ADD, SUB_EVENT_TYPE.AddCamera) { m_Uuid = cameraUuid };
            again.m_lstData.Add(new Camera(cameraUuid, recorderUuid));
            data.OnEventEx(again, null);
            // A new camera after it shows the first event was handled.
            var newUuid = System.Guid.NewGuid();
            var added = new EventObj(EVENT_TYPE.EVT_ADD, SUB_EVENT_TYPE.AddCamera) { m_Uuid = newUuid };
            added.m_lstData.Add(new Camera(newUuid, recorderUuid));
            data.OnEventEx(added, null);

            Assert.True(Until(() => dataCenter.GetChannel(newUuid) != null));
            Assert.Same(stored, dataCenter.GetChannel(cameraUuid));
        }

        // SystemService takes events on its own message thread.
        static bool Until(System.Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++) System.Threading.Thread.Sleep(10);
            return done();
        }
    }
}
