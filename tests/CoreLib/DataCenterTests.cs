/*
 * Each test builds its own DataCenter and exercises one feature of it. MakeTree provides a domain,
 * a recorder and a camera as a three-level tree. The tests cover replacing a unit, the static
 * change-listener hook, the Lock/UnLock pair that holds back readers, deleting a unit before its
 * parent arrives, and permission lookups through user groups. Listeners are registered on the
 * DataCenter class rather than an instance, so the test that adds one removes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// The SSM line's unit and config store (016 DataCenter) as the services use it.
    /// </summary>
    public class DataCenterTests
    {
        /// <summary>
        /// Parents are added before their children: first the domain with an empty parent Uuid,
        /// then the recorder under it, then the camera under the recorder.
        /// </summary>
        private static DataCenter MakeTree(out Domain domain, out Recorder recorder, out Camera camera)
        {
            DataCenter dc = new DataCenter();
            domain = new Domain(Guid.NewGuid(), Guid.Empty);
            recorder = new Recorder(Guid.NewGuid(), domain.Uuid, RECORDER_TYPE.NVR);
            camera = new Camera(Guid.NewGuid(), recorder.Uuid);
            dc.AddChannel(domain);
            dc.AddChannel(recorder);
            dc.AddChannel(camera);
            return dc;
        }

        [Fact]
        public void UpdateReplacesTheUnitAndTellsTheListeners()
        {
            Domain domain; Recorder recorder; Camera camera;
            DataCenter dc = MakeTree(out domain, out recorder, out camera);
            Guid heard = Guid.Empty;
            DataCenter.CHANGED_OBJECT_TYPE heardType = DataCenter.CHANGED_OBJECT_TYPE.NONE;
            ManualResetEvent done = new ManualResetEvent(false);
            // The listener is class-wide and may hear units from other tests, so it reacts only to
            // this camera's Uuid before setting the event.
            Action<Guid, DataCenter.CHANGED_OBJECT_TYPE, object> listener = (uuid, type, obj) =>
            {
                if (uuid != camera.Uuid) return;
                heard = uuid; heardType = type; done.Set();
            };
            DataCenter.addObjectChangedEventHandler(listener);
            try
            {
                // Copy-constructing keeps the camera's Uuid and parent and changes only Name; the
                // asserts then show that the store holds this new instance.
                Camera renamed = new Camera(camera) { Name = "Lobby" };
                dc.UpdateChannel(renamed);

                Assert.Same(renamed, dc.GetChannel(camera.Uuid));
                Assert.Contains(renamed, dc.GetChannelsByParentUuid(recorder.Uuid));
                // The test waits up to five seconds, since the change notice is not expected to
                // arrive on the calling thread.
                Assert.True(done.WaitOne(5000));
                Assert.Equal(DataCenter.CHANGED_OBJECT_TYPE.CAMERA, heardType);
            }
            finally
            {
                DataCenter.removeObjectChangedEventHandler(listener);
            }
        }

        [Fact]
        public void UnLockFreesTheStoreForAReaderThatWaitedWhileUnitsWereUpdated()
        {
            // SystemService holds the store with Lock() while it updates units (each update sorts
            // the units); a reader that came meanwhile goes on at UnLock.
            Domain domain; Recorder recorder; Camera camera;
            DataCenter dc = MakeTree(out domain, out recorder, out camera);
            // The lock is taken before the reader starts, so the reader's GetChannel has to wait.
            dc.Lock();
            Thread reader = new Thread(() => dc.GetChannel(camera.Uuid)) { IsBackground = true };
            reader.Start();
            // This polls for up to about 2 seconds (100 × 20 ms) until the reader is blocked; if
            // it never blocks, the test goes on anyway.
            for (int i = 0; i < 100 && reader.ThreadState != ThreadState.WaitSleepJoin; i++)
                Thread.Sleep(20);
            // The update runs while this thread still holds the lock, and the test expects it to
            // return here.
            dc.UpdateChannel(new Camera(camera) { Name = "Lobby" });
            dc.UnLock();
            // Join with a timeout turns a reader that is still stuck into a failed assert instead
            // of a hung test.
            Assert.True(reader.Join(5000), "the reader still waits after UnLock");
        }

        [Fact]
        public void ACameraDeletedBeforeItsRecorderArrivesStaysDeleted()
        {
            DataCenter dc = new DataCenter();
            Domain domain = new Domain(Guid.NewGuid(), Guid.Empty);
            Recorder recorder = new Recorder(Guid.NewGuid(), domain.Uuid, RECORDER_TYPE.NVR);
            Camera camera = new Camera(Guid.NewGuid(), recorder.Uuid);
            dc.AddChannel(domain);
            // The camera is added while its recorder is absent and is then deleted; adding the
            // recorder afterwards must not bring it back.
            dc.AddChannel(camera);
            dc.DeleteChannel(camera.Uuid);
            dc.AddChannel(recorder);

            Assert.Null(dc.GetChannel(camera.Uuid));
            Assert.DoesNotContain(camera, dc.GetChannelWithSubChannels(recorder.Uuid));
        }

        [Fact]
        public void UserPermissionComesFromTheUsersGroup()
        {
            Domain domain; Recorder recorder; Camera camera;
            DataCenter dc = MakeTree(out domain, out recorder, out camera);
            UserGroup group = new UserGroup(Guid.NewGuid(), domain.Uuid) { Name = "operators" };
            // The group holds LIVE and CONFIGURATION but not PLAYBACK, so asking for LIVE |
            // PLAYBACK fails, because every requested bit must be held.
            group.m_nPermission = USER_CAP.LIVE | USER_CAP.CONFIGURATION;
            User user = new User(Guid.NewGuid(), group.Uuid) { Name = "op" };
            dc.AddConfig(group);
            dc.AddConfig(user);
            // CheckUserPermission takes no user argument, so it relies on the current group and
            // user set here.
            dc.UserGroupUuid = group.Uuid;
            dc.UserUuid = user.Uuid;

            Assert.True(dc.HasAuthority("op", USER_CAP.LIVE));
            Assert.False(dc.HasAuthority("op", USER_CAP.LIVE | USER_CAP.PLAYBACK));
            Assert.False(dc.HasAuthority("nobody", USER_CAP.LIVE));
            Assert.True(dc.CheckUserPermission(camera.Uuid, USER_CAP.LIVE));
            Assert.False(dc.CheckUserPermission(camera.Uuid, USER_CAP.PLAYBACK));
            Assert.True(dc.CheckUserPermission(camera.Uuid, USER_CAP.CONFIGURATION));

            // Once the group is gone, the same LIVE check fails, so the user's rights depend on
            // the group still being stored.
            dc.DeleteConfig(group.Uuid);
            Assert.False(dc.CheckUserPermission(camera.Uuid, USER_CAP.LIVE));
        }
    }
}
