using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.service;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;

namespace mediaserver.deviceold
{
    /// <summary>
    /// The device manager of the media gateway. SystemMan sends it the device requests of its
    /// VIEW and CONTROL inputs (camera connect/disconnect, media open/close/control, talk start/stop, PTZ and preset list, record
    /// start/stop, recorder searches and their grant, session logout, camera and device delete, object
    /// update, RTSP reconnection, camera video info, recorder initialize/import); it runs them on its DeviceCenter and the
    /// recorder service and answers through the sink of the input they came by. Device connect and disconnect reach
    /// SystemMan as EVT_DEV_CONNECT / EVT_DEV_DISCONNECT events carrying the camera.
    /// </summary>
    public class DeviceMan : BaseMan
    {
        private readonly Log log;
        private readonly DeviceCenter _deviceCenter;

        public DeviceCenter Center { get { return _deviceCenter; } }

        public DeviceMan()
        {
            log = Logs.GET(GetType());
            m_nManType = MAN_TYPE.DEVICE_MAN;
            m_nStatus = SERVICE_STATUS.SERVICE_STOPPED;
            _deviceCenter = new DeviceCenter(this);
            _deviceCenter.OnConnectionChanged = OnDeviceConnectionChanged;
        }

        /// <summary>
        /// Joins one of SystemMan's inputs (VIEW, CONTROL): the input's requests come to Request,
        /// and answers and events go back through the sink made for it. The sink is keyed by the
        /// type SystemMan pushes as requestor, so OnResponseEx finds it.
        /// </summary>
        public override int AcceptInput(IManInput Input)
        {
            if (Input == null)
            {
                return -1;
            }
            IDeviceInputSink sink = new IDeviceInputSink(this, Input.DestManType);
            sink.AcceptInput(Input);
            if (Input.Man != null)
            {
                sink.DestManType = Input.Man.GetManType();
            }
            AddInputSink(sink);
            return 0;
        }

        public override int ServiceStart()
        {
            _deviceCenter.Start();
            m_nStatus = SERVICE_STATUS.RUNNING;
            return 0;
        }

        public override int ServiceStop()
        {
            _deviceCenter.Stop();
            m_nStatus = SERVICE_STATUS.SERVICE_STOPPED;
            return 0;
        }

        public void Release()
        {
            _deviceCenter.Dispose();
            Lombok.device_service.xns_release();
            ClearInputSink();
        }

