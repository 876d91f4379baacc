/*
 * Enumerates RTSP range variants, with NONE as the zero default.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public enum RTSP_RANGE_TYPE
    {
        NONE = 0,
        SSM = 1,
        ONVIF = 2,
        SUNAPI = 3
    };
}
