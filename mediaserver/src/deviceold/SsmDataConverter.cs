/*
 * Translates values from the RENSATO.SSM data-structure enums into their XnseSdk counterparts:
 * playback speed, video and audio codecs, network mode, dewarp view mode, connection type and
 * device protocol. It also filters 64-bit capability words through fixed bit masks. Every method
 * is static, keeps no state and depends on no other, so the methods can be called in any order.
 * Inputs a switch does not list fall to a fallback. Most conversions return a NONE, UNSUPPORT or
 * UNSUPPORTED member, while network mode and connection type fall back to a real value that cannot
 * be told apart from a valid input.
 */
using RENSATO.SSM.Libraries.DataStructure;
using XnseSdk.DataStructure;

namespace mediaserver.deviceold
{
    class SsmDataConverter
    {
        /// <summary>
        /// The sign of nSpeed gives the direction: a negative value selects a REVERSE member. The
        /// magnitude must be one of the powers of two from 1 to 128. bSlow decides whether that
        /// magnitude is a multiplier n or a fraction 1/n. Any other magnitude, such as 0, 3 or 256,
        /// gives NONE in both modes.
        /// </summary>
        public static XNSE_CAP_SPEED ConvertPlaySpeed(bool bSlow, int nSpeed)
        {
            XNSE_CAP_SPEED nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_NONE;
            // In the fast branch the magnitude is a multiplier: nSpeed 8 gives 8X and nSpeed -8
            // gives REVERSE_8X.
            if (!bSlow)
            {
                switch (nSpeed)
                {
                    case 128:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_128X;
                        break;
                    // Magnitude 1 gives 1X or REVERSE_1X in both branches, since 1/1 equals 1, so
                    // bSlow has no effect for nSpeed 1 or -1.
                    case 1:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1X;
                        break;
                    case 2:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_2X;
                        break;
                    case 4:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_4X;
                        break;
                    case 8:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_8X;
                        break;
                    case 16:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_16X;
                        break;
                    case 32:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_32X;
                        break;
                    case 64:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_64X;
                        break;
                    case -128:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_128X;
                        break;
                    case -64:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_64X;
                        break;
                    case -32:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_32X;
                        break;
                    case -16:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_16X;
                        break;
                    case -8:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_8X;
                        break;
                    case -4:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_4X;
                        break;
                    case -2:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_2X;
                        break;
                    case -1:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1X;
                        break;
                    // A magnitude not in the list is not rounded to the nearest supported speed.
                    // The caller receives NONE instead.
                    default:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_NONE;
                        break;
                }
            }
            else
            {
                // In the slow branch the same integer is a divisor. For example, bSlow true with
                // nSpeed -4 reaches case -4 and returns REVERSE_1_4X, a quarter of normal speed
                // played backwards.
                switch (nSpeed)
                {
                    case 128:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_128X;
                        break;
                    case 1:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1X;
                        break;
                    case 2:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_2X;
                        break;
                    case 4:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_4X;
                        break;
                    case 8:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_8X;
                        break;
                    case 16:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_16X;
                        break;
                    case 32:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_32X;
                        break;
                    case 64:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_1_64X;
                        break;
                    case -128:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_128X;
                        break;
                    case -64:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_64X;
                        break;
                    case -32:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_32X;
                        break;
                    case -16:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_16X;
                        break;
                    case -8:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_8X;
                        break;
                    case -4:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_4X;
                        break;
                    case -2:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1_2X;
                        break;
                    case -1:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_REVERSE_1X;
                        break;
                    default:
                        nSetSpeed = XNSE_CAP_SPEED.XNSE_CAP_SPEED_NONE;
                        break;
                }
            }

            return nSetSpeed;
        }

        /// <summary>
        /// Maps only the eight video codecs listed. CODEC_TYPE also carries audio members such as
        /// AAC or OPUS, and those reach the default here and give NONE.
        /// </summary>
        public static XNSE_VIDEO_CODEC_TYPE ConvertVideoCodecType(RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE nCodec)
        {
            XNSE_VIDEO_CODEC_TYPE nResCodec;

            switch (nCodec)
            {
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.H264:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_H264;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.JPEG:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_JPEG;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.HEVC:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_HEVC;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.MPEG2:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_MPEG2;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.MPEG4:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_MPEG4;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.SVC:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_SVC;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.AVC:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_AVC;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.AV1:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_AV1;
                    break;
                // NONE covers both audio members of CODEC_TYPE and any value this switch does not
                // list.
                default:
                    nResCodec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_NONE;
                    break;
            }

            return nResCodec;
        }

