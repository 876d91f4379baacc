/*
 * Names of the query parameters read from client request URLs, kept as static readonly strings so
 * that callers compare against one spelling. All values are lowercase; whether matching ignores
 * case is decided by the callers.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    /// <summary>
    /// 클라이언트 요청시 URL에 대한 Query 필드
    /// </summary>
    public class RTSP_QUERY_FIELD { 
        public static readonly string MID= "mid"; 
        public static readonly string QUALITY= "quality"; 
        public static readonly string I_FRAME_ONLY= "iframeonly"; 
        public static readonly string LIMIT_RESOLUTION = "limitresolution"; 
        /// <summary>
        /// Four numbered keys, pw1 to pw4, follow the same pattern.
        /// </summary>
        public static readonly string MULTI_PW1= "pw1"; 
        public static readonly string MULTI_PW2 = "pw2"; 
        public static readonly string MULTI_PW3 = "pw3"; 
        public static readonly string MULTI_PW4= "pw4"; 
        public static readonly string START_TIME= "start"; 
        public static readonly string END_TIME = "end"; 
        public static readonly string OVERLAP_TRACK= "overlap"; 
        public static readonly string SCALE= "scale"; 
        public static readonly string SESSION_KEY= "session";
        public static readonly string SUB_STREAM = "substream";
    }
}
