using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Devices.ResponseMessages;

namespace RENSATO.SSM.Libraries.DataStructure.Channels.Entities
{
    /// <summary>
    ///  ssComCDB80502.h 에서 가져옴.. line: 1133
    /// 카메라별로 PTZ를 동작시키는 설정인 경우 호출되는 구조체이므로.. 명칭은 Channel로..
    /// </summary>
    public enum PTZ_INSTALL_TYPE : uint
    {
        /// <summary>
        /// Numbering starts at 1 with no NONE member, so a zero value matches no name.
        /// </summary>
        WALL = 1,
        CEILING = 2,
        GROUND = 3

    };
}
