/*
 * Translates raw device values (capability bitmasks, model-name strings, status codes and protocol
 * enum members) into the media server's own enum and flag types. Each method is static and keeps
 * no state, so calls can come in any order. Every method takes one input and returns its result
 * directly. The status, device-type and protocol converters match exact values, and anything
 * without a case maps to a neutral or unknown result rather than throwing.
 */
using System;
using System.Text;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.API;
using RENSATO.SSM.Libraries.DataStructure.API.Community;
using RENSATO.SSM.Libraries.DataStructure.API.Records.Discovery;
using RENSATO.SSM.Libraries.DataStructure.API.Channels;
using RENSATO.SSM.Libraries.DataStructure.API.Config.Channels;
using RENSATO.SSM.Libraries.DataStructure.API.Channels.Records;
using RENSATO.SSM.Libraries.DataStructure.API.Channels.Records.AddChannel;
using RENSATO.SSM.Libraries.DataStructure.API.Channels.Records.ReceiveStreaming;
using RENSATO.SSM.Libraries.DataStructure.API.Channels.Records.MosaicSet;
using RENSATO.SSM.Libraries.DataStructure.API.SmartRecording;
using mediaserver;
using mediaserver.manager;
using mediaserver.device;

namespace mediaserver.deviceold
{
    partial class XnsDataConverter
    {
		public static ulong ConvertCapNetwork(UInt32 nXnsCap)
        {
			ulong ulNetworkCap = 0;

			return ulNetworkCap;
        }

        public static ulong ConvertCapPlaySpeed(UInt32 nXnsCap)
        {
            // Each line isolates one of the 16 low flag bits, and each bit stays in its own
            // position. The OR below therefore returns exactly nXnsCap & 0xFFFF, widened to 64
            // bits with bits 16 to 63 zero. For example, 0x00010005 yields 0x0005: reverse-slow
            // (0x0001) and play (0x0004) are kept, and bit 16 is dropped.
            UInt64 nRwBslow = nXnsCap & 0x0001;
            UInt64 nPause = nXnsCap & 0x0002;
            UInt64 nPlay = nXnsCap & 0x0004;
            UInt64 nRwBsfast = nXnsCap & 0x0008;
            UInt64 nRwFslow = nXnsCap & 0x0010;
            UInt64 nRwFfast = nXnsCap & 0x0020;
            UInt64 nFfFswlow = nXnsCap & 0x0040;
            UInt64 nFfFslow = nXnsCap & 0x0080;
            UInt64 nFfFast = nXnsCap & 0x0100;
            UInt64 nFfFswfast = nXnsCap & 0x0200;
            UInt64 nFrstep = nXnsCap & 0x0400;
            UInt64 nBstep = nXnsCap & 0x0800;
            UInt64 nPlayslow2 = nXnsCap & 0x1000;
            UInt64 nPlayslow1 = nXnsCap & 0x2000;
            UInt64 nPlayfast1 = nXnsCap & 0x4000;
            UInt64 nPlayfast2 = nXnsCap & 0x8000;

            ulong ulSearchType = nRwBslow |
                                    nPause |
                                    nPlay |
                                    nRwBsfast |
                                    nRwFslow |
                                    nRwFfast |
                                    nFfFswlow |
                                    nFfFslow |
                                    nFfFast |
                                    nFfFswfast |
                                    nFrstep |
                                    nBstep |
                                    nPlayslow2 |
                                    nPlayslow1 |
                                    nPlayfast1 |
                                    nPlayfast2;

            return ulSearchType;
        }

        public static UInt64 ConvertCapProfile(UInt32 nXnsCap)
        {
            return 0;
        }

		public static CODEC_TYPE ConvertVideoCodecType(UInt32 nXnsCodec)
        {
			// The integer returned by the Ex variant is cast directly to CODEC_TYPE. No range
			// check happens here, so a number with no named member becomes an unnamed enum value
			// instead of failing.
			return (CODEC_TYPE)ConvertVideoCodecTypeEx(nXnsCodec);
        }

		public static RECORDER_TYPE ConvertDeviceType(String modelName)
        {
			// A null name is answered before any comparison and is treated as an unrecognised
			// model.
			if (null == modelName)
			{
				return RECORDER_TYPE.RECORDER_TYPE_UNKNOWN;
			}

			// These comparisons are ordinal and case-sensitive, so a lowercase "rtsp" or a
			// trailing space does not match and falls through to unknown. Any of these four names
			// skips the block and is reported as an encoder. Every other name is tested against
			// the recorder and sensor names inside.
			if ( false == String.Equals(modelName, "Fensafen Network Camera/Encoder") &&
				false == String.Equals(modelName, "SSM-SC") &&
				false == String.Equals(modelName, "ONVIF") &&
                false == String.Equals(modelName, "RTSP"))
			{
				if (true == String.Equals(modelName, "Fensafen NVR"))
				{
					return RECORDER_TYPE.RECORDER_TYPE_NVR;
				}
				else if (true == String.Equals(modelName, "Fensafen DVR"))
				{
					return RECORDER_TYPE.RECORDER_TYPE_DVR;
				}
				else if( true == String.Equals(modelName, "ADAM-6050") ||
                    true == String.Equals(modelName, "ADAM-6060") ||
                    true == String.Equals(modelName, "ADAM-6066") ||
                    true == String.Equals(modelName, "NA-4010"))
                {
					return RECORDER_TYPE.RECORDER_TYPE_SENSOR;
                }

                return RECORDER_TYPE.RECORDER_TYPE_UNKNOWN;
			}

			return RECORDER_TYPE.RECORDER_TYPE_ENCODER;
		}

