/*
 * Turns the PTZ and camera image commands queued per history agent into PTZ run log records, and
 * writes debug lines for requests and responses. OnTimer_CheckStatus is a one-shot timer callback
 * that halts its timer, runs the media status check and PtzHistoryLog while IsCheckStatus is true,
 * and then re-arms itself. PtzHistoryLog empties each agent's queue into one comma-separated text.
 * It resolves the media gateway above the agent's recorder and sends a summary log and a "PTZ
 * Stop" log together in one REQ_TYPE_LOG_INFO request through RequestEx. DisplayRequestLog and
 * DisplayResponseLog only format debug lines, choosing fields and payload types by m_nCommand.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Library.Logger;
using System;
using System.Collections.Generic;
using System.Threading;
namespace Services.SystemService
{
    public partial class SystemService : BaseMan
    {
		/// <summary>
		/// Builds one summary per agent from controlHistory.GetUsingAgentList by appending a
		/// "Label, " for each recognised command, then trimming the trailing separator. For
		/// example, dequeuing Up, Up and then a focus ZoomIn gives "Up, Up, ZoomIn, ", which is
		/// logged as "Up, Up, ZoomIn". Commands with no label add nothing, and an agent with no
		/// labelled command sends no request.
		/// </summary>
		private void PtzHistoryLog()
		{
			List<ControlHistory.HistoryAgent> lstUsingAgent = controlHistory.GetUsingAgentList();

			Win32API.GetTickCount();

			foreach (ControlHistory.HistoryAgent obj in lstUsingAgent)
			{
				BaseCommand cmdInfo = null;
				// Reset for each agent, so each log holds only that agent's own commands.
				System.String strPtzCmd = "";

				// Drains the agent's queue completely; the loop ends when Dequeue_Control returns
				// null.
				while ((cmdInfo = obj.Dequeue_Control()) != null)
				{
					if (cmdInfo is PtzCtrl)
					{
						// Direction, zoom, home, focus and iris actions. Electronic and optical
						// zoom share the "ZoomIn" and "ZoomOut" labels, and unlisted actions add
						// nothing.
						if (((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_PTZ)
						{
							switch (((PtzCtrl)cmdInfo).m_nAction)
							{
								case PTZ_ACTION.PTZ_ACTION_UP:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Up, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_DOWN:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Down, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_LEFT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Left, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_RIGHT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Right, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_UP_LEFT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "UpLeft, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_UP_RIGHT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "UpRight, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_DOWN_LEFT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "DownLeft, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_DOWN_RIGHT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "DownRight, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_ZOOM_IN:
								case PTZ_ACTION.PTZ_ACTION_EPTZ_ZOOM_IN:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "ZoomIn, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_ZOOM_OUT:
								case PTZ_ACTION.PTZ_ACTION_EPTZ_ZOOM_OUT:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "ZoomOut, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_PTZ_3AXIS:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "PTZ 3-Axis, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_HOME_GO:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Home:Go, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_HOME_SET:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Home:Set, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_SIMPLE_FOCUS:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "SimpleFocus, ");
									break;

								case PTZ_ACTION.PTZ_ACTION_FOCUS_NEAR:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Focus:Near, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_FOCUS_FAR:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Focus:Far, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_IRIS_OPEN:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Iris:Open, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_IRIS_CLOSE:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Iris:Close, ");
									break;
								default:
									break;
							}
						}
						else if (((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_SCREEN)
						{
							// For screen commands, ZOOM_END adds nothing, EPTZ_ZOOM_OUT_1X gets
							// its own label, and every other action is logged as "AreaZoom".
							switch (((PtzCtrl)cmdInfo).m_nAction)
							{
								case PTZ_ACTION.PTZ_ACTION_ZOOM_END:
									break;
								case PTZ_ACTION.PTZ_ACTION_EPTZ_ZOOM_OUT_1X:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "ZoomOut(1X), ");
									break;
								default:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "AreaZoom, ");
									break;
							}
						}
						else if (((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_SET)
						{
							// Only CAMERA_INFO is recorded. Pan 10.5, tilt -3 and zoom 2 give
							// "P10.5/T-3/Z2, ", and string.Format uses the current culture's
							// decimal separator.
							if (((PtzCtrl)cmdInfo).m_nAction == PTZ_ACTION.PTZ_ACTION_CAMERA_INFO)
							{
								strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("P{0}/T{1}/Z{2}, ", ((PtzCtrl)cmdInfo).m_fPan, ((PtzCtrl)cmdInfo).m_fTilt, ((PtzCtrl)cmdInfo).m_fZoom));
							}
						}
						else if (((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_MENU)
						{
							switch (((PtzCtrl)cmdInfo).m_nAction)
							{
								case PTZ_ACTION.PTZ_ACTION_MENU_ENTER:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Menu:Enter, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_MENU_CANCLE:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Menu:Cancel, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_MENU_ON:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Menu:On, ");
									break;
								case PTZ_ACTION.PTZ_ACTION_MENU_OFF:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Menu:Off, ");
									break;
								default:
									break;
							}
						}
						else if (((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_PRESET)
						{
							// The continue skips this command and moves on to the next dequeue.
							// Without it, reading m_lstItem[0] on an empty list would throw and
							// end the whole run in the timer's catch.
							if (((PtzCtrl)cmdInfo).m_lstItem.Count == 0) continue;
							// Only the first item's index appears in the text, even when the list
							// holds more.
							PtzCtrl.ListItem listInfo = (PtzCtrl.ListItem)((PtzCtrl)cmdInfo).m_lstItem[0];

							switch (((PtzCtrl)cmdInfo).m_nAction)
							{
								case PTZ_ACTION.PTZ_ACTION_PRESET_MOVE:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Preset{0}:Move, ", listInfo.m_nIndex));
									break;
								case PTZ_ACTION.PTZ_ACTION_PRESET_ADD:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Preset{0}:Add, ", listInfo.m_nIndex));
									break;
								case PTZ_ACTION.PTZ_ACTION_PRESET_DEL:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Preset{0}:Delete, ", listInfo.m_nIndex));
									break;
								case PTZ_ACTION.PTZ_ACTION_PRESET_DEL_ALL:
									strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Preset:DeleteAll, ");
									break;
								default:
									break;
							}
						}
						else if ((((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_SWING || ((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_GROUP || ((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_TRACE || ((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_TOUR || ((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_AUTOTOUR || ((PtzCtrl)cmdInfo).m_nCommand == PTZ_COMMAND.PTZ_COMMAND_IDLE_SCAN) && ((PtzCtrl)cmdInfo).m_lstItem.Count > 0)
						{
							// Reached only for the six listed commands with a non-empty item list,
							// because the guard is part of the condition. Actions other than ON
							// and OFF add nothing.
							PtzCtrl.ListItem listInfo = ((PtzCtrl)cmdInfo).m_lstItem[0];

							if (((PtzCtrl)cmdInfo).m_nAction == PTZ_ACTION.PTZ_ACTION_ON)
							{
								// Labels do not follow the command names one to one. TRACE and
								// SWING both log "Swing", TOUR logs "Trace", AUTOTOUR logs "Tour",
								// and IDLE_SCAN always logs "Tour2" whatever the item index is.
								switch (((PtzCtrl)cmdInfo).m_nCommand)
								{
									case PTZ_COMMAND.PTZ_COMMAND_TRACE:
									case PTZ_COMMAND.PTZ_COMMAND_SWING:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Swing{0}:On, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_GROUP:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Group{0}:On, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_TOUR:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Trace{0}:On, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_AUTOTOUR:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Tour{0}:On, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_IDLE_SCAN:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Tour{0}:On, ", 2));
										break;
									default:
										break;
								}
							}
							else if (((PtzCtrl)cmdInfo).m_nAction == PTZ_ACTION.PTZ_ACTION_OFF)
							{
								switch (((PtzCtrl)cmdInfo).m_nCommand)
								{
									case PTZ_COMMAND.PTZ_COMMAND_TRACE:
									case PTZ_COMMAND.PTZ_COMMAND_SWING:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Swing{0}:Off, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_GROUP:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Group{0}:Off, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_TOUR:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Trace{0}:Off, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_AUTOTOUR:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Tour{0}:Off, ", listInfo.m_nIndex));
										break;
									case PTZ_COMMAND.PTZ_COMMAND_IDLE_SCAN:
										strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("Tour{0}:Off, ", 2));
										break;
									default:
										break;
								}
							}
						}
					}
					else if (cmdInfo is ImageCamera)
					{
						// The checks run in this order and only the first matching parameter is
						// logged. A command whose backlight parameter is MODE never reports its
						// day/night or exposure fields.
						if (((ImageCamera)cmdInfo).m_ImageCameraBacklight.m_nParameter == IMAGE_CAMERA_BACKLIGHT_PARAM.IMAGE_CAMERA_BACKLIGHT_PARAM_MODE)
						{
							strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("WDR(Mode:{0}), ", ((ImageCamera)cmdInfo).m_ImageCameraBacklight.m_nCompensationMode));
						}
						else if (((ImageCamera)cmdInfo).m_ImageCameraDayNight.m_nParameter == IMAGE_CAMERA_DAYNIGHT_PARAM.IMAGE_CAMERA_DAYNIGHT_PARAM_MODE)
						{
							strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("DayNight(Mode:{0}), ", ((ImageCamera)cmdInfo).m_ImageCameraDayNight.m_nDayNightMode));
						}
						else if (((ImageCamera)cmdInfo).m_ImageCameraExposure.m_nParameter == IMAGE_CAMERA_EXPOSURE_PARAM.PIRISPOSITION)
						{
							strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, string.Format("P-Iris(Value:{0}), ", ((ImageCamera)cmdInfo).m_ImageCameraExposure.m_nPIRISPosition));
						}
					}
					else if (cmdInfo is ImageFocusControl)
					{
						if (((ImageFocusControl)cmdInfo).m_nParameter == IMAGE_FOCUS_PARAM.IMAGE_FOCUS_PARAM_ZOOM)
						{
							// The sign of m_nZoom picks the label. For example, -1 gives "ZoomIn",
							// while 0 or any positive value gives "ZoomOut".
							if (((ImageFocusControl)cmdInfo).m_nZoom < 0)
							{
								strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "ZoomIn, ");
							}
							else
							{
								strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "ZoomOut, ");
							}
						}
						else if (((ImageFocusControl)cmdInfo).m_nParameter == IMAGE_FOCUS_PARAM.IMAGE_FOCUS_PARAM_FOCUS)
						{
							// A negative m_nFocus means "Focus:Near", and zero or a positive value
							// means "Focus:Far".
							if (((ImageFocusControl)cmdInfo).m_nFocus < 0)
							{
								strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Focus:Near, ");
							}
							else
							{
								strPtzCmd = strPtzCmd.Insert(strPtzCmd.Length, "Focus:Far, ");
							}
						}
					}
				}

				// The text is empty when the queue was empty or nothing in it had a label. In that
				// case nothing is sent for this agent.
				if (strPtzCmd.Length > 0)
				{
					Log ptzLog = new Log();
					ptzLog.m_nType = LOG_TYPE.LOG_TYPE_PTZ_RUN;
					// Every label ends with ", ", so the text has at least two characters here,
					// and dropping the last two removes only the final separator.
					ptzLog.m_strLogMsg = strPtzCmd.Remove(strPtzCmd.Length - 2);
					ptzLog.Uuid = obj.m_Uuid;
					ptzLog.ParentUuid = obj.m_ParentUuid;

					// MediaGW 정보 등록용...
					Guid gwUuid = System.Guid.Empty;
					// The gateway is found only through a two-level chain: the agent's parent must
					// be a Recorder, and that recorder's parent must be a MediaGateway. Any other
					// shape leaves m_systemUuid as Guid.Empty.
					BaseUnit recUnit = dataCenter.GetParentChannel(ptzLog.Uuid);
					if (recUnit != null && recUnit is Recorder)
					{
						BaseUnit parentUnit = dataCenter.GetParentChannel(recUnit.Uuid);
						if (parentUnit != null && parentUnit is MediaGateway)
						{
							gwUuid = parentUnit.Uuid;
						}
					}
					ptzLog.m_systemUuid = gwUuid;

					// Both records travel in one request, the summary first and "PTZ Stop" second,
					// and they carry the same Uuid, ParentUuid and gateway.
					RequestObj reqDB = new RequestObj(REQ_TYPE.REQ_TYPE_LOG_INFO);

					reqDB.m_lstData.Add(ptzLog);

					// DB에 PTZ STOP 로그 저장
					Log ptzLogStop = new Log();
					ptzLogStop.m_nType = LOG_TYPE.LOG_TYPE_PTZ_RUN;
					ptzLogStop.m_strLogMsg = "PTZ Stop";
					ptzLogStop.Uuid = obj.m_Uuid;
					ptzLogStop.ParentUuid = obj.m_ParentUuid;
					ptzLogStop.m_systemUuid = gwUuid;
					reqDB.m_lstData.Add(ptzLogStop);

					// One request per agent that had logged commands, addressed to MAN_TYPE_ETC;
					// reqDB is passed by ref.
					RequestEx(ref reqDB, MAN_TYPE.MAN_TYPE_ETC);
				}
			}
		}

        /// <summary>
        /// The timer is first set to Timeout.Infinite, so no second callback can start while this
        /// run is still checking media and draining queues. Each run re-arms it for a single
        /// firing.
        /// </summary>
        private void OnTimer_CheckStatus(Object state)
        {
            try
            {
                mediaCheckTimer.Change(Timeout.Infinite, 0);
                GC.Collect();
                if (IsCheckStatus == true)
                {
                    // The media status check also depends on the INI flag, but PTZ history is
                    // logged on every run while IsCheckStatus is true.
                    if(INI_VALUE.CHECK_MEDIA_STATUS == true)
                        mediaProvider.CheckMediaStatus();
					PtzHistoryLog();
				}
                // IsCheckStatus is read again after the work, so clearing it during a run stops
                // the cycle without re-arming.
                if (IsCheckStatus == true)
                {
                    // The timer is re-armed for one run ten seconds later, and only while
                    // IsCheckStatus is still true. If an exception is thrown before this line, the
                    // catch re-arms it in the same way.
                    mediaCheckTimer.Change(10 * 1000, 0);
                }
            }
            catch (Exception e)
            {
                logger.Error("[EXCEPTION] SystemMan.OnTimer_CheckStatus() : " + e.Message);
                // Timer.Change throws ObjectDisposedException once the timer is disposed.
                // Excluding that exception ends the cycle instead of calling Change on the
                // disposed timer again.
                if (IsCheckStatus == true && !(e is ObjectDisposedException))
                {
                    mediaCheckTimer.Change(10 * 1000, 0);
                }
            }
        }
        /// <summary>
        /// Writes at most one debug line per request, choosing fields by m_nCommand. Cases that
        /// read m_lstData[0] cast it to the payload type expected for that command, so an empty
        /// list or another type throws to the caller. Start, stop, playback, control and talk-stop
        /// requests write no line.
        /// </summary>
        private void DisplayRequestLog(RequestObj ReqObj)
        {
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.REQ_TYPE_CONNECT:
                case REQ_TYPE.REQ_TYPE_DISCONNECT:
				{
						// Connect and disconnect requests are expected to carry a Recorder as
						// their first item.
						Recorder rec = (Recorder)ReqObj.m_lstData[0];
						logger.Debug(string.Format("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : UUID({4})", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), rec.Uuid));
					}
                    break;

                case REQ_TYPE.REQ_TYPE_START:
                case REQ_TYPE.REQ_TYPE_STOP:
                case REQ_TYPE.REQ_TYPE_START_PLAYBACK:
                case REQ_TYPE.REQ_TYPE_STOP_PLAYBACK:
                    if (ReqObj.PeekLastManType() == MAN_TYPE.MAN_TYPE_MEDIA_PROVIDER && ReqObj.m_nParam != 1)
                        break;
                    MediaReq m1 = (MediaReq)ReqObj.m_lstData[0];
                    break;

                case REQ_TYPE.REQ_TYPE_CONTROL:
                    MediaCtrl m2 = (MediaCtrl)ReqObj.m_lstData[0];
                    break;

                case REQ_TYPE.REQ_TYPE_TALK_START:
                    MediaTalkCtrl m3 = (MediaTalkCtrl)ReqObj.m_lstData[0];
                    // Talk start adds the talk target's UUID and its control value to the common
                    // header.
                    logger.Debug(string.Format("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType()) + string.Format(" : UUID({0}),CTRL({1})", m3.Uuid, m3.m_nControl));
                    break;

                case REQ_TYPE.REQ_TYPE_TALK_STOP:
                    break;

                case REQ_TYPE.REQ_TYPE_SEARCH_TIME:
                case REQ_TYPE.REQ_TYPE_SEARCH_EVENT:
                    SearchTime searchTime = (SearchTime)ReqObj.m_lstData[0];
                    // Search requests add the screen ID (SID) and the searched channel's UUID.
                    logger.Debug(string.Format("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3}),SID({4})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), ReqObj.m_nScreenID) + string.Format(" : UUID({0})", searchTime.Uuid));
                    break;

				case REQ_TYPE.REQ_TYPE_PTZ_CONTROL:
					{
						PtzCtrl req = (PtzCtrl)ReqObj.m_lstData[0];
						// PTZ requests log the raw PTZ_COMMAND and action values, unlike the
						// readable labels built by PtzHistoryLog.
						logger.Debug(string.Format("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3}),SID({4})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), ReqObj.m_nScreenID) + string.Format(" : UUID({0}),PTZ_COMMAND({1}),ACTION({2})", req.Uuid, req.m_nCommand, req.m_nAction));
					}
					break;
				case REQ_TYPE.REQ_TYPE_CONNECT_MEDIAGW:
                case REQ_TYPE.REQ_TYPE_DISCONNECT_MEDIAGW:
                case REQ_TYPE.REQ_TYPE_RESTART_MEDIAGW:
                case REQ_TYPE.REQ_TYPE_ADD_ALARMCAM:
                case REQ_TYPE.REQ_TYPE_DEL_ALARMCAM:
                case REQ_TYPE.REQ_TYPE_RESTART_MEDIAGW_ALL:
                default:
                    // The named gateway and alarm-camera commands, and any unlisted command, share
                    // the generic header without payload fields.
                    logger.Debug(string.Format("[REQ] [CMD({0}/{1}),SEQ({2}),ReqMan({3})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType()));
                    break;
            }
        }

        /// <summary>
        /// Most cases report the ReqMan value from nReqMan, but the search case reads
        /// PeekLastManType from the response instead. Connect and disconnect responses cast their
        /// first item only to BaseUnit, which is looser than the Recorder cast used for the
        /// request.
        /// </summary>
        private void DisplayResponseLog(RequestObj ResObj, MAN_TYPE nReqMan)
        {
            MAN_TYPE subMan = nReqMan;
            System.Int32 nSeqId = (int)ResObj.m_nSeqID;
            switch (ResObj.m_nCommand)
            {
                case REQ_TYPE.REQ_TYPE_CONNECT:
                case REQ_TYPE.REQ_TYPE_DISCONNECT:
                    BaseUnit unit = (BaseUnit)ResObj.m_lstData[0];
                    logger.Debug(string.Format("[RES] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : UUID({4}),RES({5})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, subMan, unit.Uuid, ResObj.m_nResCode));
                    break;

                case REQ_TYPE.REQ_TYPE_START:
                case REQ_TYPE.REQ_TYPE_STOP:
                    MediaReq m2 = (MediaReq)ResObj.m_lstData[0];
                    // MID shows the pair m_nMediaID/m_nAgentMID, followed by the response code.
                    logger.Debug(string.Format("[RES] [CMD({0}/{1}),SEQ({2}),ReqMan({3}),SID({4})]", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, subMan, ResObj.m_nScreenID) + string.Format(" : UUID({0}),MID({1}/{2}),RES({3})", m2.Uuid, m2.m_nMediaID, m2.m_nAgentMID, ResObj.m_nResCode));
                    break;

                case REQ_TYPE.REQ_TYPE_CONTROL:
                    MediaCtrl m3 = (MediaCtrl)ResObj.m_lstData[0];
                    break;

                case REQ_TYPE.REQ_TYPE_SEARCH_TIME:
                case REQ_TYPE.REQ_TYPE_SEARCH_EVENT:
                    SearchTime searchTime = (SearchTime)ResObj.m_lstData[0];
                    // RECORD is the number of entries in m_lstRecData, which is read without a
                    // null check.
                    logger.Debug(string.Format("[RES] [CMD({0}/{1}),SEQ({2}),ReqMan({3}),SID({4})]", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), ResObj.m_nScreenID) + string.Format(" : UUID({0}),RECORD({1})", searchTime.Uuid, searchTime.m_lstRecData.Count));
                    break;

                default:
                    // Unlisted responses still include the result code, which the matching generic
                    // request line does not have.
                    logger.Debug(string.Format("[RES] [CMD({0}/{1}),SEQ({2}),ReqMan({3})] : RES({4})", ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, subMan, ResObj.m_nResCode));
                    break;
            }
        }
    }
}
