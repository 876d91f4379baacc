/*
 * Wall kinds as sequential codes 1 to 4, not bits; NONE (0) is the default.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum WALL_TYPE
    {
        NONE = 0x00,
        MONITORWALL = 0x01,             // 모니터월
        MATRIX_WALL = 0x02,             // 매트릭스
		IPWALL = 0x03,                  // IP WALL
        MONITORMERGEWALL = 0x04,        // 모니터월(신형)
    }
}
