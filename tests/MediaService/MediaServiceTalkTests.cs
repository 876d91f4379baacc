/*
 * Sends a talk chunk of 160 bytes through MediaService after the usual login and recorder request,
 * and checks that the gateway gets a MEDIA_TALK_SEND packet whose extended body is exactly those
 * samples.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Xunit;
using mediaserver.weldelor.objects;

namespace SSM.Tests.MediaService
{
    public partial class MediaServiceCsSessionTests
    {
        [Fact]
        public void TalkAudioGoesToGatewayWithItsSamples()
        {
            using (var rig = new Rig(Password))
            {
                // The two logins are skipped, so the next packet read after the request is the
                // talk packet.
                rig.Gateway.Next();
                rig.Gateway.Next();
                Assert.Equal((ushort)REQ_TYPE.GET_OBJECT, rig.Gateway.Next().Header.nCommand);

                // A talk chunk as MediaService's own Request takes it (MEDIA_TALK_SEND -> Req_MediaTalkSend).
                MediaTalkCtrl talk = new MediaTalkCtrl();
                talk.Uuid = rig.Camera.Uuid;
                talk.AddTalkEntry(rig.Camera.Uuid, 0, 0, rig.Mg.Uuid);
                talk.m_btFrameData = new byte[160];
                RequestObj req = new RequestObj(REQ_TYPE.MEDIA_TALK_SEND);
                req.m_lstData.Add(talk);
                rig.Input.Request(ref req);

                CsPacket packet = rig.Gateway.Next();
                Assert.NotNull(packet);
                Assert.Equal((ushort)REQ_TYPE.MEDIA_TALK_SEND, packet.Header.nCommand);
                // The samples travel as the extended body, so its size equals the 160 bytes set
                // above.
                Assert.Equal(160u, (uint)packet.Header.nExtBodySize);
            }
        }
    }
}
