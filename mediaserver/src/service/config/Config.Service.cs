using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;

// 원격제어 정보 조회

namespace mediaserver.service.config
{
    /// <summary>
    /// 서비스 구성 정보
    /// </summary>
    public class ServiceConfig
    {
        /// <summary>
        /// 자동 타임아웃 적용 여부
        /// </summary>
        /// <returns></returns>
        public bool isEnabledAutoLogoutTimer()
        {
            return _isEnabledAutoLogoutTimer;
        }

        /// <summary>
        /// 시작
        /// </summary>
        public void start()
        {
            // The flag is true only when the configured value is exactly 1; any other value,
            // including 2 or -1, leaves the auto logout timer off.
            _isEnabledAutoLogoutTimer = GlobalValue.AutoLogoutEnable == 1;
            this.log.infof("[INFO] ServiceConfig[AutoLogoutTimer] >> {0}", _isEnabledAutoLogoutTimer);
        }

        /// <summary>
        /// 멈춤
        /// </summary>
        public void stop()
        {
        }

        /// <summary>
        /// Stays false until start() runs, so isEnabledAutoLogoutTimer() reports disabled before
        /// startup.
        /// </summary>
        private bool _isEnabledAutoLogoutTimer = false;

        private Log log;
    }
}
