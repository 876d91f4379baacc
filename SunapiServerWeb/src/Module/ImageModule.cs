/*
 * Handles GET requests on the image CGI path by reading msubmenu and action from the query and
 * dispatching to one of three helpers: view-mode listing, fisheye overlay listing or focus
 * control. Each helper looks up cameras through assignment queries keyed by the current user name
 * and an optional Channel value. Helper results and SunapiException error messages are both
 * rendered by HttpResponseConverter in the format taken from the request's Content-Type header.
 * Focus control turns the query into a RequestObj, sends it through the shared SsmClient, and maps
 * the result code to a success or error message.
 */
using Nancy;
using SunapiServerWeb.Datastructure;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SunapiServerWeb.Module {
    /// <summary>
    /// Serves /alredor-cgi/image.cgi: lists view modes, reports fisheye lens and mounting data, and
    /// forwards focus control, always scoped to cameras assigned to the current user.
    /// </summary>
    public class ImageModule : NancyModule {
        public ImageModule() {
            // The async route runs its synchronous body on a thread-pool task through Task.Run, so
            // the lookups and SsmClient calls do not run inline in the route delegate.
            Get["/alredor-cgi/image.cgi", true] = async (_, token) => {
                return await Task.Run(() => {
                    string message = Request.Query["msubmenu"];
                    string action = Request.Query["action"];

                    string submenu = Request.Query["Mode"];
                    int cameraChannel;

                    ISunapiResponse response = null;
                    // The content type is parsed before the try block so that successful results
                    // and SunapiException messages are both rendered in the same format.
                    CONTENT_TYPE contentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

                    if (int.TryParse(Request.Query["Channel"], out cameraChannel) != true) {
                        cameraChannel = -1;
                    }

                    try {
                        // The string comparisons are exact and case-sensitive, so
                        // msubmenu=ViewModes matches no branch and ends in a 500 response.
                        if (message == "viewmodes") {
                            if (!String.IsNullOrEmpty(action) && action == "view") {
                                // The raw Channel string is passed on, and a missing or empty
                                // value makes GetViewModes report every assigned camera.
                                response = GetViewModes(Context.CurrentUser.UserName, Request.Query["Channel"]);
                            }
                        } else if (message == "focus") {
                            if (!String.IsNullOrEmpty(action) && action == "control") {
                                // Mode, Focus and FocusAreaCoordinate are passed unchecked, and
                                // ControlFocus does all the validation.
                                response = ControlFocus(Context.CurrentUser.UserName, Request.Query["Channel"], Request.Query["Mode"], Request.Query["Focus"], Request.Query["FocusAreaCoordinate"]);
                            }
                        } else if (message == "fisheyelens" && !String.IsNullOrEmpty(action) && action == "view") {
                            response = GetFisheyeLens(Context.CurrentUser.UserName, Request.Query["Channel"]);
                        }

                        // The response stays null when no branch matched, for example
                        // msubmenu=focus with action=view, and that falls through to HTTP 500.
                        if (response != null) {
                            return HttpResponseConverter.GetNancyResponse(Response, contentType, response);
                        }


                        return HttpStatusCode.InternalServerError;
                    } catch (SunapiException e) {
                        return HttpResponseConverter.GetNancyResponse(Response, contentType, e.SunapiErrorMsg);
                    } catch (Exception) {
                        return HttpStatusCode.InternalServerError;
                    }
                });
            };
        }

        /// <summary>
        /// Requires the Channel to resolve to exactly one assigned Camera, then lets Mode take
        /// precedence over Focus. Mode simplefocus becomes an area autofocus request, reset and
        /// autofocus report not supported, and any other mode is invalid. Without a Mode, Focus
        /// must be an integer, which is sent as an image focus control request. If both Mode and
        /// Focus are empty, the request is invalid.
        /// </summary>
        private SunapiResponseMessage ControlFocus(string userName, string channel, string mode, string focus, string focusAreaCoordinate) {
            List<BaseUnit> assignUnitList = SunapiTypeConverter.ConvertToAssignUnitList(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CAMERA_TYPE, SunapiTypeConverter.ConvertToChannelNum(channel));
            // Zero matches, for example a channel with no assigned camera, and more than one match
            // are both rejected, because focus control targets a single camera.
            if (assignUnitList == null || assignUnitList.Count == 0 || assignUnitList.Count > 1) {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            // The as-cast turns an assigned unit that is not a Camera into null, which is then
            // rejected as an invalid parameter.
            RENSATO.SSM.Libraries.DataStructure.Channels.Camera camera = assignUnitList[0] as RENSATO.SSM.Libraries.DataStructure.Channels.Camera;
            if (camera == null) {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            if (String.IsNullOrEmpty(mode) && String.IsNullOrEmpty(focus)) {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            // Mode is checked before Focus, so Mode=SimpleFocus&Focus=5 is lowercased to
            // simplefocus and the Focus value is never applied.
            if (!String.IsNullOrEmpty(mode)) {
                mode = mode.ToLower();
                if (mode == "simplefocus") {
                    return ControlSimpleFocus(camera.Uuid, focusAreaCoordinate);
                } else if (mode == "reset") {

                    throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
                } else if (mode == "autofocus") {

                    throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
                }
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            if (!String.IsNullOrEmpty(focus)) {
                int nValue;
                // Any integer text is accepted, negatives included. Focus=10 yields 10, and
                // Focus=near throws InvalidParameter.
                if (int.TryParse(focus, out nValue) == false) {
                    throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
                }

                RequestObj reqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.CM_SET_IMAGE_FOCUS_CTRL);
                RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusControl focusCtrl = new RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusControl();
                reqObj.m_lstData.Add(focusCtrl);

                focusCtrl.m_nParameter = RENSATO.SSM.Libraries.DataStructure.IMAGE_FOCUS_PARAM.FOCUS;
                // Only the focus value is carried by this request, and zoom is fixed at 0.
                focusCtrl.m_nZoom = 0;
                focusCtrl.m_nFocus = nValue;
                focusCtrl.Uuid = camera.Uuid;

                // Any result code other than SUCCESS produces the generic error message rather
                // than an exception.
                return new SunapiResponseMessage((SunapiWebServer.inst().SsmClient.Request(ref reqObj) == RENSATO.SSM.Libraries.DataStructure.RES_CODE.SUCCESS) ? SunapiResponseMessage.SuccessMessage : SunapiResponseMessage.ErrorMessage);
            }

            throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

        }

        /// <summary>
        /// Sends a one-shot autofocus-area request for the camera. The coordinate string is
        /// optional, and when it is absent the X1/Y1/X2/Y2 fields are left as the PtzCtrl
        /// constructor sets them.
        /// </summary>
        private SunapiResponseMessage ControlSimpleFocus(Guid cameraUuid, string focusAreaCoordinate) {
            RequestObj reqObj = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.CM_SET_AUTO_FOCUS_CTRL);
            RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl focusCtrl = new RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl();
            reqObj.m_lstData.Add(focusCtrl);
            focusCtrl.Uuid = cameraUuid;
            //Common convert value.
            focusCtrl.m_nCommand = RENSATO.SSM.Libraries.DataStructure.PTZ_COMMAND.MOVE_PAN_TILT;
            focusCtrl.m_nAction = RENSATO.SSM.Libraries.DataStructure.PTZ_ACTION.BK_ONE_SHOT_AUTO_FOCUS_AREA_CTRL;
            if (!String.IsNullOrEmpty(focusAreaCoordinate)) {
                // For "10,20,300,400" the fields become X1=10, Y1=20, X2=300 and Y2=400.
                // "10,20,300" has three parts and throws InvalidParameter. When one part fails to
                // parse, the fields before it may already be set, but the exception stops the
                // request.
                string[] split = focusAreaCoordinate.Split(',');
                if (split != null && split.Length == 4) {
                    if (int.TryParse(split[0], out focusCtrl.m_nX1) == false || int.TryParse(split[1], out focusCtrl.m_nY1) == false || int.TryParse(split[2], out focusCtrl.m_nX2) == false || int.TryParse(split[3], out focusCtrl.m_nY2) == false) {
                        throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
                    }
                } else {
                    throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
                }
            }


            return new SunapiResponseMessage((SunapiWebServer.inst().SsmClient.Request(ref reqObj) == RENSATO.SSM.Libraries.DataStructure.RES_CODE.SUCCESS) ? SunapiResponseMessage.SuccessMessage : SunapiResponseMessage.ErrorMessage);
        }

        /// <summary>
        /// Builds one ViewMode per usable camera, either from all cameras assigned to the user or
        /// from those matching the channel. Cameras with the CAMERA_OFF capability bit and cameras
        /// with no video profile dictionary are skipped. Each profile entry adds one ViewInfo.
        /// </summary>
        private ViewModeInfo GetViewModes(string userName, string channel = null) {
            List<BaseUnit> baseUnitList = new List<BaseUnit>();
            if (String.IsNullOrEmpty(channel)) {
                baseUnitList = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAssignedChannel(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CAMERA_TYPE);
            } else {
                baseUnitList = SunapiTypeConverter.ConvertToAssignUnitList(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CAMERA_TYPE, SunapiTypeConverter.ConvertToChannelNum(channel));
            }

            ViewModeInfo viewModeInfo = new ViewModeInfo();

            foreach (BaseUnit unit in baseUnitList) {
                // The capability value is masked with CAMERA_OFF, and a camera whose bit is set is
                // treated as switched off and left out of the result.
                if (((ulong)unit.Capability & (int)RENSATO.SSM.Libraries.DataStructure.INTERFACE_CAPABILITY.CAMERA_OFF) != (int)RENSATO.SSM.Libraries.DataStructure.INTERFACE_CAPABILITY.CAMERA_OFF) {
                    Dictionary<uint, RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileInfo> viewModeList = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetVideoProfile(unit.Uuid);

                    if (viewModeList != null) {
                        ViewMode view = new ViewMode();
                        view.Channel = unit.Number;
                        foreach (KeyValuePair<uint, RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileInfo> baseUnit in viewModeList) {
                            ViewInfo viewInfo = new ViewInfo();
                            // ViewMode is fixed at 1 for every entry. Type is derived from the
                            // pair of camera view mode and fisheye view-mode index.
                            viewInfo.ViewMode = 1;
                            viewInfo.Type = SunapiTypeConverter.ConvertViewMode(baseUnit.Value.m_nCameraViewMode, baseUnit.Value.m_nFisheyeViewModeIndex);
                            view.Views.Add(viewInfo);
                        }

                        // A camera whose profile dictionary is empty is still added, with an empty
                        // Views list.
                        viewModeInfo.ViewModes.Add(view);
                    }
                }
            }

            return viewModeInfo;
        }

        /// <summary>
        /// Uses the same camera selection as GetViewModes but also skips units that are not Camera
        /// instances. It adds one overlay per remaining camera, giving its channel number, mounting
        /// position and lens model.
        /// </summary>
        private FisheyeLensInfo GetFisheyeLens(string userName, string channel = null) {
            List<BaseUnit> baseUnitList = new List<BaseUnit>();
            if (String.IsNullOrEmpty(channel)) {
                baseUnitList = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAssignedChannel(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CAMERA_TYPE);
            } else {
                baseUnitList = SunapiTypeConverter.ConvertToAssignUnitList(userName, RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE.CAMERA_TYPE, SunapiTypeConverter.ConvertToChannelNum(channel));
            }

            FisheyeLensInfo fisheyeLensInfo = new FisheyeLensInfo();
            foreach (BaseUnit baseUnit in baseUnitList) {
                RENSATO.SSM.Libraries.DataStructure.Channels.Camera camera = baseUnit as RENSATO.SSM.Libraries.DataStructure.Channels.Camera;
                if (camera != null && ((ulong)camera.Capability & (int)RENSATO.SSM.Libraries.DataStructure.INTERFACE_CAPABILITY.CAMERA_OFF) != (int)RENSATO.SSM.Libraries.DataStructure.INTERFACE_CAPABILITY.CAMERA_OFF) {
                    OverlayInfo overlay = new OverlayInfo();
                    overlay.Channel = camera.Number;
                    // The install type becomes a position string: PARALLEL gives Wall, CEILLING
                    // gives Celling and FLOOR gives Ground. Any other value gives an empty string.
                    switch (camera.m_nInstType) {
                        case RENSATO.SSM.Libraries.DataStructure.PTZ_INSTALL_TYPE.PARALLEL:
                            overlay.CameraPosition = "Wall";
                            break;
                        case RENSATO.SSM.Libraries.DataStructure.PTZ_INSTALL_TYPE.CEILLING:
                            overlay.CameraPosition = "Celling";
                            break;
                        case RENSATO.SSM.Libraries.DataStructure.PTZ_INSTALL_TYPE.FLOOR:
                            overlay.CameraPosition = "Ground";
                            break;
                        default:
                            overlay.CameraPosition = "";
                            break;
                    }

                    // Each of the three recognised lens types maps to its model string, and any
                    // other lens type leaves LensModel empty.
                    switch (camera.GetFisheyeLensType()) {
                        case RENSATO.SSM.Libraries.DataStructure.FISHEYE_LENS_TYPE.CBC_FL11M08_F18_W:
                            overlay.LensModel = "CBC";
                            break;
                        case RENSATO.SSM.Libraries.DataStructure.FISHEYE_LENS_TYPE.AMBARELLA_FL_2484G:
                            overlay.LensModel = "Ambarella";
                            break;
                        case RENSATO.SSM.Libraries.DataStructure.FISHEYE_LENS_TYPE.SUNNY_OPTICS_FL_2484G:
                            overlay.LensModel = "BoowonOpticals";
                            break;
                        default:
                            overlay.LensModel = "";
                            break;

                    }
                    fisheyeLensInfo.Overlay.Add(overlay);
                }
            }

            // When no camera qualifies, the returned object's Overlay list is empty rather than
            // null.
            return fisheyeLensInfo;
        }
    }
}
