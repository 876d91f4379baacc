/*
 * Checks that copies in the core data structures have their own inner objects: changing a camera
 * slot or a resolution through the copy leaves the original unchanged. It also checks that
 * CsvWriter keeps an empty tab-separated column for a null value and writes the row as UTF-16
 * text. Finally, it checks that a Role with SYSTEM_CONFIG alone lacks the COMPONENT_CONFIG flag.
 */
using System;
using System.IO;
using System.Text;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Xunit;

namespace SSM.Tests.CoreLib
{
    public class DataStructureTests
    {
        [Fact]
        public void WallLayoutDeepCopyKeepsCameraSlotsApart()
        {
            var layout = new WallLayout(Guid.NewGuid(), Guid.Empty);
            layout.m_lstWallLayoutItem.Add(new WallLayout.WallLayoutItem());
            WallLayout copy = layout.DeepCopy();

            copy.m_lstWallLayoutItem[0].m_arrCamUuid[0] = Guid.NewGuid();

            Assert.Equal(Guid.Empty, layout.m_lstWallLayoutItem[0].m_arrCamUuid[0]);
        }

        [Fact]
        public void VideoProfileCopyKeepsTheResolutionApart()
        {
            var profile = new VideoProfileInfo();
            profile.m_VideoResolution.Width = 1920;
            VideoProfileInfo copy = profile.Copy();

            copy.m_VideoResolution.Width = 640;

            Assert.Equal(1920, profile.m_VideoResolution.Width);
        }

        [Fact]
        public void CsvRowWithNullMiddleValueKeepsColumns()
        {
            var stream = new MemoryStream();
            var row = new CsvWriter.CsvRow { "a", null, "c" };
            using (var writer = new CsvWriter(stream))
                Assert.Equal(0, writer.WriteRow(row));

            Assert.Equal("a\t\tc", row.m_strLineText);
            // Any byte order mark at the start of the stream is trimmed, so the text compares the
            // same with or without one.
            Assert.Equal("a\t\tc" + Environment.NewLine, Encoding.Unicode.GetString(stream.ToArray()).TrimStart('\uFEFF'));
        }

        [Fact]
        public void RoleWithSystemConfigLacksComponentConfig()
        {
            var role = new Role(Guid.NewGuid()) { UserPermission = USER_PERMISSION.SYSTEM_CONFIG };

            // HasFlag is true only when every bit of COMPONENT_CONFIG is set.
            Assert.False(role.UserPermission.HasFlag(USER_PERMISSION.COMPONENT_CONFIG));
        }
    }
}
