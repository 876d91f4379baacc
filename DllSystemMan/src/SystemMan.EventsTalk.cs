/*
 * Handles camera and device events and two-way audio (talk) requests and responses for the system
 * manager. Event handlers update unit status flags and drop events for cameras under PTZ control
 * or with video off. They forward the rest through OnEventEx to a chosen manager list, often
 * followed by a CAMERA_CONDITION event to the video collector. Talk requests reserve a per-camera
 * entry in _audioCaptureList before RequestEx sends them to the media control manager. The
 * response handlers release that entry on failure or update it on success. Every handler returns
 * an int result code, mostly RES_CODE values cast to int.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using DataManMS.Enumerations;
using DataManMS;

namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        #region -- Event Method --
        /// <summary>
        /// Forwards a fog event only to the OS communication manager, and returns -1 when no
        /// management server exists. A unit that is missing or not a camera skips the video-off
        /// check and is still forwarded.
        /// </summary>
        private int Evt_FogDetect(EventObj EvtObj)
        {
            if (Units.inst().GetManagementServer() == null)
            {
                return -1;
            }

            DateTime now = DateTime.Now;

            // An event for a channel under PTZ control is logged and reported as COMPLETE, so
            // callers treat it as handled rather than as not processed.
            if (IsPtzControl(EvtObj.m_Uuid))
            {
                log.debugf("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) Skip Event", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return (int)RES_CODE.COMPLETE;
            }

            #region -- Video Off Check --
            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            // Only cameras are checked here; a camera with video off yields COMP_NONE, a different
            // result from the PTZ skip above.
            if (unit != null && unit.ChannelType == CHANNEL_TYPE.CAMERA)
            {
                if (((Camera)unit).m_bVideoOn == false)
                {
                    log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                        EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());

                    return (int)RES_CODE.COMP_NONE;
                }
            }
            #endregion

            List<MAN_TYPE> lstTargetMan = new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION };

            return OnEventEx(EvtObj, lstTargetMan);
        }

        /// <summary>
        /// Same flow as Evt_FogDetect: a management server is required, PTZ and video-off events
        /// are dropped, and the rest go to OS communication.
        /// </summary>
        private int Evt_MotionDetect(EventObj EvtObj)
        {
            if (Units.inst().GetManagementServer() == null)
            {
                return -1;
            }

            DateTime now = DateTime.Now;
            
            if (IsPtzControl(EvtObj.m_Uuid))
            {
                log.debugf("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4}) Skip Event", EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());
                return (int)RES_CODE.COMPLETE;
            }

            #region -- Video Off Check --
            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit != null && unit.ChannelType == CHANNEL_TYPE.CAMERA)
            {
                if (((Camera)unit).m_bVideoOn == false)
                {
                    log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                        EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());

                    return (int)RES_CODE.COMP_NONE;
                }
            }
            #endregion

            List<MAN_TYPE> lstTargetMan = new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION };

            return OnEventEx(EvtObj, lstTargetMan);
        }

        /// <summary>
        /// Unlike the detection handlers, this one needs no management server but does require the
        /// UUID to resolve to a camera, returning UNIT_IS_NULL otherwise.
        /// </summary>
        private int Evt_VideoLoss(EventObj EvtObj)
        {
            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit == null || unit.ChannelType != CHANNEL_TYPE.CAMERA)
            {
                return (int)RES_CODE.UNIT_IS_NULL;
            }

            if (EvtObj.m_nCommand == EVENT_TYPE.CAMERA_VIDEO_LOSS)
            {
                // VIDEO_LOSS_DELAY is added only when VIDEO_LOSS is already set on the unit; a
                // loss event for a unit without that flag changes no status here.
                if ((unit.Status & ENTITY_STATUS.VIDEO_LOSS) == ENTITY_STATUS.VIDEO_LOSS)
                {
                    unit.Status |= ENTITY_STATUS.VIDEO_LOSS_DELAY;
                }
            }
            else if (EvtObj.m_nCommand == EVENT_TYPE.CAMERA_CLEAR_VIDEO_LOSS)
            {
                // The clear event removes only the delay flag; VIDEO_LOSS itself is left as it is.
                unit.Status &= ~ENTITY_STATUS.VIDEO_LOSS_DELAY;
            }

            #region -- Video Off Check --
            // The status flags above are changed before this check, so they take effect even when
            // the event is then dropped for a camera with video off.
            if (((Camera)unit).m_bVideoOn == false)
            {
                log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                    EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());

                return (int)RES_CODE.COMP_NONE;
            }
            #endregion

            DateTime now = DateTime.Now;
            log.debugf("[EVT2] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());

            // A cleared loss goes to the video collector, while a new loss goes to OS
            // communication.
            if (EvtObj.m_nCommand == EVENT_TYPE.CAMERA_CLEAR_VIDEO_LOSS)
            {
                List<MAN_TYPE> lst = new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT };
                return OnEventEx(EvtObj, lst);
            }
            
            return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION });
        }

        /// <summary>
        /// Requires a management server and a camera unit. A missing or non-camera UUID returns
        /// UNIT_IS_NULL instead of being forwarded as fog and motion events are, and there is no
        /// PTZ check here.
        /// </summary>
        private int Evt_IVDetect(EventObj EvtObj)
        {
            if (Units.inst().GetManagementServer() == null)
            {
                return -1;
            }

            DateTime now = DateTime.Now;

            Unit unit = Units.inst().GetChannel(EvtObj.m_Uuid);
            if (unit == null || unit.ChannelType != CHANNEL_TYPE.CAMERA)
            {
                return (int)RES_CODE.UNIT_IS_NULL;
            }

            #region -- Video Off Check --
            if (((Camera)unit).m_bVideoOn == false)
            {
                log.debugf("[EVT_SKIP VideoOff==true] [CMD({0}/{1}),UUID({2}),PARAM({3})] : TIME({4})",
                    EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_Uuid, EvtObj.m_nParam, EvtObj.m_tEvent.ToLocalTime());

                return (int)RES_CODE.COMP_NONE;
            }
            #endregion


            List<MAN_TYPE> lstTargetMan = new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION };

            return OnEventEx(EvtObj, lstTargetMan);
        }

        /// <summary>
        /// Expects m_lstData[0] to be a Unit. Any command other than ALARMOUT_ON clears the flag.
        /// </summary>
        private int Evt_AlarmOut(EventObj EvtObj)
        {
            //메시지를 OM으로 바로 보내야함. MC가 먼저 수신하지 않도록 하기 위해서.
            var obj = (Unit)EvtObj.m_lstData[0];

            if (EvtObj.m_nCommand == EVENT_TYPE.ALARMOUT_ON)
            {
                obj.Status |= ENTITY_STATUS.ALARMOUT_ON;
            }
            else
            {
                obj.Status &= ~ENTITY_STATUS.ALARMOUT_ON;
            }

            // The result of this dispatch is discarded; the method returns the result of the
            // condition event below.
            OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION });


            // A CAMERA_CONDITION event carrying the same unit tells the video collector about the
            // changed ALARMOUT_ON status.
            EventObj condEvt = new EventObj(EVENT_TYPE.CAMERA_CONDITION);
            condEvt.m_lstData.Add(obj);
  
            return OnEventEx(condEvt, new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT });
        }

        /// <summary>
        /// Requires m_lstData to be a List&lt;BaseObject&gt; that holds the camera channels the
        /// parking event refers to.
        /// </summary>
        private int Evt_ParkingDetection(EventObj EvtObj)
        {
            var lstObj = (List<BaseObject>)EvtObj.m_lstData;
            var lstCamera = lstObj.FindAll(obj => (obj.DataType == BaseObject.ObjectType.CHANNEL && ((Unit)obj).ChannelType == CHANNEL_TYPE.CAMERA));

            if (lstCamera == null || lstCamera.Count == 0)
            {
                log.errorf("[EVT2] CMD({0}/{1}) Uuid({2}) Type({3}) Camera Count == 0",
                    EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_lstData[0].Uuid, EvtObj.m_lstData[0].TypeName);
                return -1;
            }

            // The LED status is stored on the first camera whose ChannelIndex is not 1; for
            // cameras with indexes 1 and 2 the second one is chosen.
            var retCamera = lstCamera.Find(obj => ((CameraEx)obj).ChannelIndex != 1) as Camera;
            if (retCamera == null)
            {
                log.errorf("[EVT2] CMD({0}/{1}) Uuid({2}) Type({3}) Camera (index > 1) is null ",
                    EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_lstData[0].Uuid, EvtObj.m_lstData[0].TypeName);
                return -1;
            }

            // Red and blue are kept mutually exclusive and sub command 0 clears both. Any other
            // sub command leaves the colour flags unchanged.
            if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.TYPE_LED_RED_CHANGE)
            {
                retCamera.Status |= ENTITY_STATUS.CAMERA_RED;
                retCamera.Status &= ~ENTITY_STATUS.CAMERA_BLUE;
            }
            else if (EvtObj.m_nSubCommand == SUB_EVENT_TYPE.TYPE_LED_BLUE_CHANGE)
            {
                retCamera.Status |= ENTITY_STATUS.CAMERA_BLUE;
                retCamera.Status &= ~ENTITY_STATUS.CAMERA_RED;
            }
            else if (EvtObj.m_nSubCommand == 0)
            {
                retCamera.Status &= ~ENTITY_STATUS.CAMERA_RED;
                retCamera.Status &= ~ENTITY_STATUS.CAMERA_BLUE;
            }

            // A TRIGGER_CHANGE is not sent to OS communication, but it is still logged and still
            // produces the condition event below.
            if (EvtObj.m_nSubCommand != SUB_EVENT_TYPE.TYPE_TRIGGER_CHANGE)
            {
                OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION });
            }

            string strLog = string.Format("[EVT2] [CMD({0}/{1}),PARAM({2}),RES_CODE({3})] : TIME({4}) EventContext({5}) ",
                EvtObj.m_nCommand, EvtObj.m_nSubCommand, EvtObj.m_nParam, EvtObj.m_nResCode, EvtObj.m_tEvent.ToLocalTime(), EvtObj.m_nEventContext);

            // One log line is appended per camera; entries that are not Camera objects are
            // skipped.
            foreach (var item in lstCamera)
            {
                Camera cam = item as Camera;
                if (cam != null)
                {
                    string ledColorStr = "";
                    foreach (var value in cam.LedColor)
                    {
                        // For an LED map with keys 1 and 2 this builds
                        // "LED1:<colour>,LED2:<colour>,", leaving a trailing comma.
                        ledColorStr += string.Format("LED{0}:{1},", value.Key, value.Value);
                    }

                    strLog += string.Format("\n\tUuid({0}) Name({1}) Status({2}) ParkedVehicleCount({3}) ParkedVehicleMax({4}) LedIndex({5}) LedColor({6})",
                        cam.Uuid, cam.Name, cam.Status, cam.ParkedVehicleCount, cam.ParkedVehicleMax, cam.LedIndex, ledColorStr);
                }
            }
            log.info(strLog);

            // The condition event sends every object from the original event to the video
            // collector, not only the cameras.
            EventObj condEvt = new EventObj(EVENT_TYPE.CAMERA_CONDITION);
            condEvt.m_lstData.AddRange(EvtObj.m_lstData);

            return OnEventEx(condEvt, new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT });
        }

        /// <summary>
        /// An empty data list returns UNIT_IS_NULL before any flag changes or events are sent.
        /// </summary>
        private int Evt_DeviceRecord(EventObj EvtObj)
        {
            if(EvtObj.m_lstData.Count == 0)
            {
                return (int)RES_CODE.UNIT_IS_NULL;
            }

            // Only camera channels in the data list get their flag changed; other objects are
            // passed along untouched in the events below.
            foreach (Unit unit in EvtObj.m_lstData.FindAll(obj => (obj.DataType == BaseObject.ObjectType.CHANNEL && ((BaseChannel)obj).ChannelType == CHANNEL_TYPE.CAMERA)))
            {
                if (EvtObj.m_nCommand == EVENT_TYPE.DEVICE_RECORD_START)
                {
                    // Start sets RECORDING. Stop clears only RECORDING.
                    unit.Status |= ENTITY_STATUS.RECORDING;
                }
                else
                {
                    unit.Status &= ~ENTITY_STATUS.RECORDING;
                }
                
            }

            // The sub type mirrors the command: ONVIF_RECORDING for a start, ONVIF_RECORD_END for
            // any other command.
            EventObj condEvt = new EventObj(EVENT_TYPE.CAMERA_CONDITION, EvtObj.m_nCommand == EVENT_TYPE.DEVICE_RECORD_START ? SUB_EVENT_TYPE.ONVIF_RECORDING : SUB_EVENT_TYPE.ONVIF_RECORD_END);
            condEvt.m_lstData.AddRange(EvtObj.m_lstData);

            // The result is ignored; the method returns the result of forwarding the original
            // event.
            OnEventEx(condEvt, new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT });
            
            // An m_nParam2 of 1 also sends the original event to the video collector; any other
            // value forwards it with no target list.
            if(EvtObj.m_nParam2 == 1)
            {
                return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT });
            }
            else
            {
                return OnEventEx(EvtObj, null);
            }

        }

        /// <summary>
        /// Forwards the event unchanged to OS communication, with no status changes or video-off
        /// check.
        /// </summary>
        private int Evt_MediaCovert(EventObj EvtObj)
        {
            return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION });
        }

        /// <summary>
        /// Same as Evt_MediaCovert: no filtering, straight to OS communication.
        /// </summary>
        private int Evt_CameraOff(EventObj EvtObj)
        {
            return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_OS_COMMUNICATION });
        }

        /// <summary>
        /// Expects m_lstData[0] to hold a MediaServerConfig; a null entry is not forwarded and the
        /// method returns COMPLETE.
        /// </summary>
        private int Evt_MediaServerConfig(EventObj EvtObj)
        {
            MediaServerConfig config = (MediaServerConfig)EvtObj.m_lstData[0];

            if (config != null)
            {
                log.infof("Evt_MediaServerConfig() CMD({0}/{1}), MSCMD({2}/{3}) UUID({4})",
                    EvtObj.m_nCommand, EvtObj.m_nSubCommand, (VNPE_COMMAND_ID)config.m_nMsCommand, (VNPE_SUB_COMMAND_ID)config.m_nMsSubCommand, EvtObj.m_Uuid);

                return OnEventEx(EvtObj, new List<MAN_TYPE>() { MAN_TYPE.MAN_VIDEO_COLLECT });
            }

            return (int)RES_CODE.COMPLETE;
        }
        #endregion

        #region -- Request Method --
        /// <summary>
        /// Reserves or releases the camera's talk entry in _audioCaptureList, keyed by camera UUID,
        /// before forwarding to media control. The entry records which manager started talk, so
        /// only that manager may stop or update an active session.
        /// </summary>
        private int Req_MediaTalk(RequestObj ReqObj)
        {
            MediaTalkCtrl ctrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
            Unit camUnit = Units.inst().GetChannel(ctrl.Uuid);

            if (camUnit != null)
            {
                AudioCaptureInfo acInfo;
                // acInfo stays null when no talk session is recorded for this camera.
                _audioCaptureList.TryGetValue(camUnit.Uuid, out acInfo);

                if (ctrl.m_nControl == MEDIA_CONTROL.TALK_START)
                {
                    // A second start while any session exists is rejected with TALK_ALREADY_ON,
                    // whichever manager owns it.
                    if (acInfo != null)
                    {
                        ReqObj.m_nResCode = RES_CODE.TALK_ALREADY_ON;
                        log.errorf("[REQ] Command({0}/{1}) SeqID({2}) ReqMan({3}) CamUuid({4}) - Already On Talking(Another ReqMan : {5}), Skip Talk Control, ResCode -> {6}",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), camUnit.Uuid, acInfo.m_nReqManType, ReqObj.m_nResCode);
                        return OnResponseEx(ReqObj);
                    }
                    else
                    {
                        // The entry is added before media control answers, and the response
                        // handlers remove it again if the start fails. The lookup above ensures
                        // the key is absent at this point.
                        _audioCaptureList.Add(camUnit.Uuid, new AudioCaptureInfo(camUnit.Uuid, ReqObj.PeekLastManType(), ReqObj.m_nSessID, ctrl.m_lstEntry[0]));
                    }
                }
                else if (ctrl.m_nControl == MEDIA_CONTROL.TALK_STOP)
                {
                    // Stopping a camera that has no session is answered as COMPLETE rather than as
                    // an error.
                    if (acInfo == null)
                    {
                        ReqObj.m_nResCode = RES_CODE.COMPLETE;
                        log.errorf("[REQ] Command({0}/{1}) SeqID({2}) ReqMan({3}) CamUuid({4}) - Already Talk Stopped, ResCode -> {5}",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), camUnit.Uuid, ReqObj.m_nResCode);
                        return OnResponseEx(ReqObj);
                    }
                    else if (acInfo.m_AudioCapture == null || acInfo.m_nReqManType == ReqObj.PeekLastManType())
                    {
                        // The entry is removed when no capture object exists yet or when the
                        // requester is the owner, and the stop is then forwarded.
                        _audioCaptureList.Remove(camUnit.Uuid);
                    }
                    else
                    {
                        // A stop from a manager that does not own an active capture is refused.
                        ReqObj.m_nResCode = RES_CODE.TALK_ALREADY_ON;
                        log.errorf("[REQ] Command({0}/{1}) SeqID({2}) ReqMan({3}) CamUuid({4}) - Another ReqMan({5}) is using talk, Skip Talk Control, ResCode -> {6}",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.PeekLastManType(), camUnit.Uuid, acInfo.m_nReqManType, ReqObj.m_nResCode);
                        return OnResponseEx(ReqObj);
                    }
                }
                else if (ctrl.m_nControl == MEDIA_CONTROL.TALK_UPDATE)
                {
                    // An update for an absent session, or from a non-owner, returns COMPLETE
                    // without forwarding and without calling OnResponseEx.
                    if (acInfo == null || acInfo.m_nReqManType != ReqObj.PeekLastManType())
                    {
                        return (int)RES_CODE.COMPLETE;
                    }
                }
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_MEDIA_CONTROL);
            }

            // Reached only when the control's UUID does not resolve to a channel.
            ReqObj.m_nResCode = RES_CODE.UNIT_IS_NULL;
            return OnResponseEx(ReqObj);
        }

        /// <summary>
        /// Variant of Req_MediaTalk that allows a forced start and does not check ownership on stop
        /// or update.
        /// </summary>
        private int Req_TalkAction(RequestObj ReqObj)
        {
            MediaTalkCtrl ctrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
            Unit camUnit = Units.inst().GetChannel(ctrl.Uuid);

            if (camUnit != null)
            {
                if (ctrl.m_nControl == MEDIA_CONTROL.TALK_START)
                {
                    AudioCaptureInfo acInfo;
                    _audioCaptureList.TryGetValue(camUnit.Uuid, out acInfo);
                    if (acInfo != null)
                    {
                        // A forced start pre-empts a session owned by any manager other than OS
                        // communication; a session owned by OS communication is never pre-empted.
                        if (ctrl.bForcedTalkStart)
                        {
                            bool bRetry = false;
                            if (acInfo.m_nReqManType != MAN_TYPE.MAN_OS_COMMUNICATION)
                            {
                                bRetry = true;
                                log.infof("[REQ] Req_TalkAction - CamUuid({0}) ReqManType({1}) - Talk STOP for Mgmt Talk START Command", camUnit.Uuid, acInfo.m_nReqManType);
                            }
                            else                                                          
                            {   
                                log.infof("[REQ] Req_TalkAction - CamUuid({0}) ReqManType({1}) - Already On Talking, Skip Talk Control", camUnit.Uuid, acInfo.m_nReqManType);
                                ReqObj.m_nResCode = RES_CODE.TALK_ALREADY_ON;
                                return OnResponseEx(ReqObj);
                            }

                            if (bRetry)
                            {
                                // The request is turned into a stop and sent on. Res_TalkAction
                                // then sees bForcedTalkStart with TALK_STOP and re-issues it as a
                                // start. The old entry is not removed here.
                                ctrl.m_nControl = MEDIA_CONTROL.TALK_STOP;
                                return RequestEx(ref ReqObj, MAN_TYPE.MAN_MEDIA_CONTROL);
                            }
                        }
                        else
                        {
                            log.infof("[REQ] Req_TalkAction - CamUuid({0}) ReqManType({1}) - Already On Talking, Skip Talk Control", camUnit.Uuid, acInfo.m_nReqManType);
                            ReqObj.m_nResCode = RES_CODE.TALK_ALREADY_ON;
                            return OnResponseEx(ReqObj);
                        }

                    }
                    else
                    {
                        _audioCaptureList.Add(camUnit.Uuid, new AudioCaptureInfo(camUnit.Uuid, ReqObj.PeekLastManType(), ReqObj.m_nSessID, ctrl.m_lstEntry[0]));
                    }
                }
                else if (ctrl.m_nControl == MEDIA_CONTROL.TALK_STOP)
                {
                    // A stop removes the entry whoever owns it, before media control confirms.
                    _audioCaptureList.Remove(camUnit.Uuid);  
                }
                else if (ctrl.m_nControl == MEDIA_CONTROL.TALK_UPDATE)
                {
                    // An update is forwarded only when a session exists for the camera, regardless
                    // of owner.
                    if (!_audioCaptureList.ContainsKey(camUnit.Uuid))
                    {
                        return (int)RES_CODE.COMPLETE;
                    }
                }
                return RequestEx(ref ReqObj, MAN_TYPE.MAN_MEDIA_CONTROL);
            }

            ReqObj.m_nResCode = RES_CODE.UNIT_IS_NULL;
            log.warn("Req_TalkAction - camUnit is null");
            return OnResponseEx(ReqObj);
        }
        #endregion
    
        #region -- Response Method --
        /// <summary>
        /// Completes the talk cycle started by Req_TalkAction. On success m_lstData[1] must be a
        /// TalkInfo; on failure the camera's entry is dropped whatever the control type.
        /// </summary>
        private int Res_TalkAction(RequestObj ResObj)
        {
            MediaTalkCtrl ctrl = (MediaTalkCtrl)ResObj.m_lstData[0];
            if (ResObj.m_nResCode == RES_CODE.COMPLETE)
            {
                TalkInfo info = (TalkInfo)ResObj.m_lstData[1];
                UpdateAudioCaptureStatus(ctrl, info, ResObj.PeekLastManType(), ResObj.m_nSessID, ResObj.m_nSeqID);

                // Second stage of a forced start: after the pre-empting stop completes, a
                // MEDIA_TALK_CONDITION stop event is announced and the same request is resent as
                // TALK_START. Because the control is then TALK_START, this branch is not taken for
                // the next response.
                if (ctrl.bForcedTalkStart && ctrl.m_nControl == MEDIA_CONTROL.TALK_STOP && ResObj.m_nParam == (int)RES_CODE.COMPLETE)
                {
                    var condEvt = new EventObj(EVENT_TYPE.MEDIA_TALK_CONDITION);
                    var ctrlA = new MediaCtrl();
                    ctrlA.m_nControl = MEDIA_CONTROL.TALK_STOP;
                    ctrlA.Uuid = ctrl.Uuid;
                    ctrlA.ParentUuid = ctrl.ParentUuid;
                    condEvt.m_Uuid = ctrl.Uuid;
                    condEvt.m_ParentUuid = ctrl.ParentUuid;
                    condEvt.m_lstData.Add(ctrlA);

                    OnEventEx(condEvt, null);
                    ResObj.m_nParam = 1;
                    ctrl.m_nControl = MEDIA_CONTROL.TALK_START;
                    return RequestEx(ref ResObj, MAN_TYPE.MAN_MEDIA_CONTROL);
                }

                return OnResponseEx(ResObj);
            }

            // Any failed response, whether start or stop, releases the reservation.
            _audioCaptureList.Remove(ctrl.Uuid);        
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Only a failed TALK_START releases the entry. Failed stops and updates keep it, and
        /// successful responses are passed on unchanged.
        /// </summary>
        private int Res_MediaTalkStatus(RequestObj ResObj)
        {
            if (ResObj.m_nResCode != RES_CODE.COMPLETE)
            {
                MediaTalkCtrl ctrl = (MediaTalkCtrl)ResObj.m_lstData[0];
                if (ctrl.m_nControl == MEDIA_CONTROL.TALK_START)
                {
                    _audioCaptureList.Remove(ctrl.Uuid);
                }
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>
        /// Reads m_lstData[1] as TalkInfo before checking the result, so both entries must be
        /// present even on failure. It returns COMPLETE without calling OnResponseEx, unlike the
        /// other response handlers.
        /// </summary>
        private int Res_MediaTalkControl(RequestObj ReqObj)
        {
            MediaTalkCtrl ctrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
            TalkInfo info = (TalkInfo)ReqObj.m_lstData[1];

            if (ReqObj.m_nResCode != RES_CODE.COMPLETE)
            {
                if (ctrl.m_nControl == MEDIA_CONTROL.TALK_START)
                {
                    _audioCaptureList.Remove(ctrl.Uuid);
                }
            }
            else
            {
                UpdateAudioCaptureStatus(ctrl, info, ReqObj.PeekLastManType(), ReqObj.m_nSessID, ReqObj.m_nSeqID);
            }

            return (int)RES_CODE.COMPLETE;
        }
        #endregion

    }
}
