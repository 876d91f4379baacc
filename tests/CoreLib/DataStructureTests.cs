using System;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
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

    }
}
