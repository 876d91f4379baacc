/*
 * Parses one text request in its constructor: the request line, the headers up to the first blank
 * line, the URL path and query, and the Authorization, Transport and Range headers. HTTP requests
 * count only as tunnel halves, and only when tunnelling is allowed and an x-sessioncookie header
 * is present. RTSP methods must be in a fixed list; anything else leaves m_sCommand empty and
 * validRequest false. The parsed fields are read by authentication, RequestManagement and the
 * reply builders, which also write m_sReply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    /// <summary>
    /// One parsed RTSP request (or the HTTP GET/POST that opens an RTSP-over-HTTP tunnel), with
    /// the reply text built for it. URLs: rtsp://host:port/{camera uuid}/{profile}/media.smp
    /// (live), .../{profile}/playback (recorded), .../export (backup); a SETUP adds
    /// "/trackID=v" or "/trackID=a"; query fields are RTSP_QUERY_FIELD.
    /// </summary>
    public class RtspRequest : BaseObject
    {
        public string m_sCommand = "";
        public string m_sUri = "";
        public int m_nSeq;
        public string m_sReply = "";

        public bool validRequest;
        public bool authInfo;
        public string username = "";
        public string authRealm = "";
        public string authNonce = "";
        public string authUri = "";
        public string authResponse = "";
        public string authQop = "";
        public string authNc = "";
        public string authCnonce = "";

        public Guid cameraUID = Guid.Empty;
        public uint profile;
        public RTSP_STREAM_TYPE m_nRtspStreamType = RTSP_STREAM_TYPE.NONE;
        public string require = "";
        public float scale;
        public int stepControl;
        public string trackID = "";
        public RTSP_CHANNEL m_nMediaChannel = RTSP_CHANNEL.NONE;
        public int m_nClientRtpPort;
        public int m_nClientRtcpPort;
        public bool m_bRTPOnTcp;
        public bool m_bRTPMulticast;
        public SYSTEM_TIME m_tStartTime;
        public SYSTEM_TIME m_tEndTime;
        public string SessionKey = "";
        public string m_sXSessionCookie = "";
        public bool m_bSendSession;
        public Dictionary<string, string> m_reqQuery = new Dictionary<string, string>();
        public string etag = "";
        public ulong LimitResolution;
        public bool UseUTCTime;
        public bool IsOnlyIFrameSend;
        public bool IsHighPlaybackQuality;

        private static readonly string[] RtspMethods = { "OPTIONS", "DESCRIBE", "SETUP", "PLAY", "PAUSE", "GET_PARAMETER", "SET_PARAMETER", "TEARDOWN" };

        public RtspRequest() : base(ObjectType.COMMAND)
        {
        }

        /// <summary>
        /// isGetAuthority lets a PLAY without a camera count as valid. bHttpTunneling admits the
        /// tunnel's GET and POST.
        /// </summary>
        public RtspRequest(string packet, bool isGetAuthority, bool bHttpTunneling) : base(ObjectType.COMMAND)
        {
            if (string.IsNullOrEmpty(packet))
                return;

            // CRLF is turned into LF, so lines ending in a bare LF split the same way.
            string[] lines = packet.Replace("\r\n", "\n").Split('\n');
            string[] first = lines[0].Trim().Split(' ');
            // The request line needs method, URI and version; fewer tokens leave an empty, invalid
            // request.
            if (first.Length < 3)
                return;

            // Header names match case-insensitively, and a repeated header keeps its last value.
            // Lines without a colon are skipped, and a blank line ends the headers, so no body is
            // read.
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    break;
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }

            string method = first[0].ToUpperInvariant();
            // The version is the last token and the URI the second.
            string version = first[first.Length - 1].ToUpperInvariant();
            // The URI is parsed before the method is checked, so camera and query fields are
            // filled even for tunnel or unknown requests.
            ParseUri(first[1]);

            string value;
            if (headers.TryGetValue("CSeq", out value))
                int.TryParse(value, out m_nSeq);

            if (version.StartsWith("HTTP/"))
            {
                // The two connections of an RTSP-over-HTTP tunnel: GET carries the server's
                // replies and media, POST the client's base64 requests.
                if (bHttpTunneling && (method == "GET" || method == "POST") && headers.TryGetValue("x-sessioncookie", out value))
                {
                    m_sCommand = "HTTP_TUNNELING";
                    m_sXSessionCookie = value;
                    // The GET connection carries the server's output, so only it gets
                    // m_bSendSession set.
                    m_bSendSession = method == "GET";
                    validRequest = true;
                }
                // Every HTTP request returns here; without tunnelling or a cookie it stays invalid
                // with an empty command.
                return;
            }

            if (Array.IndexOf(RtspMethods, method) < 0)
                return;
            m_sCommand = method;

            if (headers.TryGetValue("Authorization", out value))
                ParseAuthorization(value);
            if (headers.TryGetValue("Require", out value))
                require = value;
            if (headers.TryGetValue("Scale", out value))
                float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out scale);
            // If-Match is used when present; ETag only otherwise.
            if (headers.TryGetValue("If-Match", out value) || headers.TryGetValue("ETag", out value))
                etag = value;
            if (headers.TryGetValue("Transport", out value))
                ParseTransport(value);
            if (headers.TryGetValue("Range", out value))
                ParseRange(value);

            // A SETUP on track "a" gets CH3. Any other track, including none, gets the video
            // channel chosen from the profile's codec.
            if (method == "SETUP")
            {
                if (trackID == "a")
                    m_nMediaChannel = RTSP_CHANNEL.CH3;
                else
                    m_nMediaChannel = VideoChannelOf(cameraUID, profile);
            }

            // Session-wide commands may name the server ("*") or the aggregate URL; the others
            // must name a camera.
            validRequest = cameraUID != Guid.Empty ||
                           method == "OPTIONS" || method == "GET_PARAMETER" || method == "SET_PARAMETER" ||
                           method == "TEARDOWN" || method == "PAUSE" || (method == "PLAY" && isGetAuthority);
        }

        private void ParseUri(string uri)
        {
            string path = uri;
            int query = uri.IndexOf('?');
            if (query >= 0)
            {
                path = uri.Substring(0, query);
                foreach (string pair in uri.Substring(query + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        m_reqQuery[pair.Substring(0, eq).ToLowerInvariant()] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }

            // The stored URI names the stream without the track part, as RTP-Info adds it back.
            int track = path.IndexOf("/trackID=", StringComparison.OrdinalIgnoreCase);
            // Example: ".../media.smp/trackID=v" sets trackID to "v" and keeps ".../media.smp" as
            // m_sUri.
            if (track >= 0)
            {
                trackID = path.Substring(track + "/trackID=".Length);
                path = path.Substring(0, track);
            }
            m_sUri = path;

            int scheme = path.IndexOf("://");
            string local = scheme >= 0 ? path.Substring(path.IndexOf('/', scheme + 3) < 0 ? path.Length : path.IndexOf('/', scheme + 3)) : path;
            string[] seg = local.Trim('/').Split('/');
            Guid uuid;
            if (seg.Length >= 1 && Guid.TryParse(seg[0], out uuid))
            {
                cameraUID = uuid;
                if (seg.Length >= 2)
                    uint.TryParse(seg[1], out profile);
                // A missing third segment, or any kind other than playback or export, means live.
                string kind = seg.Length >= 3 ? seg[2].ToLowerInvariant() : "media.smp";
                if (kind == "playback")
                    m_nRtspStreamType = RTSP_STREAM_TYPE.PLAYBACK;
                else if (kind == "export")
                    m_nRtspStreamType = RTSP_STREAM_TYPE.EXPORT;
                else
                    m_nRtspStreamType = RTSP_STREAM_TYPE.REALTIME;
            }

            string v;
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.I_FRAME_ONLY, out v))
                IsOnlyIFrameSend = v == "true" || v == "1";
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.LIMIT_RESOLUTION, out v))
                ulong.TryParse(v, out LimitResolution);
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.QUALITY, out v))
                IsHighPlaybackQuality = v.ToUpperInvariant() == "H";
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.SESSION_KEY, out v))
                SessionKey = v;
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.SCALE, out v))
                float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out scale);
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.START_TIME, out v))
                m_tStartTime = ParseTime(v);
            if (m_reqQuery.TryGetValue(RTSP_QUERY_FIELD.END_TIME, out v))
                m_tEndTime = ParseTime(v);
        }

        private void ParseAuthorization(string value)
        {
            if (!value.StartsWith("Digest", StringComparison.OrdinalIgnoreCase))
                return;

            // Reads the key=value pairs after "Digest". Group 2 holds a quoted value, which may be
            // empty, and group 3 a bare one; unknown keys are ignored.
            foreach (Match m in Regex.Matches(value.Substring(6), "(\\w+)\\s*=\\s*(?:\"([^\"]*)\"|([^,\\s]*))"))
            {
                string v = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
                switch (m.Groups[1].Value.ToLowerInvariant())
                {
                    case "username": username = v; break;
                    case "realm": authRealm = v; break;
                    case "nonce": authNonce = v; break;
                    case "uri": authUri = v; break;
                    case "response": authResponse = v; break;
                    case "qop": authQop = v; break;
                    case "nc": authNc = v; break;
                    case "cnonce": authCnonce = v; break;
                }
            }
            // Credentials count as given only when both username and response are non-empty.
            authInfo = !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(authResponse);
        }

        private void ParseTransport(string value)
        {
            string t = value.ToUpperInvariant();
            // TCP is chosen when the transport names RTP/AVP/TCP or interleaved channels;
            // multicast is detected independently.
            m_bRTPOnTcp = t.Contains("RTP/AVP/TCP") || t.Contains("INTERLEAVED=");
            m_bRTPMulticast = t.Contains("MULTICAST");
            Match m = Regex.Match(value, "client_port=(\\d+)(?:-(\\d+))?", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                m_nClientRtpPort = int.Parse(m.Groups[1].Value);
                // "client_port=5000-5001" gives 5000 and 5001; a lone "client_port=5000" gives
                // 5000 and 5001 as well.
                m_nClientRtcpPort = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : m_nClientRtpPort + 1;
            }
        }

        private void ParseRange(string value)
        {
            // clock=20240101T000000Z-20240101T010000Z (UTC)
            Match m = Regex.Match(value, "clock=([0-9TZ.]+)?-([0-9TZ.]+)?", RegexOptions.IgnoreCase);
            if (!m.Success)
                return;
            // UTC mode is set on any clock= match, even when both times are absent.
            UseUTCTime = true;
            if (m.Groups[1].Success)
                m_tStartTime = ParseTime(m.Groups[1].Value);
            if (m.Groups[2].Success)
                m_tEndTime = ParseTime(m.Groups[2].Value);
        }

        private static SYSTEM_TIME ParseTime(string v)
        {
            // Removes T, Z and any fraction, expecting 14 digits in yyyyMMddHHmmss order.
            // Milliseconds are always 0, and any other shape gives the default SYSTEM_TIME.
            string s = v.Replace("T", "").Replace("Z", "");
            int dot = s.IndexOf('.');
            if (dot >= 0)
                s = s.Substring(0, dot);
            DateTime t;
            if (DateTime.TryParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                return new SYSTEM_TIME(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, 0);
            return default(SYSTEM_TIME);
        }

        /// <summary>
        /// Interleaved channel of the video track: the RTP channel of the codec the camera
        /// profile streams (the channel the session sends that codec's packets on).
        /// </summary>
        private static RTSP_CHANNEL VideoChannelOf(Guid cameraUuid, uint nProfile)
        {
            // Uses the same codec choice as the DESCRIBE SDP, so the SETUP channel matches the
            // advertised video track.
            CODEC_TYPE codec = RtspReply.GetVideoCodec(cameraUuid, nProfile);
            if (codec == CODEC_TYPE.VIDEO_H265)
                return RTSP_CHANNEL.H265_RTP;
            if (codec == CODEC_TYPE.VIDEO_JPEG)
                return RTSP_CHANNEL.MJPEG_RTP;
            return RTSP_CHANNEL.H264_RTP;
        }
    }
}
