/*
 * Answers system.cgi queries for product information and for the device clock. The route handler
 * dispatches on msubmenu and action and builds a DeviceInfo or SystemDateInformation through the
 * two private builders. It then serialises the result as text or JSON depending on the request
 * content type, and unknown combinations get 400. Device data comes from Config and the network
 * interface list. Date data combines the current clock with a POSIX TZ string derived from the
 * local TimeZoneInfo, and ToPosixOffset supplies the sign-inverted UTC offset.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Dynamic;

using Nancy;
using TimeZoneConverter.Posix;
using Services.DataService;
using SunapiServerWeb.Nic;
using SunapiServerWeb.Datastructure.System;
using static SunapiServerWeb.Datastructure.NetworkInterfaceInfo;
using SunapiServerWeb.Datastructure;


namespace SunapiServerWeb.Module
{
    public class SystemModule : NancyModule
    {
        public SystemModule() 
        {
            //2.16 Getting Product Information
            Get["/alredor-cgi/system.cgi", true] = async (_, token) =>
                await Task.Run(() =>
                {
                    // Decided before the try so the success path and the SunapiException path
                    // format their output alike.
                    CONTENT_TYPE content_type = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

                    try
                    {
                        string msubmenu = Request.Query["msubmenu"];
                        string action = Request.Query["action"];

                        if (msubmenu == "deviceinfo")
                        {
                            // deviceinfo with an action other than view, or none, falls out of
                            // this block to the 400 at the end.
                            if (!string.IsNullOrEmpty(action) && action == "view")
                            {
                                DeviceInfo deviceInfo = GetDeviceInfo();
                                string result = "";

                                if (content_type == CONTENT_TYPE.TEXT)
                                {
                                    result = SunapiTypeConverter.ConvertToTextResponse(deviceInfo);
                                }
                                else
                                {
                                    result = SunapiTypeConverter.ConverToJson(deviceInfo);
                                }

                                return Response.AsText(result);
                            }
                        }
                        else if (msubmenu == "date")
                        {
                            if (!string.IsNullOrEmpty(action) && action == "view")
                            {
                                SystemDateInformation systemDateInfo = GetDateInfo();

                                if(content_type == CONTENT_TYPE.TEXT)
                                {
                                    return Response.AsText(SunapiTypeConverter.ConvertToTextResponse(systemDateInfo));
                                }
                                else
                                {
                                    return Response.AsText(SunapiTypeConverter.ConverToJson(systemDateInfo));
                                }
                            }
                        }
                        else if (msubmenu == "ssmhiddenmenu") // Do not delete this code. It will be used by SSM for waiting SSM Server Ready after booting
                        {
                            // Answers 200 without checking action or touching any data.
                            return HttpStatusCode.OK;
                        }

                        return HttpStatusCode.BadRequest;
                    }
                    catch (SunapiException e)
                    {
                        return HttpResponseConverter.GetNancyResponse(Response, content_type, e.SunapiErrorMsg);
                    }
                    catch (Exception)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
        }

        /// <summary>
        /// Fills DeviceInfo mostly from Config and fixed strings, and BuildDate and ISPVersion are
        /// left empty.
        /// </summary>
        private DeviceInfo GetDeviceInfo()
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.Model = Config.ModelName;
            deviceInfo.FirmwareVersion = Config.AppVersion;
            deviceInfo.BuildDate = "";
            deviceInfo.WebURL = "http://www.elmebex-security.com/";
            deviceInfo.DeviceType = Config.DeviceType;

            
            List<NetworkInterface> networkInterfaceList = NICInfo.GetNetworkInterfaces(Config.MacAddress, Config.Address);
            if(networkInterfaceList != null && networkInterfaceList.Count > 0)
            {
                // Link status is compared case-insensitively, and the first connected interface in
                // list order supplies the MAC. With no connected interface, ConnectedMACAddress is
                // never assigned.
                List < NetworkInterface > connectedInterface= networkInterfaceList.FindAll(nic => nic.LinkStatus.ToLower() == "connected");
                if (connectedInterface != null && connectedInterface.Count > 0)
                {
                    deviceInfo.ConnectedMACAddress = connectedInterface[0].MACAddress.ToString();
                }
            }

            deviceInfo.ISPVersion = "";
            deviceInfo.CGIVersion = Config.SunapiVersion;
            deviceInfo.DeviceName = Config.ModelName;
            deviceInfo.DeviceLocation = "Location";
            deviceInfo.DeviceDescription = "Description";
            deviceInfo.Memo = "Memo";
            deviceInfo.Language = "English";
            deviceInfo.PasswordStrength = "Strong";

            return deviceInfo;
        }

        private SystemDateInformation GetDateInfo()
        {
            SystemDateInformation systemDateInfo = new SystemDateInformation();
            DateTime localTime = DateTime.Now;
            DateTime utcTime = DateTime.UtcNow;
            // The "u" pattern gives yyyy-MM-dd HH:mm:ssZ without converting the DateTime, so
            // removing the Z leaves a plain timestamp for both the local and the UTC value.
            systemDateInfo.LocalTime = localTime.ToString("u", CultureInfo.CreateSpecificCulture("en-US")).Replace("Z", "");
            systemDateInfo.UTCTime = utcTime.ToString("u", CultureInfo.CreateSpecificCulture("en-US")).Replace("Z", "");
            systemDateInfo.SyncType = "Manual";
            systemDateInfo.DateFormat = "YYYY-MM-DD";
            systemDateInfo.TimeFormat = "HMS24";
            TimeZoneInfo localTimezoneInfo = TimeZoneInfo.Local;
            systemDateInfo.DSTEnable = localTimezoneInfo.SupportsDaylightSavingTime;

            // The library's POSIX string is only used for its comma-separated rule tokens; the
            // zone names and offset in the reply are built here instead.
            string localToPosixTZinfo = PosixTimeZone.FromTimeZoneInfo(localTimezoneInfo);

            string[] localToPosixTZinfoTokens = localToPosixTZinfo.Split(new char[] { ',' });
            // A comma means the string carries DST transition rules in tokens 1 and 2. Without
            // one, the reply is just STWT, the offset and STWST, so a zone at UTC+9 gives
            // STWT-9STWST.
            if(localToPosixTZinfoTokens.Length > 1)
            {
                //DST
                TimeZoneInfo.AdjustmentRule[] adjustmentRules = localTimezoneInfo.GetAdjustmentRules();
                // With exactly two adjustment rules, the start time comes from the first rule's
                // DaylightTransitionStart and the end time from the second rule's
                // DaylightTransitionStart. Both are appended to the tokens as /hh:mm:ss. With any
                // other rule count, the tokens are used as given.
                if(adjustmentRules.Length == 2)
                {
                    DateTime dstStartTimeOfDay = adjustmentRules[0].DaylightTransitionStart.TimeOfDay;
                    DateTime dstEndTimeOfDay = adjustmentRules[1].DaylightTransitionStart.TimeOfDay;

                    // PadLeft keeps two digits per field, so a transition at 2:00 becomes
                    // 02:00:00.
                    string dstStartTime = $"{dstStartTimeOfDay.Hour.ToString().PadLeft(2,'0')}:{dstStartTimeOfDay.Minute.ToString().PadLeft(2,'0')}:{dstStartTimeOfDay.Second.ToString().PadLeft(2, '0')}";
                    string dstEndTime = $"{dstEndTimeOfDay.Hour.ToString().PadLeft(2,'0')}:{dstEndTimeOfDay.Minute.ToString().PadLeft(2,'0')}:{dstEndTimeOfDay.Second.ToString().PadLeft(2, '0')}";

                    // The zone names are the fixed STWT and STWST whatever the local zone is, with
                    // only the offset and rule tokens varying.
                    systemDateInfo.POSIXTimeZone = $"STWT{ToPosixOffset(localTimezoneInfo.BaseUtcOffset)}STWST,{localToPosixTZinfoTokens[1]}/{dstStartTime},{localToPosixTZinfoTokens[2]}/{dstEndTime}";
                }
                else
                {
                    systemDateInfo.POSIXTimeZone = $"STWT{ToPosixOffset(localTimezoneInfo.BaseUtcOffset)}STWST,{localToPosixTZinfoTokens[1]},{localToPosixTZinfoTokens[2]}";
                }

            }
            else
            {
                //Non DST
                systemDateInfo.POSIXTimeZone = $"STWT{ToPosixOffset(localTimezoneInfo.BaseUtcOffset)}STWST";
            }

            return systemDateInfo;
        }

        /// <summary>
        /// POSIX TZ offsets count hours west of UTC, so the .NET offset is negated. +05:30 becomes
        /// -5:30 and -08:00 becomes 8, and whole hours drop the minutes part.
        /// </summary>
        private static string ToPosixOffset(TimeSpan offset)
        {
            TimeSpan posix = offset.Negate();
            string sign = posix < TimeSpan.Zero ? "-" : "";
            // Duration strips the sign so Hours and Minutes are non-negative and the sign is
            // printed only once, in front.
            posix = posix.Duration();
            return posix.Minutes == 0 ? $"{sign}{posix.Hours}" : $"{sign}{posix.Hours}:{posix.Minutes:D2}";
        }
    }
}
