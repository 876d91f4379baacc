/*
 * Answers GET requests on eventsources.cgi, running the work in a thread-pool task and choosing
 * the branch by the msubmenu and action query values. Only alarminput with action view returns
 * data, built by GetAlarmInput as one entry per configured alarm-input number. The control action
 * and networkalarminput raise FeatureNotImplementedOrNotsupported, and the catch turns that into a
 * SUNAPI error body. Any other submenu gives 400, and other exceptions give 500.
 */
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.Network;
using Nancy;
using Nancy.Extensions;
using Newtonsoft.Json;
using Services.DataService;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using Nancy.Helpers;
using System.Xml.Serialization;

namespace SunapiServerWeb.Module
{
    public class EventSourcesModule : NancyModule
    {
        public EventSourcesModule()
        {
            Get["/alredor-cgi/eventsources.cgi", true] = async (_, token) => await System.Threading.Tasks.Task<Nancy.Response>.Run(() =>
            {
                ISunapiResponse sunapiResponse = null;
                // The content type is read before the try block so that both success and error
                // bodies use the same format.
                CONTENT_TYPE contentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

                try
                {
                    String newRequestUri = Request.Query["msubmenu"];
                    String param = Request.Query["action"];

                    // The comparisons are exact and case-sensitive, so "AlarmInput" falls through
                    // to the 400 at the end.
                    if (newRequestUri == "alarminput")
                    {
                        if (param == "view")
                        {
                            sunapiResponse = GetAlarmInput();
                        }
                        else if (param == "control")
                        {
                            throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
                        }

                        // Any other action leaves the response null, which gives a 500 instead of
                        // a 400.
                        if (sunapiResponse != null)
                            return HttpResponseConverter.GetNancyResponse(Response, contentType, sunapiResponse);
                        else
                            return HttpStatusCode.InternalServerError;
                    }
                    else if (newRequestUri == "networkalarminput")
                    {
                        throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
                    }

                    return HttpStatusCode.BadRequest;
                }
                catch (SunapiException se)
                {
                    return HttpResponseConverter.GetNancyResponse(Response, contentType, se.SunapiErrorMsg);
                }
                catch (Exception e)
                {
                    // Only the status is returned; the exception's details do not reach the
                    // client.
                    return HttpStatusCode.InternalServerError;
                }
            });
        }

        /// <summary>
        /// Returns null when the data center gives no channel list, and the handler maps that to
        /// 500.
        /// </summary>
        private AlarmInputViewResponse GetAlarmInput()
        {
            AlarmInputViewResponse AlarmInViewResponse = null;

            List<BaseUnit> AlarmInUnits = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.ALARMINPUT);
            if (AlarmInUnits != null)
            {
                AlarmInViewResponse = new AlarmInputViewResponse();
                int MaxAlarmIn = Config.MaxAlarmIn;
                // Numbers run from 1 to MaxAlarmIn inclusive whatever units exist. With MaxAlarmIn
                // 4 there are four entries, 1 to 4, and a unit numbered 5 is not reported.
                for (int i = 1; i <= MaxAlarmIn; i++)
                {
                    AlarmInputViewResponse.AlarmInputView alarmInState = new AlarmInputViewResponse.AlarmInputView();
                    alarmInState.AlarmInput = i;
                    // This is a linear search for each number, and the first unit with a matching
                    // Number wins.
                    BaseUnit alarmIn = AlarmInUnits.Find(obj => obj.Number == i);
                    if (alarmIn != null)
                    {
                        // Enable is true only when bit 0 of Capability is clear. For example,
                        // Capability 6 (binary 110) gives true and 5 (binary 101) gives false.
                        alarmInState.Enable = (((long)alarmIn.Capability & 1L) == 1L) ? false : true;
                    }
                    else
                    {
                        // Numbers that have no matching unit are still listed, but as disabled.
                        alarmInState.Enable = false;
                    }
                    AlarmInViewResponse.AlarmInputs.Add(alarmInState);
                }
            }
            return AlarmInViewResponse;
        }
    }
}