        /// <summary>
        /// This is the audio counterpart of ConvertVideoCodecType over the same CODEC_TYPE enum.
        /// Video members such as H264 give NONE here, so a codec listed in neither method gets NONE
        /// from both. ULAW and ALAW map to the G711-prefixed SDK members.
        /// </summary>
        public static XNSE_AUDIO_CODEC_TYPE ConvertAudioCodecType(RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE nCodec)
        {
            XNSE_AUDIO_CODEC_TYPE nResCodec;

            switch (nCodec)
            {
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.ULAW:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G711_ULAW;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.ALAW:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G711_ALAW;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.G721:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G721;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.MPEGA:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_MPEGA;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.AAC:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_AAC;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.PCM:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_PCM;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.G722:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G722;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.AMRNB:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_AMRNB;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.AMRWB:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_AMRWB;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.ACCP:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_ACCP;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.G726:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G726;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CODEC_TYPE.OPUS:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_OPUS;
                    break;
                default:
                    nResCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_NONE;
                    break;
            }

            return nResCodec;
        }

        /// <summary>
        /// SIMPLEX_TX is the library member that maps to UNICAST.
        /// </summary>
        public static XNSE_NETWORK_MODE ConvertNetworkMode(RENSATO.SSM.Libraries.DataStructure.NETWORK_MODE networkMode)
        {
            XNSE_NETWORK_MODE nMode;

            switch (networkMode)
            {
                case RENSATO.SSM.Libraries.DataStructure.NETWORK_MODE.SIMPLEX_TX:
                    nMode = XNSE_NETWORK_MODE.XNSE_NETWORK_MODE_UNICAST;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.NETWORK_MODE.MULTICAST:
                    nMode = XNSE_NETWORK_MODE.XNSE_NETWORK_MODE_MULTICAST;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.NETWORK_MODE.BROADCAST:
                    nMode = XNSE_NETWORK_MODE.XNSE_NETWORK_MODE_BROADCAST;
                    break;
                // Unlisted modes also become UNICAST, so the result never shows that the input was
                // unknown.
                default:
                    nMode = XNSE_NETWORK_MODE.XNSE_NETWORK_MODE_UNICAST;
                    break;
            }

            return nMode;
        }

        /// <summary>
        /// Each GetSsm*Cap method ANDs the input with fixed masks and ORs the pieces together. The
        /// result therefore keeps only the bits of nSsmCap that lie in that method's masks and
        /// clears all others. An input of 0 gives 0, and no bit outside the input is ever set.
        /// </summary>
        public static ulong GetSsmEventCap(ulong nSsmCap)
        {
            // The & operator binds tighter than |, so this evaluates as (a & m1) | (a & m2) | (a &
            // m3), which equals a & (m1 | m2 | m3).
            return (nSsmCap & 805306368 | nSsmCap & 68719476736 | nSsmCap & 70368744177664);
        }

        public static ulong GetSsmNetworkCap(ulong nSsmCap)
        {
            return (0);
        }

        public static ulong GetSsmRecordingCap(ulong nSsmCap)
        {
            // Worked example: nSsmCap = 524289 (524288 + 1) gives 524289 & 524288 = 524288, so the
            // extra low bit is dropped.
            return (nSsmCap & 524288);
        }

        public static ulong GetSsmSystemCap(ulong nSsmCap)
        {
            // 9223372036854775808 is larger than long.MaxValue, so the literal is typed ulong. The
            // smaller literals are positive constants that convert implicitly to ulong, which lets
            // all three combine with nSsmCap without casts.
            return (nSsmCap & 9223372036854775808 | nSsmCap & 687194783744 | nSsmCap & 2557763113369731072);
        }

        public static ulong GetSsmSearchCap(ulong nSsmCap)
        {
            // This uses the same AND-and-OR pattern with its own three masks. A bit outside all
            // three, such as bit value 1 when no mask contains it, is cleared.
            return (nSsmCap & 4294967296 | nSsmCap & 210440 | nSsmCap & 36028797018963968);
        }


        /// <summary>
        /// The methods with the suffix 2 apply the same filtering pattern with a separate set of
        /// masks. A bit kept by one method need not be kept by its counterpart without the suffix.
        /// </summary>
        public static ulong GetSsmEventCap2(ulong nSsmCap)
        {
            return (nSsmCap & 8589934592 | nSsmCap & 17179869184 | nSsmCap & 8192);
        }

        public static ulong GetSsmNetworkCap2(ulong nSsmCap)
        {
            return (0);
        }

