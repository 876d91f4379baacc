/*
 * Serves the io.cgi GET endpoint for the "alarmoutput" submenu, either listing alarm outputs or
 * switching one on or off. The handler reads msubmenu and action from the query string and passes
 * the caller's user name to GetAlarmOut or ControlAlarmOut. Any SunapiException thrown in those
 * methods becomes an error body in the requested content type, and any other exception becomes
 * HTTP 500. Control requests are checked against the channel table, the user's channel assignment
 * and the manual-control capability before a request is sent to the SSM client.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Nancy;
using Services.DataService;
using SunapiServerWeb.Datastructure;
using System;
using System.Threading.Tasks;

namespace SunapiServerWeb.Module
{
    public class IoModule : NancyModule
    {
        public IoModule()
        {
            Get["/alredor-cgi/io.cgi", true] = async (_, token) =>
            {
                return await Task.Run(() =>
                {
                    ISunapiResponse sObject = null;

                    // Read before the try block so the catch clause can format error messages in
                    // the same content type.
                    CONTENT_TYPE cType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

                    try
                    {
                        dynamic queries = Request.Query;

                        string query = queries["msubmenu"];
                        string act = queries["action"];

                        // Any other submenu falls through to 400, while an unknown action under
                        // alarmoutput leaves sObject null and yields 500.
                        if (query == "alarmoutput")
                        {
                            if (act == "view")
                            {
                                sObject = GetAlarmOut(this.Context.CurrentUser.UserName);
                            }
                            else if (act == "control")
                            {
                                string state = null;
                                string duration = null;
                                // Parameter names carry the channel number, so keys are scanned
                                // rather than looked up. The first key containing "State" and the
                                // first containing "ManualDuration" are kept.
                                foreach (var param in Request.Query.Keys)
                                {
                                    if (state == null && param.Contains("State"))
                                    {
                                        state = param;
                                    }

                                    if (duration == null && param.Contains("ManualDuration"))
                                    {
                                        duration = param;
                                    }
                                }

                                int idx = 0;
                                // For a key such as "AlarmOutput.2.State", the split gives three
                                // parts and idx becomes 2. A key of any other shape leaves idx at
                                // 0. A non-numeric middle part is rejected as an invalid
                                // parameter.
                                if (!string.IsNullOrEmpty(state))
                                {
                                    string[] group = state.Split('.');
                                    if (group.Length == 3 && group[2] == "State")
                                    {
                                        if (!int.TryParse(group[1], out idx))
                                        {
                                            throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
                                        }
                                    }
                                }

                                sObject = ControlAlarmOut(this.Context.CurrentUser.UserName, idx, Request.Query[state], string.IsNullOrEmpty(duration) ? null : Request.Query[duration]);
                            }

                            if (sObject != null)
                            {
                                return HttpResponseConverter.GetNancyResponse(Response, cType, sObject);
                            }
                            return HttpStatusCode.InternalServerError;
                        }
                        return HttpStatusCode.BadRequest;
                    }
                    catch (SunapiException e)
                    {
                        return HttpResponseConverter.GetNancyResponse(Response, cType, e.SunapiErrorMsg);
                    }
                    catch (Exception)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };
        }

        /// <summary>
        /// Builds one entry for every number from 1 to Config.MaxAlarmOut, not just the assigned
        /// ones. Returns null when the data center has no assigned-channel list for the user, which
        /// the handler turns into 500.
        /// </summary>
        AlarmOutViewResponse GetAlarmOut(string userName)
        {
            AlarmOutViewResponse response = null;

            var unitList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.ALARMOUT);
            if (unitList != null)
            {
                response = new AlarmOutViewResponse();

                var maxAlarmOut = Config.MaxAlarmOut;
                for (int i = 1; i <= maxAlarmOut; i++)
                {
                    var alarmOutView = new AlarmOutViewResponse.AlarmOutputView();
                    alarmOutView.AlarmOutput = i;

                    var unit = unitList.Find(obj => obj.Number == i);
                    // Numbers without an assigned unit are still listed, but with Type left unset.
                    if (unit != null)
                    {
                        // Only this exact sub-type value is reported as "Beep"; every other relay
                        // sub-type is reported as "Alarmout".
                        alarmOutView.Type = (long)((Relay)unit).ChannelSubType == 0x800000000 ? "Beep" : "Alarmout";
                    }

                    response.AlarmOutputs.Add(alarmOutView);
                }
            }

            return response;
        }

        /// <summary>
        /// The checks run in order: unknown channel gives InvalidParameter, then an unassigned
        /// channel or a missing MANUAL_CTRL capability gives NotAuthorized.
        /// </summary>
        SunapiResponseMessage ControlAlarmOut(string userName, int chNum, string state, string duration = null)
        {
            SunapiResponseMessage result = null;
            var alarmOutUnit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.ALARMOUT, chNum);
            if (alarmOutUnit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.ALARMOUT, alarmOutUnit.Uuid))
            {
                throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
            }
            if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.MANUAL_CTRL))
            {
                throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
            }

            state = state.ToLower();
            duration = !string.IsNullOrEmpty(duration) ? duration.ToLower() : "";

            RequestObj reqObj = new RequestObj(REQ_TYPE.MANUAL_CTRL_PIPE_ALARM);
            AlarmOutCtrl ctrlObj = new AlarmOutCtrl();
            ctrlObj.Uuid = alarmOutUnit.Uuid;
            // Comparison is case-insensitive because of the lowering above. Any value other than
            // "on" turns the output off.
            ctrlObj.m_nStatus = (state == "on") ? 1 : 0;
            // "always" maps to a duration of 0. A value such as "10s" splits into "10" and "" and
            // becomes 10000 milliseconds. Values without an "s", or with more than one, leave
            // m_nDuration unchanged.
            if (duration == "always")
            {
                ctrlObj.m_nDuration = 0;
            }
            else if (duration.Contains("s"))
            {
                var durationGroup = duration.Split('s');
                if (durationGroup.Length == 2)
                {
                    int durationSecond;
                    // A failed parse leaves durationSecond at 0, so a value such as "xs" sets a
                    // duration of 0.
                    if (int.TryParse(durationGroup[0], out durationSecond))
                    {
                        durationSecond *= 1000;
                    }
                    ctrlObj.m_nDuration = durationSecond;
                }
            }

            reqObj.m_lstData.Add(ctrlObj);
            // Waits up to 60000 for the SSM client. Any result other than OK surfaces to the
            // caller as UnknownError.
            if (SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000) == RES_CODE.OK)
            {
                result = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
            }
            else
            {
                throw new SunapiException(SunapiHttpStatusCode.UnknownError);
            }

            return result;
        }
    }
}