        public override int Request(ref RequestObj ReqObj)
        {
            try
            {
                switch (ReqObj.m_nCommand)
                {
                    case REQ_TYPE.CAMERA_CONNECT:
                    case REQ_TYPE.DEVICE_CONNECT:
                        return _deviceCenter.Req_Connect(ReqObj, OnResponse);
                    case REQ_TYPE.CAMERA_DISCONNECT:
                    case REQ_TYPE.DEVICE_DISCONNECT:
                        return _deviceCenter.Req_Disconnect(ReqObj, OnResponse);
                    case REQ_TYPE.MEDIA_OPEN:
                        return _deviceCenter.Req_MediaOpen(ReqObj);
                    case REQ_TYPE.MEDIA_CLOSE:
                        return _deviceCenter.Req_MediaClose(ReqObj);
                    case REQ_TYPE.MEDIA_CONTROL:
                        return _deviceCenter.Req_MediaControl(ReqObj);
                    case REQ_TYPE.PTZ_CONTROL:
                        return _deviceCenter.Req_PtzControl(ReqObj);
                    case REQ_TYPE.REQ_GET:      // the preset list of a PTZ camera (025 ptzconfig.cgi sends a PtzCtrl)
                        if (ReqObj.m_lstData.Exists(o => o is RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl))
                        {
                            return _deviceCenter.Req_PtzControl(ReqObj);
                        }
                        goto default;
                    case REQ_TYPE.DEVICE_RECORD_START:
                        return _deviceCenter.Req_Record(ReqObj, true);
                    case REQ_TYPE.DEVICE_RECORD_STOP:
                        return _deviceCenter.Req_Record(ReqObj, false);
                    case REQ_TYPE.SEARCH_CALENDAR:
                        return _deviceCenter.Req_SearchRecorder(ReqObj, true);
                    case REQ_TYPE.SEARCH_TIMELINE:
                    case REQ_TYPE.SEARCH_TIME:
                        return _deviceCenter.Req_SearchRecorder(ReqObj, false);
                    case REQ_TYPE.OVERLAP_TRACK_INFO:
                        return _deviceCenter.Req_SearchRecorderOverlap(ReqObj);
                    case REQ_TYPE.GET_SEARCH_INFO:
                        return _deviceCenter.Req_SearchInfo(ReqObj);
                    case REQ_TYPE.LOG_OUT_SESSION:
                        _deviceCenter.CloseMediaByClientSession(ReqObj.m_nSessID);
                        ReqObj.m_nResCode = RES_CODE.OK;
                        return OnResponse(ReqObj);
                    case REQ_TYPE.DELETE_OBJECT:
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.CAMERA_REGIST)
                        {
                            return _deviceCenter.Req_DeleteCamera(ReqObj, OnResponse);
                        }
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_CONNECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.DEVICE_REGIST)
                        {
                            return _deviceCenter.Req_Disconnect(ReqObj, OnResponse);
                        }
                        goto default;
                    case REQ_TYPE.CAMERA_REQUEST:
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_CAM_FAILOVER_DISCONNECT_REQ)
                        {
                            return _deviceCenter.Req_DeleteCamera(ReqObj, OnResponse);
                        }
                        goto default;
                    case REQ_TYPE.UPDATE_OBJECT:
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_ADD || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE || ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_CONFIG_SET)
                        {
                            return _deviceCenter.Req_Update(ReqObj, OnResponse);
                        }
                        if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.SUB_REQ_DEVICE_DELETE)
                        {
                            return _deviceCenter.Req_Disconnect(ReqObj, OnResponse);
                        }
                        goto default;
                    case (REQ_TYPE)(((int)REQ_TYPE.EVT << 6) | (int)SUB_EVENT_TYPE.RTSP_RECONNECTION):
                        return _deviceCenter.Req_ReopenLiveMedia(ReqObj, OnResponse);
                    case REQ_TYPE.GW_MGR_REQ_FRAME_INFO:
                        return _deviceCenter.Req_VideoInfo(ReqObj, OnResponse);
                    case REQ_TYPE.MEDIA_TALK:
                    case REQ_TYPE.MEDIASERVER_TALK:
                    case REQ_TYPE.REQ_MEDIA:    // a console's talk start/stop, and the talk stop of a session's logout
                        if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is RENSATO.SSM.Libraries.DataStructure.Control.MediaTalkCtrl talk && talk.m_nControl != MEDIA_CONTROL.TALK_SEND)
                        {
                            ReqObj.m_nResCode = Lombok.media_service.changeTalkStatus(ReqObj) == 0 ? RES_CODE.COMPLETE : RES_CODE.COMMON_ERROR;
                            return OnResponse(ReqObj);
                        }
                        goto default;   // the talk audio: the device layer has no code that sends it to a camera
                    case REQ_TYPE.CONFIG_INITIALIZE:
                        ReqObj.m_nResCode = Lombok.recorder_service.Req_SystemConfigInitialize();
                        return OnResponse(ReqObj);
                    case REQ_TYPE.CONFIG_IMPORT:
                        ReqObj.m_nResCode = Lombok.recorder_service.Req_SystemConfigImport();
                        return OnResponse(ReqObj);
                    default:
                        ReqObj.m_nResCode = RES_CODE.NOT_SUPPORT;
                        return OnResponse(ReqObj);
                }
            }
            catch (Exception e)
            {
                log.exception(e);
                ReqObj.m_nResCode = RES_CODE.COMMON_ERROR;
                return OnResponse(ReqObj);
            }
        }

        /// <summary>Answers go to the requester's own callback, else back through the input they came by.</summary>
        public override int OnResponse(RequestObj ResObj)
        {
            if (ResObj.funcOnResponse != null)
            {
                return ResObj.funcOnResponse(ResObj);
            }
            return OnResponseEx(ResObj);
        }

        /// <summary>Events go once to SystemMan (every sink of this manager leads to it).</summary>
        public override int OnEvent(EventObj EvtObj)
        {
            List<IManInputSink> sinks = GetInputSinkList();
            if (sinks.Count == 0)
            {
                return -1;
            }
            return sinks[0].OnEvent(EvtObj);
        }

        /// <summary>
        /// The event carries the device first (the camera's component, as SystemMan looks for it)
        /// and then the camera, each with its new status.
        /// </summary>
        private void OnDeviceConnectionChanged(Unit camera, bool connected)
        {
            EventObj evt = new EventObj(connected ? EVENT_TYPE.EVT_DEV_CONNECT : EVENT_TYPE.EVT_DEV_DISCONNECT);
            evt.m_Uuid = camera.Uuid;
            ENTITY_STATUS status = connected ? ENTITY_STATUS.ON : ENTITY_STATUS.CHANNEL_LOST;
            Unit device = camera is RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent ? camera : mediaserver.weldelor.units.Units.inst().GetChannel(camera.ParentUuid);
            if (device != null && device != camera)
            {
                device.Status = status;
                evt.m_lstData.Add(device);
            }
            camera.Status = status;
            evt.m_lstData.Add(camera);
            OnEvent(evt);
        }
    }

    /// <summary>DeviceMan's end of a SystemMan input: requests arriving on it go to DeviceMan.Request.</summary>
    public class IDeviceInputSink : IManInputSink
    {
        public IDeviceInputSink(BaseMan baseMan, MAN_TYPE nManType)
        {
            m_nManType = nManType;
            m_BaseMan = baseMan;
        }

        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }
}
