using mediaserver.weldelor.log;

namespace mediaserver.service.config
{
    /// <summary>
    /// 원격제어 정보
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 서비스 구성 정보
        /// </summary>
        /// <returns></returns>
        public ServiceConfig service()
        {
            // Returns the held ServiceConfig as is; callers share one instance rather than a copy.
            return _service;
        }

        private ServiceConfig _service;
    }
}
