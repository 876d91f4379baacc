/*
 * Serves a single GET endpoint for camera pan/tilt/zoom control. It reads query parameters,
 * resolves the channel number to a PTZ channel Guid and picks a helper from msubmenu and action.
 * Each helper checks the user's PTZ capability and channel assignment, builds a RequestObj holding
 * one PtzCtrl and sends it through SsmClient.Request with a 60000 timeout. A RES_CODE other than
 * OK becomes ConfigurationNotFound. A SunapiException becomes an error body in text or JSON, and
 * any other exception, or a request that produced no response object, becomes a 500.
 */
using System;
using System.Threading.Tasks;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Nancy;
using Newtonsoft.Json;
using SunapiServerWeb.Datastructure;
using Task = System.Threading.Tasks.Task;

namespace SunapiServerWeb.Module {
	public class PtzControlModule : NancyModule {
		public PtzControlModule() {
			// The handler runs on Task.Run and awaits it, so the blocking SsmClient calls inside
			// do not run on the request's own thread.
			Get["/alredor-cgi/ptzcontrol.cgi", true] = async (_, token) => {
				var sunapiRes = await Task.Run<Nancy.Response>(() => {
					string menu = Request.Query["msubmenu"];
					string action = Request.Query["action"];
					string operationMethod = Request.Query["OperationType"];
					ISunapiResponse response = null;
					// The parsed content type decides whether both the success response and the
					// SunapiException error body are written as text or JSON.
					var contentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

					int channel;
					uint subViewIndex;
					uint viewModeIndex;
					uint presetNo;
					CAMERA_VIEW_MODE viewMode;

					try {
						// A Channel that is missing or not numeric becomes -1 before conversion. A
						// channel that converts to Guid.Empty is rejected as InvalidParameter
						// before any menu is handled.
						if (!int.TryParse(Request.Query["Channel"], out channel)) {
							channel = -1;
						}
						Guid uuid = SunapiTypeConverter.ConvertToChannelGuid(CHANNEL_TYPE.CH_CAM_PTZ, channel);
						if (uuid == Guid.Empty) {
							throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
						}

						// SubViewIndex and ViewModeIndex fall back to 0 when absent or
						// unparseable.
						if (!uint.TryParse(Request.Query["SubViewIndex"], out subViewIndex)) {
							subViewIndex = 0;
						}
						if (!uint.TryParse(Request.Query["ViewModeIndex"], out viewModeIndex)) {
							viewModeIndex = 0;
						}

						viewMode = SunapiTypeConverter.ConvertViewMode(Request.Query["ViewModeType"]);

						// A menu or action that matches no branch below, such as msubmenu=preset
						// with action=view, leaves response null and ends in a 500.
						if (menu == "preset") {
							if (!string.IsNullOrEmpty(action) && action == "control") {
								if (!string.IsNullOrEmpty(Request.Query["PresetName"])) {
									// PresetName not supported now
									throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
								}
								// uint.TryParse writes 0 on failure, so a missing or invalid
								// Preset requests preset 0.
								presetNo = 0;
								uint.TryParse(Request.Query["Preset"], out presetNo);
								var preset = new PTZPreset();
								if (RequestPtzPreset(Context.CurrentUser.UserName, uuid, presetNo, subViewIndex, viewModeIndex) == RES_CODE.OK)
									response = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
								else
									throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);
							}
						} else if (menu == "query") {
							// This returns 501 directly, bypassing the content-type formatting
							// used by the other branches.
							if (!string.IsNullOrEmpty(action) && action == "view") {
								return HttpStatusCode.NotImplemented;
							}
						} else if (menu == "continuous") {
							if (!string.IsNullOrEmpty(action) && action == "control") {
								var pan = 0.0f;
								var tilt = 0.0f;
								var zoom = 0.0f;

								string focus = Request.Query["Focus"];
								string iris = Request.Query["Iris"];

								var isMove = false;

								uint duration = 0;
								bool isNormalizedSpeed = false;

								// Any axis that parses sets isMove, even when its value is 0.
								// Pan=0 alone therefore reaches RequestPtzMove with all zeros and
								// is sent as action_stop_all.
								if (float.TryParse(Request.Query["Pan"], out pan)) {
									isMove = true;
								}
								if (float.TryParse(Request.Query["Tilt"], out tilt)) {
									isMove = true;
								}
								if (float.TryParse(Request.Query["Zoom"], out zoom)) {
									isMove = true;
								}

								// NormalizedSpeed is false unless it parses as a boolean, for
								// example "true" or "True".
								bool.TryParse(Request.Query["NormalizedSpeed"], out isNormalizedSpeed);

								uint.TryParse(Request.Query["Duration"], out duration);

								// Result starts at OK, so a request with no axis, Focus or Iris
								// parameter reports success without contacting SsmClient.
								RES_CODE result = RES_CODE.OK;
								// Movement takes priority over Focus, and Focus over Iris, so only
								// one command is sent per request.
								if (isMove) {
									result = RequestPtzMove(Context.CurrentUser.UserName, uuid, pan, tilt, zoom, subViewIndex, viewMode, viewModeIndex, duration, isNormalizedSpeed);
								} else if (!string.IsNullOrEmpty(focus)) {
									result = RequestFocus(Context.CurrentUser.UserName, uuid, focus, subViewIndex, viewMode, viewModeIndex, duration);
								} else if (!string.IsNullOrEmpty(iris)) {
									result = RequestIris(Context.CurrentUser.UserName, uuid, iris, subViewIndex, viewMode, viewModeIndex);
								}

								if (result == RES_CODE.OK)
									response = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
								else
									throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);

							}

						} else if (menu == "areazoom") {
							if (!string.IsNullOrEmpty(action) && action == "control") {
								string type = Request.Query["Type"];

								int x1 = 0, y1 = 0, x2 = 0, y2 = 0, tileWidth = 0, tileHeight = 0;

								int.TryParse(Request.Query["X1"], out x1);
								int.TryParse(Request.Query["X2"], out x2);
								int.TryParse(Request.Query["Y1"], out y1);
								int.TryParse(Request.Query["Y2"], out y2);
								int.TryParse(Request.Query["TileWidth"], out tileWidth);
								int.TryParse(Request.Query["TileHeight"], out tileHeight);

								if (RequestAreaZoom(Context.CurrentUser.UserName, uuid,
										x1, y1, x2, y2, tileWidth, tileHeight) == RES_CODE.OK)
									response = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
								else
									throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);
							}
						} else if (menu == "stop") {
							if (!string.IsNullOrEmpty(action) && action == "control") {
								// The raw OperationType string is passed through unchanged, and
								// RequestPtzStop validates it.
								if (RequestPtzStop(Context.CurrentUser.UserName, uuid, subViewIndex, viewMode, viewModeIndex, Request.Query["OperationType"]) == RES_CODE.OK)
									response = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
								else
									throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);
							}
						} else if (menu == "absolute") {
							if (!string.IsNullOrEmpty(action) && action == "control") {
								// Only the literal Zoom=1 is handled. Any other value leaves
								// response null and yields a 500.
								if (Request.Query["Zoom"] == "1") {
									if (RequestAbsoluteZoom1X(Context.CurrentUser.UserName, uuid) == RES_CODE.OK)
										response = new SunapiResponseMessage(SunapiResponseMessage.SuccessMessage);
									else
										throw new SunapiException(SunapiHttpStatusCode.ConfigurationNotFound);
								}
							}
						}

						// A null response means no branch produced a result, and it is reported as
						// 500.
						return response != null ? HttpResponseConverter.GetNancyResponse(Response, contentType, response)
														: HttpStatusCode.InternalServerError;

					} catch (SunapiException e) {
						// The error message is serialized to text or JSON, but both forms are
						// returned through Response.AsText.
						return contentType == CONTENT_TYPE.TEXT ? Response.AsText(e.SunapiErrorMsg.ToText()) : Response.AsText(e.SunapiErrorMsg.ToJson());
					} catch (Exception) {
						// Any other exception, including one thrown from SsmClient.Request, is
						// reduced to a bare 500 with no body.
						return HttpStatusCode.InternalServerError;
					}
				});

				return sunapiRes;
			};
		}

		/// <summary>
		/// Sends a PTZ query/set-preset command whose single list item carries the sub-view index
		/// and preset number.
		/// </summary>
		private RES_CODE RequestPtzPreset(string userName, Guid uuid, uint presetIndex, uint subViewIndex, uint viewModeIndex) {
			// The capability check runs first, then the channel-assignment check. Either failure
			// throws NotAuthorized, which the route turns into an error body.
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);

			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nCommand = PTZ_COMMAND.cmd_query;
			reqData.m_nAction = PTZ_ACTION.action_query_set_preset;
			PtzCtrl.ListItem item = new PtzCtrl.ListItem();
			item.m_nSubViewIndex = subViewIndex;
			item.m_nIndex = presetIndex;
			reqData.m_lstItem.Add(item);
			reqObj.m_lstData.Add(reqData);

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Turns signed pan/tilt/zoom values into a single directional PtzCtrl action plus a speed.
		/// </summary>
		private RES_CODE RequestPtzMove(string userName, Guid uuid, float pan, float tilt, float zoom, uint subViewIndex, CAMERA_VIEW_MODE viewMode, uint viewModeIndex, uint duration, bool isNormalizedSpeed) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqObj.m_lstData.Add(reqData);

			// Only the case where all three axes are non-zero is rejected. With pan=10, tilt=0 and
			// zoom=3 the request goes through the pan/tilt branch and the zoom value is ignored.
			if (pan != 0.0f && tilt != 0.0f && zoom != 0.0f)
				throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);

			reqData.m_nSubViewIndex = subViewIndex;
			reqData.m_nViewModeType = (uint)viewMode;
			reqData.m_nCommand = PTZ_COMMAND.cmd_center;

			// All-zero input stops all motion instead of moving.
			if (pan == 0.0f && tilt == 0.0f && zoom == 0.0f) {
				reqData.m_nAction = PTZ_ACTION.action_stop_all;
			} else if (pan != 0.0f || tilt != 0.0f) {
				// The sign of tilt picks the top or bottom row and the sign of pan picks the side.
				// For example, tilt=-20 and pan=15 give action_bottom_right.
				if (tilt > 0) {
					if (pan > 0)
						reqData.m_nAction = PTZ_ACTION.action_top_right;
					else if (pan < 0)
						reqData.m_nAction = PTZ_ACTION.action_top_left;
					else
						reqData.m_nAction = PTZ_ACTION.action_top;
				} else if (tilt < 0) {
					if (pan > 0)
						reqData.m_nAction = PTZ_ACTION.action_bottom_right;
					else if (pan < 0)
						reqData.m_nAction = PTZ_ACTION.action_bottom_left;
					else
						reqData.m_nAction = PTZ_ACTION.action_bottom;
				} else {
					if (pan > 0)
						reqData.m_nAction = PTZ_ACTION.action_right;
					else if (pan < 0)
						reqData.m_nAction = PTZ_ACTION.action_left;
				}

				// With normalized speed, the larger magnitude is used. Convert.ToInt32 rounds half
				// to even, so pan=-30.5 and tilt=12 give speed 30. Otherwise the speed is fixed at
				// 100.
				if (isNormalizedSpeed)
					reqData.m_nSpeed = Convert.ToInt32(Math.Max(Math.Abs(pan), Math.Abs(tilt)));
				else
					reqData.m_nSpeed = 100;

			} else {
				// Zoom is non-zero here because the all-zero case was handled above: a positive
				// value zooms tele, a negative one zooms wide.
				if (zoom > 0)
					reqData.m_nAction = PTZ_ACTION.action_tele;
				else
					reqData.m_nAction = PTZ_ACTION.action_wide;

				// Normalized zoom speed is the rounded magnitude, so zoom=-45.6 gives 46.
				if (isNormalizedSpeed)
					reqData.m_nSpeed = Convert.ToInt32(Math.Abs(zoom));
				else
					reqData.m_nSpeed = 100;
			}

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Sends a focus command on the same center-command path used for movement.
		/// </summary>
		private RES_CODE RequestFocus(string userName, Guid uuid, string focus, uint subViewIndex, CAMERA_VIEW_MODE viewMode, uint viewModeIndex, uint duration) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nSubViewIndex = subViewIndex;
			reqData.m_nViewModeType = (uint)viewMode;
			reqData.m_nCommand = PTZ_COMMAND.cmd_center;
			reqObj.m_lstData.Add(reqData);

			// Matching is case-sensitive. Any other value leaves m_nAction as PtzCtrl initialized
			// it, and the request is still sent.
			if (focus == "Near")
				reqData.m_nAction = PTZ_ACTION.action_focus_near;
			else if (focus == "Far")
				reqData.m_nAction = PTZ_ACTION.action_focus_far;
			else if (focus == "Stop")
				reqData.m_nAction = PTZ_ACTION.action_focus_stop;

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Sends a set command carrying only the rectangle corners, with no action assigned.
		/// </summary>
		private RES_CODE RequestAreaZoom(string userName, Guid uuid, int x1, int y1, int x2, int y2, int tileWidth, int tileHeight) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nX1 = x1;
			reqData.m_nY1 = y1;
			reqData.m_nX2 = x2;
			reqData.m_nY2 = y2;
			reqData.m_nCommand = PTZ_COMMAND.cmd_set;
			reqObj.m_lstData.Add(reqData);

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Sends an iris open or close command, and rejects every other value before anything is
		/// sent.
		/// </summary>
		private RES_CODE RequestIris(string userName, Guid uuid, string iris, uint subViewIndex, CAMERA_VIEW_MODE viewMode, uint viewModeIndex) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nSubViewIndex = subViewIndex;
			reqData.m_nViewModeType = (uint)viewMode;
			reqData.m_nCommand = PTZ_COMMAND.cmd_center;
			reqObj.m_lstData.Add(reqData);

			// "Stop" is reported as unsupported, while any other unrecognized value, including
			// null, is reported as InvalidParameter.
			if (iris == "Open")
				reqData.m_nAction = PTZ_ACTION.action_iris_open;
			else if (iris == "Close")
				reqData.m_nAction = PTZ_ACTION.action_iris_close;
			else if (iris == "Stop")
				throw new SunapiException(SunapiHttpStatusCode.FeatureNotImplementedOrNotsupported);
			else
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Maps every accepted OperationType to one stop-all action.
		/// </summary>
		private RES_CODE RequestPtzStop(string userName, Guid uuid, uint subViewIndex, CAMERA_VIEW_MODE viewMode, uint viewModeIndex, string operationType) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nCommand = PTZ_COMMAND.cmd_center;
			reqData.m_nSubViewIndex = subViewIndex;
			reqData.m_nViewModeType = (uint)viewMode;
			reqObj.m_lstData.Add(reqData);

			// Each listed value, compared literally and case-sensitively, stops all motion, so
			// stopping only Pan also halts tilt and zoom. A null or unlisted value throws
			// InvalidParameter.
			if (operationType == "All" || operationType == "Tilt" || operationType == "Tile" || operationType == "Pan" || operationType == "Zoom")
				reqData.m_nAction = PTZ_ACTION.action_stop_all;
			else
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}

		/// <summary>
		/// Sends a set command with action_set_zoom_origin. The route reaches it only when Zoom=1.
		/// </summary>
		private RES_CODE RequestAbsoluteZoom1X(string userName, Guid uuid) {
			if (!DataCenter.GetInstance().HasAuthority(userName, USER_CAP.PTZ)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			if (!DataCenter.GetInstance().IsAssign(userName, CHANNEL_TYPE.CH_CAM_PTZ, uuid)) {
				throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
			}

			RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_PTZ);
			PtzCtrl reqData = new PtzCtrl();
			reqData.Uuid = uuid;
			reqData.m_nCommand = PTZ_COMMAND.cmd_set;
			reqData.m_nAction = PTZ_ACTION.action_set_zoom_origin;
			reqObj.m_lstData.Add(reqData);

			return SunapiWebServer.inst().SsmClient.Request(ref reqObj, 60000);
		}
	}
}
