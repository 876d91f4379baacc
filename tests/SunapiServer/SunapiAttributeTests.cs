/*
 * Calls AttributeModule's non-public GetMediaSupportChannelAttribute by reflection with an admin
 * group and a camera whose audio codec capability is set, then checks the AudioEncodingType value
 * it builds as a comma-terminated codec list.
 */
using System;
using System.Reflection;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using SunapiServerWeb.Module;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>attributes.cgi's per-channel media support attributes, made by 025's AttributeModule in process.</summary>
    public class SunapiAttributeTests
    {
        [Fact]
        public void AudioEncodingTypeListsTheCamerasAudioCodec()
        {
            // The capability is G711_MULAW, but the value names only the codec family: "G711,".
            var camera = new Camera(Guid.NewGuid(), Guid.Empty) { m_nVideoCodecCap = CODEC_TYPE.H264, m_nAudioCodecCap = CODEC_TYPE.G711_MULAW };
            var group = new UserGroup(Guid.NewGuid(), Guid.Empty) { m_nPermission = USER_CAP.ADMIN };
            // A non-public instance method, so both binding flags are needed; without them
            // GetMethod returns null.
            MethodInfo get = typeof(AttributeModule).GetMethod("GetMediaSupportChannelAttribute", BindingFlags.NonPublic | BindingFlags.Instance);
            var attribute = (SunapiServerWeb.Datastructure.attribute.SunapiAttribute)get.Invoke(new AttributeModule(), new object[] { group, camera, "AudioEncodingType" });
            Assert.Equal("G711,", attribute.Value);
        }

        [Fact]
        public void AudioEncodingTypeListsG723ApartFromG711()
        {
            // No video codec is set here; only the audio capability drives the value.
            var camera = new Camera(Guid.NewGuid(), Guid.Empty) { m_nAudioCodecCap = CODEC_TYPE.G723 };
            var group = new UserGroup(Guid.NewGuid(), Guid.Empty) { m_nPermission = USER_CAP.ADMIN };
            MethodInfo get = typeof(AttributeModule).GetMethod("GetMediaSupportChannelAttribute", BindingFlags.NonPublic | BindingFlags.Instance);
            var attribute = (SunapiServerWeb.Datastructure.attribute.SunapiAttribute)get.Invoke(new AttributeModule(), new object[] { group, camera, "AudioEncodingType" });
            // G723 is listed under its own name, with the same trailing comma.
            Assert.Equal("G723,", attribute.Value);
        }
    }
}
