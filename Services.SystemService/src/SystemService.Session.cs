/*
 * Implements the session side of the system service: starting and stopping the service, logging in
 * and out, and merging device-connection results into the shared data center. Requests are passed
 * to other managers through RequestEx, and results go back to the caller through OnResponse or
 * OnResponseEx. The three Notify helpers fan a request or event out to every registered manager or
 * input sink except the ones named as owners, so the originator does not receive its own
 * broadcast. State shared across these methods is dataCenter (cleared on start, stop and logout),
 * m_nStatus (the login state) and mediaProvider (media play and stop status).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using Library.Logger;
using static RENSATO.SSM.Libraries.DataStructure.EventObj;
using System.Diagnostics.Eventing.Reader;
using System.Threading;
using static mediaserver.weldelor.objects.RequestObj;

namespace Services.SystemService
{
  public partial class SystemService : BaseMan
  {
    #region internal method

    /// <summary>
    /// Broadcasts a request to every input manager except the two owner types, then sends an
    /// equivalent event to every input sink except the owners and the alert manager, and always
    /// returns success.
    /// </summary>
    private int NotifyRequestWithoutOwner(RequestObj ReqObj, MAN_TYPE nOwnerMan, MAN_TYPE nOwnerMan2)
    {
      var arrManInfo = GetInputList();
      var arrInputSink = GetInputSinkList();

      // 서브명령 변경(alert manager를 통해 request와 event 모두 날아가기 때문에 예외처리)
      ReqObj.m_nSubCommand = (ReqObj.m_nSubCommand == SUB_REQ_TYPE.REQ_ALERT_NEW) ? SUB_REQ_TYPE.REQ_EVENT_ALERT_NEW 
                           : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.REQ_ALERT_CHG) ? SUB_REQ_TYPE.REQ_EVENT_ALERT_CHG 
                           : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.REQ_ALERT_DEL) ? SUB_REQ_TYPE.REQ_EVENT_ALERT_DEL 
                                                                                  : ReqObj.m_nSubCommand;

      // request
      foreach (var man in arrManInfo)
      {
        // Each manager gets its own RequestObj with a fresh sequence ID, but m_lstData is assigned
        // from the source request rather than rebuilt, so the source request's item list is handed
        // to every copy.
        if (man.DestManType != nOwnerMan && man.DestManType != nOwnerMan2)
        {
          var newReqObj = new RequestObj(ReqObj.m_nCommand, ReqObj.m_nSubCommand);
          newReqObj.m_nParam = ReqObj.m_nParam;
          newReqObj.m_nSeqID = GetNextSeqID();
          newReqObj.m_lstData = ReqObj.m_lstData;

          man.Request(ref newReqObj);
        }
      }

      // event
      foreach (var inputSink in arrInputSink)
      {
        // Alert-manager sinks are skipped for the event pass because they are still reached by the
        // request pass above.
        if (inputSink.DestManType != nOwnerMan && inputSink.DestManType != nOwnerMan2 && inputSink.DestManType != MAN_TYPE.MAN_ALERT)
        {
          // create event
          var evtObj = new EventObj();
          // Only the listed request commands have an event equivalent; any other command, such as
          // the start and shutdown notifications sent from this file, becomes EVT_NONE with
          // EVT_SUBCMD_NONE.
          evtObj.m_nCommand = (ReqObj.m_nCommand == REQ_TYPE.LOGIN) ? EVENT_TYPE.LOGIN
                            : (ReqObj.m_nCommand == REQ_TYPE.LOGOUT) ? EVENT_TYPE.LOGOUT
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_REGIST) ? EVENT_TYPE.MONITOR
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_UNREGIST) ? EVENT_TYPE.UNMONITOR
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_REALTIME) ? EVENT_TYPE.REALTIME
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_SETUP) ? EVENT_TYPE.CTRL_SETUP
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_SETUP_SAVE) ? EVENT_TYPE.CTRL_SETUP_SAVE
                            : (ReqObj.m_nCommand == REQ_TYPE.CTRL_STATUS) ? EVENT_TYPE.DEVICE_STATUS
                                                                          : EVENT_TYPE.EVT_NONE;
          evtObj.m_nSubCommand = (ReqObj.m_nSubCommand == SUB_REQ_TYPE.NEW) ? SUB_EVENT_TYPE.NEW
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.UPDATE) ? SUB_EVENT_TYPE.UPDATE
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.CHANGE) ? SUB_EVENT_TYPE.CHANGE
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.DELETE) ? SUB_EVENT_TYPE.DELETE
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.RESET) ? SUB_EVENT_TYPE.RESET
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.REBOOT) ? SUB_EVENT_TYPE.REBOOT
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.UPGRADE) ? SUB_EVENT_TYPE.UPGRADE
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.RECOVERY) ? SUB_EVENT_TYPE.RECOVERY
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.BACKUP) ? SUB_EVENT_TYPE.BACKUP
                               : (ReqObj.m_nSubCommand == SUB_REQ_TYPE.REQ_STATUS_AGENT_UPGRADE) ? SUB_EVENT_TYPE.EVT_STATUS_AGENT_UPGRADE
                                                                                                 : SUB_EVENT_TYPE.EVT_SUBCMD_NONE;
          // For these four commands the event's uuid comes from the first data item, so those
          // requests must carry at least one item.
          if (ReqObj.m_nCommand == REQ_TYPE.LOGIN || ReqObj.m_nCommand == REQ_TYPE.CTRL_REGIST || ReqObj.m_nCommand == REQ_TYPE.CTRL_UNREGIST || ReqObj.m_nCommand == REQ_TYPE.CTRL_REALTIME)
          {
            evtObj.m_Uuid = ReqObj.m_lstData[0].Uuid;
          }
          evtObj.m_nParam = ReqObj.m_nParam;
          evtObj.m_lstData = ReqObj.m_lstData;

          // event to input sink
          inputSink.OnEvent(evtObj);
        }
      }

      return RESULT.RES_SUCCESS;
    }

    /// <summary>
    /// Re-sends an event to every input sink whose manager type matches neither owner, giving each
    /// sink its own EventObj that carries the same command, uuid, parameter and data list.
    /// </summary>
    private int NotifyEventWithoutOwner(EventObj EvtObj, MAN_TYPE nOwnerMan, MAN_TYPE nOwnerMan2)
    {
      var arrInputSink = GetInputSinkList();

      foreach (var inputSink in arrInputSink)
      {
        if (inputSink.DestManType != nOwnerMan && inputSink.DestManType != nOwnerMan2)
        {
          var evtObj = new EventObj(EvtObj.m_nCommand, EvtObj.m_nSubCommand);
          evtObj.m_Uuid = EvtObj.m_Uuid;
          evtObj.m_nParam = EvtObj.m_nParam;
          evtObj.m_lstData = EvtObj.m_lstData;

          // event to input sink
          inputSink.OnEvent(evtObj);
        }
      }

      return RESULT.RES_SUCCESS;
    }

    /// <summary>
    /// Unlike the type-based helpers, this one excludes a single sink by manager ID and only
    /// delivers to sinks whose type is MAN_CONTROL.
    /// </summary>
    private int NotifyEventToAllMonitoringViewWithoutOwner(EventObj EvtObj, uint nOwnerMan)
    {
      var arrInputSink = GetInputSinkList();

      foreach (var inputSink in arrInputSink)
      {
        if (inputSink.DestManID != nOwnerMan && inputSink.DestManType == MAN_TYPE.MAN_CONTROL)
        {
          var evtObj = new EventObj(EvtObj.m_nCommand, EvtObj.m_nSubCommand);
          evtObj.m_Uuid = EvtObj.m_Uuid;
          evtObj.m_nParam = EvtObj.m_nParam;
          evtObj.m_lstData = EvtObj.m_lstData;

          // event to input sink
          inputSink.OnEvent(evtObj);
        }
      }

      return RESULT.RES_SUCCESS;
    }
    #endregion


    #region control method
  
    uint GetNextMediaID()
    {
      return mediaProvider.GetNextMediaID();
    }


    /// <summary>
    /// Resets the data center, installs a new SystemInfo and broadcasts a start request that
    /// carries it as its only data item.
    /// </summary>
    int Req_ServiceStart(RequestObj ReqObj)
    {
      // initialize
      this.dataCenter.Clear();
      this.dataCenter.SysInfo = new SystemInfo();

      // notify request
      RequestObj reqNonfiyObj = new RequestObj(REQ_TYPE.SATRT);
      reqNonfiyObj.m_lstData.Add(this.dataCenter.SysInfo);
      // The first excluded type is the requester's last manager, or MAN_NONE when there is no
      // request. The second is the enum sum of MAN_UI and MAN_CCTV_W2K_PROCESS, so only a manager
      // whose DestManType equals that summed value is skipped.
      NotifyRequestWithoutOwner(reqNonfiyObj, ReqObj?.PeekLastManType() ?? MAN_TYPE.MAN_NONE, MAN_TYPE.MAN_UI + (int)MAN_TYPE.MAN_CCTV_W2K_PROCESS);

      // response (client request인 경우에만 response)
      if (ReqObj != null)
      {
        OnResponse(ReqObj);
      }

      return RESULT.RES_SUCCESS;
    }

    /// <summary>
    /// Clears the data center and all media agents before telling the other managers to shut down.
    /// When there is a client request, it returns the OnResponse result, not a fixed success.
    /// </summary>
    int Req_ServiceStop(RequestObj ReqObj)
    {
      // clear
      this.dataCenter.Clear();
      mediaProvider.DeleteMediaAgentAll();

      // notify request
      RequestObj reqNonfiyObj = new RequestObj(REQ_TYPE.SHUTDOWN);
      NotifyRequestWithoutOwner(reqNonfiyObj, ReqObj?.PeekLastManType() ?? MAN_TYPE.MAN_NONE, MAN_TYPE.MAN_NONE);

      // response (client request인 경우에만 response)
      if (ReqObj != null)
      {
        return OnResponse(ReqObj);
      }

      return RESULT.RES_SUCCESS;
    }
    #endregion

    #region Auth
    /// <summary>
    /// A login that arrives while the status is already SVR_INIT_DONE is answered at once with
    /// RES_ALREADY_LOGIN and is not sent to the web server.
    /// </summary>
    int Req_LogIn(RequestObj ReqObj)
    {
      // duplication login
      if (this.m_nStatus == SERVICE_STATUS.SVR_INIT_DONE)
      {
        ReqObj.m_nResCode = RES_CODE.RES_ALREADY_LOGIN;
        return OnResponse(ReqObj);
      }

      // authentication
      return RequestEx(ref ReqObj, MAN_TYPE.MAN_WEB_SERVER);
    }

    /// <summary>
    /// The caller is answered first in every case. Only a successful login changes m_nStatus and
    /// triggers the follow-up requests.
    /// </summary>
    int Res_LogIn(RequestObj ResObj)
    {
      // response
      OnResponseEx(ResObj);

      // On failure the response code is returned as the method's result and the status stays
      // unchanged.
      if (ResObj.m_nResCode != RES_CODE.RES_SUCCESS)
      {
        return (int)ResObj.m_nResCode;
      }

      // success, status change
      this.m_nStatus = SERVICE_STATUS.SVR_INIT_DONE;

      // request user info to web server
      RequestObj reqUserInfoObj = new RequestObj(REQ_TYPE.USER_INFO, SUB_REQ_TYPE.GET);
      reqUserInfoObj.m_nSeqID = GetNextSeqID();
      RequestEx(ref reqUserInfoObj, MAN_TYPE.MAN_WEB_SERVER);

      // request every object of the logged-in system (the data service answers ALL_NODE;
      // Res_GetObject stores the answer in the data center)
      RequestObj reqAllNodeObj = new RequestObj(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.ALL_NODE);
      reqAllNodeObj.m_nSeqID = GetNextSeqID();
      RequestEx(ref reqAllNodeObj, MAN_TYPE.MAN_WEB_SERVER);

      return RESULT.RES_SUCCESS;
    }

    /// <summary>
    /// Event-driven login follows the same status change as Res_LogIn but requests only the user
    /// info, not the ALL_NODE object list.
    /// </summary>
    int Evt_Login(EventObj eventObj)
    {
      // login success, status change
      this.m_nStatus = SERVICE_STATUS.SVR_INIT_DONE;

      // request user info to web server
      RequestObj reqUserInfoObj = new RequestObj(REQ_TYPE.USER_INFO, SUB_REQ_TYPE.GET);
      reqUserInfoObj.m_nSeqID = GetNextSeqID();
      RequestEx(ref reqUserInfoObj, MAN_TYPE.MAN_WEB_SERVER);

      return RESULT.RES_SUCCESS;
    }

    /// <summary>
    /// Logout runs in a fixed order: unregister from the control manager, mark LOGOUT_WAITING,
    /// forward the logout to the web server, optionally raise a logout event, answer the caller,
    /// clear the data center, then broadcast shutdown.
    /// </summary>
    int Req_Logout(RequestObj ReqObj)
    {
      // control service unregist
      // FIX : 동시 실행 숨김 기능 적용
      RequestObj reqObj = new RequestObj(REQ_TYPE.CTRL_UNREGIST);
      RequestEx(ref reqObj, MAN_TYPE.MAN_CONTROL);

      // status change
      this.m_nStatus = SERVICE_STATUS.LOGOUT_WAITING;

      // loginout
      RequestEx(ref ReqObj, MAN_TYPE.MAN_WEB_SERVER);

      // 로그아웃 이벤트
      if (dataCenter.ModelType == MODEL_TYPE.MODEL_CCTV_MW)
      {
        EventObj evtObj = new EventObj(EVENT_TYPE.LOGOUT);
        // The logout event is raised only for the MODEL_CCTV_MW model type.
        OnEventEx(evtObj, null);
      }

      // response
      OnResponse(ReqObj);

      // 주석 : pass에서 사용자 변경시 이전 사용자 데이터 때문에 로그아웃이 동기로 처리되어야 함
      // clear
      this.dataCenter.Clear();

      // FIX : 해당 위치 처리(날아가는 시점 수정)
      // notify request(System Service가 Device Connect 해제)
      RequestObj reqNonfiyObj = new RequestObj(REQ_TYPE.SHUTDOWN);
      // The shutdown broadcast skips both the requester and the web server, which has already
      // received the logout.
      NotifyRequestWithoutOwner(reqNonfiyObj, ReqObj.PeekLastManType(), MAN_TYPE.MAN_WEB_SERVER);
      
      return RESULT.RES_SUCCESS;
    }

    #endregion

    #region control method
    /// <summary>
    /// Routes a device request by command. Agent-process and connection-change requests go straight
    /// to the connection manager. Screen-control and status-change requests first copy the unit's
    /// settings into the stored channel. Any other command returns RES_CANT_FIND.
    /// </summary>
    int Req_DeviceConnect(RequestObj ReqObj)
    {
      // Only the first data item is examined, and it must be a BaseUnit or the request fails with
      // RES_PARSING_ERR.
      var tempObj = ReqObj.m_lstData[0] as BaseUnit;
      if (tempObj == null)
      {
        return RESULT.RES_PARSING_ERR;
      }

      if (ReqObj.m_nCommand == REQ_TYPE.AGENT_PROC_DATA || ReqObj.m_nCommand == REQ_TYPE.DEV_CONN_CHANGE)
      {
        return RequestEx(ref ReqObj, MAN_TYPE.MAN_CONNECTION);
      }
      else if (ReqObj.m_nCommand == REQ_TYPE.CTRL_SCR || ReqObj.m_nCommand == REQ_TYPE.DEV_STATUS_CHANGE)
      {
        // A unit the data center does not know is reported as success without being forwarded.
        var chObj = dataCenter.GetChannel(tempObj.Uuid);
        if (chObj == null)
        {
          return RESULT.RES_SUCCESS;
        }

        // The stored channel is cast to the incoming unit's type, so it is expected to be the same
        // kind of unit as the one in the request.
        if (tempObj is Recorder)
        {
          ((Recorder)chObj).NetInfo = ((Recorder)tempObj).NetInfo.Copy();
          chObj.Disable = tempObj.Disable;
          dataCenter.UpdateChannel(chObj);
        }
        else if (tempObj is Camera)
        {
          ((Camera)chObj).ChannelSubType = ((Camera)tempObj).ChannelSubType;
          ((Camera)chObj).m_lstProfile = new Dictionary<PROFILE_TYPE, ushort>(((Camera)tempObj).m_lstProfile);
          ((Camera)chObj).m_fAngle = ((Camera)tempObj).m_fAngle;
          ((Camera)chObj).m_nInstType = ((Camera)tempObj).m_nInstType;
          ((Camera)chObj).m_nPtclType = ((Camera)tempObj).m_nPtclType;
          ((Camera)chObj).m_nLensType = ((Camera)tempObj).m_nLensType;
          ((Camera)chObj).m_strRPLNumber = ((Camera)tempObj).m_strRPLNumber;
          ((Camera)chObj).m_bVideoOn = ((Camera)tempObj).m_bVideoOn;
          ((Camera)chObj).m_bAudioOn = ((Camera)tempObj).m_bAudioOn;
          ((Camera)chObj).m_bCovert = ((Camera)tempObj).m_bCovert;
          ((Camera)chObj).m_strShortCut = ((Camera)tempObj).m_strShortCut;
          ((Camera)chObj).NetInfo = ((Camera)tempObj).NetInfo.Copy();
          chObj.Disable = tempObj.Disable;
          // A panorama camera receives the common camera fields above plus its frame rate and
          // profile type.
          if (tempObj is PanoramaCamera)
          {
            ((PanoramaCamera)chObj).m_nFrameRate = ((PanoramaCamera)tempObj).m_nFrameRate;
            ((PanoramaCamera)chObj).m_nProfileType = ((PanoramaCamera)tempObj).m_nProfileType;
          }
          dataCenter.UpdateChannel(chObj);
        }

        return RequestEx(ref ReqObj, MAN_TYPE.MAN_CONNECTION);
      }

      return RESULT.RES_CANT_FIND;
    }

    /// <summary>
    /// Merges a connection result into the data center. The response is rebuilt from the stored
    /// channels, possibly with a recorder's sub-channels added, and is then answered, media is
    /// started or stopped, and a connection success or failure event is broadcast.
    /// </summary>
    int Res_DeviceConnect(RequestObj ResObj)
    {
      // The last manager type is read before the data list is rewritten, so the final broadcast
      // can skip the originator.
      var lastMan = ResObj.PeekLastManType();
      var isChangeStatus = false;

      // The data center stays locked while the stored channels are updated, until the UnLock after
      // the loop.
      dataCenter.Lock();

      // 상태 점검
      var tempList = ResObj.m_lstData.FindAll(obj => obj is BaseUnit);
      var tempTransmitData = new List<BaseObj>();
      // The response list is emptied and refilled only with stored channels that match an incoming
      // unit by both uuid and runtime type. Unmatched units are dropped from the reply.
      ResObj.m_lstData.Clear();
      foreach (BaseUnit _temp in tempList)
      {
        // for find channel
        var _channel = dataCenter.GetChannel(_temp.Uuid);
        if (_channel == null || _temp.GetType() != _channel.GetType())
        {
          continue;
        }

        // 상태 저장(변경 체크)
        var _oldStatus = _channel.Status;
        // isChangeStatus becomes true if any matched channel's status differs, even when the
        // online bit itself is unchanged.
        if (_channel.Status != _temp.Status)
        {
          isChangeStatus = true;
        }

        // 상태 변경
        _channel.Status = _temp.Status;

        //  online:1
        if ((_temp.Status & ENTITY_STATUS.ENTITY_STATUS_STATUS_SHIFT) == ENTITY_STATUS.ENTITY_STATUS_STATUS_ONLINE || ResObj.m_nResCode == RES_CODE.RES_FAIL_URI)
        {
          // agent device 항목 저장
          _channel.Capability = _temp.Capability;
          // Capability and device details are copied only when the masked status equals the online
          // value, or when the whole response carries RES_FAIL_URI.
          _channel.Capability2 = _temp.Capability2;
          _channel.PeerAddress = _temp.PeerAddress;
          _channel.Name2 = _temp.Name2; // add 2009.12.15

          if (_temp is MediaGateway)
          {
            ((MediaGateway)_channel).m_bTranscoderLicense = ((MediaGateway)_temp).m_bTranscoderLicense;
          }
          else if (_temp is Recorder)
          {
            ((Recorder)_channel).UserAuthorityKey = ((Recorder)_temp).UserAuthorityKey;
            ((Recorder)_channel).SetupURI = ((Recorder)_temp).SetupURI;

            _channel.Disable = _temp.Disable;
          }
          else if (_temp is Camera)
          {
            // save channel info
            ((Camera)_channel).PtzCap = ((Camera)_temp).PtzCap;
            ((Camera)_channel).SetupURI = ((Camera)_temp).SetupURI;
            ((Camera)_channel).m_nVideoCodecCap = ((Camera)_temp).m_nVideoCodecCap;
            ((Camera)_channel).m_nAudioCodecCap = ((Camera)_temp).m_nAudioCodecCap;
            ((Camera)_channel).m_nPlayCap = ((Camera)_temp).m_nPlayCap;
            ((Camera)_channel).m_nSpeedCap = ((Camera)_temp).m_nSpeedCap;
            ((Camera)_channel).m_nSlowSpeedCap = ((Camera)_temp).m_nSlowSpeedCap;
            ((Camera)_channel).m_AudioOutInfo = ((Camera)_temp).m_AudioOutInfo;
            _channel.Disable = _temp.Disable;

            // 상용/순찰 감시화면인 경우, CCTV 카메라 장치 연결가능 정보 온라인 시 초기화
            if (
                 (_oldStatus & ENTITY_STATUS.ENTITY_STATUS_STATUS_SHIFT) != (((Camera)_temp).Status & ENTITY_STATUS.ENTITY_STATUS_STATUS_SHIFT) &&
                 (((Camera)_temp).Status & ENTITY_STATUS.ENTITY_STATUS_STATUS_SHIFT) == ENTITY_STATUS.ENTITY_STATUS_STATUS_ONLINE
               )
            {
              // A covert camera counts as hidden when the user lacks CAP_OP_MON_COV_CAM permission
              // for that camera.
              var isCovert = (((Camera)_channel).m_bCovert && dataCenter.CheckUserPermission(((Camera)_temp).Uuid, USER_CAP.CAP_OP_MON_COV_CAM) == false);
              // A camera is queued for playback only when it has just turned online, is not
              // disabled, is not hidden, and has the video capability bit set.
              if (
                   ((Camera)_temp).Disable == false &&
                   isCovert == false &&
                   ((int)((Camera)_channel).Capability & (int)ENTITY_CAP.ENTITY_CAP_VIDEO) == (int)ENTITY_CAP.ENTITY_CAP_VIDEO
                 )
              {
                tempTransmitData.Add(_channel);
              }
            }
          }
          else if (_temp is Sensor)
          {
            ((Sensor)_channel).m_lstCameraGuid.Clear();
            ((Sensor)_channel).m_lstCameraGuid.AddRange(((Sensor)_temp).m_lstCameraGuid);
          }
          else if (_temp is Relay)
          {
          }

          else if (_temp is Epos)
          {
            ((Epos)_channel).m_lstCameraGuid.Clear();
            ((Epos)_channel).m_lstCameraGuid.AddRange(((Epos)_temp).m_lstCameraGuid);
          }
        }
        // update dataCenter item
        dataCenter.UpdateChannel(_channel);

        // save result device
        ResObj.m_lstData.Add(_channel);

        // A media-status failure is logged at debug level and does not stop the remaining units
        // from being merged.
        try
        {
          if (tempTransmitData.Count > 0)
          {
            mediaProvider.ChangeMediaStatus(tempTransmitData, EVENT_TYPE.PLAY);
          }
        }
        catch(Exception ex)
        {
          logger.Debug(string.Format("[EXCEPTION] SystemService.Res_DeviceConnect() m_MedProvider.ChangeMediaStatus : {0}", ex.Message));
        }
      }
      dataCenter.UnLock();

      // FIX : 상태가 변경되었기 때문에 연결아이콘 처리를 위해 노드 추가
      // 1. 레코더 상태가 변경되었을 때에만 처리하면 되며
      // 2. 전달된 데이터는 무조건 1건이다
      var ch = ResObj.m_lstData as List<BaseObj>;
      // Sub-channel expansion needs three conditions: a status change, exactly one merged unit,
      // and that unit being a Recorder. For example, a recorder going offline with four cameras
      // yields five items, all carrying the recorder's status.
      if (isChangeStatus == true && ch.Count == 1 && ch[0] is Recorder)
      {
        dataCenter.Lock();
        List<BaseUnit> subChList = new List<BaseUnit>();
        var beforeRecdoerChannel = ResObj.m_lstData[0] as BaseUnit;
        dataCenter.GetSubChannels(beforeRecdoerChannel.Uuid, ref subChList);

        // 하위 채널 생성
        for(int i=0; i < subChList.Count; ++i)
        {
          var subChannel = subChList[i];
          // Each sub-channel takes the recorder's status before it is appended to the response.
          subChannel.Status = beforeRecdoerChannel.Status;
          ResObj.m_lstData.Add(subChannel);
        }
        dataCenter.UnLock();
      }

      // response
      var result = OnResponseEx(ResObj);

      // media provider, 상용, 순찰, 재생만 처리
      var listCamera = ResObj.m_lstData.FindAll(obj => obj is Camera);
      // Every camera in the final list, sub-channels included, is set to PLAY on success and to
      // STOP on any other result code.
      if (ResObj.m_nResCode == RES_CODE.RES_SUCCESS)
      {
        mediaProvider.ChangeMediaStatus(listCamera, EVENT_TYPE.PLAY);
      }
      else
      {
        mediaProvider.ChangeMediaStatus(listCamera, EVENT_TYPE.STOP);

        // 미연결 장치(실시간 or 재생) 전환 후 장치 연결시 커서 점유권한 체크
        if (ResObj.m_lstData.Count > 0 && ResObj.m_lstData[0] is Recorder)
        {
          var _recorderInfo = (Recorder)ResObj.m_lstData[0];
          var _authAgent = deviceAuthStatus.GetAuthAgent(_recorderInfo.Uuid);
          // An authority search runs only when a connection fails for a recorder whose auth agent
          // exists and holds an authority above zero.
          if (_authAgent != null && _authAgent.Authority > 0)
          {
            // cursor auth check
            RequestObj _reqObj = new RequestObj(REQ_TYPE.DEV_AUTH_RELATION_SEARCH, SUB_REQ_TYPE.REQ_AUTH_RELATION_SEARCH);
            var authCond = new SearchAuthority();
            authCond.Uuid = _recorderInfo.Uuid;
            authCond.ParentUuid = _recorderInfo.ParentUuid;
            _reqObj.m_lstData.Add(authCond);
            Req_SearchAuthority(ref _reqObj);
          }
        }
      }

      // connection change event
      var evtObj = new EventObj(ResObj.m_nResCode == RES_CODE.RES_SUCCESS ? EVENT_TYPE.DEV_CONN_SUCCESS : EVENT_TYPE.DEV_CONN_FAIL);
      // iv1674 장비 연결 상태시 PTZ Reset 처리 되기 때문에 DEVICE 연결은 감시, PTZ만 적용하도록
      if (evtObj.m_nCommand == EVENT_TYPE.DEV_CONN_SUCCESS)
        evtObj.m_nSubCommand = SUB_EVENT_TYPE.DEV_CONN_SUCCESS;
      // The uuid is taken from index 0 only when at least one unit remains in the list.
      if (ResObj.m_lstData.Count > 0)
        evtObj.m_Uuid = (ResObj.m_lstData[0] as BaseUnit).Uuid;
      // The event carries the same merged list that was sent in the response. Its subcommand is
      // set only on success.
      evtObj.m_lstData.AddRange(ResObj.m_lstData);
      // The event reaches every input sink except those whose type matches the manager that sent
      // the response.
      NotifyEventWithoutOwner(evtObj, lastMan, MAN_TYPE.MAN_NONE);

      // The method's result is the OnResponseEx result, not the connection's response code.
      return result;
    }

    #endregion
  }
}