		public static SSL_STATUS ConvertSSLStatus(UInt32 nXnsSSLStatus)
        {
			SSL_STATUS eStatus = SSL_STATUS.SSL_NORMAL;

			// The code is matched as a whole value, not as a bitmask. A single set bit selects its
			// status, but combined flags such as 0x0003 (attack plus dirty lens) hit the default
			// and report normal. Any bit above 0x0400 also reports normal.
			switch (nXnsSSLStatus)
            {
                case 0x0000:
                    {
						eStatus = SSL_STATUS.SSL_NORMAL;
                    }
                    break;
                case 0x0001:
                    {
						eStatus = SSL_STATUS.SSL_ATTACK;
                    }
                    break;
                case 0x0002:
                    {
						eStatus = SSL_STATUS.SSL_DIRTY_LENS;
                    }
                    break;
                case 0x0004:
                    {
						eStatus = SSL_STATUS.SSL_BLOCK_LENS;
                    }
                    break;
                case 0x0008:
                    {
						eStatus = SSL_STATUS.SSL_DEFOCUS;
                    }
                    break;
                case 0x0010:
                    {
						eStatus = SSL_STATUS.SSL_SHOCK;
                    }
                    break;
                case 0x0020:
                    {
						eStatus = SSL_STATUS.SSL_DISCONNECT;
                    }
                    break;
                case 0x0040:
                    {
						eStatus = SSL_STATUS.SSL_CHANGED_COLOR;
                    }
                    break;
                case 0x0080:
                    {
						eStatus = SSL_STATUS.SSL_FRAME_MOVEMENT;
                    }
                    break;
                case 0x0100:
                    {
						eStatus = SSL_STATUS.SSL_VIDEO_LOSS;
                    }
                    break;
                case 0x0200:
                    {
						eStatus = SSL_STATUS.SSL_INSTALLED;
                    }
                    break;
                case 0x0400:
                    {
						eStatus = SSL_STATUS.SSL_UNINSTALLED;
					}
					break;
				default:
					{
						eStatus = SSL_STATUS.SSL_NORMAL;
					}
					break;
            }

			return eStatus;
        }
		
		public static AI_STATUS ConvertAIStatus(UInt32 nXnsSSLStatus)
        {
			AI_STATUS eStatus = AI_STATUS.AI_NORMAL;
			
			// The same exact-value rule applies here. For example, 0x0005 (on plus detect) matches
			// no case and is reported as normal.
			switch (nXnsSSLStatus)
            {
                case 0x0000:
                    {
						eStatus = AI_STATUS.AI_NORMAL;
                    }
                    break;
                case 0x0001:
                    {
						eStatus = AI_STATUS.AI_ON;
                    }
                    break;
                case 0x0002:
                    {
						eStatus = AI_STATUS.AI_OFF;
                    }
                    break;
                case 0x0004:
                    {
						eStatus = AI_STATUS.AI_DETECT;
                    }
                    break;
				default:
					{
						eStatus = AI_STATUS.AI_NORMAL;
					}
					break;
            }

			return eStatus;
        }

		public static DEVICE_PROTOCOL_TYPE ConvertDeviceProtocolType(XNSE_DEVICE_PROTOCOL_TYPE type)
        {
            DEVICE_PROTOCOL_TYPE eProtocolType;

            // The default branch keeps eProtocolType definitely assigned for the compiler. It also
            // maps any enum member without its own case to unknown.
            switch (type)
            {
                case XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_XNP:
                    {
                        eProtocolType = DEVICE_PROTOCOL_TYPE.DEVICE_PROTOCOL_XNP;
                    }
                    break;
                // Both HTTP variants collapse into one value, so callers cannot tell plain HTTP
                // from HTTP command after conversion.
                case XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_HTTP:
                case XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_HTTP_COMMAND:
                    {
                        eProtocolType = DEVICE_PROTOCOL_TYPE.DEVICE_PROTOCOL_HTTP;
                    }
                    break;
                case XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_NETWORK_FONT:
                    {
                        eProtocolType = DEVICE_PROTOCOL_TYPE.DEVICE_PROTOCOL_NETWORK_FONT;
                    }
                    break;
                case XNSE_DEVICE_PROTOCOL_TYPE.XNSE_DEVICE_PROTOCOL_ONVIF:
                    {
                        eProtocolType = DEVICE_PROTOCOL_TYPE.DEVICE_PROTOCOL_ONVIF;
                    }
                    break;
                default:
                    {
                        eProtocolType = DEVICE_PROTOCOL_TYPE.DEVICE_PROTOCOL_TYPE_UNKNOWN;
                    }
                    break;
            }

            return eProtocolType;
        }
    }
}
