/*
 * Converts between SUNAPI request text and the application's own types. It parses channel strings
 * into numbers and maps those numbers, through the DataCenter singleton, to units assigned to a
 * user or to channel GUIDs. It also formats objects as key=value text or JSON, and translates view
 * modes and codecs to and from their SUNAPI names. Channel lookups match on BaseUnit.Number, so
 * the output of ConvertToChannelNum feeds directly into ConvertToAssignUnitList.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SunapiServerWeb
{
    public class SunapiTypeConverter
    {
        /// <summary>
        /// One serializer instance is shared by every JSON conversion in this class.
        /// </summary>
        private static CustomJsonSerializer _jsonConverter = new CustomJsonSerializer();

        /// <summary>
        /// Accepts a single number, a comma-separated list or a dotted pair, and returns the
        /// numbers sorted largest first. Null, empty or unparsable input gives an empty list.
        /// </summary>
        public static List<int> ConvertToChannelNum(string channel)
        {
            var ret = new List<int>();
            if (String.IsNullOrEmpty(channel))
            {
                return ret;
            }

            //1 - 1번 채널
            //1,2 - 1, 2 채널
            if (channel.Contains("."))
            {
                // A dotted form yields one number: the first part if it parses, otherwise the
                // second. For example, "3.1" gives [3] and "x.1" gives [1].
                string[] chNums = channel.Split('.');
                int temp;
                if (!Int32.TryParse(chNums[0], out temp) && !Int32.TryParse(chNums[1], out temp))
                {
                    return ret;
                }
                ret.Add(temp);
            }
            else if (channel.Contains(","))
            {
                string[] chNums = channel.Split(',');
                // Parts that fail to parse are dropped without error; for example, "1,x,4" yields
                // 1 and 4.
                foreach (string num in chNums)
                {
                    int temp;
                    if (Int32.TryParse(num, out temp))
                        ret.Add(temp);
                }
            }
            else
            {
                int temp;
                if (Int32.TryParse(channel, out temp))
                    ret.Add(temp);
            }

            // Sorts in descending order, so "1,3,2" ends as [3,2,1].
            ret.Sort((x, y) => { return y.CompareTo(x); });
            return ret;
        }

        /// <summary>
        /// Keeps only the requested numbers that match a channel assigned to userName for this
        /// type; numbers with no match are dropped. A number listed twice yields its unit twice.
        /// The result follows DataCenter.ChannelSort, not the request order.
        /// </summary>
        public static List<BaseUnit> ConvertToAssignUnitList(string userName, CHANNEL_TYPE type, List<int> channelNumList)
        {
            List<BaseUnit> retUnitList = new List<BaseUnit>();
            List<BaseUnit> unitList = DataCenter.GetInstance().GetAssignedChannel(userName, type);
            foreach (int chNum in channelNumList)
            {
                BaseUnit unit = unitList.Find(obj => obj.Number == chNum);
                if (unit != null)
                    retUnitList.Add(unit);
            }
            retUnitList.Sort(DataCenter.ChannelSort);
            return retUnitList;
        }
        /// <summary>
        /// Applies the same filter, keyed by unit.Number. The returned objects are DataCenter's
        /// assigned units, not the instances passed in.
        /// </summary>
        public static List<BaseUnit> ConvertToAssignUnitList(string userName, CHANNEL_TYPE type, List<BaseUnit> unitList)
        {
            List<BaseUnit> retUnitList = new List<BaseUnit>();
            List<BaseUnit> channelList = DataCenter.GetInstance().GetAssignedChannel(userName, type);
            foreach (BaseUnit unit in unitList)
            {
                BaseUnit channelListUnit = channelList.Find(obj => obj.Number == unit.Number);
                if (channelListUnit != null)
                    retUnitList.Add(channelListUnit);
            }
            retUnitList.Sort(DataCenter.ChannelSort);
            return retUnitList;
        }

        /// <summary>
        /// Returns Guid.Empty for negative numbers, for a null channel list, and for numbers with
        /// no channel of this type.
        /// </summary>
        public static Guid ConvertToChannelGuid(CHANNEL_TYPE type, int chNum)
        {
            if (chNum < 0)
            {
                return Guid.Empty;
            }

            List<BaseUnit> channels = DataCenter.GetInstance().GetChannelList(type);
            if(channels != null)
            {
                BaseUnit unit = channels.Find(cam => cam.Number == chNum);
                if (unit != null)
                    return unit.Uuid;
            }
            return Guid.Empty;
        }

        public static BaseUnit GetUnitByChannelNumber(CHANNEL_TYPE type, string chNum)
        {
            int chNumValue;
            // Text that is not an integer returns null before any lookup happens.
            if (!Int32.TryParse(chNum, out chNumValue))
                return null;
            return GetUnitByChannelNumber(type, chNumValue);
        }

        public static BaseUnit GetUnitByChannelNumber(CHANNEL_TYPE type, int chNum)
        {
            // On a miss, ConvertToChannelGuid returns Guid.Empty, and that value is passed on to
            // GetChannel unchanged.
            var guid = ConvertToChannelGuid(type, chNum);
            return DataCenter.GetInstance().GetChannel(guid);
        }

        /// <summary>
        /// Emits one "name=value" line, ending in CRLF, for each public field. A list of value
        /// types or strings becomes a comma-joined value. A list element of any other type is
        /// rendered recursively; its lines land before this field's own line, and this field's
        /// value stays empty or partial. A field that throws, such as a null value whose ToString
        /// is called, is skipped by the empty catch.
        /// </summary>
        public static string ConvertToTextResponse(object obj)
        {
            string strRet = "";
            FieldInfo[] infos = obj.GetType().GetFields();
            foreach (var info in infos)
            {
                try
                {
                    object value = info.GetValue(obj);
                    string strData = "";
                    if (value is IList)
                    {
                        IList list = (IList)value;
                        for(int i=0;i< list.Count;i++)
                        {
                            if (list[i] is ValueType || list[i].GetType() == typeof(string))
                            {
                                strData += list[i].ToString();
                                // Every element but the last gets a trailing comma, so [1,2,3]
                                // becomes "1,2,3".
                                if (i != list.Count - 1)
                                    strData += ",";
                            }
                            else
                            {
                                strRet += ConvertToTextResponse(list[i]);
                            }
                        }
                    }
                    else
                    {
                        strData = value.ToString();
                    }
                    strRet += string.Format("{0}={1}\r\n", info.Name, strData);
                }
                catch (Exception)
                {
                }
            }
            return strRet;
        }

        public static string ConverToJson(object obj)
        {
            return _jsonConverter.SerializeObject(obj);
        }

        public static T ConverToObject<T>(string json)
        {
            return _jsonConverter.Deserialize<T>(json);
        }

        public static CAMERA_VIEW_MODE ConvertViewMode(string viewMode)
        {
            // Starts at the enum's zero value, which is what null, empty or unrecognised names
            // return.
            CAMERA_VIEW_MODE viewMode_number = 0;

            if (string.IsNullOrEmpty(viewMode))
            {
                return viewMode_number;
            }

            if (viewMode == "Panorama")
            {
                viewMode_number = CAMERA_VIEW_MODE.PANORAMA;
            }
            else if (viewMode == "DoublePanorama")
            {
                viewMode_number = CAMERA_VIEW_MODE.DOUBLE_PANORAMA;
            }
            else if (viewMode == "QuadView")
            {
                viewMode_number = CAMERA_VIEW_MODE.QUADVIEW;
            }
            else if (viewMode.Contains("QuadView."))
            {
                viewMode_number = CAMERA_VIEW_MODE.QUADVIEW;
            }

            return viewMode_number;
        }

        /// <summary>
        /// Covers more modes than the string overload parses back, for example Overview and
        /// SingleView. Values it does not list give "Unknown".
        /// </summary>
        public static string ConvertViewMode(CAMERA_VIEW_MODE viewMode, uint viewModeIndex)
        {
            string strViewMode = "";

            if (viewMode == CAMERA_VIEW_MODE.OVERVIEW)
            {
                strViewMode = "Overview";
            }
            else if (viewMode == CAMERA_VIEW_MODE.ONE_OVERVIEW_AND_TRIPLEVIEW)
            {
                strViewMode = "OneOverviewAndTripleView";
            }
            else if (viewMode == CAMERA_VIEW_MODE.ONE_OVERVIEW_AND_OCTAVIEW)
            {
                strViewMode = "OneOverviewAndOctaView";
            }
            else if (viewMode == CAMERA_VIEW_MODE.PANORAMA)
            {
                strViewMode = "Panorama";

            }
            else if (viewMode == CAMERA_VIEW_MODE.DOUBLE_PANORAMA)
            {
                strViewMode = "DoublePanorama";
            }
            else if (viewMode == CAMERA_VIEW_MODE.QUADVIEW)
            {
                // An index above zero is appended: QUADVIEW with index 2 gives "QuadView.2", and
                // index 0 gives "QuadView".
                if(viewModeIndex > 0)
                {
                    strViewMode = string.Format("QuadView.{0}", viewModeIndex);
                }
                else
                {
                    strViewMode = "QuadView";
                }
            }
            else if (viewMode == CAMERA_VIEW_MODE.SINGLEVIEW)
            {
                strViewMode = "SingleView";
            }
            else if (viewMode == CAMERA_VIEW_MODE.CROPVIEW)
            {
                strViewMode = "CropView";
            }
            else if (viewMode == CAMERA_VIEW_MODE.PANORAMA_360)
            {
                strViewMode = "360Panorama";
            }
            else if (viewMode == CAMERA_VIEW_MODE.LEFT_HALFVIEW)
            {
                strViewMode = "LeftHalfView";
            }
            else if (viewMode == CAMERA_VIEW_MODE.RIGHT_HALFVIEW)
            {
                strViewMode = "RightHalfView";
            }
            else
            {
                strViewMode = "Unknown";
            }

            return strViewMode;
        }

        /// <summary>
        /// Collapses codec variants into a family name; for example, G711_MULAW and DUAL_G711 both
        /// give "G711". Codecs not listed give an empty string.
        /// </summary>
        public static string ConvertAudioCodecType(CODEC_TYPE codecType)
        {
            string strAudioCodecType;
            switch (codecType)
            {
                case CODEC_TYPE.G711_ALAW:
                case CODEC_TYPE.G711_MULAW:
                case CODEC_TYPE.DUAL_G711:
                    strAudioCodecType = "G711";
                    break;
                case CODEC_TYPE.G726_16:
                case CODEC_TYPE.G726_24:
                case CODEC_TYPE.DUAL_G726:
                    strAudioCodecType = "G726";
                    break;
                case CODEC_TYPE.G723:
                case CODEC_TYPE.G723_6:
                    strAudioCodecType = "G723";
                    break;
                case CODEC_TYPE.PCM:
                    strAudioCodecType = "PCM";
                    break;
                case CODEC_TYPE.ADPCM:
                    strAudioCodecType = "ADPCM";
                    break;
                case CODEC_TYPE.DVI4:
                    strAudioCodecType = "DVI4";
                    break;
                case CODEC_TYPE.AAC:
                    strAudioCodecType = "AAC";
                    break;
                default:
                    strAudioCodecType = "";
                    break;
            }

            return strAudioCodecType;
        }

        /// <summary>
        /// JPEG is reported as MJPEG, and the four MPEG4 variants are all reported as MPEG4. Codecs
        /// not listed give an empty string.
        /// </summary>
        public static string ConvertVideoCodecType(CODEC_TYPE codecType)
        {
            string strVideoCodecType;
            switch (codecType)
            {
                case CODEC_TYPE.MJPEG:
                case CODEC_TYPE.JPEG:
                    strVideoCodecType = "MJPEG";
                    break;
                case CODEC_TYPE.MPEG4:
                case CODEC_TYPE.MPEG4VIDEO_B:
                case CODEC_TYPE.MPEG4GENERIC:
                case CODEC_TYPE.MPEG4VIDEO_ISO:
                    strVideoCodecType = "MPEG4";
                    break;
                case CODEC_TYPE.H264:
                    strVideoCodecType = "H264";
                    break;
                case CODEC_TYPE.H265:
                    strVideoCodecType = "H265";
                    break;
                default:
                    strVideoCodecType = "";
                    break;
            }
            return strVideoCodecType;
        }

    }
}
