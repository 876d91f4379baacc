/*
 * Serves one GET endpoint that answers network queries chosen by the msubmenu and action query
 * parameters. For "interface" with action "view" it reads adapter details using the configured MAC
 * address and address, and writes them as text or JSON depending on the request's Content-Type.
 * For "rtsp" with action "view" it takes the RTSP port from the first media gateway channel and
 * passes that setting to a shared converter. Other combinations yield 400, a SunapiException
 * becomes an XML error body, and any other exception becomes 500.
 */
using Nancy;
using Services.DataService;
using RENSATO.SSM.Libraries.DataStructure;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Nic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace SunapiServerWeb.Module
{
    public class NetworkModule : NancyModule
    {
        public NetworkModule()
        {
            Get["/alredor-cgi/network.cgi", runAsync: true] = async (_, token) =>
            {
                return await Task.Run(() =>
                {
                    string requestedMenu = Request.Query["msubmenu"];
                    string requestedAction = Request.Query["action"];

                    ISunapiResponse response = null;
                    // Parsed once, this content type chooses the interface output format and is
                    // also handed to the converter for the RTSP reply.
                    CONTENT_TYPE responseContentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);
                    try
                    {
                        if (requestedMenu == "interface")
                        {
                            if (!String.IsNullOrEmpty(requestedAction) && requestedAction == "view")
                            {
                                NetworkInterfaceInfo networkInterfaceInfo = NICInfo.GetNetworkInterfaceInfo(Config.MacAddress, Config.Address);

                                string responseText = "";
                                if (responseContentType == CONTENT_TYPE.TEXT)
                                {
                                    responseText = SunapiTypeConverter.ConvertToTextResponse(networkInterfaceInfo);
                                }
                                else
                                {
                                    responseText = SunapiTypeConverter.ConverToJson(networkInterfaceInfo);
                                }

                                // This branch returns directly without setting response, so the
                                // null check below only ever sees the RTSP result.
                                return Response.AsText(responseText);
                            }
                        }
                        else if (requestedMenu == "rtsp")
                        {
                            if (!String.IsNullOrEmpty(requestedAction) && requestedAction == "view")
                            {
                                List<BaseUnit> channelList = DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.MEDIA_GATEWAY);
                                // A missing or empty channel list raises ConfigurationNotFound,
                                // which the first catch turns into an XML error body.
                                if (channelList == null || channelList.Count == 0)
                                {
                                    throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);
                                }
                                // Only the first gateway is used; if it is not a MediaGateway the
                                // cast gives null, reading NetInfo throws, and the general catch
                                // answers 500.
                                MediaGateway mediaGateway = channelList[0] as MediaGateway;
                                RtspSetting rtspSetting = new RtspSetting();
                                rtspSetting.Port = mediaGateway.NetInfo.GetPort(ADDRESS_TYPE.RTSP);
                                // The mobile port mirrors the main port, so a gateway RTSP port of
                                // 554 gives 554 for both.
                                rtspSetting.MobilePort = rtspSetting.Port;

                                response = rtspSetting;
                            }
                        }

                        if (response != null)
                        {
                            return HttpResponseConverter.GetNancyResponse(Response, responseContentType, response);
                        }
                        else
                        {
                            // Reached for an unknown menu, or when the action is missing or not
                            // "view".
                            return HttpStatusCode.BadRequest;
                        }
                    }
                    catch (SunapiException e)
                    {
                        return Response.AsText(e.SunapiErrorMsg.ToXML());
                    }
                    catch (Exception)
                    {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };
        }
    }
}