        public static ulong GetSsmRecordingCap2(ulong nSsmCap)
        {
            return (0);
        }

        public static ulong GetSsmSystemCap2(ulong nSsmCap)
        {
            // The result equals nSsmCap & (4294967296 | 2149597696 | 34359738368).
            return (nSsmCap & 4294967296 | nSsmCap & 2149597696 | nSsmCap & 34359738368 );
        }

        public static ulong GetSsmSearchCap2(ulong nSsmCap)
        {
            // Four masks are used here instead of three, giving nSsmCap & (1048576 | 524288 |
            // 262144 | 229504).
            return (nSsmCap & 1048576 | nSsmCap & 524288 | nSsmCap & 262144 | nSsmCap & 229504);
        }

        /// <summary>
        /// Each listed case returns directly, so any view mode not listed falls out of the switch
        /// to the UNSUPPORT return below. The three ManualViewport_0PT, _1PT and _AUTO members map
        /// into the FREE_MOUNT_MANUAL_VIEWPORT family. ManualViewport_AutoView maps instead to
        /// MANUAL_VIEWPORT_AUTO_VIEW, without the FREE_MOUNT prefix.
        /// </summary>
        public static XNSE_DEWARP_VIEWMODE_TYPE ConvertViewMode(RENSATO.SSM.Libraries.DataStructure.CAMERA_VIEW_MODE nViewMode)
        {
            switch (nViewMode)
            {
                case CAMERA_VIEW_MODE.Freemount_0PT:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_0PT;
                case CAMERA_VIEW_MODE.Freemount_1PT:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_1PT;
                case CAMERA_VIEW_MODE.Freemount_AUTO:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_AUTO;
                case CAMERA_VIEW_MODE.ManualViewport_1PT:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_MANUAL_VIEWPORT_1PT;
                case CAMERA_VIEW_MODE.ManualViewport_0PT:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_MANUAL_VIEWPORT_0PT;
                case CAMERA_VIEW_MODE.ManualViewport_AUTO:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREE_MOUNT_MANUAL_VIEWPORT_AUTO;
                case CAMERA_VIEW_MODE.Freestyle:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FREESTYLE;
                case CAMERA_VIEW_MODE.Dreg:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_DREG;
                // FullView_wide maps to the plain FULLVIEW member, while FullView_rectangle has
                // its own RECTANGLE member.
                case CAMERA_VIEW_MODE.FullView_wide:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FULLVIEW;
                case CAMERA_VIEW_MODE.FullView_rectangle:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_FULLVIEW_RECTANGLE;
                case CAMERA_VIEW_MODE.ManualViewport_AutoView:
                    return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_MANUAL_VIEWPORT_AUTO_VIEW;
            }
            
            return XNSE_DEWARP_VIEWMODE_TYPE.XNSE_DEWARP_VIEWMODE_TYPE_UNSUPPORT;
        }

        /// <summary>
        /// Most members map to the SDK member of the same name. RTSP becomes RTSPU and HRTSF
        /// becomes HRDF, so the names cannot be matched by text alone.
        /// </summary>
        public static XNSE_IP_TYPE ConvertConnectType(RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE type)
        {
            XNSE_IP_TYPE res;
            switch (type)
            {
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.HRDP:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRDP;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.HRDS:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRDS;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.HRTP:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRTP;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.HRTS:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRTS;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.RTSP:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_RTSPU;
                    break;
                case RENSATO.SSM.Libraries.DataStructure.CONNECT_TYPE.HRTSF:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRDF;
                    break;
                // Unknown connection types become HRDP, the same result as the HRDP case, so
                // callers cannot detect an unsupported input from the return value.
                default:
                    res = XNSE_IP_TYPE.XNSE_IP_TYPE_HRDP;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Unlike ConvertConnectType, an unknown protocol maps to an explicit UNSUPPORTED member
        /// rather than to a working default.
        /// </summary>
        public static XNSE_DEVICE_PROTOCOL_TYPE ConvertDeviceProtocolType(RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE type)
        {

            switch (type)
            {
                case RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE.XNSE:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_XNSE;
                case RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE.RTSP:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_RTSP;
                case RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE.HTTP:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_HTTP;
                case RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE.ONVIF:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_ONVIF;
                case RENSATO.SSM.Libraries.DataStructure.DEVICE_PROTOCOL_TYPE.MICROXNS:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_MICROXNS;
                default:
                    return XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_TYPE_UNSUPPORTED;
            }
        }


    }
}
