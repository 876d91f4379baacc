using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Backup;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum FISHEYE_LOCATION_TYPE : uint
    {
        // 장착 타입 없음
        NONE = 0,
        // 벽면 장착 타입
        WALL = 1,
        // 천정 장착 타입
        CEILING = 2,
        // 바닥 장착 타입
        GROUND = 3

    };
}
