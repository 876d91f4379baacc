/*
 * Converts each protocol message between its XML body class, which is filled from or written to
 * the wire, and the matching internal data-structure object used elsewhere in the program. Almost
 * every message has a pair of static overloads, one per direction, that copy fields by hand; enum
 * fields travel as unsigned integers and are cast both ways without range checks. Time values go
 * through a reflection mapper, FieldInfoUtil, keyed on the XML classes' generated backing-field
 * names, or through direct property copies for the media time lists. Arrays on the XML side are
 * sized from list counts, while lists on the internal side are appended to. The class keeps no
 * state of its own, so results depend only on the arguments, apart from the in-place byte swap in
 * the length-prefix reader.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System;
using System.Collections.Generic;
using System.Text;

using XMLLIB;

namespace XmlLib.FieldUtil
{
    /// <summary>
    /// Holds only static methods and declares no fields, so two calls share nothing except the
    /// objects their callers pass in. Each region pairs an XML-to-internal overload with an
    /// internal-to-XML overload for one message type, and the two overloads are kept
    /// field-for-field symmetric so that a value survives a round trip.
    /// </summary>
    public class ConvertUtil
    {
        #region OidArrayString

        /// <summary>
        /// Parses the first 20 hex characters as 10 bytes, two characters per byte. "0A1B..." gives
        /// 0x0A, 0x1B and so on. A string shorter than 20 characters throws, and characters beyond
        /// 20 are ignored.
        /// </summary>
        public static byte[] oidArray(string oid)
        {
            // The output length is fixed at 10 whatever the input holds, so the string must supply
            // exactly the leading 20 hex digits; byte i comes from characters 2i and 2i + 1, so
            // byte 3 comes from characters 6 and 7.
            byte[] oidArray = new byte[10];
            for (int i = 0; i < 10; i++)
            {
                // Convert.ToByte with base 16 accepts upper and lower case digits, so "0a" and
                // "0A" both give 10, while a pair such as "G1" is not hex and throws
                // FormatException.
                oidArray[i] = Convert.ToByte(oid.Substring(i * 2, 2), 16);
            }

            return oidArray;
        }

        /// <summary>
        /// Writes exactly 10 bytes as 20 uppercase hex characters, the reverse of oidArray. The
        /// array must hold at least 10 bytes, and any bytes beyond that are not written.
        /// </summary>
        public static string oidString(byte[] oid)
        {
            // Format X2 always writes two digits, padding small values with a zero, so byte 5
            // gives "05" and byte 255 gives "FF", and the result is always exactly 20 characters
            // long.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                sb.AppendFormat("{0:X2}", oid[i]);
            }

            // oidArray applied to this output returns the first 10 bytes of the input array, and
            // oidString applied to oidArray's output returns the input's first 20 characters in
            // uppercase.
            return sb.ToString();
        }

        #endregion

        #region SYSTEM_TIME

        /// <summary>
        /// Reads the XML time fields by their generated backing-field names through reflection.
        /// Each unboxing cast must match the field's declared type exactly, or it throws
        /// InvalidCastException at run time.
        /// </summary>
        public static SYSTEM_TIME ConvSystemTime<T>(T src)
        {
            // Built from scratch and returned, so the caller never shares this value with the
            // source object; the seven assignments below cover year, month, day, hour, minute,
            // second and the DST flag.
            SYSTEM_TIME systemTime = new SYSTEM_TIME();

            // Year is the only field unboxed as Int16, because a year above 255 cannot fit the
            // byte type used for the other six fields; the source class must declare yearField as
            // Int16 and the rest as byte for this overload to work.
            systemTime.wYear = (Int16)FieldInfoUtil.GetValue(src, "yearField");
            systemTime.wMonth = (byte)FieldInfoUtil.GetValue(src, "monthField");
            systemTime.wDay = (byte)FieldInfoUtil.GetValue(src, "dayField");
            systemTime.wHour = (byte)FieldInfoUtil.GetValue(src, "hourField");
            systemTime.wMinute = (byte)FieldInfoUtil.GetValue(src, "minuteField");
            systemTime.wSecond = (byte)FieldInfoUtil.GetValue(src, "secondField");
            // The DST flag is carried as a byte here, whereas the DateTime conversions further
            // down have no DST field at all, so only the SYSTEM_TIME paths keep it.
            systemTime.bDST = (byte)FieldInfoUtil.GetValue(src, "dstField");

            return systemTime;
        }

        /// <summary>
        /// Copies each XML time field into the matching SYSTEM_TIME member by name. The result is
        /// returned because dst is passed by value into this method, so a value-type destination is
        /// only updated in the returned copy. Callers must use the return value.
        /// </summary>
        public static X ConvSystemTime<T, X>(T src, X dst)
        {
            // Each call reads one named member of src and writes it into the named member of dst.
            // Because dst is passed by ref, any change one call makes is visible to the next call
            // and to the final return, so the seven writes accumulate on one value.
            FieldInfoUtil.SetValue<T, X>(src, "yearField", ref dst, "wYear");
            FieldInfoUtil.SetValue<T, X>(src, "monthField", ref dst, "wMonth");
            FieldInfoUtil.SetValue<T, X>(src, "dayField", ref dst, "wDay");
            FieldInfoUtil.SetValue<T, X>(src, "hourField", ref dst, "wHour");
            FieldInfoUtil.SetValue<T, X>(src, "minuteField", ref dst, "wMinute");
            FieldInfoUtil.SetValue<T, X>(src, "secondField", ref dst, "wSecond");
            // The DST flag is copied like the other fields; this overload is the form used by the
            // media request and search parsers, which pass a freshly created SYSTEM_TIME as the
            // seed and keep the returned value.
            FieldInfoUtil.SetValue<T, X>(src, "dstField", ref dst, "bDST");

            // For a value-type X the caller's own variable is unchanged until it assigns this
            // return value, which is why every call site writes the result back.
            return dst;
        }

        /// <summary>
        /// This is the reverse of the previous mapping, from SYSTEM_TIME members to XML backing
        /// fields. As above, only the returned object carries the values.
        /// </summary>
        public static X ConvXmlTime<T, X>(T src,X dst)
        {
            // Here the source names are SYSTEM_TIME members and the destination names are XML
            // backing fields, so T is a SYSTEM_TIME and X is one of the generated XML time
            // classes, such as the ones created in the PosSearch and Bookmark converters.
            FieldInfoUtil.SetValue<T, X>(src, "wYear", ref dst, "yearField");
            FieldInfoUtil.SetValue<T, X>(src, "wMonth", ref dst, "monthField");
            FieldInfoUtil.SetValue<T, X>(src, "wDay", ref dst, "dayField");
            FieldInfoUtil.SetValue<T, X>(src, "wHour", ref dst, "hourField");
            FieldInfoUtil.SetValue<T, X>(src, "wMinute", ref dst, "minuteField");
            FieldInfoUtil.SetValue<T, X>(src, "wSecond", ref dst, "secondField");
            // The DST flag travels out to dstField, so the XML side receives every member that the
            // reading overload above takes back, and a SYSTEM_TIME survives the round trip
            // unchanged.
            FieldInfoUtil.SetValue<T, X>(src, "bDST", ref dst, "dstField");

            // Callers create the destination object first and then assign this result back over
            // it, for example body.TIME_START = ConvXmlTime(..., body.TIME_START).
            return dst;
        }

        /// <summary>
        /// Takes the DateTime component properties by name and drops milliseconds and DST. The XML
        /// time keeps whole-second precision only.
        /// </summary>
        public static X ConvDateTimeToXmlTime<T, X>(T src, X dst)
        {
            // The source names are DateTime property names rather than backing-field names.
            // dstField is not in the list, so the destination keeps whatever DST value it already
            // held, which for the newly created objects in the video-loss converter is the class
            // default.
            FieldInfoUtil.SetValue<T, X>(src, "Year", ref dst, "yearField");
            FieldInfoUtil.SetValue<T, X>(src, "Month", ref dst, "monthField");
            FieldInfoUtil.SetValue<T, X>(src, "Day", ref dst, "dayField");
            FieldInfoUtil.SetValue<T, X>(src, "Hour", ref dst, "hourField");
            FieldInfoUtil.SetValue<T, X>(src, "Minute", ref dst, "minuteField");
            FieldInfoUtil.SetValue<T, X>(src, "Second", ref dst, "secondField");

            // A DateTime of 13:05:09.750 produces hourField 13, minuteField 5 and secondField 9;
            // the 750 milliseconds are not carried, so the event times come back through
            // ConvXmlTimeToDateTime with zero milliseconds.
            return dst;
        }

        /// <summary>
        /// Each field must unbox as int. The DateTime constructor throws if the values form an
        /// invalid date, for example month 0 or February 30.
        /// </summary>
        public static DateTime ConvXmlTimeToDateTime<T>(T src)
        {
            // These fields are unboxed as int, whereas ConvSystemTime above unboxes them as Int16
            // and byte, so a given XML time class can serve only one of the two readers; the
            // video-loss event classes are the ones read this way.
            int year = (int)FieldInfoUtil.GetValue(src, "yearField");
            int month = (int)FieldInfoUtil.GetValue(src, "monthField");
            int day = (int)FieldInfoUtil.GetValue(src, "dayField");
            int hour = (int)FieldInfoUtil.GetValue(src, "hourField");
            int minute = (int)FieldInfoUtil.GetValue(src, "minuteField");
            int second = (int)FieldInfoUtil.GetValue(src, "secondField");
            
            // The resulting DateTime has Kind Unspecified, because no zone is carried in the XML
            // time.
            return new DateTime(year, month, day, hour, minute, second);
        }

        #endregion

        #region STANDARD_DATE

        /// <summary>
        /// Copies all eight members into the native SYSTEMTIME through ref, so when the caller
        /// passes a field of a structure, such as tzInfoData.StandardDate, that field itself is
        /// filled rather than a copy of it. Day of week is taken as given and is not recomputed
        /// from the date.
        /// </summary>
        public static void ConvSystemTime(STANDARD_DATE date, ref TimeZoneInfo2.SYSTEMTIME st)
        {
            // The assignments run in alphabetical member order, not in date order; the order has
            // no effect, since each member is written independently of the others.
            st.wDay = date.Day;
            st.wDayOfWeek = date.DayofWeek;
            st.wHour = date.Hour;
            st.wMilliseconds = date.Milliseconds;
            st.wMinute = date.Minute;
            st.wMonth = date.Month;
            st.wSecond = date.Second;
            st.wYear = date.Year;
        }

        /// <summary>
        /// Reverse of the STANDARD_DATE copy, reading the SystemTimeXml form that
        /// TimeZoneInformationXml exposes. All eight members, milliseconds and day of week
        /// included, are kept, so a time-zone transition date survives the round trip without loss.
        /// </summary>
        public static STANDARD_DATE ConvSystemTimetoStandardDate(SystemTimeXml src)
        {
            STANDARD_DATE date = new STANDARD_DATE();

            date.Day = src.wDay;
            date.DayofWeek = src.wDayOfWeek;
            date.Hour = src.wHour;
            date.Milliseconds = src.wMilliseconds;
            date.Minute = src.wMinute;
            date.Month = src.wMonth;
            date.Second = src.wSecond;
            date.Year = src.wYear;

            return date;
        }

        #endregion

        #region DAYLIGHT_DATE
        /// <summary>
        /// The same member-for-member copy as the STANDARD_DATE overload. A separate overload
        /// exists because STANDARD_DATE and DAYLIGHT_DATE are distinct types, and C# picks this one
        /// from the argument's static type.
        /// </summary>
        public static void ConvSystemTime(DAYLIGHT_DATE date, ref TimeZoneInfo2.SYSTEMTIME st)
        {
            st.wDay = date.Day;
            st.wDayOfWeek = date.DayofWeek;
            st.wHour = date.Hour;
            st.wMilliseconds = date.Milliseconds;
            st.wMinute = date.Minute;
            st.wMonth = date.Month;
            st.wSecond = date.Second;
            st.wYear = date.Year;
        }

        /// <summary>
        /// Mirrors ConvSystemTimetoStandardDate for the daylight transition, filling a new
        /// DAYLIGHT_DATE from the same eight SystemTimeXml members.
        /// </summary>
        public static DAYLIGHT_DATE ConvSystemTimetoDaylightDate(SystemTimeXml src)
        {
            DAYLIGHT_DATE date = new DAYLIGHT_DATE();

            date.Day = src.wDay;
            date.DayofWeek = src.wDayOfWeek;
            date.Hour = src.wHour;
            date.Milliseconds = src.wMilliseconds;
            date.Minute = src.wMinute;
            date.Month = src.wMonth;
            date.Second = src.wSecond;
            date.Year = src.wYear;

            return date;
        }

        #endregion

        #region TimeZone

        /// <summary>
        /// Builds a native TIME_ZONE_INFORMATION from the XML time-zone block and hands it to the
        /// existing tzInfo object in one call. The null check comes first because every step after
        /// it reads members of tzInfoXml.
        /// </summary>
        public static void ConvTimeZoneInfo2(TZ_INFO tzInfoXml, ref TimeZoneInfo2 tzInfo)
        {
            // A null XML block leaves tzInfo untouched rather than resetting it.
            if (tzInfoXml == null) return;
            {
                // A new structure is built on each call, so no bias, name or date from a time zone
                // set earlier can leak into the one passed to SetTimeZoneInfo.
                TimeZoneInfo2.TIME_ZONE_INFORMATION tzInfoData = new TimeZoneInfo2.TIME_ZONE_INFORMATION();

                // Bias, StandardBias and DaylightBias are copied as raw numbers with no unit
                // conversion, so whatever unit the XML uses is the unit the native structure
                // receives.
                tzInfoData.Bias = tzInfoXml.Bias;
                tzInfoData.StandardName = tzInfoXml.StandardName;
                // Passing the structure's own field by ref lets ConvSystemTime write directly into
                // tzInfoData.StandardDate; passing a local copy instead would leave the
                // structure's date at its default.
                ConvertUtil.ConvSystemTime(tzInfoXml.STANDARD_DATE, ref tzInfoData.StandardDate);
                tzInfoData.StandardBias = tzInfoXml.StandardBias;
                tzInfoData.DaylightName = tzInfoXml.DaylightName;
                // The daylight transition is filled the same way into DaylightDate, through the
                // DAYLIGHT_DATE overload chosen by the argument type.
                ConvertUtil.ConvSystemTime(tzInfoXml.DAYLIGHT_DATE, ref tzInfoData.DaylightDate);
                tzInfoData.DaylightBias = tzInfoXml.DaylightBias;

                // All fields are set before this single call, so SetTimeZoneInfo receives the
                // bias, both names and both transition dates together rather than a partly filled
                // structure.
                tzInfo.SetTimeZoneInfo(tzInfoData);
            }
        }

        /// <summary>
        /// A null source still produces a complete TZ_INFO, built from a zeroed structure with
        /// empty names. Because of this, serialization never omits the element.
        /// </summary>
        public static TZ_INFO ConvTimeZoneInfo2(TimeZoneInfo2 src)
        {
            // Starts from an empty TZ_INFO and fills every element from src2 below, so the output
            // shape is the same whether or not a source was given.
            TZ_INFO dst = new TZ_INFO();
            TimeZoneInformationXml src2;
            if (src != null)
            {
                // GetTimeZoneInfoXml supplies the XML-shaped view, whose StandardDate and
                // DaylightDate are SystemTimeXml values, which is exactly what the two date
                // converters used below accept.
                src2 = src.GetTimeZoneInfoXml();
            }
            else
            {
                TimeZoneInfo2.TIME_ZONE_INFORMATION data = new TimeZoneInfo2.TIME_ZONE_INFORMATION();
                // Wrapping the default structure in TimeZoneInformationXml gives it the same shape
                // as the non-null branch, so the copy below runs unchanged for both cases and the
                // biases come out as 0.
                src2 = new TimeZoneInformationXml(data);
                // The names are set explicitly so that serialized output carries empty elements
                // instead of nulls.
                src2.StandardName = "";
                src2.DaylightName = "";
            }

            // Both branches converge here, and from this point on it does not matter where src2
            // came from; each member maps to the TZ_INFO element of the same name.
            dst.Bias = src2.Bias;
            dst.StandardName = src2.StandardName;
            // The transition dates go through the SystemTimeXml-to-STANDARD_DATE and
            // SystemTimeXml-to-DAYLIGHT_DATE copies, which keep all eight members, including
            // milliseconds.
            dst.STANDARD_DATE = ConvertUtil.ConvSystemTimetoStandardDate(src2.StandardDate);
            dst.StandardBias = src2.StandardBias;
            dst.DaylightName = src2.DaylightName;
            dst.DAYLIGHT_DATE = ConvertUtil.ConvSystemTimetoDaylightDate(src2.DaylightDate);
            dst.DaylightBias = src2.DaylightBias;

            return dst;
        }

        #endregion
        #region Day night ctrl

        public static DayNightCtrl ConvDayNightCtrl(DayNightXml xml)
        {
            // A new DayNightCtrl is returned, so the caller's existing control object is never
            // modified; mode is the only field carried in either direction.
            DayNightCtrl ctrl = new DayNightCtrl();
            // The mode is carried as uint on the wire and int internally. Values above
            // int.MaxValue wrap to negative in this unchecked cast.
            ctrl.m_nMode = (int)xml.Mode;
            return ctrl;
        }

        public static DayNightXml ConvDayNightCtrl(DayNightCtrl ctrl)
        {
            DayNightXml xml = new DayNightXml();
            // The reverse cast is unchecked as well, so a mode of -1 goes out as 4294967295 and
            // converts back to -1, which keeps the round trip exact for every int value.
            xml.Mode = (uint)ctrl.m_nMode;
            return xml;
        }

        #endregion

        #region VideoInfo

        /// <summary>
        /// Appends to the caller's list rather than replacing its contents, so the list should
        /// start empty; a null XML array adds nothing, and each FRAME_RATE element must be non-null
        /// because its FrameRate is read directly.
        /// </summary>
        public static void ConvFrameRate(FRAME_RATE[] frameRateXml, List<ushort> frameRate)
        {
            if (frameRateXml != null)
            {
                for (int i = 0; i < frameRateXml.Length; i++)
                {
                    // Entries keep wire order, so XML rates of 30, 15 and 5 become list items 0, 1
                    // and 2 in that order.
                    frameRate.Add(frameRateXml[i].FrameRate);
                }
            }
        }

        /// <summary>
        /// The target array must already be sized to at least frameRate.Count, or an index
        /// exception is thrown. Callers allocate it from the same list count.
        /// </summary>
        public static void ConvFrameRate(List<ushort> frameRate, FRAME_RATE[] frameRateXml)
        {
            // Each slot i from 0 to Count - 1 is overwritten with a new FRAME_RATE holding
            // frameRate[i], so any element the array already held at those positions is discarded.
            if (frameRate.Count > 0)
            {
                for (int i = 0; i < frameRate.Count; i++)
                {
                    frameRateXml[i] = new FRAME_RATE();

                    frameRateXml[i].FrameRate = frameRate[i];
                }
            }
        }

        /// <summary>
        /// Copies all ten resolution fields one to one, with no scaling of width, height or
        /// bitrates; the XML element must be non-null because its members are read directly.
        /// </summary>
        public static CameraResolution ConvCameraResolution(CAMERA_RESOLUTION cameraResolutionXml)
        {
            CameraResolution cameraResolution = new CameraResolution();

            cameraResolution.m_nWidth = cameraResolutionXml.Width;
            cameraResolution.m_nHeight = cameraResolutionXml.Height;
            cameraResolution.m_nMaxFramerate = cameraResolutionXml.MaxFramerate;
            cameraResolution.m_nMinCBRBitrate = cameraResolutionXml.MinCBRBitrate;
            cameraResolution.m_nMaxCBRBitrate = cameraResolutionXml.MaxCBRBitrate;
            cameraResolution.m_nMinVBRBitrate = cameraResolutionXml.MinVBRBitrate;
            cameraResolution.m_nMaxVBRBitrate = cameraResolutionXml.MaxVBRBitrate;
            cameraResolution.m_nDefaultCBRBitrate = cameraResolutionXml.DefaultCBRBitrate;
            cameraResolution.m_nDefaultVBRBitrate = cameraResolutionXml.DefaultVBRBitrate;
            // IsTruncated is carried as a number into m_nIsTruncated rather than as a boolean, so
            // any value the device sends is kept as is.
            cameraResolution.m_nIsTruncated = cameraResolutionXml.IsTruncated;

            return cameraResolution;
        }

        /// <summary>
        /// The reverse of the copy above, with the same ten fields, so converting a
        /// CameraResolution to XML and back yields identical values.
        /// </summary>
        public static CAMERA_RESOLUTION ConvCameraResolution(CameraResolution cameraResolution)
        {
            CAMERA_RESOLUTION cameraResoltion = new CAMERA_RESOLUTION();

            cameraResoltion.Width = cameraResolution.m_nWidth;
            cameraResoltion.Height = cameraResolution.m_nHeight;
            cameraResoltion.MaxFramerate = cameraResolution.m_nMaxFramerate;
            cameraResoltion.MinCBRBitrate = cameraResolution.m_nMinCBRBitrate;
            cameraResoltion.MaxCBRBitrate = cameraResolution.m_nMaxCBRBitrate;
            cameraResoltion.MinVBRBitrate = cameraResolution.m_nMinVBRBitrate;
            cameraResoltion.MaxVBRBitrate = cameraResolution.m_nMaxVBRBitrate;
            cameraResoltion.DefaultCBRBitrate = cameraResolution.m_nDefaultCBRBitrate;
            cameraResoltion.DefaultVBRBitrate = cameraResolution.m_nDefaultVBRBitrate;
            cameraResoltion.IsTruncated = cameraResolution.m_nIsTruncated;

            return cameraResoltion;
        }

        /// <summary>
        /// Each XML resolution goes through the single-element overload and is appended in array
        /// order; a null array leaves the list unchanged.
        /// </summary>
        public static void ConvCameraResolution(CAMERA_RESOLUTION[] cameraResolutionXml, List<CameraResolution> cameraResolution)
        {
            if (cameraResolutionXml != null)
            {
                for (int i = 0; i < cameraResolutionXml.Length; i++)
                {
                    cameraResolution.Add(ConvCameraResolution(cameraResolutionXml[i]));
                }
            }
        }

        /// <summary>
        /// This iterates over the array length but indexes the list. The array must not be longer
        /// than the list.
        /// </summary>
        public static void ConvCameraResolution(List<CameraResolution> cameraResolution, CAMERA_RESOLUTION[] cameraResolutionXml)
        {
            if (cameraResolution.Count > 0)
            {
                for (int i = 0; i < cameraResolutionXml.Length; i++)
                {
                    // Each slot receives a newly built CAMERA_RESOLUTION from the list entry at
                    // the same index, so the arrays allocated by ConvCodecInfo from
                    // m_lstResolutionInfo.Count line up with the list.
                    cameraResolutionXml[i] = ConvCameraResolution(cameraResolution[i]);
                }
            }
        }

        /// <summary>
        /// Appends one CodecInfo per XML element after an early return for a null array, so calling
        /// this twice on the same list adds every codec twice.
        /// </summary>
        public static void ConvCodecInfo(CODEC_INFO[] codecInfoXml, List<CodecInfo> codecInfo)
        {
            if (codecInfoXml == null) return;
            for (int i = 0; i < codecInfoXml.Length; i++)
            {
                CodecInfo tempCodecInfo = new CodecInfo();

                tempCodecInfo.m_nCodecID = codecInfoXml[i].CodecID;
                // ChangedType and CodecType arrive as raw unsigned numbers and are cast straight
                // to their enums, so a code with no named member is stored as an undefined enum
                // value instead of failing.
                tempCodecInfo.m_ChangedType = (VIDEO_CHANGE_TYPE)codecInfoXml[i].ChangedType;
                tempCodecInfo.m_CodecType = (CODEC_TYPE)codecInfoXml[i].CodecType;
                tempCodecInfo.m_nQualityCount = codecInfoXml[i].QualityCount;
                tempCodecInfo.m_nCompressCount = codecInfoXml[i].CompressCount;
                tempCodecInfo.m_nResolutionCount = codecInfoXml[i].ResolutionCount;
                tempCodecInfo.m_nFrameRateCount = codecInfoXml[i].FrameRateCount;

                // The nested frame-rate and resolution lists on the new CodecInfo are filled in
                // place, and a missing FRAME_RATE or CAMERA_RESOLUTION element leaves the matching
                // list as it was after construction.
                ConvFrameRate(codecInfoXml[i].FRAME_RATE, tempCodecInfo.m_lstFrameRateInfo);
                ConvCameraResolution(codecInfoXml[i].CAMERA_RESOLUTION, tempCodecInfo.m_lstResolutionInfo);

                // The codec is added only after its nested lists are complete, so the caller's
                // list never holds a partly filled entry.
                codecInfo.Add(tempCodecInfo);
            }
        }

        /// <summary>
        /// As with the resolution copy, the loop runs over the array length. The array is expected
        /// to be allocated from codecInfo.Count, as ConvVideoInfo does.
        /// </summary>
        public static void ConvCodecInfo( List<CodecInfo> codecInfo, CODEC_INFO[] codecInfoXml)
        {
            if (codecInfo.Count > 0)
            {
                for (int i = 0; i < codecInfoXml.Length; i++)
                {
                    // A new CODEC_INFO is created per slot, so the nested array checks below
                    // examine that new object's arrays, and any array they allocate is sized from
                    // the matching list count.
                    codecInfoXml[i] = new CODEC_INFO();

                    codecInfoXml[i].CodecID = codecInfo[i].m_nCodecID;
                    // The enums go out as uint, the same width the reading overload casts back
                    // from, so each member round-trips unchanged.
                    codecInfoXml[i].ChangedType = (uint)codecInfo[i].m_ChangedType;
                    codecInfoXml[i].CodecType = (uint)codecInfo[i].m_CodecType;
                    codecInfoXml[i].QualityCount = codecInfo[i].m_nQualityCount;
                    codecInfoXml[i].CompressCount = codecInfo[i].m_nCompressCount;
                    codecInfoXml[i].ResolutionCount = codecInfo[i].m_nResolutionCount;
                    codecInfoXml[i].FrameRateCount = codecInfo[i].m_nFrameRateCount;

                    // The nested arrays are sized from the source list counts so that the
                    // element-wise copies below stay in bounds.
                    if (codecInfoXml[i].FRAME_RATE == null)
                    {
                        codecInfoXml[i].FRAME_RATE = new FRAME_RATE[codecInfo[i].m_lstFrameRateInfo.Count];
                    }
                    // The frame-rate array, sized from m_lstFrameRateInfo.Count, is filled by the
                    // list-to-array overload, which writes exactly Count entries.
                    ConvFrameRate(codecInfo[i].m_lstFrameRateInfo, codecInfoXml[i].FRAME_RATE);

                    if (codecInfoXml[i].CAMERA_RESOLUTION == null)
                    {
                        codecInfoXml[i].CAMERA_RESOLUTION = new CAMERA_RESOLUTION[codecInfo[i].m_lstResolutionInfo.Count];
                    }
                    ConvCameraResolution(codecInfo[i].m_lstResolutionInfo, codecInfoXml[i].CAMERA_RESOLUTION);

                    // BitrateControlCount is taken from the source after both nested arrays are
                    // filled; the order does not matter, since this field is independent of them.
                    codecInfoXml[i].BitrateControlCount = codecInfo[i].m_nBitrateControlCount;
                }
            }
        }

        /// <summary>
        /// Fills an existing VideoInfo. Codec entries are appended to its list, so calling this
        /// twice on the same object duplicates them.
        /// </summary>
        public static void ConvVideoInfo(VIDEO_INFO videoInfoXml, VideoInfo videoInfo)
        {
            // Overwrites the profile, codec count and current codec ID on the passed object, so
            // earlier values are lost while earlier codec entries remain in the list.
            videoInfo.m_nProfile = videoInfoXml.Profile;
            videoInfo.m_nCodecCount = videoInfoXml.CodecCount;
            videoInfo.m_nCurrentCodecID = videoInfoXml.CurrentCocecID;

            // CodecCount is copied as a number and is not checked against the length of the
            // CODEC_INFO array, so the two can disagree.
            ConvCodecInfo(videoInfoXml.CODEC_INFO, videoInfo.m_lstCodecInfo);
        }

        /// <summary>
        /// Builds the XML side from scratch, so, unlike the filling overload, nothing accumulates
        /// across calls.
        /// </summary>
        public static VIDEO_INFO ConvVideoInfo(VideoInfo videoInfo)
        {
            VIDEO_INFO videoInfoXml = new VIDEO_INFO();
            videoInfoXml.Profile = videoInfo.m_nProfile;
            videoInfoXml.CodecCount = videoInfo.m_nCodecCount;
            videoInfoXml.CurrentCocecID = videoInfo.m_nCurrentCodecID;

            // A freshly created VIDEO_INFO has no codec array, so this always allocates one sized
            // to the codec list, possibly with zero length.
            if (videoInfoXml.CODEC_INFO == null)
            {
                videoInfoXml.CODEC_INFO = new CODEC_INFO[videoInfo.m_lstCodecInfo.Count];
            }

            // The array length equals m_lstCodecInfo.Count, which keeps the array-length loop in
            // ConvCodecInfo inside the list's bounds.
            ConvCodecInfo(videoInfo.m_lstCodecInfo, videoInfoXml.CODEC_INFO);

            return videoInfoXml;
        }

        /// <summary>
        /// Same mapping as the filling overload, but on a new VideoInfo, so codec entries start
        /// from an empty list and cannot be duplicated by repeated calls.
        /// </summary>
        public static VideoInfo ConvVideoInfo(VIDEO_INFO videoInfoXml)
        {
            VideoInfo videoInfo = new VideoInfo();

            videoInfo.m_nProfile = videoInfoXml.Profile;
            videoInfo.m_nCodecCount = videoInfoXml.CodecCount;
            videoInfo.m_nCurrentCodecID = videoInfoXml.CurrentCocecID;

            ConvCodecInfo(videoInfoXml.CODEC_INFO, videoInfo.m_lstCodecInfo);

            return videoInfo;
        }

        /// <summary>
        /// Flattens one selected video setting into XML. The resolution goes through the single
        /// CameraResolution converter, so m_Resolution must be non-null.
        /// </summary>
        public static VIDEO_SET_INFO ConvVideoSetInfo(VideoSetInfo videoSetInfo)
        {
            VIDEO_SET_INFO videoSetInfoXml = new VIDEO_SET_INFO();

            videoSetInfoXml.Profile = videoSetInfo.m_nProfile;
            videoSetInfoXml.ChangedType = (uint)videoSetInfo.m_ChangedType;
            videoSetInfoXml.CodecType = (uint)videoSetInfo.m_CodecType;
            videoSetInfoXml.Quality = videoSetInfo.m_Quality;
            videoSetInfoXml.Compress = videoSetInfo.m_nCompress;
            videoSetInfoXml.FrameRate = videoSetInfo.m_FrameRate;
            videoSetInfoXml.CAMERA_RESOLUTION = ConvCameraResolution(videoSetInfo.m_Resolution);
            // The bitrate-control enum is narrowed to ushort here and widened back through an enum
            // cast on reading, so a value above 65535 keeps only its low 16 bits.
            videoSetInfoXml.BitrateControl = (ushort)videoSetInfo.m_BitrateControl;
            videoSetInfoXml.Bitrate = videoSetInfo.m_Bitrate;
            videoSetInfoXml.GOPSize = videoSetInfo.m_GOPSize;

            return videoSetInfoXml;
        }

        /// <summary>
        /// The reverse mapping, creating a new VideoSetInfo whose resolution is a new
        /// CameraResolution built from the XML element.
        /// </summary>
        public static VideoSetInfo ConvVideoSetInfo(VIDEO_SET_INFO videoSetInfoXml)
        {
            VideoSetInfo videoSetInfo = new VideoSetInfo();

            videoSetInfo.m_nProfile = videoSetInfoXml.Profile;
            // ChangedType, CodecType and BitrateControl are all cast unchecked, so unknown numeric
            // codes survive as undefined enum values.
            videoSetInfo.m_ChangedType = (VIDEO_CHANGE_TYPE)videoSetInfoXml.ChangedType;
            videoSetInfo.m_CodecType = (CODEC_TYPE)videoSetInfoXml.CodecType;
            videoSetInfo.m_Quality = videoSetInfoXml.Quality;
            videoSetInfo.m_nCompress = videoSetInfoXml.Compress;
            videoSetInfo.m_FrameRate = videoSetInfoXml.FrameRate;
            // CAMERA_RESOLUTION must be present, since the single-element converter reads its
            // members without a null check.
            videoSetInfo.m_Resolution = ConvCameraResolution(videoSetInfoXml.CAMERA_RESOLUTION);
            videoSetInfo.m_BitrateControl = (BITRATE_CONTROL_TYPE)videoSetInfoXml.BitrateControl;
            videoSetInfo.m_Bitrate = videoSetInfoXml.Bitrate;
            videoSetInfo.m_GOPSize = videoSetInfoXml.GOPSize;

            return videoSetInfo;
        }
        #endregion

        #region VideoConnect
        /// <summary>
        /// Appends each UID in array order to the caller's list, and a null array adds nothing; the
        /// device-UID pair below follows the same pattern.
        /// </summary>
        public static void ConvCameraUid(CAMERA_UID[] cameraUidXml, List<uint> lstCamUid)
        {
            if (cameraUidXml == null) return;
            {
                for (int i = 0; i < cameraUidXml.Length; i++)
                {
                    // Each CAMERA_UID element must be non-null, because its UID is read directly.
                    lstCamUid.Add(cameraUidXml[i].UID);
                }
            }
        }

        public static void ConvCameraUid(List<uint> lstCamUid, CAMERA_UID[] cameraUidXml)
        {
            if (lstCamUid.Count > 0)
            {
                if (cameraUidXml == null)
                {
                    cameraUidXml = new CAMERA_UID[lstCamUid.Count];
                }
                // Each slot is replaced with a new CAMERA_UID carrying the list value at the same
                // index. The loop runs over the array length, so the array must not be longer than
                // the list.
                for (int i = 0; i < cameraUidXml.Length; i++)
                {
                    cameraUidXml[i] = new CAMERA_UID();
                    cameraUidXml[i].UID = lstCamUid[i];
                }
            }
        }

        /// <summary>
        /// Same append-in-order pattern as ConvCameraUid, for the device form of the camera UID.
        /// </summary>
        public static void ConvCameraUidDevice(CAMERA_UID_DEVICE[] cameraUidDeviceXml, List<uint> lstCamUidDevice)
        {
            if (cameraUidDeviceXml == null) return;
            {
                for (int i = 0; i < cameraUidDeviceXml.Length; i++)
                {
                    lstCamUidDevice.Add(cameraUidDeviceXml[i].UID);
                }
            }
        }

        public static void ConvCameraUidDevice(List<uint> lstCamUidDevice, CAMERA_UID_DEVICE[] cameraUidDeviceXml)
        {
            if (lstCamUidDevice.Count > 0)
            {
                if (cameraUidDeviceXml == null)
                {
                    cameraUidDeviceXml = new CAMERA_UID_DEVICE[lstCamUidDevice.Count];
                }
                // As with ConvCameraUid, the array length drives the loop and each slot receives a
                // new element, so a 3-element list and a 3-element array produce UIDs 0 to 2 in
                // list order.
                for (int i = 0; i < cameraUidDeviceXml.Length; i++)
                {
                    cameraUidDeviceXml[i] = new CAMERA_UID_DEVICE();
                    cameraUidDeviceXml[i].UID = lstCamUidDevice[i];
                }
            }
        }
        #endregion

        #region LoginXml
        /// <summary>
        /// Credentials and session settings are copied unchanged, including the password string; no
        /// trimming, encoding or validation is applied in either direction.
        /// </summary>
        public static LogInMedia ConvLoginMedia(LoginXml body)
        {
            LogInMedia loginMedia = new LogInMedia();

            loginMedia.m_strID = body.ID;
            loginMedia.m_strPassword = body.Password;
            // Enum casts are unchecked, so unknown wire values pass through as undefined enum
            // members instead of failing.
            loginMedia.m_nSessType = (STREAM_TYPE)body.SessionType;
            loginMedia.m_nParentSessID = body.ParentSessID;
            // The SSL flag and port are copied independently, so a port can be carried even when
            // UseSSL is false.
            loginMedia.m_bUseSSL = body.UseSSL;
            loginMedia.m_nSSLPort = body.SSLPort;
            loginMedia.m_strHostName = body.HostName;
            loginMedia.m_nClientType = (MODEL_TYPE)body.ClientType;

            return loginMedia;
        }

        /// <summary>
        /// Builds the outgoing login body field by field from the internal login object.
        /// </summary>
        public static LoginXml ConvLoginMedia(LogInMedia loginMedia)
        {
            LoginXml loginXml = new LoginXml();

            loginXml.ID = loginMedia.m_strID;
            loginXml.Password = loginMedia.m_strPassword;
            // SessionType and ClientType are written as the raw enum numbers, which the reading
            // overload casts back into the same members.
            loginXml.SessionType = (uint)loginMedia.m_nSessType;
            loginXml.ParentSessID = loginMedia.m_nParentSessID;
            // MGOID is always sent as empty, because LogInMedia has no matching field.
            String temp = "";
            loginXml.MGOID = temp;
            loginXml.UseSSL = loginMedia.m_bUseSSL;
            loginXml.SSLPort = loginMedia.m_nSSLPort;
            loginXml.HostName = loginMedia.m_strHostName;
            // The client type is the last field set; MGOID is the only XML field in this body not
            // drawn from LogInMedia.
            loginXml.ClientType = (uint)loginMedia.m_nClientType;

            return loginXml;
        }

        #endregion

        #region CfgImport/CfgExport
        /// <summary>
        /// ConfigType becomes CONFIG_TYPE through an unchecked cast; file name, progress and the
        /// network-setting flag are copied as they are.
        /// </summary>
        public static CfgImport ConvCfgImport(CfgImportXml cfgImportXml)
        {
            CfgImport cfgImport = new CfgImport();

            cfgImport.m_nConfigType = (CONFIG_TYPE)cfgImportXml.ConfigType;
            cfgImport.m_strFileName = cfgImportXml.FileName;
            cfgImport.m_nProgress = cfgImportXml.Progress;
            cfgImport.m_bNetSetting = cfgImportXml.NetSetting;

            return cfgImport;
        }

        /// <summary>
        /// The reverse of ConvCfgImport, writing the same four fields, so an import request
        /// round-trips exactly.
        /// </summary>
        public static CfgImportXml ConvCfgImport(CfgImport cfgImport)
        {
            CfgImportXml cfgImportXml = new CfgImportXml();

            cfgImportXml.ConfigType = (uint)cfgImport.m_nConfigType;
            cfgImportXml.FileName = cfgImport.m_strFileName;
            cfgImportXml.Progress = cfgImport.m_nProgress;
            cfgImportXml.NetSetting = cfgImport.m_bNetSetting;

            return cfgImportXml;
        }

        /// <summary>
        /// The XML UnitType carries the channel type in both directions, mapped to m_nChannelType
        /// and cast unchecked to CHANNEL_TYPE.
        /// </summary>
        public static CfgExport ConvCfgExport(CfgExportXml body)
        {
            CfgExport cfgExport = new CfgExport();

            cfgExport.m_nChannelType = (CHANNEL_TYPE)body.UnitType;
            cfgExport.m_strFileName = body.FileName;
            // File size and progress are copied as raw numbers with no unit conversion between the
            // two sides.
            cfgExport.m_nFileSize = body.FileSize;
            cfgExport.m_nProgress = body.Progress;

            return cfgExport;
        }

        /// <summary>
        /// Writes the same four fields that ConvCfgExport reads, so an export status round-trips
        /// exactly.
        /// </summary>
        public static CfgExportXml ConvCfgExport(CfgExport cfgExport)
        {
            CfgExportXml cfgExportXml = new CfgExportXml();

            cfgExportXml.UnitType = (uint)cfgExport.m_nChannelType;
            cfgExportXml.FileName = cfgExport.m_strFileName;
            cfgExportXml.FileSize = cfgExport.m_nFileSize;
            cfgExportXml.Progress = cfgExport.m_nProgress;

            return cfgExportXml;
        }
        #endregion

        #region SwUpgrade
        /// <summary>
        /// Reads progress, file name and the send-file flag into a new SwUpgrade, leaving every
        /// other field at its default.
        /// </summary>
        public static SwUpgrade ConvSwUpgrade(SwUploadXml swUploadXml)
        {
            SwUpgrade swUpgrade = new SwUpgrade();

            swUpgrade.m_nProgress = swUploadXml.Progress;
            swUpgrade.m_strFileName = swUploadXml.FileName;
            swUpgrade.m_bIsSendFile = swUploadXml.IsSendFile;

            return swUpgrade;
        }

        /// <summary>
        /// Builds the upload body from the internal upgrade state, with the channel type written as
        /// uint.
        /// </summary>
        public static SwUploadXml ConvSwUpgrade(SwUpgrade swUpgrade)
        {
            SwUploadXml swUploadXml = new SwUploadXml();

            swUploadXml.Progress = swUpgrade.m_nProgress;
            // UnitType is sent but not read back by the reverse conversion.
            swUploadXml.UnitType = (uint)swUpgrade.m_nChannelType;
            swUploadXml.FileName = swUpgrade.m_strFileName;
            swUploadXml.IsSendFile = swUpgrade.m_bIsSendFile;

            return swUploadXml;
        }
        #endregion

        #region XmlLength
        /***
         * @brief Xml 파일의 길이를 byte배열로 변환하기위한 함수.
         * @param nXMLByteLength Xml 파일의 길이.
         * @return Xml 파일의 길이(4바이트 배열).
         */
        public static byte[] GetXmlLength(int nXMLByteLength)
        {
            // BitConverter returns bytes in machine order. The length prefix is always sent
            // little-endian, so the value 300 becomes the bytes 2C 01 00 00 on any machine.
            byte[] dwXMLByteLength = BitConverter.GetBytes(nXMLByteLength);

            // Reversing only on big-endian machines keeps the prefix little-endian without copying
            // on the usual little-endian case.
            if (!BitConverter.IsLittleEndian)
            {
                // Array.Reverse swaps the four bytes in place, so on a big-endian machine 00 00 01
                // 2C becomes 2C 01 00 00.
                Array.Reverse(dwXMLByteLength);
            }

            // The array always has length 4, because BitConverter.GetBytes(int) returns four
            // bytes; a negative length is written in two's complement, so -1 becomes FF FF FF FF.
            return dwXMLByteLength;
        }

        /***
         * @brief 4바이트 배열을 int로 바꾸기위한 함수.
         * @param bXmlLength Little Endian 순으로 저장된 4바이트 배열.
         * @return Xml 파일의 길이(int타입).
         */
        public static int GetXmlLength(byte[] bXmlLength)
        {
            // This reverses the caller's array in place on big-endian machines, so the caller's
            // buffer is changed after the call. Only the first four bytes are read, and a shorter
            // array throws.
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bXmlLength);
            }

            // This reads a signed 32-bit value, so a prefix of FF FF FF 7F gives int.MaxValue, and
            // a set high byte gives a negative length.
            return BitConverter.ToInt32(bXmlLength, 0);
        }
        #endregion

        #region PosSearch
        /// <summary>
        /// Builds the XML query; both times go from SYSTEM_TIME through the reflection mapper into
        /// newly created XML time objects, and are always emitted.
        /// </summary>
        public static PosSearchQueryXml ConvPosSearchQuery(PosSearchQuery posSearch) 
        { 
            PosSearchQueryXml posSearchXml = new PosSearchQueryXml();

            // Track ID, match flags and search text are copied unchanged; the text is not escaped
            // here, which leaves that to the XML serializer.
            posSearchXml.TrackID = posSearch.m_nTrackID;
            posSearchXml.AllMatch = posSearch.m_bAllMatch;
            posSearchXml.CaseSensitive = posSearch.m_bCaseSensitive;
            posSearchXml.Text = posSearch.m_strText;
            // The query was created just above, so this check allocates the end-time object that
            // ConvXmlTime then fills; the returned object is assigned back, since that is where
            // the values are guaranteed to be.
            if (posSearchXml.TIME_END == null)
            {
                posSearchXml.TIME_END = new PosSearchQueryXmlTIME_END();
            }
            posSearchXml.TIME_END = ConvXmlTime(posSearch.m_tEndTime, posSearchXml.TIME_END);
            if (posSearchXml.TIME_START == null)
            {
                posSearchXml.TIME_START = new PosSearchQueryXmlTIME_START();
            }
            // The start time follows the same create, fill and assign-back sequence as the end
            // time.
            posSearchXml.TIME_START = ConvXmlTime(posSearch.m_tStartTime, posSearchXml.TIME_START);

            return posSearchXml;
        }

        /// <summary>
        /// Times come back through the single-argument ConvSystemTime, which unboxes yearField as
        /// Int16 and the rest as byte, so both TIME_END and TIME_START must be present.
        /// </summary>
        public static PosSearchQuery ConvPosSearchQuery(PosSearchQueryXml posSearchXml)
        {
            PosSearchQuery posSearch = new PosSearchQuery();

            posSearch.m_nTrackID = posSearchXml.TrackID;
            posSearch.m_bAllMatch = posSearchXml.AllMatch;
            posSearch.m_bCaseSensitive = posSearchXml.CaseSensitive;
            posSearch.m_strText = posSearchXml.Text;
            // End time is converted before start time; neither depends on the other, so the order
            // has no effect.
            posSearch.m_tEndTime = ConvSystemTime(posSearchXml.TIME_END);
            posSearch.m_tStartTime = ConvSystemTime(posSearchXml.TIME_START);

            return posSearch;
        }

        /// <summary>
        /// Converts one search hit, with its text and event time always copied and its play time
        /// only when present.
        /// </summary>
        public static PosSearchResult.PosInfo ConvPosSearchResultPosInfo(PosInfoXml posInfoXml)
        {
            PosSearchResult.PosInfo posInfo = new PosSearchResult.PosInfo();

            posInfo.m_strText = posInfoXml.strText;
            posInfo.m_tEventTime = ConvSystemTime(posInfoXml.EventTime);
            // A missing PlayTime keeps the default. EventTime is required and is converted without
            // a check.
            if (posInfoXml.PlayTime != null)
            {
                posInfo.m_tPlayTime = ConvSystemTime(posInfoXml.PlayTime);
            }
            if (posInfoXml.LstCamUID != null)
            {
                for (int i = 0; i < posInfoXml.LstCamUID.Length; i++)
                {
                    if (posInfoXml.LstCamUID[i] == 0)
                    {
                        break;
                    }
                }
            }

            return posInfo;
        }

        public static PosInfoXml ConvPosSearchResultPosInfo(PosSearchResult.PosInfo posInfo)
        {
            PosInfoXml posInfoXml = new PosInfoXml();

            // The hit text is copied as is, and both times are always emitted, so a default play
            // time on the internal side goes out as a default-valued time rather than being
            // omitted.
            posInfoXml.strText = posInfo.m_strText;
            if (posInfoXml.EventTime == null)
            {
                posInfoXml.EventTime = new PosInfoXmlEventTime();
            }
            // ConvXmlTime's return value replaces the object just created; the two are the same
            // object when the destination is a reference type.
            posInfoXml.EventTime = ConvXmlTime(posInfo.m_tEventTime, posInfoXml.EventTime);
            if (posInfoXml.PlayTime == null)
            {
                posInfoXml.PlayTime = new PosInfoXmlPlayTime();
            }
            posInfoXml.PlayTime = ConvXmlTime(posInfo.m_tPlayTime, posInfoXml.PlayTime);

            return posInfoXml;
        }

        /// <summary>
        /// TotalCount is copied independently of the entries, so it can differ from the number of
        /// PosInfo items actually present.
        /// </summary>
        public static PosSearchResult ConvPosSearchResult(PosSearchResultXml posSearchResultXml)
        {
            PosSearchResult posSearchResult = new PosSearchResult();

            posSearchResult.m_nTotalCount = posSearchResultXml.TotalCount;
            if (posSearchResultXml.PosInfoXml != null)
            {
                for (int i = 0; i < posSearchResultXml.PosInfoXml.Length; ++i)
                {
                    // Entries keep XML order, each built by the single-hit converter, so an
                    // EventTime missing from any entry stops the whole conversion.
                    PosSearchResult.PosInfo posInfo = ConvPosSearchResultPosInfo(posSearchResultXml.PosInfoXml[i]);
                    posSearchResult.m_lstPosInfo.Add(posInfo);
                }
            }

            return posSearchResult;
        }

        /// <summary>
        /// Builds the result XML, with one PosInfoXml per list item in list order.
        /// </summary>
        public static PosSearchResultXml ConvPosSearchResult(PosSearchResult posSearchResult)
        {
            PosSearchResultXml posSearchResultXml = new PosSearchResultXml();

            for (int i = 0; i < posSearchResult.m_lstPosInfo.Count; ++i)
            {
                // Each entry is converted before the array is touched, and the array is allocated
                // at full length the first time through the loop.
                PosInfoXml posInfoXml = ConvPosSearchResultPosInfo(posSearchResult.m_lstPosInfo[i]);
                // The array is created on the first iteration, so an empty result list leaves
                // PosInfoXml null while TotalCount is still sent.
                if (posSearchResultXml.PosInfoXml == null)
                {
                    posSearchResultXml.PosInfoXml = new PosInfoXml[posSearchResult.m_lstPosInfo.Count];
                }
                if (posSearchResultXml.PosInfoXml[i] == null)
                {
                    posSearchResultXml.PosInfoXml[i] = new PosInfoXml();
                }
                posSearchResultXml.PosInfoXml[i] = posInfoXml;
            }
            // TotalCount is written after the entries, and it is set even when the loop did not
            // run.
            posSearchResultXml.TotalCount = posSearchResult.m_nTotalCount;

            return posSearchResultXml;
        }

        #endregion

        #region SearchMotion
        /// <summary>
        /// Parses a motion search: the recorded intervals, the grid size, the search window and the
        /// byte grid of selected cells.
        /// </summary>
        public static SearchMotion ConvSearchMotion(SearchMotionXml body)
        {
            SearchMotion searchMotion = new SearchMotion();

            // A null RecordXml adds no intervals; otherwise every record's end and start times go
            // through the single-argument ConvSystemTime, so each record must carry both times.
            if (body.RecordXml != null)
            {
                for (int i = 0; i < body.RecordXml.Length; i++)
                {
                    SearchMotion.Record record = new SearchMotion.Record();

                    record.m_tEnd = ConvSystemTime(body.RecordXml[i].TIME_END);
                    record.m_tStart = ConvSystemTime(body.RecordXml[i].TIME_START);

                    searchMotion.m_lstRecData.Add(record);

                }
            }
            // GridColumn and GridRow are copied as numbers only; they do not resize m_ucGrid,
            // whose dimensions are fixed by SearchMotion itself.
            searchMotion.m_nGridColumn = body.GridColumn;
            searchMotion.m_nGridRow = body.GridRow;
            // The overall search window has no null check, so a body without TIME_END or
            // TIME_START cannot be converted.
            searchMotion.m_tEnd = ConvSystemTime(body.TIME_END);
            searchMotion.m_tStart = ConvSystemTime(body.TIME_START);
            if (body.UcGrid != null)
            {
                // Both bounds are checked, so extra rows or columns in the XML are ignored, and
                // missing ones leave the grid cells at their existing values. Convert.ToByte
                // throws on text that is not a number from 0 to 255.
                for (int i = 0; i < body.UcGrid.Length && i < searchMotion.m_ucGrid.GetLength(0); i++)
                {
                    // Rows that are null or have no SubArray are skipped, leaving the matching
                    // grid row at the values SearchMotion was constructed with.
                    if (body.UcGrid[i] != null && body.UcGrid[i].SubArray != null)
                    {
                        for (int j = 0; j < body.UcGrid[i].SubArray.Length && j < searchMotion.m_ucGrid.GetLength(1); j++)
                        {
                            string ucGrid = body.UcGrid[i].SubArray[j];
                            // Convert.ToByte(string) parses decimal text, so "12" gives 12 and
                            // "255" gives 255; a null cell string gives 0 rather than throwing.
                            searchMotion.m_ucGrid[i, j] = Convert.ToByte(ucGrid);
                        }
                    }

                }
            }

            return searchMotion;
        }

        /// <summary>
        /// Builds the XML form; all times are always emitted, and every grid cell is written as
        /// text, whether zero or not.
        /// </summary>
        public static SearchMotionXml ConvSearchMotion(SearchMotion searchMotion)
        {
            SearchMotionXml searchMotionXml = new SearchMotionXml();

            // The column and row counts are copied separately from the grid, so they describe the
            // grid only as far as the internal object keeps them consistent.
            searchMotionXml.GridColumn = searchMotion.m_nGridColumn;
            searchMotionXml.GridRow = searchMotion.m_nGridRow;
            if (searchMotionXml.TIME_END == null)
            {
                searchMotionXml.TIME_END = new SearchMotionXmlTIME_END();
            }
            searchMotionXml.TIME_END = ConvXmlTime(searchMotion.m_tEnd, searchMotionXml.TIME_END);
            if (searchMotionXml.TIME_START == null)
            {
                searchMotionXml.TIME_START = new SearchMotionXmlTIME_START();
            }
            searchMotionXml.TIME_START = ConvXmlTime(searchMotion.m_tStart, searchMotionXml.TIME_START);


            // Each internal record becomes a new RecordXml whose end and start times are newly
            // created and then filled through ConvXmlTime.
            for (int i = 0; i < searchMotion.m_lstRecData.Count; i++)
            {
                RecordXml recordXml = new RecordXml();
                if (recordXml.TIME_END == null)
                {
                    recordXml.TIME_END = new RecordXmlTIME_END();
                }
                recordXml.TIME_END = ConvXmlTime(searchMotion.m_lstRecData[i].m_tEnd, recordXml.TIME_END);
                if (recordXml.TIME_START == null)
                {
                    recordXml.TIME_START = new RecordXmlTIME_START();
                }
                recordXml.TIME_START = ConvXmlTime(searchMotion.m_lstRecData[i].m_tStart, recordXml.TIME_START);

                // The record array is sized to the record count on the first pass. No records
                // leaves RecordXml null.
                if (searchMotionXml.RecordXml == null)
                {
                    // The array is sized from m_lstRecData.Count once, so every later iteration
                    // writes into the same array at index i.
                    searchMotionXml.RecordXml = new RecordXml[searchMotion.m_lstRecData.Count];
                }

                if (searchMotionXml.RecordXml[i] == null)
                {
                    searchMotionXml.RecordXml[i] = new RecordXml();
                }
                searchMotionXml.RecordXml[i] = recordXml;
            }

            // GetUpperBound is the last index, so the loops run upper bound + 1 times. For a grid
            // of 16 by 22 that gives 16 rows of 22 decimal strings each.
            for (int i = 0; i <= searchMotion.m_ucGrid.GetUpperBound(0); ++i)
            {
                // A new row object per grid row keeps the rows independent, so changing one row in
                // the output does not affect another.
                UcGridSub ucGrid = new UcGridSub();
                for (int j = 0; j <= searchMotion.m_ucGrid.GetUpperBound(1); ++j)
                {
                    if (ucGrid.SubArray == null)
                    {
                        // A row array is allocated only once, on the first column. Each cell is
                        // written as a decimal string, for example byte 7 becomes "7", which is
                        // the text the reading side passes back through Convert.ToByte.
                        ucGrid.SubArray = new string[searchMotion.m_ucGrid.GetUpperBound(1) + 1];
                    }
                    // Convert.ToString(byte) writes plain decimal digits with no padding, so 0
                    // becomes "0" and 200 becomes "200".
                    ucGrid.SubArray[j] = Convert.ToString(searchMotion.m_ucGrid[i, j]);

                }

                if (searchMotionXml.UcGrid == null)
                {
                    // The row array is sized from the first dimension of m_ucGrid, so row i of the
                    // grid always lands in UcGrid[i].
                    searchMotionXml.UcGrid = new UcGridSub[searchMotion.m_ucGrid.GetUpperBound(0) + 1];

                }
                // Row i becomes UcGrid[i] with column j at SubArray[j], the same i, j layout that
                // the reading overloads use when they fill m_ucGrid.
                searchMotionXml.UcGrid[i] = ucGrid;
            }

            return searchMotionXml;
        }


        /// <summary>
        /// The same grid serialization as ConvSearchMotion, for a message that carries only the
        /// grid size and the cells, with no times or records.
        /// </summary>
        public static SearchMotionGridXml ConvSearchMotionGrid(SearchMotionGrid searchMotionGrid)
        {
            SearchMotionGridXml searchMotionGridXml = new SearchMotionGridXml();

            searchMotionGridXml.GridColumn = searchMotionGrid.m_nGridColumn;
            searchMotionGridXml.GridRow = searchMotionGrid.m_nGridRow;

            // The loop bounds come from the array's own upper bounds, not from GridRow or
            // GridColumn, so every cell of m_ucGrid is sent.
            for (int i = 0; i <= searchMotionGrid.m_ucGrid.GetUpperBound(0); ++i)
            {
                UcGridSub ucGrid = new UcGridSub();
                for (int j = 0; j <= searchMotionGrid.m_ucGrid.GetUpperBound(1); ++j)
                {
                    if (ucGrid.SubArray == null)
                    {
                        ucGrid.SubArray = new string[searchMotionGrid.m_ucGrid.GetUpperBound(1) + 1];
                    }
                    // Each byte is written as decimal text, for example 7 as "7", which is the
                    // form the reading overload parses back with Convert.ToByte.
                    ucGrid.SubArray[j] = Convert.ToString(searchMotionGrid.m_ucGrid[i, j]);

                }

                if (searchMotionGridXml.UcGrid == null)
                {
                    searchMotionGridXml.UcGrid = new UcGridSub[searchMotionGrid.m_ucGrid.GetUpperBound(0) + 1];

                }
                // Each row object replaces the matching slot, giving one UcGridSub per grid row in
                // row order.
                searchMotionGridXml.UcGrid[i] = ucGrid;
            }

            return searchMotionGridXml;
        }

        /// <summary>
        /// Parses a grid-only message into a new SearchMotionGrid, with its grid size fields and
        /// cells.
        /// </summary>
        public static SearchMotionGrid ConvSearchMotionGrid(SearchMotionGridXml searchMotionXml)
        {
            SearchMotionGrid searchMotionGrid = new SearchMotionGrid();

            searchMotionGrid.m_nGridColumn = searchMotionXml.GridColumn;
            searchMotionGrid.m_nGridRow = searchMotionXml.GridRow;
            if (searchMotionXml.UcGrid != null)
            {
                // This uses the same clamped copy as ConvSearchMotion. The grid dimensions come
                // from the SearchMotionGrid object, not from GridColumn or GridRow.
                for (int i = 0; i < searchMotionXml.UcGrid.Length && i < searchMotionGrid.m_ucGrid.GetLength(0); i++)
                {
                    // As in ConvSearchMotion, a null row or a row without SubArray is skipped and
                    // keeps its constructed values.
                    if (searchMotionXml.UcGrid[i] != null && searchMotionXml.UcGrid[i].SubArray != null)
                    {
                        for (int j = 0; j < searchMotionXml.UcGrid[i].SubArray.Length && j < searchMotionGrid.m_ucGrid.GetLength(1); j++)
                        {
                            string ucGrid = searchMotionXml.UcGrid[i].SubArray[j];
                            // Each cell is parsed as decimal text into a byte, so "300" throws
                            // OverflowException and a null string stores 0.
                            searchMotionGrid.m_ucGrid[i, j] = Convert.ToByte(ucGrid);
                        }
                    }

                }
            }

            return searchMotionGrid;
        }

        #endregion

        #region ScanIP
        /// <summary>
        /// Copies the device scan fields into a new DeviceIpScan. Address fields stay as strings,
        /// and no parsing or format check is done on the IP, subnet, gateway or MAC text.
        /// </summary>
        public static DeviceIpScan ConvDeviceIpScan(DeviceIpScanXml body)
        {
            DeviceIpScan deviceIpScan = new DeviceIpScan();

            deviceIpScan.m_nScanWaitTime = body.ScanWaitTime;
            deviceIpScan.m_strVendorName = body.VendorName;
            deviceIpScan.m_strModelName = body.ModelName;
            deviceIpScan.m_strModelType = body.ModelType;
            deviceIpScan.m_strDeviceName = body.DeviceName;
            deviceIpScan.m_strMACAddress = body.MACAddress;
            deviceIpScan.m_strIPAddress = body.IPAddress;
            deviceIpScan.m_strSubnetMask = body.SubnetMask;
            deviceIpScan.m_strGateway = body.Gateway;
            deviceIpScan.m_nPort = body.Port;
            deviceIpScan.m_nHttpPort = body.HttpPort;
            deviceIpScan.m_bIpInstall = body.IpInstall;
            // UnitType and ProtocolType arrive as numbers and become CHANNEL_TYPE and
            // DEVICE_PROTOCOL_TYPE through unchecked casts.
            deviceIpScan.m_nUnitType = (CHANNEL_TYPE)body.UnitType;
            deviceIpScan.m_nDeviceProtocolType = (DEVICE_PROTOCOL_TYPE)body.ProtocolType;
            deviceIpScan.m_nDeviceID = body.DeviceID;

            return deviceIpScan;
        }

        /// <summary>
        /// The reverse of the scan conversion, writing the same fields back with both enums as
        /// uint, so a scan entry round-trips exactly.
        /// </summary>
        public static DeviceIpScanXml ConvDeviceIpScan(DeviceIpScan deviceIpScan)
        {
            DeviceIpScanXml deviceIpScanXml = new DeviceIpScanXml();

            deviceIpScanXml.ScanWaitTime = deviceIpScan.m_nScanWaitTime;
            deviceIpScanXml.VendorName = deviceIpScan.m_strVendorName;
            deviceIpScanXml.ModelName = deviceIpScan.m_strModelName;
            deviceIpScanXml.ModelType = deviceIpScan.m_strModelType;
            deviceIpScanXml.DeviceName = deviceIpScan.m_strDeviceName;
            deviceIpScanXml.MACAddress = deviceIpScan.m_strMACAddress;
            deviceIpScanXml.IPAddress = deviceIpScan.m_strIPAddress;
            deviceIpScanXml.SubnetMask = deviceIpScan.m_strSubnetMask;
            deviceIpScanXml.Gateway = deviceIpScan.m_strGateway;
            deviceIpScanXml.Port = deviceIpScan.m_nPort;
            deviceIpScanXml.HttpPort = deviceIpScan.m_nHttpPort;
            deviceIpScanXml.IpInstall = deviceIpScan.m_bIpInstall;
            deviceIpScanXml.UnitType = (uint)deviceIpScan.m_nUnitType;
            deviceIpScanXml.ProtocolType = (uint)deviceIpScan.m_nDeviceProtocolType;
            deviceIpScanXml.DeviceID = deviceIpScan.m_nDeviceID;

            return deviceIpScanXml;
        }
        #endregion

        #region MediaTalkCtrl
        /// <summary>
        /// Parses a talk control message, with one list entry per XML entry followed by the codec,
        /// control code and parameter.
        /// </summary>
        public static MediaTalkCtrl ConvMediaTalkCtrl(MediaTalkCtrlXml body)
        {
            MediaTalkCtrl mediaTalk = new MediaTalkCtrl();
            // Entry must be non-null, because an absent element throws here.
            for (int i = 0; i < body.Entry.Length; i++)
            {
                mediaTalk.m_lstEntry.Add(ConvEntry(body.Entry[i]));
            }
            // Codec and Control are cast from their wire numbers to CODEC_TYPE and MEDIA_CONTROL
            // without range checks, and Param is copied as is.
            mediaTalk.m_nCodec = (CODEC_TYPE)body.Codec;
            mediaTalk.m_nControl = (MEDIA_CONTROL)body.Control;
            mediaTalk.m_nParam = body.Param;

            return mediaTalk;
        }

        public static MediaTalkCtrlXml ConvMediaTalkCtrl(MediaTalkCtrl mediaTalk)
        {
            MediaTalkCtrlXml mediaTalkXml = new MediaTalkCtrlXml();
            // The entry array is sized from the list, so an empty list sends an empty array.
            mediaTalkXml.Entry = new Entry[mediaTalk.m_lstEntry.Count];
            for (int i = 0; i < mediaTalk.m_lstEntry.Count; i++)
            {
                // Each TalkEntry becomes a wire Entry through ConvEntry, keeping list order.
                mediaTalkXml.Entry[i] = ConvEntry(mediaTalk.m_lstEntry[i]);
            }

            // The enums go out as uint, the same width that the reading overload casts back from.
            mediaTalkXml.Codec = (uint)mediaTalk.m_nCodec;
            mediaTalkXml.Control = (uint)mediaTalk.m_nControl;
            mediaTalkXml.Param = mediaTalk.m_nParam;

            return mediaTalkXml;
        }

        public static MediaTalkCtrl.TalkEntry ConvEntry(Entry body)
        {
            return null;
        }

        /// <summary>
        /// Only the profile and the media ID of a talk entry are written to the wire entry.
        /// </summary>
        public static Entry ConvEntry(MediaTalkCtrl.TalkEntry entry)
        {
            Entry entryXml = new Entry();

            entryXml.Profile = entry.m_nProfile;
            entryXml.MediaID = entry.m_nMediaID;

            return entryXml;
        }
        #endregion

        #region MediaRequest


        /// <summary>
        /// The value is written into dst, but the changes reach the caller only if SYSTEM_TIME is a
        /// reference type. Other callers use the reflection overload and its return value instead.
        /// </summary>
        public static void ConvSystemTime(TimeListTIME_START src, SYSTEM_TIME dst)
        {
            dst.wYear = src.Year;
            dst.wMonth = src.Month;
            dst.wDay = src.Day;
            dst.wHour = src.Hour;
            dst.wMinute = src.Minute;
            dst.wSecond = src.Second;
            dst.bDST = src.Dst;
        }

        /// <summary>
        /// Builds a new TimeListTIME_START by direct property assignment rather than reflection, so
        /// no backing-field names are involved on this path; all seven members, the DST flag
        /// included, are copied.
        /// </summary>
        public static TimeListTIME_START ConvSystemTimeStart(SYSTEM_TIME src)
        {
            TimeListTIME_START timeListStart = new TimeListTIME_START();

            timeListStart.Year = src.wYear;
            timeListStart.Month = src.wMonth;
            timeListStart.Day = src.wDay;
            timeListStart.Hour = src.wHour;
            timeListStart.Minute = src.wMinute;
            timeListStart.Second = src.wSecond;
            timeListStart.Dst = src.bDST;

            return timeListStart;
        }

        public static void ConvSystemTime(TimeListTIME_END src, SYSTEM_TIME dst)
        {
            dst.wYear = src.Year;
            dst.wMonth = src.Month;
            dst.wDay = src.Day;
            dst.wHour = src.Hour;
            dst.wMinute = src.Minute;
            dst.wSecond = src.Second;
            dst.bDST = src.Dst;
        }

        /// <summary>
        /// The end-time twin of ConvSystemTimeStart, producing a TimeListTIME_END from the same
        /// seven members.
        /// </summary>
        public static TimeListTIME_END ConvSystemTimeEnd(SYSTEM_TIME src)
        {
            TimeListTIME_END timeListEnd = new TimeListTIME_END();

            timeListEnd.Year = src.wYear;
            timeListEnd.Month = src.wMonth;
            timeListEnd.Day = src.wDay;
            timeListEnd.Hour = src.wHour;
            timeListEnd.Minute = src.wMinute;
            timeListEnd.Second = src.wSecond;
            timeListEnd.Dst = src.bDST;

            return timeListEnd;
        }

        /// <summary>
        /// Parses a media request. VideoUID on the wire maps to m_nProfile internally, and this
        /// holds for every MediaReq, MediaEvent and MediaCtrl converter in this region and the
        /// next.
        /// </summary>
        public static MediaReq ConvMediaRequest(MediaRequest body)
        {
            MediaReq mediaReq = new MediaReq();

            mediaReq.m_nProfile = body.VideoUID;
            mediaReq.m_nMediaID = body.MediaID;
            mediaReq.m_nAgentMID = body.AgentMID;
            // The stream type is cast to STREAM_TYPE without a range check.
            mediaReq.m_nStreamType = (STREAM_TYPE)body.StreamType;
            // A null TimeList adds no intervals; otherwise one TimeInfo per element is appended,
            // and each element must carry both TIME_START and TIME_END.
            if (body.TimeList != null)
            {
                for (int i = 0; i < body.TimeList.Length; i++)
                {
                    MediaReq.TimeInfo parsingTime = new MediaReq.TimeInfo();
                    SYSTEM_TIME tempStart = new SYSTEM_TIME();
                    // This goes through the reflection mapper, so the XML time fields must carry
                    // the backing names yearField, monthField and so on.
                    tempStart = ConvSystemTime<TimeListTIME_START, SYSTEM_TIME>(body.TimeList[i].TIME_START, tempStart);
                    SYSTEM_TIME tempEnd = new SYSTEM_TIME();
                    // The end time follows the same seed-and-replace pattern; only the returned
                    // SYSTEM_TIME is stored, not the seed.
                    tempEnd = ConvSystemTime<TimeListTIME_END, SYSTEM_TIME>(body.TimeList[i].TIME_END, tempEnd);
                    parsingTime.m_tStart = tempStart;
                    parsingTime.m_tEnd = tempEnd;

                    // Intervals keep wire order, so TimeList[0] becomes m_lstTime[0].
                    mediaReq.m_lstTime.Add(parsingTime);
                }
            }

            // The multicast address and both ports are copied unchanged, as is the backup count;
            // the metadata type is cast to METADATA_TYPE without a check.
            mediaReq.m_nTrackID = body.TrackID;
            mediaReq.m_bPause = body.Pause;
            mediaReq.m_strMulticastIP = body.MulticastIP;
            mediaReq.m_nMulticastPort = body.MulticastPort;
            mediaReq.m_nMulticastPort2 = body.MulticastPort2;
            mediaReq.m_nMultiBackupCount = body.MultiBackupCount;
            mediaReq.m_nMetadataType = (METADATA_TYPE)body.MetadataType;

            return mediaReq;
        }

        /// <summary>
        /// Unlike the overload without reqType, this one derives MediaID from the request type and
        /// the agent ID.
        /// </summary>
        public static MediaRequest ConvMediaRequest(REQ_TYPE reqType, MediaReq mediaReq)
        {
            MediaRequest body = new MediaRequest();

            // The profile becomes VideoUID, as in the reading overload, so the two sides stay
            // paired.
            body.VideoUID = mediaReq.m_nProfile;
            // A request that starts only events carries MediaID 0. Otherwise MediaID takes the
            // agent's media ID, not m_nMediaID, so in this form the two fields match.
            body.MediaID = reqType == REQ_TYPE.REQ_START_EVENT_ONLY ? 0x00000000 : mediaReq.m_nAgentMID;
            body.AgentMID = mediaReq.m_nAgentMID;
            body.StreamType = (uint)mediaReq.m_nStreamType;
            // The time list always has one element per interval, and it is empty rather than null
            // when there are no intervals.
            body.TimeList = new TimeList[mediaReq.m_lstTime.Count];
            for (int i = 0; i < mediaReq.m_lstTime.Count; i++)
            {
                // The array was just created, so each slot starts null and a new TimeList is made;
                // its start and end times are then replaced by the objects that
                // ConvSystemTimeStart and ConvSystemTimeEnd build.
                if (body.TimeList[i] == null)
                {
                    body.TimeList[i] = new TimeList();
                }
                if (body.TimeList[i].TIME_START == null)
                {
                    body.TimeList[i].TIME_START = new TimeListTIME_START();
                }
                body.TimeList[i].TIME_START = ConvSystemTimeStart(mediaReq.m_lstTime[i].m_tStart);
                if (body.TimeList[i].TIME_END == null)
                {
                    body.TimeList[i].TIME_END = new TimeListTIME_END();
                }
                body.TimeList[i].TIME_END = ConvSystemTimeEnd(mediaReq.m_lstTime[i].m_tEnd);
            }

            // The remaining fields are copied exactly as in the overload without a request type.
            body.TrackID = mediaReq.m_nTrackID;
            body.Pause = mediaReq.m_bPause;
            body.MulticastIP = mediaReq.m_strMulticastIP;
            body.MulticastPort = mediaReq.m_nMulticastPort;
            body.MulticastPort2 = mediaReq.m_nMulticastPort2;
            body.MultiBackupCount = mediaReq.m_nMultiBackupCount;
            body.MetadataType = (uint)mediaReq.m_nMetadataType;

            return body;
        }

        /// <summary>
        /// Copies m_nMediaID directly, so, unlike the overload that takes REQ_TYPE, the media ID
        /// and the agent media ID can differ on the wire.
        /// </summary>
        public static MediaRequest ConvMediaRequest(MediaReq mediaReq)
        {
            MediaRequest body = new MediaRequest();

            body.VideoUID = mediaReq.m_nProfile;
            body.MediaID = mediaReq.m_nMediaID;
            body.AgentMID = mediaReq.m_nAgentMID;
            body.StreamType = (uint)mediaReq.m_nStreamType;
            // One TimeList per interval, always allocated, so a request with no intervals sends an
            // empty array.
            body.TimeList = new TimeList[mediaReq.m_lstTime.Count];
            for (int i = 0; i < mediaReq.m_lstTime.Count; i++)
            {
                body.TimeList[i] = new TimeList();
                body.TimeList[i].TIME_START = ConvSystemTimeStart(mediaReq.m_lstTime[i].m_tStart);
                body.TimeList[i].TIME_END = ConvSystemTimeEnd(mediaReq.m_lstTime[i].m_tEnd);
            }

            body.TrackID = mediaReq.m_nTrackID;
            body.Pause = mediaReq.m_bPause;
            body.MulticastIP = mediaReq.m_strMulticastIP;
            body.MulticastPort = mediaReq.m_nMulticastPort;
            body.MulticastPort2 = mediaReq.m_nMulticastPort2;
            body.MultiBackupCount = mediaReq.m_nMultiBackupCount;
            body.MetadataType = (uint)mediaReq.m_nMetadataType;

            return body;
        }
        /// <summary>
        /// MediaEvent carries the same fields as MediaRequest and is filled from a MediaReq in the
        /// same way, with the time lists built by direct property copy.
        /// </summary>
        public static MediaEvent ConvMediaEvent(MediaReq mediaReq)
        {
            MediaEvent body = new MediaEvent();

            body.VideoUID = mediaReq.m_nProfile;
            body.MediaID = mediaReq.m_nMediaID;
            body.AgentMID = mediaReq.m_nAgentMID;
            body.StreamType = (uint)mediaReq.m_nStreamType;
            // As in ConvMediaRequest, the time list array is always allocated, and it is empty
            // when there are no intervals.
            body.TimeList = new TimeList[mediaReq.m_lstTime.Count];
            for (int i = 0; i < mediaReq.m_lstTime.Count; i++)
            {
                body.TimeList[i] = new TimeList();
                body.TimeList[i].TIME_START = ConvSystemTimeStart(mediaReq.m_lstTime[i].m_tStart);
                body.TimeList[i].TIME_END = ConvSystemTimeEnd(mediaReq.m_lstTime[i].m_tEnd);
            }

            body.TrackID = mediaReq.m_nTrackID;
            body.Pause = mediaReq.m_bPause;
            body.MulticastIP = mediaReq.m_strMulticastIP;
            body.MulticastPort = mediaReq.m_nMulticastPort;
            body.MulticastPort2 = mediaReq.m_nMulticastPort2;
            body.MultiBackupCount = mediaReq.m_nMultiBackupCount;
            body.MetadataType = (uint)mediaReq.m_nMetadataType;

            return body;
        }

        /// <summary>
        /// Reads a MediaEvent back into the shared MediaReq type, with the same reflection-based
        /// time handling as ConvMediaRequest(MediaRequest).
        /// </summary>
        public static MediaReq ConvMediaEvent(MediaEvent body)
        {
            MediaReq event1 = new MediaReq();

            event1.m_nProfile = body.VideoUID;
            event1.m_nMediaID = body.MediaID;
            event1.m_nAgentMID = body.AgentMID;
            event1.m_nStreamType = (STREAM_TYPE)body.StreamType;
            // A null TimeList adds nothing; otherwise each element needs both times, because the
            // mapper reads them directly.
            if (body.TimeList != null)
            {
                for (int i = 0; i < body.TimeList.Length; i++)
                {
                    MediaReq.TimeInfo parsingTime = new MediaReq.TimeInfo();
                    SYSTEM_TIME tempStart = new SYSTEM_TIME();
                    tempStart = ConvSystemTime<TimeListTIME_START, SYSTEM_TIME>(body.TimeList[i].TIME_START, tempStart);
                    SYSTEM_TIME tempEnd = new SYSTEM_TIME();
                    tempEnd = ConvSystemTime<TimeListTIME_END, SYSTEM_TIME>(body.TimeList[i].TIME_END, tempEnd);
                    parsingTime.m_tStart = tempStart;
                    parsingTime.m_tEnd = tempEnd;

                    event1.m_lstTime.Add(parsingTime);
                }
            }

            // Multicast and playback fields follow in the same order as in the request parser, and
            // the metadata type is cast unchecked.
            event1.m_nTrackID = body.TrackID;
            event1.m_bPause = body.Pause;
            event1.m_strMulticastIP = body.MulticastIP;
            event1.m_nMulticastPort = body.MulticastPort;
            event1.m_nMulticastPort2 = body.MulticastPort2;
            event1.m_nMultiBackupCount = body.MultiBackupCount;
            event1.m_nMetadataType = (METADATA_TYPE)body.MetadataType;

            return event1;
        }
        #endregion

        #region MediaControl
        /// <summary>
        /// Parses a playback control: start time, speed, control code and stream type. TIME_START
        /// is required, because the single-argument ConvSystemTime reads it with no null check.
        /// </summary>
        public static MediaCtrl ConvMediaCtrl(MediaControlXml body)
        {
            MediaCtrl mediactrl = new MediaCtrl();

            mediactrl.m_nProfile = body.VideoUID;
            mediactrl.m_nMediaID = body.MediaID;
            // Control and StreamType are cast to their enums without range checks.
            mediactrl.m_nControl = (MEDIA_CONTROL)body.Control;
            mediactrl.m_nSpeed = body.Speed;
            mediactrl.m_tStart = ConvSystemTime(body.TIME_START);
            mediactrl.m_nTrackID = body.TrackID;
            mediactrl.m_nStreamType = (STREAM_TYPE)body.StreamType;
            mediactrl.m_nMediaControlID = body.MediaControlID;

            return mediactrl;
        }

        public static MediaControlXml ConvMediaCtrl(MediaCtrl mediactrl)
        {
            MediaControlXml body = new MediaControlXml();
            body.VideoUID = mediactrl.m_nProfile;
            body.MediaID = mediactrl.m_nMediaID;
            // Control is written as int while StreamType is written as uint, following the XML
            // class's field types; the reader casts each one back to its enum.
            body.Control = (int)mediactrl.m_nControl;
            body.Speed = mediactrl.m_nSpeed;
            // TIME_START is always emitted, because there is no null path for the start time.
            body.TIME_START = new MediaControlXmlTIME_START();
            body.TIME_START = ConvXmlTime(mediactrl.m_tStart, body.TIME_START);
            body.TrackID = mediactrl.m_nTrackID;
            body.StreamType = (uint)mediactrl.m_nStreamType;
            // The media control ID is the last field set and is copied unchanged in both
            // directions.
            body.MediaControlID = mediactrl.m_nMediaControlID;

            return body;
        }
        #endregion

        #region MulticastInfo
        /// <summary>
        /// Copies the profile, media ID, multicast IP text and both ports into a new XML object; no
        /// address validation is done.
        /// </summary>
        public static MulticastInfoXml ConvMulticastInfo(MulticastInfo info)
        {
            MulticastInfoXml infoxml = new MulticastInfoXml();

            infoxml.VideoUID = info.m_nProfile;
            infoxml.MediaID = info.m_nMediaID;
            infoxml.MulticastIP = info.m_strMulticastIP;
            infoxml.MulticastPort = info.m_nMulticastPort;
            infoxml.MulticastPort2 = info.m_nMulticastPort2;

            return infoxml;
        }

        /// <summary>
        /// The reverse of the multicast conversion, writing the same five fields, so the values
        /// round-trip exactly.
        /// </summary>
        public static MulticastInfo ConvMulticastInfo(MulticastInfoXml infoXml)
        {
            MulticastInfo info = new MulticastInfo();

            info.m_nProfile = infoXml.VideoUID;
            info.m_nMediaID = infoXml.MediaID;
            info.m_strMulticastIP = infoXml.MulticastIP;
            info.m_nMulticastPort = infoXml.MulticastPort;
            info.m_nMulticastPort2 = infoXml.MulticastPort2;

            return info;
        }
        #endregion

        #region SearchAuthority
        /// <summary>
        /// Only CnxID2 crosses in either direction; the new SearchAuthority keeps defaults for
        /// everything else.
        /// </summary>
        public static SearchAuthority ConvSearchAuthority(SearchAuthorityRequestXml body) 
        {
            SearchAuthority auth = new SearchAuthority();

            auth.m_nCnxID2 = body.CnxID2;

            return auth;
        }

        /// <summary>
        /// The reverse of the above, writing CnxID2 into a new request body.
        /// </summary>
        public static SearchAuthorityRequestXml ConvSearchAuthority(SearchAuthority auth)
        {
            SearchAuthorityRequestXml body = new SearchAuthorityRequestXml();

            body.CnxID2 = auth.m_nCnxID2;

            return body;
        }
        #endregion

        #region SearchTime
        public static SearchTime ConvSearchTime(SearchRequestXml body)
        {
            SearchTime search = new SearchTime();

            if (body.CAMERA_UID != null)
            {
                for (int i = 0; i < body.CAMERA_UID.Length; i++)
                {
                }
            }
            // The three type codes become STREAM_TYPE, RECORD_TYPE and IV_EVENT_TYPE through
            // unchecked casts.
            search.m_nStreamType = (STREAM_TYPE)body.StreamType;
            search.m_nRecType = (RECORD_TYPE)body.RecType;
            search.m_nIVEvtType = (IV_EVENT_TYPE)body.IVEvtType;
            // Uses the generic overload with the existing value as the seed, and the result is
            // assigned back.
            search.m_tStart = ConvSystemTime(body.TIME_START, search.m_tStart);
            search.m_tEnd = ConvSystemTime(body.TIME_END, search.m_tEnd);
            search.m_nTrackID = body.TrackID;

            // Records come back in XML order; each one carries its own record type, event type,
            // time window and track ID, independent of the top-level fields.
            if (body.TIME_RECORD != null)
            {
                for (int i = 0; i < body.TIME_RECORD.Length; i++)
                {
                    SearchTime.Record record = new SearchTime.Record();

                    record.m_nRecType = (RECORD_TYPE)body.TIME_RECORD[i].RecType;
                    record.m_nIVEvtType = (IV_EVENT_TYPE)body.TIME_RECORD[i].IVEvtType;
                    // Each record's times use the same seed-and-assign-back call as the top-level
                    // window, seeded with the new record's default times.
                    record.m_tStart = ConvSystemTime(body.TIME_RECORD[i].TIME_START, record.m_tStart);
                    record.m_tEnd = ConvSystemTime(body.TIME_RECORD[i].TIME_END, record.m_tEnd);
                    // Each parsed record takes the track ID carried on its own TIME_RECORD.
                    record.m_nTrackID = body.TIME_RECORD[i].TrackID;

                    search.m_lstRecData.Add(record);
                }
            }

            return search;
        }

        /// <summary>
        /// Builds a calendar search request that carries the same top-level query fields as
        /// ConvSearchTimerecord plus one CALENDAR entry per day value.
        /// </summary>
        public static SearchRequestXml ConvSearchCalendar(SearchTime search)
        {
            SearchRequestXml body = new SearchRequestXml();

            // The calendar array has one entry per element of m_aCalendar, in the same order.
            body.CALENDAR = new SearchRequestXmlCALENDAR[search.m_aCalendar.Length];
            for (int i = 0; body.CAMERA_UID != null && i < body.CAMERA_UID.Length; i++)
            {
                body.CAMERA_UID[i] = new SearchRequestXmlCAMERA_UID();
            }

            // The three enums are written as uint, the width ConvSearchTime casts back from.
            body.StreamType = (uint)search.m_nStreamType;
            body.RecType = (uint)search.m_nRecType;
            body.IVEvtType = (uint)search.m_nIVEvtType;
            // Both times are always emitted: new objects are created first and then replaced by
            // what ConvXmlTime returns.
            body.TIME_START = new SearchRequestXmlTIME_START();
            body.TIME_END = new SearchRequestXmlTIME_END();
            body.TIME_START = ConvXmlTime(search.m_tStart, body.TIME_START);
            body.TIME_END = ConvXmlTime(search.m_tEnd, body.TIME_END);
            body.TrackID = search.m_nTrackID;
            for (int i = 0; i < body.CALENDAR.Length; i++)
            {
                body.CALENDAR[i] = new SearchRequestXmlCALENDAR();
                // Entry i takes m_aCalendar[i], so the calendar order on the wire matches the
                // internal array order.
                body.CALENDAR[i].Day = search.m_aCalendar[i];
            }

            return body;
        }

        /// <summary>
        /// Builds a time-record search request, with the same top-level fields as the calendar form
        /// plus one TIME_RECORD per internal record.
        /// </summary>
        public static SearchRequestXml ConvSearchTimerecord(SearchTime search)
        {
            SearchRequestXml body = new SearchRequestXml();

            // One TIME_RECORD is written per record in m_lstRecData, in list order, each with its
            // own track ID.
            body.TIME_RECORD = new SearchRequestXmlTIME_RECORD[search.m_lstRecData.Count];
            for (int i = 0; body.CAMERA_UID != null && i < body.CAMERA_UID.Length; i++)
            {
                body.CAMERA_UID[i] = new SearchRequestXmlCAMERA_UID();
            }

            body.StreamType = (uint)search.m_nStreamType;
            body.RecType = (uint)search.m_nRecType;
            body.IVEvtType = (uint)search.m_nIVEvtType;
            body.TIME_START = new SearchRequestXmlTIME_START();
            body.TIME_END = new SearchRequestXmlTIME_END();
            body.TIME_START = ConvXmlTime(search.m_tStart, body.TIME_START);
            body.TIME_END = ConvXmlTime(search.m_tEnd, body.TIME_END);
            body.TrackID = search.m_nTrackID;
            // TIME_RECORD's length equals m_lstRecData.Count, so indexing the list with i stays in
            // range.
            for (int i = 0; i < body.TIME_RECORD.Length; i++)
            {
                SearchTime.Record data = search.m_lstRecData[i];

                body.TIME_RECORD[i] = new SearchRequestXmlTIME_RECORD();
                body.TIME_RECORD[i].RecType = (uint)data.m_nRecType;
                body.TIME_RECORD[i].IVEvtType = (uint)data.m_nIVEvtType;
                // Each record's times are always emitted and go through ConvXmlTime, just like the
                // top-level window.
                body.TIME_RECORD[i].TIME_START = new SearchRequestXmlTIME_RECORDTIME_START();
                body.TIME_RECORD[i].TIME_END = new SearchRequestXmlTIME_RECORDTIME_END();
                body.TIME_RECORD[i].TIME_START = ConvXmlTime(data.m_tStart, body.TIME_RECORD[i].TIME_START);
                body.TIME_RECORD[i].TIME_END = ConvXmlTime(data.m_tEnd, body.TIME_RECORD[i].TIME_END);
                body.TIME_RECORD[i].TrackID = data.m_nTrackID;
            }

            return body;
        }
        #endregion

        #region SearchOverlapTrack
        /// <summary>
        /// Fills a new overlap search with its time window, using the generic ConvSystemTime seeded
        /// with the object's current times.
        /// </summary>
        public static SearchOverlapTrack ConvSearchOverlapTrack(SearchOverlapTrackRequestXml body)
        {
            SearchOverlapTrack overlap = new SearchOverlapTrack();

            overlap.m_tStart = ConvSystemTime(body.TIME_START, overlap.m_tStart);
            overlap.m_tEnd = ConvSystemTime(body.TIME_END, overlap.m_tEnd);

            return overlap;
        }

        /// <summary>
        /// Builds the overlap request with the time window and one TRACK_ID per entry of
        /// m_lstTrackID.
        /// </summary>
        public static SearchOverlapTrackRequestXml ConvSearchOverlapTrack(SearchOverlapTrack search)
        {
            SearchOverlapTrackRequestXml body = new SearchOverlapTrackRequestXml();

            // One TRACK_ID element is written per entry in m_lstTrackID, in list order.
            body.TRACK_ID = new SearchOverlapTrackRequestXmlTRACK_ID[search.m_lstTrackID.Count];
            // Both times are created and then replaced by ConvXmlTime's results, so they are
            // always present in the output.
            body.TIME_START = new SearchOverlapTrackRequestXmlTIME_START();
            body.TIME_END = new SearchOverlapTrackRequestXmlTIME_END();
            body.TIME_START = ConvXmlTime(search.m_tStart, body.TIME_START);
            body.TIME_END = ConvXmlTime(search.m_tEnd, body.TIME_END);
            for (int i = 0; i < body.TRACK_ID.Length; i++)
            {
                body.TRACK_ID[i] = new SearchOverlapTrackRequestXmlTRACK_ID();
                // Track i takes m_lstTrackID[i], so the wire order is the list order.
                body.TRACK_ID[i].ID = search.m_lstTrackID[i];
            }

            return body;
        }
        #endregion

        #region PTZControl
        /// <summary>
        /// Parses a PTZ control request: command, action, coordinates, history, speed, named list
        /// items and the pan, tilt and zoom values.
        /// </summary>
        public static PtzCtrl ConvPtzControl(PtzControlRequestXml body)
        {
            PtzCtrl ptzctrl = new PtzCtrl();

            // Command and Action are cast to PTZ_COMMAND and PTZ_ACTION without range checks; the
            // coordinate fields are copied as is.
            ptzctrl.m_nCommand = (PTZ_COMMAND)body.Command;
            ptzctrl.m_nAction = (PTZ_ACTION)body.Action;
            ptzctrl.m_nX1 = body.X1;
            ptzctrl.m_nY1 = body.Y1;
            ptzctrl.m_nX2 = body.X2;
            ptzctrl.m_nY2 = body.Y2;
            ptzctrl.m_nX = body.X;
            ptzctrl.m_nY = body.Y;
            ptzctrl.m_nZ = body.Z;
            ptzctrl.m_nHistory = body.History;
            ptzctrl.m_nSpeed = body.Speed;

            // A missing LIST_ITEM gives an empty item list, not null.
            if (body.LIST_ITEM != null)
            {
                for (int i = 0; i < body.LIST_ITEM.Length; i++)
                {
                    PtzCtrl.ListItem temp = new PtzCtrl.ListItem();

                    // Each item's index and name are copied, and items are appended in XML order.
                    temp.m_nIndex = body.LIST_ITEM[i].Index;
                    temp.m_strName = body.LIST_ITEM[i].Name;

                    ptzctrl.m_lstItem.Add(temp);
                }
            }
            // Pan, tilt and zoom are copied as they are, with no range clamping.
            ptzctrl.m_fPan = body.Pan;
            ptzctrl.m_fTilt = body.Tilt;
            ptzctrl.m_fZoom = body.Zoom;

            return ptzctrl;
        }

        /// <summary>
        /// Builds the XML request; the items go into a pre-sized array, and the session IDs into a
        /// lazily created one.
        /// </summary>
        public static PtzControlRequestXml ConvPtzControl(PtzCtrl ptzctrl)
        {
            PtzControlRequestXml body = new PtzControlRequestXml();
            // The item array is sized up front, so the null check inside the loop never allocates,
            // and an empty item list is sent as an empty array.
            body.LIST_ITEM = new PtzControlRequestXmlLIST_ITEM[ptzctrl.m_lstItem.Count];


            // The enums go out as uint, matching the widths the reading overload casts back from.
            body.Command = (uint)ptzctrl.m_nCommand;
            body.Action = (uint)ptzctrl.m_nAction;
            body.X1 = ptzctrl.m_nX1;
            body.Y1 = ptzctrl.m_nY1;
            body.X2 = ptzctrl.m_nX2;
            body.Y2 = ptzctrl.m_nY2;
            body.X = ptzctrl.m_nX;
            body.Y = ptzctrl.m_nY;
            body.Z = ptzctrl.m_nZ;
            body.History = ptzctrl.m_nHistory;
            body.Speed = ptzctrl.m_nSpeed;


            for (int i = 0; i < ptzctrl.m_lstItem.Count; i++)
            {
                if (body.LIST_ITEM == null)
                {
                    body.LIST_ITEM = new PtzControlRequestXmlLIST_ITEM[ptzctrl.m_lstItem.Count];
                }
                // A new entry is built per item and stored at index i, so the wire order is the
                // item list order.
                PtzControlRequestXmlLIST_ITEM list = new PtzControlRequestXmlLIST_ITEM();

                list.Index = ptzctrl.m_lstItem[i].m_nIndex;
                list.Name = ptzctrl.m_lstItem[i].m_strName;

                if (body.LIST_ITEM[i] == null)
                {
                    body.LIST_ITEM[i] = new PtzControlRequestXmlLIST_ITEM();
                }
                // The entry built above replaces the slot, so the value written is always the
                // converted list item.
                body.LIST_ITEM[i] = list;
            }
            body.Pan = ptzctrl.m_fPan;
            body.Tilt = ptzctrl.m_fTilt;
            body.Zoom = ptzctrl.m_fZoom;

            // The session list is allocated lazily, so no session IDs leaves LIST_SESSIONID null
            // and the element is omitted.
            for (int i = 0; i < ptzctrl.m_lstSessID.Count; i++)
            {

                if (body.LIST_SESSIONID == null)
                {
                    body.LIST_SESSIONID = new PtzControlRequestXmlLIST_SESSIONID[ptzctrl.m_lstSessID.Count];
                }
                if (body.LIST_SESSIONID[i] == null)
                {
                    body.LIST_SESSIONID[i] = new PtzControlRequestXmlLIST_SESSIONID();
                }
                // Session ID i is written into LIST_SESSIONID[i], so the wire order is the list
                // order.
                body.LIST_SESSIONID[i].SessionID = ptzctrl.m_lstSessID[i];
            }

            return body;
        }
        #endregion

        #region AnalucticsEvent
        /// <summary>
        /// Builds the analytics rule XML: activation, size objects, the full-view object, area and
        /// line objects with their points, and the sensitivity step.
        /// </summary>
        public static IVRuleInfoXml ConvIVRuleInfo(IVRuleInfo info)
        {
            IVRuleInfoXml infoXml = new IVRuleInfoXml();

            infoXml.Activated = info.m_bActivated;
            // Size objects are copied one to one by index. A null source array leaves ArrSizeObj
            // null.
            if (info.m_arrSizeObj != null)
            {
                // The XML size-object array is created on the first element and sized to the
                // source length, so an empty source array also leaves ArrSizeObj null.
                for (int i = 0; i < info.m_arrSizeObj.Length; i++)
                {
                    if (infoXml.ArrSizeObj == null)
                    {
                        infoXml.ArrSizeObj = new RuleSizeObjectXml[info.m_arrSizeObj.Length];
                    }
                    if (infoXml.ArrSizeObj[i] == null)
                    {
                        infoXml.ArrSizeObj[i] = new RuleSizeObjectXml();
                    }
                    infoXml.ArrSizeObj[i].BlobHeight = info.m_arrSizeObj[i].m_nBlobHeight;
                    infoXml.ArrSizeObj[i].BlobWidth = info.m_arrSizeObj[i].m_nBlobWidth;
                    infoXml.ArrSizeObj[i].Enable = info.m_arrSizeObj[i].m_bEnable;
                    infoXml.ArrSizeObj[i].SizeFilterType = info.m_arrSizeObj[i].m_nSizeFilterType;
                    // The size-object type is written as uint and cast back to IV_RULE_TYPE on
                    // reading.
                    infoXml.ArrSizeObj[i].Type = (uint)info.m_arrSizeObj[i].m_nType;
                }
            }
            // Command is copied as a raw number in both directions.
            infoXml.Command = info.m_nCommand;
            // FullObj and Sensitivity are always emitted, even when the internal values are
            // defaults. m_FullObj and m_Sensitivity must not be null here.
            if (infoXml.FullObj == null)
            {
                infoXml.FullObj = new IVRuleInfoXmlFullObj();
            }
            if (infoXml.FullObj.RuleFullObjectXml == null)
            {
                infoXml.FullObj.RuleFullObjectXml = new RuleFullObjectXml();
            }
            // The full-view object's detect rule and type are written as uint.
            infoXml.FullObj.RuleFullObjectXml.DetectRule = (uint)info.m_FullObj.m_DetectRule;
            infoXml.FullObj.RuleFullObjectXml.Enable = info.m_FullObj.m_bEnable;
            infoXml.FullObj.RuleFullObjectXml.Type = (uint)info.m_FullObj.m_nType;
            infoXml.FullViewSet = info.m_bFullViewSet;

            // Area and line objects are allocated lazily, so empty lists leave the XML arrays
            // null. Points keep their order, which defines the polygon or line shape.
            for (int i = 0; i < info.m_lstAreaObj.Count; i++)
            {
                if (infoXml.ListAreaObj == null)
                {
                    infoXml.ListAreaObj = new RuleObjectXml[info.m_lstAreaObj.Count];
                }

                if (infoXml.ListAreaObj[i] == null)
                {
                    infoXml.ListAreaObj[i] = new RuleObjectXml();
                }
                infoXml.ListAreaObj[i].DetectRule = (uint)info.m_lstAreaObj[i].m_DetectRule;
                infoXml.ListAreaObj[i].Enable = info.m_lstAreaObj[i].m_bEnable;
                infoXml.ListAreaObj[i].ID = info.m_lstAreaObj[i].m_nID;
                // Point j is written to PointXml[j], so the wire order matches the list order,
                // which sets the shape; an object with no points leaves PointXml null.
                for (int j = 0; j < info.m_lstAreaObj[i].m_lstPoint.Count; j++)
                {
                    if (infoXml.ListAreaObj[i].PointXml == null)
                    {
                        infoXml.ListAreaObj[i].PointXml = new PointXml[info.m_lstAreaObj[i].m_lstPoint.Count];
                    }
                    if (infoXml.ListAreaObj[i].PointXml[j] == null)
                    {
                        infoXml.ListAreaObj[i].PointXml[j] = new PointXml();
                    }
                    infoXml.ListAreaObj[i].PointXml[j].nX = info.m_lstAreaObj[i].m_lstPoint[j].m_nX;
                    infoXml.ListAreaObj[i].PointXml[j].nY = info.m_lstAreaObj[i].m_lstPoint[j].m_nY;
                }
                // Polygon and Type follow the points; Type is written as uint.
                infoXml.ListAreaObj[i].Polygon = info.m_lstAreaObj[i].m_nPolygon;
                infoXml.ListAreaObj[i].Type = (uint)info.m_lstAreaObj[i].m_nType;
            }

            // Line objects use the same RuleObjectXml shape and the same point handling as area
            // objects.
            for (int i = 0; i < info.m_lstLineObj.Count; i++)
            {
                if (infoXml.ListLineObj == null)
                {
                    infoXml.ListLineObj = new RuleObjectXml[info.m_lstLineObj.Count];
                }
                if (infoXml.ListLineObj[i] == null)
                {
                    infoXml.ListLineObj[i] = new RuleObjectXml();
                }
                infoXml.ListLineObj[i].DetectRule = (uint)info.m_lstLineObj[i].m_DetectRule;
                infoXml.ListLineObj[i].Enable = info.m_lstLineObj[i].m_bEnable;
                infoXml.ListLineObj[i].ID = info.m_lstLineObj[i].m_nID;
                for (int j = 0; j < info.m_lstLineObj[i].m_lstPoint.Count; j++)
                {
                    if (infoXml.ListLineObj[i].PointXml == null)
                    {
                        infoXml.ListLineObj[i].PointXml = new PointXml[info.m_lstLineObj[i].m_lstPoint.Count];
                    }
                    if (infoXml.ListLineObj[i].PointXml[j] == null)
                    {
                        infoXml.ListLineObj[i].PointXml[j] = new PointXml();
                    }
                    infoXml.ListLineObj[i].PointXml[j].nX = info.m_lstLineObj[i].m_lstPoint[j].m_nX;
                    infoXml.ListLineObj[i].PointXml[j].nY = info.m_lstLineObj[i].m_lstPoint[j].m_nY;
                }
                infoXml.ListLineObj[i].Polygon = info.m_lstLineObj[i].m_nPolygon;
                infoXml.ListLineObj[i].Type = (uint)info.m_lstLineObj[i].m_nType;
            }

            if (infoXml.Sensitivity == null)
            {
                infoXml.Sensitivity = new IVRuleInfoXmlSensitivity();
            }
            if (infoXml.Sensitivity.RuleSensitivityXml == null)
            {
                infoXml.Sensitivity.RuleSensitivityXml = new RuleSensitivityXml();
            }
            // The sensitivity step is copied as is; SizeFilterSet is written last.
            infoXml.Sensitivity.RuleSensitivityXml.Step = info.m_Sensitivity.m_nStep;
            infoXml.SizeFilterSet = info.m_bSizeFilterSet;

            return infoXml;
        }

        /// <summary>
        /// Parses the analytics rule XML into a new IVRuleInfo, keeping the internal defaults for
        /// any part that is absent.
        /// </summary>
        public static IVRuleInfo ConvIVRuleInfo(IVRuleInfoXml infoXml)
        {
            IVRuleInfo info = new IVRuleInfo();

            // The size object array is created on the first element and sized to the XML array, so
            // an empty XML array leaves m_arrSizeObj at its default.
            if (infoXml.ArrSizeObj != null)
            {
                for (int i = 0; i < infoXml.ArrSizeObj.Length; i++)
                {
                    // Each XML size object must be non-null, because its members are read
                    // directly.
                    RuleSizeObjectXml rSizeObjXml = infoXml.ArrSizeObj[i];
                    IVRuleInfo.RuleSizeObject rSizeObj = new IVRuleInfo.RuleSizeObject();

                    rSizeObj.m_bEnable = rSizeObjXml.Enable;
                    rSizeObj.m_nBlobHeight = rSizeObjXml.BlobHeight;
                    rSizeObj.m_nBlobWidth = rSizeObjXml.BlobWidth;
                    rSizeObj.m_nSizeFilterType = rSizeObjXml.SizeFilterType;
                    rSizeObj.m_nType = (IV_RULE_TYPE)rSizeObjXml.Type;

                    if (info.m_arrSizeObj == null)
                    {
                        info.m_arrSizeObj = new IVRuleInfo.RuleSizeObject[infoXml.ArrSizeObj.Length];
                    }
                    // Slot i receives the converted object, so the internal array order matches
                    // the XML order.
                    info.m_arrSizeObj[i] = rSizeObj;
                }
            }

            info.m_bActivated = infoXml.Activated;
            info.m_bFullViewSet = infoXml.FullViewSet;
            info.m_bSizeFilterSet = infoXml.SizeFilterSet;
            // The nested RuleFullObjectXml must be present whenever FullObj is, because it is
            // dereferenced without a check. The same applies to RuleSensitivityXml below.
            if (infoXml.FullObj != null)
            {
                info.m_FullObj = new IVRuleInfo.RuleFullObject();
                info.m_FullObj.m_bEnable = infoXml.FullObj.RuleFullObjectXml.Enable;
                info.m_FullObj.m_DetectRule = (IV_RULE_DETECT_TYPE)infoXml.FullObj.RuleFullObjectXml.DetectRule;
                info.m_FullObj.m_nType = (IV_RULE_TYPE)infoXml.FullObj.RuleFullObjectXml.Type;
            }

            // Area objects are appended to the existing list, one per XML element, each with its
            // points in wire order.
            if (infoXml.ListAreaObj != null)
            {
                for (int i = 0; i < infoXml.ListAreaObj.Length; i++)
                {
                    RuleObjectXml rObjectXml = infoXml.ListAreaObj[i];
                    IVRuleInfo.RuleObject rObject = new IVRuleInfo.RuleObject();

                    rObject.m_bEnable = rObjectXml.Enable;
                    rObject.m_DetectRule = (IV_RULE_DETECT_TYPE)rObjectXml.DetectRule;
                    // A missing point array gives an object with no points rather than an error.
                    if (rObjectXml.PointXml != null)
                    {
                        for (int j = 0; j < rObjectXml.PointXml.Length; j++)
                        {
                            POINT temp = new POINT();
                            temp.m_nX = rObjectXml.PointXml[j].nX;
                            temp.m_nY = rObjectXml.PointXml[j].nY;
                            rObject.m_lstPoint.Add(temp);
                        }
                    }
                    rObject.m_nID = rObjectXml.ID;
                    rObject.m_nPolygon = rObjectXml.Polygon;
                    rObject.m_nType = (IV_RULE_TYPE)rObjectXml.Type;

                    info.m_lstAreaObj.Add(rObject);
                }
            }

            // Line objects are parsed exactly like area objects and appended to m_lstLineObj.
            if (infoXml.ListLineObj != null)
            {
                for (int i = 0; i < infoXml.ListLineObj.Length; i++)
                {
                    RuleObjectXml rObjectXml = infoXml.ListLineObj[i];
                    IVRuleInfo.RuleObject rObject = new IVRuleInfo.RuleObject();

                    rObject.m_bEnable = rObjectXml.Enable;
                    rObject.m_DetectRule = (IV_RULE_DETECT_TYPE)rObjectXml.DetectRule;
                    if (rObjectXml.PointXml != null)
                    {
                        for (int j = 0; j < rObjectXml.PointXml.Length; j++)
                        {
                            POINT temp = new POINT();
                            temp.m_nX = rObjectXml.PointXml[j].nX;
                            temp.m_nY = rObjectXml.PointXml[j].nY;
                            rObject.m_lstPoint.Add(temp);
                        }
                    }
                    rObject.m_nID = rObjectXml.ID;
                    rObject.m_nPolygon = rObjectXml.Polygon;
                    rObject.m_nType = (IV_RULE_TYPE)rObjectXml.Type;

                    info.m_lstLineObj.Add(rObject);
                }
            }

            // Command is copied before the optional sensitivity block, which is converted only
            // when present.
            info.m_nCommand = infoXml.Command;
            if (infoXml.Sensitivity != null)
            {
                info.m_Sensitivity = new IVRuleInfo.RuleSensitivity();
                info.m_Sensitivity.m_nStep = infoXml.Sensitivity.RuleSensitivityXml.Step;
            }
            return info;
        }
        #endregion

        #region PowerCtrl
        public static PowerCtrl ConvPowerCtrl(PowerCtrlXml ctrlXml)
        {
            PowerCtrl ctrl = new PowerCtrl();
            return ctrl;
        }

        public static PowerCtrlXml ConvPowerCtrl(PowerCtrl ctrl)
        {
            PowerCtrlXml ctrlXml = new PowerCtrlXml();
            return ctrlXml;
        }

        #endregion
        #region HeartBeat
        /// <summary>
        /// All three heartbeat fields are copied as is, so a heartbeat round-trips exactly through
        /// the two overloads.
        /// </summary>
        public static HeartBeat ConvHeartBeat(HeartBeatXml xml)
        {
            HeartBeat beat = new HeartBeat();

            beat.m_nReserved = xml.Reserved;
            beat.m_nTime = xml.Time;
            beat.m_nHeartbeatType = xml.HeartBeatType;

            return beat;
        }

        /// <summary>
        /// The reverse of ConvHeartBeat, writing Reserved, Time and HeartBeatType unchanged.
        /// </summary>
        public static HeartBeatXml ConvHeartBeat(HeartBeat beat)
        {
            HeartBeatXml xml = new HeartBeatXml();

            xml.Reserved = beat.m_nReserved;
            xml.Time = beat.m_nTime;
            xml.HeartBeatType = beat.m_nHeartbeatType;

            return xml;
        }
        #endregion

        #region ExtAuxCtrl
        /// <summary>
        /// Parses auxiliary output items in XML order; a missing ListItem gives an empty item list.
        /// </summary>
        public static ExtAuxCtrl ConvExtAuxCtrl(ExtAuxCtrlXml ctrlXml)
        {
            ExtAuxCtrl ctrl = new ExtAuxCtrl();
            if (ctrlXml.ListItem != null)
            {
                for (int i = 0; i < ctrlXml.ListItem.Length; i++)
                {
                    ExtAuxCtrl.ListItem temp = new ExtAuxCtrl.ListItem();
                    // Index, status, type and name are copied unchanged for each item.
                    temp.m_nIndex = ctrlXml.ListItem[i].Index;
                    temp.m_nStatus = ctrlXml.ListItem[i].Status;
                    temp.m_nType = ctrlXml.ListItem[i].Type;
                    temp.m_strName = ctrlXml.ListItem[i].Name;

                    ctrl.m_lstItem.Add(temp);
                }
            }
            return ctrl;
        }

        /// <summary>
        /// The array is created on the first item, so an empty item list leaves ListItem null and
        /// the element is omitted.
        /// </summary>
        public static ExtAuxCtrlXml ConvExtAuxCtrl(ExtAuxCtrl ctrl)
        {
            ExtAuxCtrlXml ctrlXml = new ExtAuxCtrlXml();
            for (int i = 0; i < ctrl.m_lstItem.Count; i++)
            {
                if (ctrlXml.ListItem == null)
                {
                    ctrlXml.ListItem = new ExtAuxCtrlXmlListItem[ctrl.m_lstItem.Count];
                }
                if (ctrlXml.ListItem[i] == null)
                {
                    ctrlXml.ListItem[i] = new ExtAuxCtrlXmlListItem();
                }
                ExtAuxCtrlXmlListItem list = new ExtAuxCtrlXmlListItem();
                list.Index = ctrl.m_lstItem[i].m_nIndex;
                list.Name = ctrl.m_lstItem[i].m_strName;
                list.Status = ctrl.m_lstItem[i].m_nStatus;
                list.Type = ctrl.m_lstItem[i].m_nType;
                // The entry built just above replaces the slot, so slot i always holds item i.
                ctrlXml.ListItem[i] = list;
            }
            return ctrlXml;
        }
        #endregion

        #region VideoLossEndEvent
        /// <summary>
        /// Builds the video-loss-end event XML from an EventObj, with the device event time copied
        /// directly and the other two times converted.
        /// </summary>
        public static VideoLossEndEvt ConvVideoLossEndEvent(EventObj EvtObj)
        {
            VideoLossEndEvt videoLossEndEvt = new VideoLossEndEvt();

            // Device event time is copied as is. The event and local times lose their milliseconds
            // through the XML form.
            videoLossEndEvt.DeviceEventTime = EvtObj.m_tDeviceEvent;
            // The XML time objects are created first, because ConvDateTimeToXmlTime fills an
            // existing destination and returns it.
            videoLossEndEvt.EVENT_TIME = new VideoLossEndEvtEVENT_TIME();
            videoLossEndEvt.LOCAL_EVENT_TIME = new VideoLossEndEvtLOCAL_EVENT_TIME();

            videoLossEndEvt.EVENT_TIME = ConvDateTimeToXmlTime(EvtObj.m_tEvent, videoLossEndEvt.EVENT_TIME);
            videoLossEndEvt.LOCAL_EVENT_TIME = ConvDateTimeToXmlTime(EvtObj.m_tLocalEvent, videoLossEndEvt.LOCAL_EVENT_TIME);

            return videoLossEndEvt;
        }

        public static void ConvVideoLossEndEvent(VideoLossEndEvt videoLossEndEvt, ref EventObj evtObj)
        {
            // evtObj is passed by ref and updated in place. Both XML times must form valid dates
            // or DateTime throws.
            evtObj.m_tDeviceEvent = videoLossEndEvt.DeviceEventTime;
            // Event and local times go through ConvXmlTimeToDateTime, which unboxes every field as
            // int.
            evtObj.m_tEvent = ConvXmlTimeToDateTime(videoLossEndEvt.EVENT_TIME);
            evtObj.m_tLocalEvent = ConvXmlTimeToDateTime(videoLossEndEvt.LOCAL_EVENT_TIME);
        }
        #endregion

        #region AlarmOutCtrl

        /// <summary>
        /// Only the status is carried in either direction.
        /// </summary>
        public static AlarmOutCtrl ConvAlarmOutCtrl(AlarmOutCtrlXml body)
        {
            AlarmOutCtrl alarmOutCtrl = new AlarmOutCtrl();

            alarmOutCtrl.m_nStatus = body.Status;

            return alarmOutCtrl;
        }

        public static AlarmOutCtrlXml ConvAlarmOutCtrl(AlarmOutCtrl alarmOutCtrl)
        {
            AlarmOutCtrlXml body = new AlarmOutCtrlXml();

            body.Status = alarmOutCtrl.m_nStatus;

            return body;
        }
        #endregion

        #region DeviceIpInstall
        /// <summary>
        /// Copies the IP install response into a new DeviceIpInstall, with the address fields kept
        /// as text.
        /// </summary>
        public static DeviceIpInstall ConvDeviceIpInstall(DeviceIpInstallXml body)
        {
            DeviceIpInstall deviceIpInstall = new DeviceIpInstall();

            deviceIpInstall.m_nResWaitTime = body.ResWaitTime;
            deviceIpInstall.m_strVendorName = body.VendorName;
            deviceIpInstall.m_strModelName = body.ModelName;
            deviceIpInstall.m_strDeviceName = body.DeviceName;
            deviceIpInstall.m_strMACAddress = body.MACAddress;
            deviceIpInstall.m_strIPAddress = body.IPAddress;
            deviceIpInstall.m_strSubnetMask = body.SubnetMask;
            deviceIpInstall.m_strGateway = body.Gateway;
            // The wire form wraps the password in one marker character on each side, so the first
            // and last characters are cut off. For example "^abc^" becomes "abc". The input must
            // be at least two characters long, or Substring throws.
            deviceIpInstall.m_strPassword = body.Password.Substring(1, body.Password.Length - 2);
            deviceIpInstall.m_nPort = body.Port;
            deviceIpInstall.m_nHttpPort = body.HttpPort;
            // ResCode arrives as a number and is cast to RES_CODE without a check.
            deviceIpInstall.m_nResCode = (RES_CODE)body.ResCode;

            return deviceIpInstall;
        }

        /// <summary>
        /// Builds the install request; all fields except the password are copied unchanged.
        /// </summary>
        public static DeviceIpInstallXml ConvDeviceIpInstall(DeviceIpInstall deviceIpInstall)
        {
            DeviceIpInstallXml deviceIpInstallXml = new DeviceIpInstallXml();

            deviceIpInstallXml.ResWaitTime = deviceIpInstall.m_nResWaitTime;
            deviceIpInstallXml.VendorName = deviceIpInstall.m_strVendorName;
            deviceIpInstallXml.ModelName = deviceIpInstall.m_strModelName;
            deviceIpInstallXml.DeviceName = deviceIpInstall.m_strDeviceName;
            deviceIpInstallXml.MACAddress = deviceIpInstall.m_strMACAddress;
            deviceIpInstallXml.IPAddress = deviceIpInstall.m_strIPAddress;
            deviceIpInstallXml.SubnetMask = deviceIpInstall.m_strSubnetMask;
            deviceIpInstallXml.Gateway = deviceIpInstall.m_strGateway;
            // Wraps the password in a "^" on each side. The reverse conversion strips exactly one
            // character from each end, so a password of "abc" goes out as "^abc^" and comes back
            // as "abc".
            deviceIpInstallXml.Password = "^" + deviceIpInstall.m_strPassword + "^";
            deviceIpInstallXml.Port = deviceIpInstall.m_nPort;
            deviceIpInstallXml.HttpPort = deviceIpInstall.m_nHttpPort;
            // ResCode is written as int, the width the reading overload casts back from.
            deviceIpInstallXml.ResCode = (int)deviceIpInstall.m_nResCode;
            return deviceIpInstallXml;
        }
        #endregion

        #region DdnsRegister
        /// <summary>
        /// Address, port, activation, DDNS ID and status are copied unchanged in both directions.
        /// </summary>
        public static DdnsRegister ConvDdnsRegister(DdnsRegisterXml body)
        {
            DdnsRegister ddnsRegister = new DdnsRegister();

            ddnsRegister.m_strAddress = body.Address;
            ddnsRegister.m_nPort = body.Port;
            ddnsRegister.m_nActivate = body.Activate;
            ddnsRegister.m_strDdnsID = body.DdnsId;
            ddnsRegister.m_nStatus = body.Status;

            return ddnsRegister;
        }

        /// <summary>
        /// The reverse of ConvDdnsRegister, writing the same five fields.
        /// </summary>
        public static DdnsRegisterXml ConvDdnsRegister(DdnsRegister ddnsRegister)
        {
            DdnsRegisterXml body = new DdnsRegisterXml();

            body.Address = ddnsRegister.m_strAddress;
            body.Port = ddnsRegister.m_nPort;
            body.Activate = ddnsRegister.m_nActivate;
            body.DdnsId = ddnsRegister.m_strDdnsID;
            body.Status = ddnsRegister.m_nStatus;

            return body;
        }
        #endregion

        #region MediaServerConfig
        /// <summary>
        /// Command and sub-command are copied as raw numbers in both directions.
        /// </summary>
        public static MediaServerConfig ConvMediaServerConfig(MediaServerConfigXml body)
        {
            MediaServerConfig mediaServerConfig =new  MediaServerConfig();
            mediaServerConfig.m_nMsCommand = body.Command;
            mediaServerConfig.m_nMsSubCommand = body.SubCommand;

            return mediaServerConfig;
        }

        public static MediaServerConfigXml ConvMediaServerConfig(MediaServerConfig mediaServerConfig)
        {
            MediaServerConfigXml body = new MediaServerConfigXml();
            body.Command = mediaServerConfig.m_nMsCommand;
            body.SubCommand = mediaServerConfig.m_nMsSubCommand;
            return body;
        }
        #endregion

        #region Defog

        /// <summary>
        /// Copies the get flag, level and mode into a new DefogCtrl.
        /// </summary>
        public static DefogCtrl ConvDefog(DefogXml body)
        {

            DefogCtrl defog = new DefogCtrl();
            defog.m_bGet = body.Get;
            defog.m_nLevel = body.Level;
            defog.m_nMode = body.Mode;

            return defog;
        }

        /// <summary>
        /// The reverse of the defog conversion, writing the same three fields.
        /// </summary>
        public static DefogXml ConvDefog(DefogCtrl body)
        {

            DefogXml defog = new DefogXml();
            defog.Get = body.m_bGet;
            defog.Level = body.m_nLevel;
            defog.Mode = body.m_nMode;

            return defog;
        }
        #endregion

        #region VideoProfile
        public static VideoProfile ConvVideoProfile(VideoProfileXml body)
        {
            VideoProfile videoProfile = new VideoProfile();

            uint uid = body.UID;

            VIDEO video = body.VIDEO;

            return videoProfile;
        }

        public static VideoProfileXml ConvVideoProfile(VideoProfile videoProfile)
        {
            VideoProfileXml videoProfileXml = new VideoProfileXml();
            List<VIDEO> videoList = new List<VIDEO>();

            // The list is created empty just above, so VIDEO is never set here.
            if (videoList.Count > 0)
            {
                videoProfileXml.VIDEO = new VIDEO[videoList.Count];
                for (int i = 0; i < videoList.Count; i++)
                {
                    videoProfileXml.VIDEO[i] = videoList[i];
                }
            }

            return videoProfileXml;
        }
        #endregion

        #region SnmpData
        /// <summary>
        /// Memory, bits per second, CPU and disk figures are copied unchanged in both directions.
        /// </summary>
        public static SnmpData ConvSnmpData(SnmpDataXml body)
        {
            SnmpData snmpData = new SnmpData();

            snmpData.m_nMemory = body.Memory;
            snmpData.m_nBPS = body.BPS;
            snmpData.m_nCPU = body.CPU;
            snmpData.m_nHDD = body.HDD;

            return snmpData;
        }

        public static SnmpDataXml ConvSnmpData(SnmpData snmpData)
        {
            SnmpDataXml snmpDataXml = new SnmpDataXml();

            snmpDataXml.Memory = snmpData.m_nMemory;
            snmpDataXml.BPS = snmpData.m_nBPS;
            snmpDataXml.CPU = snmpData.m_nCPU;
            snmpDataXml.HDD = snmpData.m_nHDD;

            return snmpDataXml;
        }
        #endregion

        #region SnmpInfo
        /// <summary>
        /// SNMP entries keep XML order, each converted through ConvSnmpData; a missing array gives
        /// an empty list.
        /// </summary>
        public static SnmpInfo ConvSnmpInfo(SnmpInfoXml body)
        {
            SnmpInfo snmpInfo = new SnmpInfo();

            if (body.SnmpDataXml != null)
            {
                foreach (SnmpDataXml snmpDataXml in body.SnmpDataXml)
                {
                    snmpInfo.m_lstSnmpData.Add(ConvSnmpData(snmpDataXml));
                }
            }

            return snmpInfo;
        }

        /// <summary>
        /// Builds the SNMP XML, with one SnmpDataXml per list entry.
        /// </summary>
        public static SnmpInfoXml ConvSnmpInfo(SnmpInfo snmpInfo)
        {
            SnmpInfoXml body = new SnmpInfoXml();

            // A null list leaves SnmpDataXml null, and an empty list gives an empty array.
            if (snmpInfo.m_lstSnmpData != null)
            {
                body.SnmpDataXml = new SnmpDataXml[snmpInfo.m_lstSnmpData.Count];
                for (int i = 0; i < snmpInfo.m_lstSnmpData.Count; i++)
                {
                    body.SnmpDataXml[i] = ConvSnmpData(snmpInfo.m_lstSnmpData[i]);
                }
            }

            return body;
        }
        #endregion

        #region TalkInfo
        public static TalkInfo ConvTalkAction(TalkAction body)
        {
            TalkInfo talkAction = new TalkInfo();

            // The casts assume the XML fields are numeric, and negative values wrap.
            talkAction.m_nCameraUID = (uint)body.CamUID;
            talkAction.m_nIndex = (uint)body.TalkIndex;

            return talkAction;
        }

        public static TalkAction ConvTalkAction(TalkInfo talkAction)
        {
            TalkAction body = new TalkAction();

            // The internal uint values go out unchanged.
            body.CamUID = talkAction.m_nCameraUID;
            body.TalkIndex = talkAction.m_nIndex;

            return body;
        }
        #endregion

        #region HeatmapGrid
        /// <summary>
        /// Width and height are copied in both directions; no grid cells are part of this message.
        /// </summary>
        public static HeatmapGrid ConvHeatmapGrid(HeatmapGridXml body)
        {
            HeatmapGrid heatmapGrid = new HeatmapGrid();

            heatmapGrid.m_nGridWidth = body.Width;
            heatmapGrid.m_nGridHeight = body.Height;

            return heatmapGrid;
        }

        public static HeatmapGridXml ConvHeatmapGrid(HeatmapGrid heatmapGrid)
        {
            HeatmapGridXml body = new HeatmapGridXml();

            body.Width = heatmapGrid.m_nGridWidth;
            body.Height = heatmapGrid.m_nGridHeight;

            return body;
        }
        #endregion

        #region HeatmapGridSearchQuery
        /// <summary>
        /// Parses a heatmap query: the time window, options, the motion type and two sparse grids
        /// of values and colors.
        /// </summary>
        public static HeatmapGridSearchQuery ConvHeatmapGridSearchQuery(HeatmapGridSearchQueryXml body)
        {
            HeatmapGridSearchQuery heatmapGridSearchQuery = new HeatmapGridSearchQuery();

            // 기간
            if (body.TIME_START != null)
            {
                // Either time may be absent; a missing one leaves the query's default value
                // instead of failing.
                heatmapGridSearchQuery.m_tStart = ConvSystemTime(body.TIME_START);
            }
            if (body.TIME_END != null)
            {
                heatmapGridSearchQuery.m_tEnd = ConvSystemTime(body.TIME_END);
            }

            heatmapGridSearchQuery.m_nTimeOption = body.TimeOption;
            heatmapGridSearchQuery.m_nTrackID = body.TrackID;
            // MotionType is cast to RECORD_TYPE without a range check.
            heatmapGridSearchQuery.m_nMotionType = (RECORD_TYPE)body.MotionType;

            heatmapGridSearchQuery.m_nGridWidth = body.Width;
            heatmapGridSearchQuery.m_nGridHeight = body.Height;

            // The grid is sized from the declared width and height. A zero width or height gives
            // an empty grid, so every cell below is dropped.
            heatmapGridSearchQuery.m_arrGrid = new int[heatmapGridSearchQuery.m_nGridWidth, heatmapGridSearchQuery.m_nGridHeight];
            if (body.GridValue != null)
            {
                for (int i = 0; i < body.GridValue.Length; i++)
                {
                    // Out-of-range coordinates are skipped silently, so an XML list that names
                    // cells outside Width by Height is partly discarded without error. When a cell
                    // appears twice, the later entry wins.
                    if (body.GridValue[i].X >= 0 && body.GridValue[i].X < heatmapGridSearchQuery.m_arrGrid.GetLength(0) &&
                        body.GridValue[i].Y >= 0 && body.GridValue[i].Y < heatmapGridSearchQuery.m_arrGrid.GetLength(1))
                    {
                        // With Width 4 and Height 3, an entry at X 2, Y 1 with Value 9 sets cell
                        // [2, 1] to 9, while an entry at X 4 fails the bound and is dropped.
                        heatmapGridSearchQuery.m_arrGrid[body.GridValue[i].X, body.GridValue[i].Y] = body.GridValue[i].Value;
                    }
                }
            }

            // The color grid has the same size as the value grid and uses the same bounds check
            // and the same rule that a later entry wins.
            heatmapGridSearchQuery.m_arrGridColor = new int[heatmapGridSearchQuery.m_nGridWidth, heatmapGridSearchQuery.m_nGridHeight];
            if (body.GridColor != null)
            {
                for (int i = 0; i < body.GridColor.Length; i++)
                {
                    if (body.GridColor[i].X >= 0 && body.GridColor[i].X < heatmapGridSearchQuery.m_arrGridColor.GetLength(0) &&
                        body.GridColor[i].Y >= 0 && body.GridColor[i].Y < heatmapGridSearchQuery.m_arrGridColor.GetLength(1))
                    {
                        // For example, a color of 5 at X 0, Y 0 sets cell [0, 0], and a later
                        // entry for the same cell replaces it.
                        heatmapGridSearchQuery.m_arrGridColor[body.GridColor[i].X, body.GridColor[i].Y] = body.GridColor[i].Color;
                    }
                }
            }

            return heatmapGridSearchQuery;
        }

        /// <summary>
        /// Builds the heatmap query XML, sending both grids sparsely as coordinate lists.
        /// </summary>
        public static HeatmapGridSearchQueryXml ConvHeatmapGridSearchQuery(HeatmapGridSearchQuery heatmapGridSearchQuery)
        {
            HeatmapGridSearchQueryXml body = new HeatmapGridSearchQueryXml();

            // Both times are always emitted, even when the query holds default values.
            body.TIME_START = new HeatmapGridSearchQueryXmlTIME_START();
            body.TIME_END = new HeatmapGridSearchQueryXmlTIME_END();
            body.TIME_START = ConvXmlTime(heatmapGridSearchQuery.m_tStart, body.TIME_START);
            body.TIME_END = ConvXmlTime(heatmapGridSearchQuery.m_tEnd, body.TIME_END);

            // Time option, track ID and dimensions are copied as they are, and the motion type is
            // written as uint.
            body.TimeOption = heatmapGridSearchQuery.m_nTimeOption;
            body.TrackID = heatmapGridSearchQuery.m_nTrackID;
            body.MotionType = (uint)heatmapGridSearchQuery.m_nMotionType;

            body.Width = heatmapGridSearchQuery.m_nGridWidth;
            body.Height = heatmapGridSearchQuery.m_nGridHeight;

            // The grid is sent sparsely. Only non-zero cells become entries, so a 100 by 100 grid
            // with 3 hot cells produces 3 GridValue entries, and a zero cell reads back as the
            // default 0.
            List<GridValue> lstGridValue = new List<GridValue>();
            if (heatmapGridSearchQuery.m_arrGrid != null)
            {
                // Cells are scanned by X first, then Y, so the cells (1, 0) and (0, 2) come out as
                // (0, 2) first, then (1, 0).
                for (int i = 0; i < heatmapGridSearchQuery.m_arrGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < heatmapGridSearchQuery.m_arrGrid.GetLength(1); j++)
                    {
                        if (heatmapGridSearchQuery.m_arrGrid[i, j] != 0)
                        {
                            GridValue gridValue = new GridValue();

                            gridValue.X = i;
                            gridValue.Y = j;
                            gridValue.Value = heatmapGridSearchQuery.m_arrGrid[i, j];
                            lstGridValue.Add(gridValue);
                        }
                    }
                }
                // If the array is non-null but all cells are zero, this sets an empty array rather
                // than leaving the field null.
                body.GridValue = lstGridValue.ToArray();
            }

            // Colors follow the same sparse rule, so a color of 0 is never sent and reads back as
            // 0 from the newly allocated color grid.
            List<GridColor> lstGridColor = new List<GridColor>();
            if (heatmapGridSearchQuery.m_arrGridColor != null)
            {
                for (int i = 0; i < heatmapGridSearchQuery.m_arrGridColor.GetLength(0); i++)
                {
                    for (int j = 0; j < heatmapGridSearchQuery.m_arrGridColor.GetLength(1); j++)
                    {
                        if (heatmapGridSearchQuery.m_arrGridColor[i, j] != 0)
                        {
                            GridColor gridColor = new GridColor();
                            gridColor.X = i;
                            gridColor.Y = j;
                            gridColor.Color = heatmapGridSearchQuery.m_arrGridColor[i, j];
                            lstGridColor.Add(gridColor);
                        }
                    }
                }
                body.GridColor = lstGridColor.ToArray();
            }

            return body;
        }
        #endregion

        #region ImageEnhancementOptions
        /// <summary>
        /// The single DIS action field is cast to CAMERA_SETTING_ACTION without a range check.
        /// </summary>
        public static ImageEnhancementOptions ConvImageEnhancementOptions(ImageEnhancementOptionsXml body)
        {
            ImageEnhancementOptions imageEnhancementOptions = new ImageEnhancementOptions();

            imageEnhancementOptions.m_nDISEnableAction = (CAMERA_SETTING_ACTION)body.DISEnableAction;

            return imageEnhancementOptions;
        }

        public static ImageEnhancementOptionsXml ConvImageEnhancementOptions(ImageEnhancementOptions imageEnhancementOptions)
        {
            ImageEnhancementOptionsXml body = new ImageEnhancementOptionsXml();

            body.DISEnableAction = (uint)imageEnhancementOptions.m_nDISEnableAction;

            return body;
        }

        /// <summary>
        /// Each XML item becomes an ImageEnhancementOptions stored as BaseObj, in XML order; a
        /// missing array gives an empty list.
        /// </summary>
        public static List<BaseObj> ConvImageEnhancementOptionsList(ImageEnhancementOptionsListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.ImageEnhancementOptionsXml != null)
            {
                for (int i = 0; i < body.ImageEnhancementOptionsXml.Length; i++)
                {
                    lstData.Add(ConvImageEnhancementOptions(body.ImageEnhancementOptionsXml[i]));
                }
            }

            return lstData;
        }

        public static ImageEnhancementOptionsListXml ConvImageEnhancementOptionsList(List<BaseObj> lstData)
        {
            ImageEnhancementOptionsListXml body = new ImageEnhancementOptionsListXml();
            // Every item must be an ImageEnhancementOptions, or the cast throws
            // InvalidCastException. The other List<BaseObj> converters below follow the same rule
            // for their types.
            body.ImageEnhancementOptionsXml = new ImageEnhancementOptionsXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Slot i holds item i, so the wire order is the list order.
                body.ImageEnhancementOptionsXml[i] = ConvImageEnhancementOptions((ImageEnhancementOptions)lstData[i]);
            }
            return body;
        }
        #endregion

        #region ImageEnhancement'
        /// <summary>
        /// The parameter is cast to IMAGE_ENHANCEMENT_PARAM, and the DIS flag is copied as is.
        /// </summary>
        public static ImageEnhancement ConvImageEnhancement(ImageEnhancementXml body)
        {
            ImageEnhancement imageEnhancement = new ImageEnhancement();

            imageEnhancement.m_nParameter = (IMAGE_ENHANCEMENT_PARAM)body.Parameter;
            imageEnhancement.m_bDISEnable = body.DISEnable;

            return imageEnhancement;
        }

        public static ImageEnhancementXml ConvImageEnhancement(ImageEnhancement imageEnhancement)
        {
            ImageEnhancementXml body = new ImageEnhancementXml();

            body.Parameter = (uint)imageEnhancement.m_nParameter;
            body.DISEnable = imageEnhancement.m_bDISEnable;

            return body;
        }

        /// <summary>
        /// Same list pattern as the options list: XML order is kept, and a missing array gives an
        /// empty list.
        /// </summary>
        public static List<BaseObj> ConvImageEnhancementList(ImageEnhancementListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.ImageEnhancementXml != null)
            {
                for (int i = 0; i < body.ImageEnhancementXml.Length; i++)
                {
                    lstData.Add(ConvImageEnhancement(body.ImageEnhancementXml[i]));
                }
            }

            return lstData;
        }

        public static ImageEnhancementListXml ConvImageEnhancementList(List<BaseObj> lstData)
        {
            ImageEnhancementListXml body = new ImageEnhancementListXml();
            body.ImageEnhancementXml = new ImageEnhancementXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to ImageEnhancement before conversion, and the array keeps
                // list order.
                body.ImageEnhancementXml[i] = ConvImageEnhancement((ImageEnhancement)lstData[i]);
            }
            return body;
        }
        #endregion

        #region ImageCameraOptions
        /// <summary>
        /// Each action field is cast to CAMERA_SETTING_ACTION and each range field to its mode
        /// enum, all unchecked; the iris minimum and maximum are copied as numbers.
        /// </summary>
        public static ImageCameraOptions ConvImageCameraOptions(ImageCameraOptionsXml body)
        {
            ImageCameraOptions imageCameraOptions = new ImageCameraOptions();

            imageCameraOptions.m_nCompensationModeAction = (CAMERA_SETTING_ACTION)body.CompensationModeAction;
            imageCameraOptions.m_nWDRLevelAction = (CAMERA_SETTING_ACTION)body.WDRLevelAction;
            imageCameraOptions.m_nPIRISPositionAction = (CAMERA_SETTING_ACTION)body.PIRISPositionAction;
            imageCameraOptions.m_nDayNightModeAction = (CAMERA_SETTING_ACTION)body.DayNightModeAction;
            imageCameraOptions.m_nCompensationModeRange = (IMAGE_CAMERA_COMPENSATION_MODE)body.CompensationModeRange;
            imageCameraOptions.m_nPIRISPositionMax = body.PIRISPositionMax;
            imageCameraOptions.m_nPIRISPositionMin = body.PIRISPositionMin;
            imageCameraOptions.m_nDayNightModeRange = (IMAGE_CAMERA_DAYNIGHT_MODE)body.DayNightModeRange;

            return imageCameraOptions;
        }

        /// <summary>
        /// The reverse mapping, writing every enum as uint so that the reader's casts restore the
        /// same members.
        /// </summary>
        public static ImageCameraOptionsXml ConvImageCameraOptions(ImageCameraOptions imageCameraOptions)
        {
            ImageCameraOptionsXml body = new ImageCameraOptionsXml();

            body.CompensationModeAction = (uint)imageCameraOptions.m_nCompensationModeAction;
            body.WDRLevelAction = (uint)imageCameraOptions.m_nWDRLevelAction;
            body.PIRISPositionAction = (uint)imageCameraOptions.m_nPIRISPositionAction;
            body.DayNightModeAction = (uint)imageCameraOptions.m_nDayNightModeAction;
            body.CompensationModeRange = (uint)imageCameraOptions.m_nCompensationModeRange;
            body.PIRISPositionMax = imageCameraOptions.m_nPIRISPositionMax;
            body.PIRISPositionMin = imageCameraOptions.m_nPIRISPositionMin;
            body.DayNightModeRange = (uint)imageCameraOptions.m_nDayNightModeRange;

            return body;
        }

        /// <summary>
        /// Items keep XML order and are stored as BaseObj.
        /// </summary>
        public static List<BaseObj> ConvImageCameraOptionsList(ImageCameraOptionsListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.ImageCameraOptionsXml != null)
            {
                for (int i = 0; i < body.ImageCameraOptionsXml.Length; i++)
                {
                    lstData.Add(ConvImageCameraOptions(body.ImageCameraOptionsXml[i]));
                }
            }
            return lstData;
        }

        public static ImageCameraOptionsListXml ConvImageCameraOptionsList(List<BaseObj> lstData)
        {
            ImageCameraOptionsListXml body = new ImageCameraOptionsListXml();
            body.ImageCameraOptionsXml = new ImageCameraOptionsXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to ImageCameraOptions, so the list must hold only that type.
                body.ImageCameraOptionsXml[i] = ConvImageCameraOptions((ImageCameraOptions)lstData[i]);
            }

            return body;
        }
        #endregion

        #region ImageCamera

        #region ImageCameraBacklight
        public static ImageCameraBacklight ConvImageCameraBacklight(ImageCameraBackLightXml body)
        {
            ImageCameraBacklight imageCameraBacklight = new ImageCameraBacklight();

            // The three backlight fields are cast to their enums without range checks.
            imageCameraBacklight.m_nParameter = (IMAGE_CAMERA_BACKLIGHT_PARAM)body.Parameter;
            imageCameraBacklight.m_nCompensationMode = (IMAGE_CAMERA_COMPENSATION_MODE)body.CompensationMode;
            imageCameraBacklight.m_nWDRLevel = (IMAGE_SETTING_LEVEL)body.WDRLevel;

            return imageCameraBacklight;
        }


        public static ImageCameraBackLightXml ConvImageCameraBacklight(ImageCameraBacklight imageCameraBacklight)
        {
            ImageCameraBackLightXml body = new ImageCameraBackLightXml();

            // The reverse mapping, writing each enum as uint.
            body.Parameter = (uint)imageCameraBacklight.m_nParameter;
            body.CompensationMode = (uint)imageCameraBacklight.m_nCompensationMode;
            body.WDRLevel = (uint)imageCameraBacklight.m_nWDRLevel;

            return body;
        }
        #endregion

        #region ImageCameraExposure
        public static ImageCameraExposure ConvImageCameraExposure(ImageCameraExposureXml body)
        {
            ImageCameraExposure imageCameraExposure = new ImageCameraExposure();

            // Parameter and iris mode become enums unchecked, and the iris position is copied as a
            // number.
            imageCameraExposure.m_nParameter = (IMAGE_CAMERA_EXPOSURE_PARAM)body.Parameter;
            imageCameraExposure.m_nPIRISMode = (IMAGE_CAMERA_PIRISMODE)body.PIRISMode;
            imageCameraExposure.m_nPIRISPosition = body.PIRISPosition;

            return imageCameraExposure;
        }


        public static ImageCameraExposureXml ConvImageCameraExposure(ImageCameraExposure imageCameraExposure)
        {
            ImageCameraExposureXml body = new ImageCameraExposureXml();

            // The reverse mapping for exposure, writing the same three fields.
            body.Parameter = (uint)imageCameraExposure.m_nParameter;
            body.PIRISMode = (uint)imageCameraExposure.m_nPIRISMode;
            body.PIRISPosition = imageCameraExposure.m_nPIRISPosition;

            return body;
        }
        #endregion

        #region ImageCameraDayNight
        public static ImageCameraDayNight ConvImageCameraDayNight(ImageCameraDayNightXml body)
        {
            ImageCameraDayNight imageCameraDayNight = new ImageCameraDayNight();

            // Both day/night fields are cast to their enums without range checks.
            imageCameraDayNight.m_nParameter = (IMAGE_CAMERA_DAYNIGHT_PARAM)body.Parameter;
            imageCameraDayNight.m_nDayNightMode = (IMAGE_CAMERA_DAYNIGHT_MODE)body.DayNightMode;

            return imageCameraDayNight;
        }


        public static ImageCameraDayNightXml ConvImageCameraDayNight(ImageCameraDayNight imageCameraDayNight)
        {
            ImageCameraDayNightXml body = new ImageCameraDayNightXml();

            // The reverse mapping, writing both enums as uint.
            body.Parameter = (uint)imageCameraDayNight.m_nParameter;
            body.DayNightMode = (uint)imageCameraDayNight.m_nDayNightMode;

            return body;
        }
        #endregion

        public static ImageCamera ConvImageCamera(ImageCameraXml body)
        {
            ImageCamera imageCamera = new ImageCamera();

            // Each sub-block is converted only when present, so missing parts stay at the
            // ImageCamera defaults and absent ones are not emitted on the way out.
            if (body.ImageCameraBackLightXml != null)
            {
                imageCamera.m_ImageCameraBacklight = ConvImageCameraBacklight(body.ImageCameraBackLightXml);
            }
            if (body.ImageCameraExposureXml != null)
            {
                imageCamera.m_ImageCameraExposure = ConvImageCameraExposure(body.ImageCameraExposureXml);
            }
            if (body.ImageCameraDayNightXml != null)
            {
                imageCamera.m_ImageCameraDayNight = ConvImageCameraDayNight(body.ImageCameraDayNightXml);
            }

            return imageCamera;
        }

        /// <summary>
        /// Each internal part is converted only when non-null, using the same per-part converters
        /// as the reading overload.
        /// </summary>
        public static ImageCameraXml ConvImageCamera(ImageCamera imageCamera)
        {
            ImageCameraXml body = new ImageCameraXml();

            if (imageCamera.m_ImageCameraBacklight != null)
            {
                body.ImageCameraBackLightXml = ConvImageCameraBacklight(imageCamera.m_ImageCameraBacklight);
            }
            if (imageCamera.m_ImageCameraExposure != null)
            {
                body.ImageCameraExposureXml = ConvImageCameraExposure(imageCamera.m_ImageCameraExposure);
            }
            if (imageCamera.m_ImageCameraDayNight != null)
            {
                body.ImageCameraDayNightXml = ConvImageCameraDayNight(imageCamera.m_ImageCameraDayNight);
            }

            return body;
        }

        public static List<BaseObj> ConvImageCameraList(ImageCameraListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.ImageCameraXml != null)
            {
                for (int i = 0; i < body.ImageCameraXml.Length; i++)
                {
                    // Each camera block keeps XML order and is stored as BaseObj.
                    lstData.Add(ConvImageCamera(body.ImageCameraXml[i]));
                }
            }
            return lstData;
        }

        public static ImageCameraListXml ConvImageCameraList(List<BaseObj> lstData)
        {
            ImageCameraListXml body = new ImageCameraListXml();
            body.ImageCameraXml = new ImageCameraXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to ImageCamera before conversion, and the array keeps list
                // order.
                body.ImageCameraXml[i] = ConvImageCamera((ImageCamera)lstData[i]);
            }

            return body;
        }

        #endregion

        #region AutotrackingOptions
        public static AutotrackingOptions ConvAutotrackingOptions(AutotrackingOptionsXml body)
        {
            AutotrackingOptions autotrackingOptions = new AutotrackingOptions();

            // Both action fields are cast to CAMERA_SETTING_ACTION without range checks.
            autotrackingOptions.m_nTargetLockCoodinateAction = (CAMERA_SETTING_ACTION)body.TargetLockCoodinateAction;
            autotrackingOptions.m_nEnableAction = (CAMERA_SETTING_ACTION)body.EnableAction;

            return autotrackingOptions;
        }

        public static AutotrackingOptionsXml ConvAutotrackingOptions(AutotrackingOptions autotrackingOptions)
        {
            AutotrackingOptionsXml body = new AutotrackingOptionsXml();

            // The reverse mapping, writing both actions as uint.
            body.TargetLockCoodinateAction = (uint)autotrackingOptions.m_nTargetLockCoodinateAction;
            body.EnableAction = (uint)autotrackingOptions.m_nEnableAction;

            return body;
        }

        public static List<BaseObj> ConvAutotrackingOptionsList(AutotrackingOptionsListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.AutotrackingOptionsXml != null)
            {
                for (int i = 0; i < body.AutotrackingOptionsXml.Length; i++)
                {
                    // Items keep XML order; a missing array gives an empty list.
                    lstData.Add(ConvAutotrackingOptions(body.AutotrackingOptionsXml[i]));
                }
            }

            return lstData;
        }

        public static AutotrackingOptionsListXml ConvAutotrackingOptionsList(List<BaseObj> lstData)
        {
            AutotrackingOptionsListXml body = new AutotrackingOptionsListXml();
            body.AutotrackingOptionsXml = new AutotrackingOptionsXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to AutotrackingOptions, and the array keeps list order.
                body.AutotrackingOptionsXml[i] = ConvAutotrackingOptions((AutotrackingOptions)lstData[i]);
            }
            return body;
        }
        #endregion

        #region AutotrackingControl
        public static AutotrackingControl ConvAutotrackingControl(AutotrackingControlXml body)
        {
            AutotrackingControl autotrackingControl = new AutotrackingControl();

            // The parameter is cast to AUTOTRACKING_PARAM, and the lock coordinates are copied as
            // numbers.
            autotrackingControl.m_nParameter = (AUTOTRACKING_PARAM)body.Parameter;
            autotrackingControl.m_nTargetLockCoordinateX = body.TargetLockCoordinateX;
            autotrackingControl.m_nTargetLockCoordinateY = body.TargetLockCoordinateY;

            return autotrackingControl;
        }

        public static AutotrackingControlXml ConvAutotrackingControl(AutotrackingControl autotrackingControl)
        {
            AutotrackingControlXml body = new AutotrackingControlXml();

            // The reverse mapping, writing the same three fields.
            body.Parameter = (uint)autotrackingControl.m_nParameter;
            body.TargetLockCoordinateX = autotrackingControl.m_nTargetLockCoordinateX;
            body.TargetLockCoordinateY = autotrackingControl.m_nTargetLockCoordinateY;

            return body;
        }
        #endregion

        #region Autotracking
        public static Autotracking ConvAutotracking(AutotrackingXml body)
        {
            Autotracking autotracking = new Autotracking();

            // The parameter is cast to AUTOTRACKING_PARAM, and the enable flag is copied as is.
            autotracking.m_nParameter = (AUTOTRACKING_PARAM)body.Parameter;
            autotracking.m_bEnable = body.Enable;

            return autotracking;
        }

        public static AutotrackingXml ConvAutotracking(Autotracking autotracking)
        {
            AutotrackingXml body = new AutotrackingXml();

            body.Parameter = (uint)autotracking.m_nParameter;
            body.Enable = autotracking.m_bEnable;

            return body;
        }

        public static List<BaseObj> ConvAutotrackingList(AutotrackingListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.AutotrackingXml != null)
            {
                for (int i = 0; i < body.AutotrackingXml.Length; i++)
                {
                    // Items keep XML order and are stored as BaseObj.
                    lstData.Add(ConvAutotracking(body.AutotrackingXml[i]));
                }
            }

            return lstData;
        }

        public static AutotrackingListXml ConvAutotrackingList(List<BaseObj> lstData)
        {
            AutotrackingListXml body = new AutotrackingListXml();
            body.AutotrackingXml = new AutotrackingXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to Autotracking, and the array keeps list order.
                body.AutotrackingXml[i] = ConvAutotracking((Autotracking)lstData[i]);
            }
            return body;
        }
        #endregion

        #region ImageFocusOptions
        public static ImageFocusOptions ConvImageFocusOptions(ImageFocusOptionsXml body)
        {
            ImageFocusOptions imageFocusOptions = new ImageFocusOptions();

            // Zoom and focus actions are cast to CAMERA_SETTING_ACTION, and the level values are
            // appended in XML order to the option's existing lists.
            imageFocusOptions.m_nZoomAction = (CAMERA_SETTING_ACTION)body.ZoomAction;
            imageFocusOptions.m_nFocusAction = (CAMERA_SETTING_ACTION)body.FocusAction;
            if (body.ZoomControlLevel != null)
            {
                for (int i = 0; i < body.ZoomControlLevel.Length; i++)
                {
                    imageFocusOptions.m_lstZoomControlLevel.Add(body.ZoomControlLevel[i]);
                }
            }

            if (body.FocusControlLevel != null)
            {
                for (int i = 0; i < body.FocusControlLevel.Length; i++)
                {
                    imageFocusOptions.m_lstFocusControlLevel.Add(body.FocusControlLevel[i]);
                }
            }

            return imageFocusOptions;
        }

        public static ImageFocusOptionsXml ConvImageFocusOptions(ImageFocusOptions imageFocusOptions)
        {
            ImageFocusOptionsXml body = new ImageFocusOptionsXml();

            body.ZoomAction = (uint)imageFocusOptions.m_nZoomAction;
            body.FocusAction = (uint)imageFocusOptions.m_nFocusAction;
            // Empty level lists leave the XML arrays null rather than empty, so these elements are
            // omitted.
            if (imageFocusOptions.m_lstZoomControlLevel.Count > 0)
            {
                // The array is sized from the list count, so zoom level i lands at index i.
                body.ZoomControlLevel = new int[imageFocusOptions.m_lstZoomControlLevel.Count];
                for (int i = 0; i < imageFocusOptions.m_lstZoomControlLevel.Count; i++)
                {
                    body.ZoomControlLevel[i] = imageFocusOptions.m_lstZoomControlLevel[i];
                }
            }
            if (imageFocusOptions.m_lstFocusControlLevel.Count > 0)
            {
                body.FocusControlLevel = new int[imageFocusOptions.m_lstFocusControlLevel.Count];
                for (int i = 0; i < imageFocusOptions.m_lstFocusControlLevel.Count; i++)
                {
                    body.FocusControlLevel[i] = imageFocusOptions.m_lstFocusControlLevel[i];
                }
            }

            return body;
        }

        public static List<BaseObj> ConvImageFocusOptionsList(ImageFocusOptionsListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();
            if (body.ImageFocusOptionsXml != null)
            {
                for (int i = 0; i < body.ImageFocusOptionsXml.Length; i++)
                {
                    // Items keep XML order; a missing array gives an empty list.
                    lstData.Add(ConvImageFocusOptions(body.ImageFocusOptionsXml[i]));
                }
            }

            return lstData;
        }

        public static ImageFocusOptionsListXml ConvImageFocusOptionsList(List<BaseObj> lstData)
        {
            ImageFocusOptionsListXml body = new ImageFocusOptionsListXml();
            body.ImageFocusOptionsXml = new ImageFocusOptionsXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to ImageFocusOptions, and the array keeps list order.
                body.ImageFocusOptionsXml[i] = ConvImageFocusOptions((ImageFocusOptions)lstData[i]);
            }
            return body;
        }
        #endregion

        #region ImageFocusControl

        public static ImageFocusControl ConvImageFocusControl(ImageFocusControlXml body)
        {
            ImageFocusControl imageFocusControl = new ImageFocusControl();

            // The parameter is cast to IMAGE_FOCUS_PARAM, and focus and zoom are copied as
            // numbers.
            imageFocusControl.m_nParameter = (IMAGE_FOCUS_PARAM)body.Parameter;
            imageFocusControl.m_nFocus = body.Focus;
            imageFocusControl.m_nZoom = body.Zoom;

            return imageFocusControl;
        }

        public static ImageFocusControlXml ConvImageFocusControl(ImageFocusControl ImageFocusControl)
        {
            ImageFocusControlXml body = new ImageFocusControlXml();

            // The reverse mapping, writing the same three fields.
            body.Parameter = (uint)ImageFocusControl.m_nParameter;
            body.Focus = ImageFocusControl.m_nFocus;
            body.Zoom = ImageFocusControl.m_nZoom;

            return body;
        }

        #endregion

        #region Bookmark
        public static Bookmark ConvBookmark(BookmarkXml body)
        {
            Bookmark bookmark = new Bookmark();

            // The bookmark times are filled by the generic overload, seeded with the bookmark's
            // current values and assigned back.
            bookmark.m_tStart = ConvSystemTime(body.TIME_START, bookmark.m_tStart);
            bookmark.m_tEnd = ConvSystemTime(body.TIME_END, bookmark.m_tEnd);
            bookmark.m_strDescription = body.Description;
            bookmark.m_nTrackID = body.TrackID;
            bookmark.m_bLockFlag = body.LockFlag;
            // The stream type is cast to STREAM_TYPE without a range check, and the description
            // and lock flag are copied as they are.
            bookmark.m_nStreamType = (STREAM_TYPE)body.StreamType;

            return bookmark;
        }

        /// <summary>
        /// Builds the bookmark XML; both times are always emitted through ConvXmlTime.
        /// </summary>
        public static BookmarkXml ConvBookmark(Bookmark bookmark)
        {
            BookmarkXml body = new BookmarkXml();

            if (body.TIME_START == null)
            {
                body.TIME_START = new BookmarkXmlTIME_START();
            }
            body.TIME_START = ConvXmlTime(bookmark.m_tStart, body.TIME_START);
            if (body.TIME_END == null)
            {
                body.TIME_END = new BookmarkXmlTIME_END();
            }
            body.TIME_END = ConvXmlTime(bookmark.m_tEnd, body.TIME_END);
            body.Description = bookmark.m_strDescription;
            body.TrackID = bookmark.m_nTrackID;
            body.LockFlag = bookmark.m_bLockFlag;
            body.StreamType = (uint)bookmark.m_nStreamType;

            return body;
        }

        public static List<BaseObj> ConvBookmarkList(BookmarkListXml body)
        {
            List<BaseObj> lstData = new List<BaseObj>();

            if (body.BookmarkXml != null)
            {
                for (int i = 0; i < body.BookmarkXml.Length; i++)
                {
                    // Bookmarks keep XML order and are stored as BaseObj.
                    lstData.Add(ConvBookmark(body.BookmarkXml[i]));
                }
            }

            return lstData;
        }

        public static BookmarkListXml ConvBookmarkList(List<BaseObj> lstData)
        {
            BookmarkListXml body = new BookmarkListXml();
            body.BookmarkXml = new BookmarkXml[lstData.Count];
            for (int i = 0; i < lstData.Count; i++)
            {
                // Each item is cast to Bookmark, and the array keeps list order.
                body.BookmarkXml[i] = ConvBookmark((Bookmark)lstData[i]);
            }

            return body;
        }
        #endregion

        #region BookmarkQuery
        public static BookmarkQuery ConvBookmarkQuery(BookmarkQueryXml body)
        {
            BookmarkQuery bookmarkQuery = new BookmarkQuery();

            // The track ID is copied, and the window times use the same seed-and-assign-back call
            // as the bookmark itself.
            bookmarkQuery.m_nTrackID = body.TrackID;
            bookmarkQuery.m_tStart = ConvSystemTime(body.TIME_START, bookmarkQuery.m_tStart);
            bookmarkQuery.m_tEnd = ConvSystemTime(body.TIME_END, bookmarkQuery.m_tEnd);

            return bookmarkQuery;
        }

        /// <summary>
        /// Builds the bookmark query XML, with both times always emitted.
        /// </summary>
        public static BookmarkQueryXml ConvBookmarkQuery(BookmarkQuery bookmarkQuery)
        {
            BookmarkQueryXml body = new BookmarkQueryXml();

            body.TrackID = bookmarkQuery.m_nTrackID;
            if (body.TIME_START == null)
            {
                body.TIME_START = new BookmarkQueryXmlTIME_START();
            }
            body.TIME_START = ConvXmlTime(bookmarkQuery.m_tStart, body.TIME_START);
            if (body.TIME_END == null)
            {
                body.TIME_END = new BookmarkQueryXmlTIME_END();
            }
            body.TIME_END = ConvXmlTime(bookmarkQuery.m_tEnd, body.TIME_END);

            return body;
        }
        #endregion

        #region Thumbnail
        /// <summary>
        /// UTC and LogID are copied unchanged in both directions.
        /// </summary>
        public static Thumbnail ConvThumbnail(ThumbnailXml body)
        {
            Thumbnail thumbnail = new Thumbnail();

            thumbnail.m_nUTC = body.UTC;
            thumbnail.m_strLogID = body.LogID;

            return thumbnail;
        }

        public static ThumbnailXml ConvThumbnail(Thumbnail thumbnail)
        {
            ThumbnailXml body = new ThumbnailXml();

            body.UTC = thumbnail.m_nUTC;
            body.LogID = thumbnail.m_strLogID;

            return body;
        }
        #endregion

        #region OpenAppList

        /// <summary>
        /// Each app entry is converted in enumeration order; status and permission are cast to
        /// their enums without range checks.
        /// </summary>
        public static OpenAppList ConvOpenAppList(OpenAppListXml body)
        {
            OpenAppList m_openAppList = new OpenAppList();

            if (body.OpenAppXml != null)
            {
                foreach (OpenAppXml openAppXml in body.OpenAppXml)
                {
                    OpenAppList.OpenApp openApp = new OpenAppList.OpenApp();
                    openApp.m_strAppID = openAppXml.appID;
                    openApp.m_AppStatus = (OPEN_SDK_STATUS)openAppXml.appStatus;
                    openApp.m_AppPermission = (OPEN_SDK_PERMISSION)openAppXml.appPermission;
                    openApp.m_strVersion = openAppXml.version;
                    m_openAppList.m_lstOpenAppList.Add(openApp);
                }
            }

            return m_openAppList;
        }

        public static OpenAppListXml ConvOpenAppList(OpenAppList openAppList)
        {
            OpenAppListXml body = new OpenAppListXml();

            // A null or empty app list leaves OpenAppXml null. A separate counter keeps the array
            // order the same as the list enumeration order.
            if (openAppList.m_lstOpenAppList != null && openAppList.m_lstOpenAppList.Count > 0)
            {
                body.OpenAppXml = new OpenAppXml[openAppList.m_lstOpenAppList.Count];

                int i = 0;
                foreach (OpenAppList.OpenApp openApp in openAppList.m_lstOpenAppList)
                {
                    OpenAppXml openAppXml = new OpenAppXml();
                    openAppXml.appID = openApp.m_strAppID;
                    openAppXml.appStatus = (uint)openApp.m_AppStatus;
                    openAppXml.appPermission = (uint)openApp.m_AppPermission;
                    openAppXml.version = openApp.m_strVersion;
                    // The counter i advances once per app, so the array index always matches the
                    // enumeration position.
                    body.OpenAppXml[i] = openAppXml;
                    i++;
                }
            }

            return body;
        }
        #endregion
    }
}
