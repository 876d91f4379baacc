using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 장비 상태 정보
    /// 1) SM이 현재 관리하고 있는 장비들의 상태값
    /// </summary>
    public enum UNIT_STATUS
    {
        /// <summary>
        /// Negative, so it never overlaps the status bits.
        /// </summary>
        REGISTER = -1,         // SM 등록
        /// <summary>
        /// NONE and DISCONNECT share the value 0, so a status with no bits set is both names.
        /// ToString may show either one.
        /// </summary>
        NONE = 0x00,
        DISCONNECT = 0x00,      // 장비 or 카메라 연결해제
        /// <summary>
        /// The values from CONNECT upward are single bits, so a unit can hold several at once, e.g.
        /// CONNECT | RECORD = 0x11.
        /// </summary>
        CONNECT = 0x01,         // 장비 or 카메라 연결
        DISABLE = 0x02,         // 장비만 해당. 장비가 사용하지 않도록 설정됨.
        CAMERA_OFF = 0x04,      // 채널에 매핑된 카메라가 없음.
        DEACTIVATED = 0x08,     // license 장비수 초과
        RECORD = 0x10,          // recording
        COVERT = 0x20,          // 은닉 라이브
        COVERT2 = 0x40,          // 은닉 2
        COVERT_PLAYBACK = 0x80,          // 은닉 재생
        VIDEOLOSS = 0x100

    }
}
