/*
 * Serves GET requests on the ptzconfig.cgi route and answers only preset view requests, returning
 * the presets of each channel. The handler runs its work through Task.Run, builds the list with
 * RequestGetPtzPresetList, and returns it in the format that reqType selects. That helper checks
 * the user's PTZ authority, picks the camera channels, and queries each PTZ-capable one through
 * the shared SsmClient. A SunapiException becomes an error message body, and any other exception
 * becomes status 500.
 */
using System;
using System.Threading.Tasks;
using SunapiServerWeb.Datastructure;
using Nancy;

namespace SunapiServerWeb.Module
{
    public class PtzConfigModule : Nancy.NancyModule
    {
        public PtzConfigModule() : base()
        {
            // The true flag registers an async route; the result is either a Response or a status
            // code, which Nancy converts into a Response.
            Get["/alredor-cgi/ptzconfig.cgi", true] = async (_, token) =>
            {
                var resp = await Task.Run(() =>
                {
                    string submenu = Request.Query["msubmenu"];
                    string action = Request.Query["action"];

                    ISunapiResponse response = null;

                    var accept = Request.Headers.ContentType;
                    // reqType is taken from the Content-Type header and sets the format of both
                    // the success body and the error body.
                    var reqType = HttpHeaderParser.GetContentType(accept);
                    int subViewIndex;
                    int viewModeIndex;

                    try
                    {
                        //2020-04-06 ptz mode를 보는것은 미구현 기능
                        if (submenu == "ptzmode")
                        {
                            if (!string.IsNullOrEmpty(action) && action == "view")
                                throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
                        }
                        else
                        {

                            if (int.TryParse((string)Request.Query["SubViewIndex"], out subViewIndex) == false)
                                subViewIndex = -1;
                            if (int.TryParse((string)Request.Query["ViewModeIndex"], out viewModeIndex) == false)
                                viewModeIndex = -1;
                            var viewModeType = SunapiTypeConverter.ConvertViewMode((string)Request.Query["ViewModeType"]);

                            if (submenu == "preset" && !string.IsNullOrEmpty(action) && action == "view")
                            {
                                PTZChannelPresetList map;
                                RequestGetPtzPresetList(Context.CurrentUser.UserName, out map, Request.Query["Channel"]);
                                response = map;
                            }
                        }
                        // response is still null for every submenu and action pair except preset
                        // with view, including ptzmode without view, so those requests get 500.
                        if (response != null)
                            return HttpResponseConverter.GetNancyResponse(Response, reqType, response);
                        else
                        {
                            return Nancy.HttpStatusCode.InternalServerError;
                        }
                    }
                    catch (SunapiException se)
                    {
                        // Only TEXT gets a plain-text error; every other type, including an
                        // unrecognised one, gets JSON.
                        if (reqType == CONTENT_TYPE.TEXT)
                            return Response.AsText(se.SunapiErrorMsg.ToText());

                        return Response.AsText(se.SunapiErrorMsg.ToJson());
                    }
                    catch (Exception)
                    {
                        return Nancy.HttpStatusCode.InternalServerError;
                    }
                });

                return resp;
            };
        }

        /// <summary>
        /// Throws NotAuthorized before any lookup if the user lacks the PTZ control capability, so
        /// the caller gets an error body instead of an empty list.
        /// </summary>
        void RequestGetPtzPresetList(string userName, out PTZChannelPresetList list, string channel = null)
        {
            var units = new System.Collections.Generic.List<BaseUnit>();

            // 2018-12-03 권한이 없으면 error처리 해주자.
            if (!RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().HasAuthority(userName, RENSATO.SSM.Libraries.DataStructure.USER_CAP.CAP_SHOW_PTZ_CONTROL))
                throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);

            // An empty or missing channel means every camera channel assigned to the user;
            // otherwise the channel text is converted to a number and resolved against the user's
            // assignments.
            if (String.IsNullOrEmpty(channel))
            {
                units = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAssignedChannel(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CH_CAM);
            }
            else
            {
                units = SunapiTypeConverter.ConvertToAssignUnitList(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CH_CAM, SunapiTypeConverter.ConvertToChannelNum(channel));
            }

            list = new PTZChannelPresetList();
            foreach (var unit in units)
            {
                // Masks the capability with the PTZ flag. For example, if the capability has that
                // bit set, the AND equals the flag; otherwise the unit gets no entry.
                if (((long)unit.Capability & (long)RENSATO.SSM.Libraries.DataStructure.CODEC_CAP.CODEC_CAP_PTZ) == (long)RENSATO.SSM.Libraries.DataStructure.CODEC_CAP.CODEC_CAP_PTZ)
                {
                    var req = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.REQ_GET);
                    var ctrl_old = new RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl();
                    ctrl_old.Uuid = unit.Uuid;
                    ctrl_old.m_nCommand = RENSATO.SSM.Libraries.DataStructure.PTZ_COMMAND.PTZ_COMMAND_VIEW_PRESET;
                    ctrl_old.m_nAction = RENSATO.SSM.Libraries.DataStructure.PTZ_ACTION.PTZ_ACTION_VIEW_LIST;
                    req.m_lstData.Add(ctrl_old);

                    // req is passed by ref and holds the reply in m_lstData afterwards; a unit
                    // whose result is not SUCCESS is left out without an error.
                    if (SunapiWebServer.inst().SsmClient.Request(ref req, 60000) == RENSATO.SSM.Libraries.DataStructure.RES_CODE.SUCCESS)
                    {
                        var ptzCtrl = req.m_lstData[0] as RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl;
                        if (ptzCtrl != null)
                        {
                            // An entry is added for each PTZ unit whose request succeeds and
                            // returns a PtzCtrl, even if it reports no presets, giving that
                            // channel an empty Presets list.
                            var presets = new PTZPreset();
                            presets.Channel = unit.Number;
                            list.PTZPresets.Add(presets);
                            foreach (var item in ptzCtrl.m_lstItem)
                            {
                                var i = new PresetInfo();
                                i.Preset = item.m_nIndex;
                                i.Name = item.m_strName;
                                presets.Presets.Add(i);
                            }
                        }
                    }
                }
            }
        }
    }
}
