/*
 * Handles update-object requests and their responses in the partial SystemMan, plus PTZ control
 * requests and time-record search responses, using the channel cache reached through Units.inst().
 * Req_UpdateObject checks sub-commands in a fixed order. Some go straight to the RTSP,
 * device-streaming or notify manager. Connect and watchdog requests have their first item rebuilt
 * from cached data before being passed on. The rest update or add cached channels, and tree-sync
 * requests then go to RTSP. Res_UpdateObject merges detailed channel lists into the cache and
 * hands connect responses to Res_DeviceConnect or Res_CameraConnect. Res_SearchTimeRecord uses
 * m_nParam as a stage counter, so a failover search makes one extra round trip through device
 * streaming.
 */
using DllRtspClientMan;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using System;
using System.Collections.Generic;
using System.Linq;
using static RENSATO.SSM.Libraries.DataStructure.Control.SearchTime;

namespace DllSystemMan
{
	public partial class SystemMan : BaseMan
	{
		/// <summary>
		/// Returns the result of RequestEx or OnResponseEx, or 0 or -1 directly. The DDNS and
		/// detailed-channel-list branches run before any check of m_lstData, so they accept an
		/// empty list.
		/// </summary>
		private int Req_UpdateObject(mediaserver.weldelor.objects.RequestObj ReqObj)
		{
			if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DDN_REGISTER ||
				ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DDN_GETSTATUS ||
				ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DDN_INFO_ALL_GET)
			{
				// RtspMan으로 직접 요청
				return this.RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
			}

			if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CHANNEL_LIST_DETAILED_INFO_GET)
			{
				// DeviceStreaming으로 직접 요청
				return this.RequestEx(ref ReqObj, MAN_TYPE.MAN_DEVICE_STREAMING);
			}

