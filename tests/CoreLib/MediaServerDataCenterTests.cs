/*
 * Works on the gateway's process-wide registry, reached through Units.inst(), and on the static
 * UserInfo tables. For that reason the class joins the CoreProcessState collection and does not
 * run in parallel with other classes that touch that state. Each Units test adds units under fresh
 * Guids and deletes them in finally, so the shared registry is left as it was even after a failed
 * assert. The user test loads one group and one account, then reads capabilities back by group
 * Uuid and by user id.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// The media gateway's unit registry (Units, a DataCenter) and its user cache (UserInfo), used
    /// as the gateway's managers use them.
    /// </summary>
    [Collection("CoreProcessState")]
    public class MediaServerDataCenterTests
    {
        [Fact]
        public void UnitsAddFindAndRemoveRecorderAndCamera()
        {
            Units units = Units.inst();
            Recorder recorder = new Recorder(Guid.NewGuid(), Guid.Empty, RECORDER_TYPE.NVR);
            CameraEx camera = new CameraEx(Guid.NewGuid(), recorder.Uuid);
            // The device id, together with the OID temp parameter, forms the second lookup key
            // used by GetChannel(oid, deviceId).
            camera.m_strDeviceID = "dev-" + camera.Uuid;
            camera.m_lstTempParam[TEMP_PARAM_KEY.OID] = "3.1.0";
            try
            {
                units.AddChannel(recorder);
                units.AddChannel(camera);

                Assert.Same(camera, units.GetChannel(camera.Uuid));
                // The lookup by OID and device id needs both parts to match; the next line shows a
                // different OID finding nothing.
                Assert.Same(camera, units.GetChannel("3.1.0", camera.m_strDeviceID));
                Assert.Null(units.GetChannel("3.2.0", camera.m_strDeviceID));
                List<Unit> subs = new List<Unit>();
                // GetSubChannels fills a list owned by the caller and passed by ref, so it starts
                // empty here to show only this recorder's children.
                units.GetSubChannels(recorder.Uuid, ref subs);
                Assert.Contains(camera, subs);
                // Cameras get a status entry under their parent; recorders do not.
                Assert.Equal(recorder.Uuid, units.GetObjectStatus(camera.Uuid).m_ParantUuid);
                Assert.Null(units.GetObjectStatus(recorder.Uuid));

                units.DeleteChannel(camera.Uuid);

                Assert.Null(units.GetChannel(camera.Uuid));
                Assert.Null(units.GetObjectStatus(camera.Uuid));
                Assert.Same(recorder, units.GetChannel(recorder.Uuid));
            }
            finally
            {
                // Deleting the camera again covers the case where an assert failed before the
                // delete above.
                units.DeleteChannel(camera.Uuid);
                units.DeleteChannel(recorder.Uuid);
            }
            // This runs after finally and confirms that cleanup removed the recorder.
            Assert.Null(units.GetChannel(recorder.Uuid));
        }

        [Fact]
        public void UserCapabilityComesFromTheUsersGroup()
        {
            Guid group = Guid.NewGuid();
            // Each group's capabilities are stored as a ulong bitmask, here LIVE | PLAYBACK.
            UserInfo.UpdateUserGroupInfo(new Dictionary<Guid, ulong> { { group, (ulong)(USER_CAP.LIVE | USER_CAP.PLAYBACK) } });
            UserInfo.UpdateUserAccount(new Dictionary<string, UserAccountInfo.UserAccount>
            {
                { "viewer", new UserAccountInfo.UserAccount { UserID = "viewer", UserGroupUuid = group, UserType = USER_TYPE.SSM } },
            });

            Assert.True(UserInfo.IsContainUserCap(group, USER_CAP.LIVE));
            Assert.True(UserInfo.IsContainUserCap(group, USER_CAP.LIVE | USER_CAP.PLAYBACK));
            // BACKUP is missing from the group, so LIVE | BACKUP is false even though LIVE is
            // held.
            Assert.False(UserInfo.IsContainUserCap(group, USER_CAP.LIVE | USER_CAP.BACKUP));
            Assert.False(UserInfo.IsContainUserCap(Guid.NewGuid(), USER_CAP.LIVE));
            Assert.Equal(USER_CAP.LIVE | USER_CAP.PLAYBACK, UserInfo.GetUserCap("viewer"));
            // An unknown user id gives NONE.
            Assert.Equal(USER_CAP.NONE, UserInfo.GetUserCap("nobody"));
            Assert.Equal(group, UserInfo.GetUserGroupUuid("viewer"));
        }

        [Fact]
        public void UnitsUpdateChannelGivesANewCameraItsStatus()
        {
            Units units = Units.inst();
            // The parent Uuid is random and never registered, yet the status entry still records
            // it.
            CameraEx camera = new CameraEx(Guid.NewGuid(), Guid.NewGuid());
            try
            {
                bool attributeChanged, statusChanged;
                // UpdateChannel adds a camera it does not yet hold and reports attributeChanged as
                // true for that first insert.
                units.UpdateChannel(camera, out attributeChanged, out statusChanged);

                Assert.True(attributeChanged);
                Assert.Same(camera, units.GetChannel(camera.Uuid));
                Assert.Equal(camera.ParentUuid, units.GetObjectStatus(camera.Uuid).m_ParantUuid);
            }
            finally
            {
                units.DeleteChannel(camera.Uuid);
            }
        }
    }
}
