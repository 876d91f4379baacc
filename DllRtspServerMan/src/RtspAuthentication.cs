using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

namespace DllRtspServerMan
{
    /// <summary>
    /// Checks of an RTSP request: the URL names a known camera, and the Digest answer matches a
    /// user of the gateway (UserInfo, filled from the System Manager's accounts).
    /// </summary>
    internal static class RtspAuthentication
    {
        public static bool isValidUrl(RtspRequest rtspRequest, out Unit unit)
        {
            unit = null;
            if (rtspRequest.cameraUID == System.Guid.Empty)
                return false;

            unit = ((DataCenter)Units.inst()).GetChannel(rtspRequest.cameraUID) as Unit;
            return unit != null;
        }

        /// <summary>
        /// The answer must be for the nonce and realm this session issued in its last 401.
        /// </summary>
        public static bool getAuthority(RtspRequest rtspRequest, RtspBaseSession session, out RES_CODE resultCode)
        {
            resultCode = RES_CODE.ERR_AUTHORITY;

            if (string.IsNullOrEmpty(session.Nonce) || rtspRequest.authNonce != session.Nonce || rtspRequest.authRealm != session.Realm)
                return false;

            USER_TYPE userType;
            bool ok;
            if (string.IsNullOrEmpty(rtspRequest.authQop))
            {
                ok = DigestAuthentication.authenticate(session.Realm, rtspRequest.authUri, rtspRequest.m_sCommand, rtspRequest.authQop,
                    rtspRequest.username, DIGEST_ALGORITHM.MD5, session.Nonce, rtspRequest.authResponse, out userType);
            }
            else
            {
                string serverResponse;
                ok = DigestAuthentication.authenticateAuth(session.Realm, rtspRequest.authUri, rtspRequest.m_sCommand, rtspRequest.authQop,
                    rtspRequest.username, DIGEST_ALGORITHM.MD5, session.Nonce, rtspRequest.authCnonce, rtspRequest.authNc,
                    rtspRequest.authResponse, out userType, out serverResponse);
            }

            if (!ok)
                return false;

            resultCode = RES_CODE.SUCCESS;
            session.UserName = rtspRequest.username;
            session.HasAudioListenAuthority = (UserInfo.GetUserCap(rtspRequest.username) & USER_CAP.AUDIO_LISTEN) == USER_CAP.AUDIO_LISTEN;
            return true;
        }
    }
}