            // The first data item must be a BaseComponent. If the list is empty or the item is
            // another type, the request is answered with RES_CODE_PARAM_TYPE_INVALID and goes no
            // further.
            if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_MEDIA_GATEWAY_UPDATE)
            {
                RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent oComponent;
                if (ReqObj.m_lstData.Count <= 0)
                {
                    ReqObj.m_nResCode = RES_CODE.RES_CODE_PARAM_TYPE_INVALID;
                    return this.OnResponseEx(ReqObj);
                }

                oComponent = ReqObj.m_lstData[0] as RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent;
                if (null == oComponent)
                {
                    ReqObj.m_nResCode = RES_CODE.RES_CODE_PARAM_TYPE_INVALID;
                    return this.OnResponseEx(ReqObj);
                }
                else
                {
                    var mediaGateway = Units.inst().GetMediaGateway();
                    if (mediaGateway != null)
                    {
                        // A DDNS request is built only when a gateway is cached and either its
                        // UseDdns flag or its DDNS ID differs from the new component. The
                        // comparison reads the cached gateway before UpdateChannel below stores
                        // the new component.
                        if ((oComponent.NetInfo.m_bUseDdns != mediaGateway.NetInfo.m_bUseDdns) ||
                           (oComponent.NetInfo.m_strDdnsID != mediaGateway.NetInfo.m_strDdnsID))
                        {
                            // DDNS 등록 요청: the System Manager client owns the DDNS registration (018 DdnsManager)
                            RequestObj DdnsReqObj = new RequestObj(REQ_TYPE.REQ_DDN_REGISTER_UPDATE);
                            DdnsRegister oDdnsRegister = new DdnsRegister();
                            // Maps the flag to 1 or 0. For example, a cached UseDdns of false with
                            // a new value of true sends Activate 1.
                            oDdnsRegister.m_nActivate = (uint)(oComponent.NetInfo.m_bUseDdns ? 1 : 0);
                            oDdnsRegister.m_strDdnsID = oComponent.NetInfo.m_strDdnsID;
                            DdnsReqObj.m_lstData.Add(oDdnsRegister);

                            log.infof("[REQ] [CMD({0}/{1}) SEQ({2})]) DDNS ID({3}) Activate({4}) UseDDNS({5}))", DdnsReqObj.m_nCommand, DdnsReqObj.m_nSubCommand, DdnsReqObj.m_nSeqID, oDdnsRegister.m_strDdnsID, oDdnsRegister.m_nActivate, oComponent.NetInfo.m_bUseDdns);
                            // The return value is ignored, so the gateway update continues even if
                            // the DDNS request fails.
                            this.RequestEx(ref DdnsReqObj, MAN_TYPE.Management);
                        }
                    }
                }

                // After updating the cache and notifying, this branch returns 0 without calling
                // OnResponseEx here.
                Units.inst().UpdateChannel(oComponent);
                this.RequestEx(ref ReqObj, MAN_TYPE.MAN_NOTIFY); // NotifyMan으로 직접 요청
                return 0;
            }
            else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_DELETE)
            {
                // 나머지 Manager에게 요청을 보냄
                this.RequestEx(ref ReqObj, MAN_TYPE.MAN_NOTIFY);
                // The same ReqObj is passed by ref to the notify, license and RTSP managers in
                // that order. There is no return, so processing continues into the checks below.
                this.RequestEx(ref ReqObj, MAN_TYPE.MAN_LICENSE);
                this.RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
                // The deleted devices and channels leave the cache, a device with its channels.
                foreach (BaseObject oDeleted in ReqObj.m_lstData)
                {
                    // Each item is read as a BaseObject and removed by its Uuid.
                    Units.inst().DeleteChannelWithSubChannels(oDeleted.Uuid);
                }
            }

			if (ReqObj.m_lstData == null || ReqObj.m_lstData.Count == 0)
			{
				// A null or empty list ends the request with -1 and sends no response.
				return -1;
			}

			if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONNECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONNECTION_CHECK)
			{
                // cache에 내용이 있으면 바꿔치기 한다.
                if (false == ((Unit)ReqObj.m_lstData[0]).m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.OID)) //로컬에서 보낸 연결 체크 요청이 아닐때만
                {
                    // Overlay is applied only when the cached unit is a physical recorder server.
                    // A missing or different cached unit leaves item 0 as received.
                    Unit PreUnit = ((Unit)ReqObj.m_lstData[0]);
                    Unit oUnit = Units.inst().GetChannel(((BaseComponent)ReqObj.m_lstData[0]).Uuid);
						if (null != oUnit && oUnit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_RECORDER_PHYSICAL_SERVER)
						{
							// The replacement starts as a copy of the cached Recorder, so the
							// cached object itself is not edited. Disable and NetInfo come from
							// the request. Temp params go into a new dictionary, and device ID and
							// status come from the cache.
							BaseComponent newUnit = new Recorder((Recorder)oUnit);
						    newUnit.Disable = PreUnit.Disable;
							newUnit.NetInfo = ((BaseComponent)PreUnit).NetInfo;
							newUnit.m_lstTempParam = new Dictionary<string, string>(oUnit.m_lstTempParam);
							newUnit.m_strDeviceID = oUnit.m_strDeviceID;
							newUnit.Status = oUnit.Status;
							ReqObj.m_lstData[0] = newUnit;
						}
				}
				// Req_DeviceConnect receives the rewritten item 0, or the original item when no
				// overlay applied.
				return Req_DeviceConnect(ReqObj);
			}
			else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CAMERA_CONNECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CAMERA_CONNECTION_CHECK)
			{
				// The rewrite runs only for a camera-type channel that has no OID temp parameter.
				// Any other item is passed to Req_CameraConnect as received.
				if (((BaseObject)ReqObj.m_lstData[0]).DataType == BaseComponent.ObjectType.Channel && ((BaseChannel)ReqObj.m_lstData[0]).ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_CAMERA && false == ((Camera)ReqObj.m_lstData[0]).m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.OID)) //로컬에서 보낸 카메라 연결 체크 요청이 아닐때만
				{
					// cache에 내용이 있으면 바꿔치기 한다.
					Camera PreCamera = ReqObj.m_lstData[0] as Camera;
					if (null == PreCamera)
					{
						ReqObj.m_nResCode = RES_CODE.RES_CODE_PARAM_TYPE_INVALID;
						return this.OnResponseEx(ReqObj);
					}

					Unit oUnit = Units.inst().GetChannel(((BaseObject)PreCamera).Uuid);
					if (null == oUnit)
					{
						// A camera that is not in the cache is rejected with
						// RES_CODE_CHANNEL_NOT_FOUND instead of being connected.
						ReqObj.m_nResCode = RES_CODE.RES_CODE_CHANNEL_NOT_FOUND;
						return this.OnResponseEx(ReqObj);
					}

					// The copy keeps the cached video profiles, temp params, device ID and status.
					// Only Disable and NetInfo come from the request.
					CameraEx newUnit = new CameraEx((CameraEx)oUnit);
					newUnit.Disable = ((Camera)ReqObj.m_lstData[0]).Disable;
					newUnit.m_lstTempParam = new Dictionary<string, string>(oUnit.m_lstTempParam);
					newUnit.ReplaceVideoProfileInfos(((CameraEx)oUnit).GetAllVideoProfileInfos());
					newUnit.m_strDeviceID = oUnit.m_strDeviceID;
					((Camera)newUnit).NetInfo = PreCamera.NetInfo;
					newUnit.Status = oUnit.Status;
					ReqObj.m_lstData[0] = newUnit;

					// Every other channel of the same device is appended after the rebuilt camera,
					// and the camera's own Uuid is skipped. For a request for B on a device
					// holding A, B and C, the list becomes the new B followed by A and C, in the
					// order GetAllChannel returns them.
					var lstAllChs = Units.inst().GetAllChannel(oUnit.m_strDeviceID, ((BaseObject)oUnit).Uuid);
					if (null != lstAllChs)
					{
						foreach (Unit ch in lstAllChs)
						{
							if (((BaseObject)ch).Uuid != ((BaseObject)oUnit).Uuid)
							{
								ReqObj.m_lstData.Add(ch);
							}
						}
					}

				}
				return Req_CameraConnect(ReqObj);
			}
			else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_RECORDER_VIDEO_INFO)
			{
				// VideoInfo로 직접 요청
				return this.Req2_VideoInfo(ReqObj);
			}
			else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_RTSP_CONTROL_START || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_RTSP_CONTROL_STOP)
			{
				// RTSP Header 를 줄이기 위해 마지막 요청 Manager 저장
				ReqObj.m_nParam = (int)ReqObj.PeekLastManType();
				// RtspMan, 연결되어야만 한다.
				return this.RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
			}
			else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_WATCHDOG_DEVICE_CONNECT)
			{
				// cache에 내용이 있으면 바꿔치기 한다.
				if (false == ((Unit)ReqObj.m_lstData[0]).m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.OID)) //로컬에서 보낸 연결 체크 요청이 아닐때만
				{
					// Unlike the device-connect branch, this branch copies NetInfo with Copy(),
					// blanks m_strDeviceID, and takes neither Disable nor Status from the request.
					Unit PreUnit = ((Unit)ReqObj.m_lstData[0]);
					Unit oUnit = Units.inst().GetChannel(((BaseComponent)ReqObj.m_lstData[0]).Uuid);
					if (null != oUnit && oUnit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_RECORDER_PHYSICAL_SERVER)
					{
						BaseComponent newUnit = new Recorder((Recorder)oUnit);
						((BaseComponent)newUnit).NetInfo = ((BaseComponent)PreUnit).NetInfo.Copy();
						newUnit.m_lstTempParam = new Dictionary<string, string>(oUnit.m_lstTempParam);
						newUnit.m_strDeviceID = "";
						ReqObj.m_lstData[0] = newUnit;
						// 사용중인 카메라 리스트 생성
						List<Unit> childChannels = Units.inst().GetSubChannelsByDeviceID(oUnit.Uuid, oUnit.m_strDeviceID, CHANNEL_TYPE.CHANNEL_TYPE_MAX);
						if (childChannels != null)
						{
							ReqObj.m_lstData.AddRange(childChannels);
						}
						else 
						{
							// A null sub-channel list is only logged, and the request still goes
							// to RTSP with the rebuilt unit alone.
							log.errorf("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : GetSubChannelsByDeviceID(DeviceID : {5}) Result is null",
							ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), oUnit.m_strDeviceID);
						}
					}
				}

				// The request goes to RTSP whether or not it was rewritten.
				return RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
			}
			else if( ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_WATCHDOG_CAMERA_CONNECT) 
			{
				if (false == ((Unit)ReqObj.m_lstData[0]).m_lstTempParam.ContainsKey(TEMP_PARAM_KEY.OID)) //로컬에서 보낸 카메라 연결 체크 요청이 아닐때만
				{
					// cache에 내용이 있으면 바꿔치기 한다.
					Unit PreUnit = (Unit)ReqObj.m_lstData[0];
					Unit oUnit = Units.inst().GetChannel(((BaseObject)ReqObj.m_lstData[0]).Uuid);
					if (null != oUnit && oUnit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_CAMERA)
					{
						CameraEx newUnit = new CameraEx((CameraEx)oUnit);
						((Camera)newUnit).NetInfo = ((Camera)PreUnit).NetInfo.Copy();
						newUnit.m_lstTempParam = new Dictionary<string, string>(oUnit.m_lstTempParam);
						newUnit.m_strDeviceID = "";
						ReqObj.m_lstData[0] = newUnit;
						// 사용중인 카메라 리스트 생성
						List<Unit> childChannels = Units.inst().GetSubChannelsByDeviceID(oUnit.ParentUuid, oUnit.m_strDeviceID, CHANNEL_TYPE.CHANNEL_TYPE_MAX);
						if (childChannels != null)
						{
							ReqObj.m_lstData.AddRange(childChannels);
						}
						else
						{
							log.errorf("[REQ] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : GetSubChannelsByDeviceID(DeviceID : {5}) Result is null",
							ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), oUnit.m_strDeviceID);
						}
					}
				}
				return RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
			}

			// 변경할려는 채널을 업데이트한다.
			foreach (BaseObject oBaseObject in ReqObj.m_lstData)
			{
				// Items that are not a Unit are skipped. Units missing from the cache are added
				// only for SUB_REQ_DEVICE_ADD and are otherwise ignored.
				if (oBaseObject is Unit)
				{
					Unit ReqUnit = (Unit)oBaseObject;
					Unit oChUnit = Units.inst().GetChannel(((BaseObject)ReqUnit).Uuid);
					if (null != oChUnit)
					{
						if (ReqUnit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_CAMERA)
						{
							// A cached camera is updated only when its parent is also cached.
							// Otherwise it is neither updated nor announced.
							if (null != Units.inst().GetChannel(((BaseObject)oChUnit).ParentUuid))
							{
								// 카메라 요청 프로파일 정보는 유지한다.
								List<VideoProfileInfo> prevVideoProfiles = ((CameraEx)oChUnit).GetAllVideoProfileInfos();
								((CameraEx)ReqUnit).ReplaceVideoProfileInfos(prevVideoProfiles);
								// The cached video profiles are copied onto the request object
								// before the update, so the update does not replace them with the
								// request's own profiles.
								Units.inst().UpdateChannel(ReqUnit);

								// 프로파일이 변경되었으므로 이벤트 전송
								EventObj evObj = new EventObj(EVENT_TYPE.EVENT_TYPE_CAMERA_STATUS, SUB_EVENT_TYPE.SUB_EVENT_TYPE_CAMERA_PROFILE_CHANGED);
								evObj.m_lstData.Add(ReqUnit);
								// The profile-changed event goes straight to
								// _rtspClientMan.OnEvent rather than through RequestEx.
								_rtspClientMan.OnEvent(evObj);
							}
						}
						else
						{
							Units.inst().UpdateChannel(ReqUnit);
						}
					}
					else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_ADD)
					{
						// A device or channel added at the System Manager enters the cache.
						Units.inst().AddChannel(ReqUnit);
					}
				}
			}

			// 트리 동기화가 필요한것
			if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_ADD ||
				ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE ||
				ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONFIG_SET)
			{
				// Add, update and config-set requests go on to RTSP, carrying the last manager
				// type in m_nParam. Every other sub-command reaching this point is answered at
				// once.
				ReqObj.m_nParam = (int)ReqObj.PeekLastManType();
				return RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
			}

			return OnResponseEx(ReqObj);
		}

		private int Res_UpdateObject(mediaserver.weldelor.objects.RequestObj ResObj)
		{
			// On success, item 0 is read as an OptionalChannelList. UPDATE entries are added to
			// the cache and DELETE entries are removed, skipping any entry with Guid.Empty.
			if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CHANNEL_LIST_DETAILED_INFO_GET)
			{
				if (ResObj.m_nResCode == RES_CODE.RES_CODE_SUCCESS)
				{
					OptionalChannelList oCachedChannels = (OptionalChannelList)ResObj.m_lstData[0];
					List<BaseChannel> lstUpdatedChannels = oCachedChannels.GetChannels(OptionalChannelList.ACTION.UPDATE);
					if (null != lstUpdatedChannels)
					{
						foreach (BaseChannel oChannel in lstUpdatedChannels)
						{
							if (oChannel.Uuid != Guid.Empty)
							{
								Units.inst().AddChannel(oChannel);
							}
						}
					}
					
					List<BaseChannel> lstDeletedChannels = oCachedChannels.GetChannels(OptionalChannelList.ACTION.DELETE);
					if (null != lstDeletedChannels)
					{
						foreach (BaseChannel oChannel in lstDeletedChannels)
						{
							if (oChannel.Uuid != Guid.Empty)
							{
								Units.inst().DeleteChannel(oChannel.Uuid);
							}
						}
					}

					// RtspMan으로 직접 요청
					RequestObj oRequestObj = ResObj.Copy();
					// RTSP receives a copy rather than ResObj itself, and ResObj is still answered
					// below. A failed response is only answered.
					this.RequestEx(ref oRequestObj, MAN_TYPE.MAN_RTSP);
				}

				return OnResponseEx(ResObj);
			}

			if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DDN_REGISTER || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DDN_GETSTATUS)
			{
				// DDNS responses are answered here and return without reaching the checks below.
				return OnResponseEx(ResObj);
			}

			if (ResObj.m_lstData.Count == 0)
			{
				// An empty response is logged and returns -1 without answering the requester.
				log.warnf("[CMD({0}/{1}) SEQ({2}),SessID({3}),ReqMan({4})] : Response Skip - m_lstData Count 0)",
							ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.m_nSessID, ResObj.m_stkReqMan);
				return -1;
			}

			// Connect and connection-check responses share a handler with their watchdog
			// counterparts below.
			if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONNECT || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONNECTION_CHECK)
			{
				return Res_DeviceConnect(ResObj);
			}
			else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CAMERA_CONNECT || ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_CAMERA_CONNECTION_CHECK)
			{
				return Res_CameraConnect(ResObj);
			}
			else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_RTSP_CONTROL_START ||
						ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_RTSP_CONTROL_STOP)
			{
				return OnResponseEx(ResObj);
			}
			else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_WATCHDOG_DEVICE_CONNECT)
			{
				return Res_DeviceConnect(ResObj);
			}
			else if (ResObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_WATCHDOG_CAMERA_CONNECT)
			{
				return Res_CameraConnect(ResObj);
			}

			return OnResponseEx(ResObj);
		}

		private int Req_PtzControl(ref RequestObj ReqObj)
		{
			// Item 0 must be a PtzCtrl. Extension commands go to device streaming before any
			// preset-group or session handling.
			PtzCtrl oPtzCtrl = (PtzCtrl)ReqObj.m_lstData[0];
			if (PTZ_COMMAND.PTZ_COMMAND_PTZ_EXTENSION == oPtzCtrl.m_nCommand)
			{
				return this.RequestEx(ref ReqObj, MAN_TYPE.MAN_DEVICE_STREAMING);
			}

			// Any command other than playing a preset-group goto stops and removes a running
			// preset group for the same Uuid.
			if (false == (oPtzCtrl.m_nAction == PTZ_ACTION.PTZ_ACTION_PLAY && oPtzCtrl.m_nCommand == PTZ_COMMAND.PTZ_COMMAND_PRESET_GROUP_GOTO))
			{
				if (_presetGroupCtrlCenter.IsRunning(oPtzCtrl.Uuid))
				{
					_presetGroupCtrlCenter.Stop(oPtzCtrl.Uuid);
					_presetGroupCtrlCenter.Remove(oPtzCtrl.Uuid);
				}
			}

			// Direction and step commands start or stop local PTZ control and then still reach
			// RTSP at the end.
			if (oPtzCtrl.m_nCommand == PTZ_COMMAND.PTZ_COMMAND_DIRECTION_STEP || oPtzCtrl.m_nCommand == PTZ_COMMAND.PTZ_COMMAND_DIRECTION)
			{
				if (oPtzCtrl.m_nAction != PTZ_ACTION.PTZ_ACTION_STOP)
				{
					StartPtzControl(oPtzCtrl.Uuid, oPtzCtrl);
				}
				else
				{
					StopPtzControl(oPtzCtrl.Uuid);
				}
			}
			// Absolute auto play and auto stop only add or remove the session ID in the camera
			// status and answer directly, never reaching RTSP. They are answered even when no
			// status is found.
			if (oPtzCtrl.m_nCommand == PTZ_COMMAND.PTZ_COMMAND_ABSOLUTE)
			{
				UnitStatus oCameraStatus = null;

				// Auto PTZ
				if (oPtzCtrl.m_nAction == PTZ_ACTION.PTZ_ACTION_AUTO_PLAY)
				{
					oCameraStatus = Units.inst().GetObjectStatus(oPtzCtrl.Uuid);
					if (null != oCameraStatus)
					{
						oCameraStatus.AddAutoAbsPtz(ReqObj.m_nSessID);
					}

					return OnResponseEx(ReqObj);
				}
				else if (oPtzCtrl.m_nAction == PTZ_ACTION.PTZ_ACTION_AUTO_STOP)
				{
					oCameraStatus = Units.inst().GetObjectStatus(oPtzCtrl.Uuid);
					if (null != oCameraStatus)
					{
						 oCameraStatus.RemoveAutoAbsPtz(ReqObj.m_nSessID);
					}

					return OnResponseEx(ReqObj);
				}
			}

			// RtspMan으로 직접 요청
			return this.RequestEx(ref ReqObj, MAN_TYPE.MAN_RTSP);
		}

		/// <summary>
		/// The request is answered with RES_CODE_SUB_REQUEST_INVALID when no item of exactly the
		/// SearchTime type exists. The last such item is used, and subclasses do not match.
		/// </summary>
		private int Res_SearchTimeRecord(RequestObj ResObj)
		{
			SearchTime oSearchTime = ResObj.m_lstData.FindLast(
			delegate (BaseObject obj)
			{
				return obj.GetType() == typeof(SearchTime);
			}) as SearchTime;

			if (null == oSearchTime)
			{
				ResObj.m_nResCode = RES_CODE.RES_CODE_SUB_REQUEST_INVALID;
				return OnResponseEx(ResObj);
			}

			// Stage 0 of a failover search sets m_nParam to 1 and sends the same object to device
			// streaming. Its response returns here with m_nParam at 1 and takes the next branch.
			if (ResObj.m_nParam == 0 && oSearchTime.m_bRequestCheckFailOver == true)
			{
				ResObj.m_nParam = 1;
				return this.RequestEx(ref ResObj, MAN_TYPE.MAN_DEVICE_STREAMING);
			}
			else if (ResObj.m_nParam == 1 && oSearchTime.m_bRequestCheckFailOver == true)
			{
				FailoverHistory FailOverHistory = ResObj.m_lstData.Find(
					delegate (BaseObject obj)
					{
						return obj.GetType() == typeof(FailoverHistory);
					}) as FailoverHistory;

				if (oSearchTime.m_bRequestCheckFailOver)
				{
					// A missing or non-recorder unit is only logged. Records are still built, but
					// without converted start and end times.
					Unit recUnit = Units.inst().GetChannel(oSearchTime.Uuid);
					if (recUnit == null || recUnit.ChannelType != CHANNEL_TYPE.CHANNEL_TYPE_RECORDER_PHYSICAL_SERVER)
					{
						log.warn($"Response : CMD({ResObj.m_nCommand}/{ResObj.m_nSubCommand}) SeqID({ResObj.m_nSeqID}) Uuid({oSearchTime.Uuid}) -> unit is null or not recorderServer");
					}

					if (FailOverHistory != null)
					{
						// One Record is added per failover entry of each requested camera. For
						// example, two cameras with one and two entries add three records to
						// m_lstRecData.
						foreach (Guid camUuid in oSearchTime.m_lstCamUuid)
						{
							List<FailoverHistory.FailoverInfo> failoverList = FailOverHistory.GetFailoverInfo(camUuid);
							if (failoverList != null)
							{
								foreach (FailoverHistory.FailoverInfo failover in failoverList)
								{
									Record record = new Record();
									record.m_CamUuid = camUuid;
									record.m_FailoverServerUuid = failover.parentUuid;

									if (recUnit != null && recUnit.ChannelType == CHANNEL_TYPE.CHANNEL_TYPE_RECORDER_PHYSICAL_SERVER)
									{
										// Times are converted through the recorder's time zone.
										// Convert.ToUInt32 throws if a value does not fit in a
										// uint.
										record.m_tStart = ((BaseComponent)recUnit).m_TimeZone.ConvertTimeTToSystemTime(Convert.ToUInt32(failover.failoverTime));
										record.m_tEnd = ((BaseComponent)recUnit).m_TimeZone.ConvertTimeTToSystemTime(Convert.ToUInt32(failover.failbackTime));
									}

									oSearchTime.m_lstRecData.Add(record);
								}
							}
						}
						// The history object is removed so the final response carries only the
						// merged records.
						ResObj.m_lstData.Remove(FailOverHistory);
					}
					else
					{
                        log.error($"[ERROR] Res_SearchTimeRecord() - No Failover History, ComponentUuid({oSearchTime.Uuid}) Request Start-EndTime({oSearchTime.m_tStart} ~ {oSearchTime.m_tEnd})");
                    }
				}
			}
			// Non-failover searches, and failover responses after merging, are answered here.
			return OnResponseEx(ResObj);
		}
	}
}
