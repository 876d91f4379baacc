/*
 * Serves the P2P settings endpoint, where a GET on appconfig.cgi with msubmenu=p2p either reports
 * the stored P2P_ENABLE flag or changes it. Reads and writes go through SystemConfig, and a change
 * is saved before the running process is killed. Replies are formatted for the content type taken
 * from the request header. A SunapiException becomes a formatted error body, and any other
 * exception gives 500.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using Nancy;
using RENSATO.SSM.Libraries.DataStructure;

using Library.Logger;
using Services.DataService;
using SunapiServerWeb.datastructure;
using SunapiServerWeb.Datastructure;


namespace SunapiServerWeb.module
{
    public class AppConfigModule : NancyModule
    {
        private static readonly Logger log = LogConfig.GET(typeof(AppConfigModule));

        private string mac = Config.MacAddress;
        private int httpPort = Config.HttpPort;
        private int httpsPort = Config.HttpsPort;
        private int rtspOverTcpPort = 4515;
        private int rtspOverHttpPort = 4516;
        private string modelName = Config.ModelName;
        private string version = Config.AppVersion;
        private int maxChannel = Config.MaxChannel;


        public AppConfigModule()
        {
            // --------------------------------------------------
            // 5.9 Changing the P2P Service Settings

            Get["/alredor-cgi/appconfig.cgi", true] = async (_, token) =>
                await Task.Run(() =>
                {
                    // Only the view branch fills this, so an action other than view or control, or
                    // a missing one, leaves it null and ends in 500 below.
                    ISunapiResponse result = null;

                    // Read before the try so the SunapiException handler can format its error body
                    // in the same content type as a normal reply.
                    CONTENT_TYPE content_type = HttpHeaderParser.GetContentType(Request.Headers.ContentType);
                    try
                    {
                        string msubmenu = Request.Query["msubmenu"];
                        string action = Request.Query["action"];

                        if (msubmenu == "p2p")
                        {
                            if (action == "view")
                            {
                                // Only the exact stored value "Y" counts as enabled, and a missing
                                // key defaults to "N", which means disabled.
                                bool isEnableP2P = SystemConfig.GetValue("P2P_ENABLE", "N") == "Y" ? true : false;
                                result = new AppConfigResponse(isEnableP2P);
                            }
                            else if (action == "control")
                            {
                                bool curP2PEnable = SystemConfig.GetValue("P2P_ENABLE", "N") == "Y" ? true : false;
                                bool modP2PEnable = false;

                                string enable = Request.Query["enable"];
                                // Only lowercase "y" enables. A missing value, "Y" or "true" all
                                // mean disable, so enable=Y sent to a device with P2P on turns it
                                // off.
                                if (!string.IsNullOrEmpty(enable) && enable == "y")
                                {
                                    modP2PEnable = true;
                                }

                                // Nothing is written and the process is not killed unless the
                                // requested state differs from the stored one; a request that
                                // matches the stored state just gets 200.
                                if (modP2PEnable != curP2PEnable)
                                {
                                    if (modP2PEnable == true)
                                    {
                                        SystemConfig.SetValue("P2P_ENABLE", "Y");
                                        log.Infof("P2P_ENABLE changed (RESTART SUNAPI SERVER) : {0} -> {1}, Restart App", curP2PEnable, modP2PEnable);
                                    }
                                    else
                                    {
                                        SystemConfig.SetValue("P2P_ENABLE", "N");
                                        log.Infof("P2P_ENABLE changed (RESTART SUNAPI SERVER) : {0} -> {1}, Restart App", curP2PEnable, modP2PEnable);
                                    }
                                    // SetValue and the log call must come before this line, since
                                    // nothing after the kill can be relied on to run.
                                    Process.GetCurrentProcess().Kill();
                                }
                                else
                                {
                                    return HttpStatusCode.OK;
                                }
                            }

                            if (result != null)
                            {
                                return HttpResponseConverter.GetNancyResponse(Response, content_type, result);
                            }
                            return HttpStatusCode.InternalServerError;
                        }
                        // Any msubmenu other than p2p, including a missing one, is rejected with
                        // 400.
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
    }
}
