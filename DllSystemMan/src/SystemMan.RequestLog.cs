using System;
using System.Linq;
#if WIN
using System.Management;
#else
#endif

using mediaserver.weldelor.log;
using RENSATO.SSM.Libraries;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using mediaserver.service;


namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {

        private const int DeviceChannelType = 8192;
        
        private void DisplayRequestLog(RequestObj ReqObj)
        {
            switch (ReqObj.m_nCommand)
            {
                case REQ_TYPE.REQ_CTRL_INSERT_OBJECT:
                    if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GROUP_ADD_OBJECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.ADD_NAMEDB_OBJECT)
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : DataCount({5}))",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData.Count);
                    }
                    else
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}))",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData[0].Uuid);
                    }
                    break;

                case REQ_TYPE.REQ_CTRL_MODIFY_OBJECT:
                    if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GROUP_ADD_OBJECT || ReqObj.m_nSubCommand == SUB_REQ_TYPE.ADD_NAMEDB_OBJECT)
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : DataCount({5}))",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData.Count);
                    }
                    else
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}))",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData.Count > 0 ? ReqObj.m_lstData[0].Uuid.ToString() : "lstData Count 0");
                    }
                    break;

                case REQ_TYPE.REQ_CTRL_QUERY_OBJECT:
                case REQ_TYPE.REQ_CTRL_QUERY_OBJECT_ACTIVE:
                    {
                        BaseComponent baseComponent = (BaseComponent)ReqObj.m_lstData[0];
                        log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) + string.Format(" : UUID({0})", baseComponent.Uuid)));
                    }
                    break;

                case REQ_TYPE.REQ_MEDIA_PLAY:
                case REQ_TYPE.REQ_MEDIA_PLAY2:
                case REQ_TYPE.REQ_MEDIA_GSI_PLAY:
                case REQ_TYPE.REQ_MEDIA_GSI_PLAY2:
                    {
                        MediaReq playReq = (MediaReq)ReqObj.m_lstData[0];
                        if (ReqObj.PeekLastManType() != MAN_TYPE.MAN_MASTER)
                        {
#pragma warning disable
                            if (playReq.m_nStreamType == STREAM_TYPE.LIVE)
                            {
                                log.debug((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                    ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                    string.Format(" : MID({0}),UUID({1}),VID({2}),TYPE({3}))", playReq.m_nMediaID, playReq.Uuid, playReq.m_nProfile, playReq.m_nStreamType)));
                            }
                            else
                            {
                                if (ReqObj.m_nCommand == REQ_TYPE.REQ_MEDIA_PLAY2)
                                {
                                    if (playReq.m_lstTime.Count > 0)
                                    {
                                        log.debug((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                             ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                             string.Format(" : MID({0}),UUID({1}),VID({2}),TYPE({3}),START({4}),TrackID({5}) AgentMID({6})", playReq.m_nMediaID, playReq.Uuid, playReq.m_nProfile, playReq.m_nStreamType, playReq.m_lstTime[0].m_tStart, playReq.m_nTrackID, playReq.m_nAgentMID)));
                                    }
                                    else
                                    {
                                        log.debug((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                             ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                             string.Format(" : MID({0}),UUID({1}),VID({2}),TYPE({3}),START({4}),TrackID({5}) AgentMID({6})", playReq.m_nMediaID, playReq.Uuid, playReq.m_nProfile, playReq.m_nStreamType, "NULL", playReq.m_nTrackID, playReq.m_nAgentMID)));
                                    }
                                }
                                else
                                    log.debug((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                        string.Format(" : MID({0}),UUID({1}),VID({2}),TYPE({3}) AgentMID({4})", playReq.m_nMediaID, playReq.Uuid, playReq.m_nProfile, playReq.m_nStreamType, playReq.m_nAgentMID)));
                            }
#pragma warning restore
                        }
                    }
                    break;

                case REQ_TYPE.REQ_MEDIA_POS_SEARCH:
                    {
                        PosSearchQuery req = (PosSearchQuery)ReqObj.m_lstData[0];
                        log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                            string.Format(" : START({0}),END({1}),TrackID({2}),TEXT({3}), AllMatch({4}) CaseSensitive({5})",
                                req.m_tStartTime, req.m_tEndTime, req.m_nTrackID, req.m_strText, req.m_bAllMatch, req.m_bCaseSensitive)));
                    }
                    break;

                case REQ_TYPE.REQ_MEDIA_CTRL:
                    {
                        MediaCtrl req = (MediaCtrl)ReqObj.m_lstData[0];
                        
                        if (req.m_nControl == MEDIA_CONTROL.STOP)
                        {
                            log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                string.Format(" : MID({0}),UUID({1}),CTRL({2}),SPD({3}))", req.m_nMediaID, req.Uuid, req.m_nControl, req.m_nSpeed)));
                        } 
                        else
                            log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                string.Format(" : MID({0}),UUID({1}),CTRL({2}),SPD({3}),START({4})", req.m_nMediaID, req.Uuid, req.m_nControl, req.m_nSpeed, req.m_tStart)));
                    }
                    break;

                case REQ_TYPE.REQ_CTRL_TALK:
                    {
                        MediaTalkCtrl talkCtrl = (MediaTalkCtrl)ReqObj.m_lstData[0];
                        string logDb = (string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                    string.Format(" : CTRL({0})", talkCtrl.m_nControl));
                        foreach (MediaTalkCtrl.TalkEntry talkEntry in talkCtrl.m_lstEntry)
                        {
                            logDb += string.Format(" [TALK UUID({0}), MID({1})]", talkEntry.m_Uuid, talkEntry.m_nMediaID);
                        }

                        log.info(logDb);
                    }
                    break;

                case REQ_TYPE.REQ_CTRL_SEARCH_AUTHORITY:
                    {
                        SearchAuthority req = (SearchAuthority)ReqObj.m_lstData[0];
                        string sessionKey = ReqObj.m_lstTempParam.ContainsKey(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.SESSION_KEY) ? ReqObj.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.SESSION_KEY] : "";
                        log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] SessionKey({5})", ReqObj.m_nCommand, ReqObj.m_nSubCommand,
                            ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), sessionKey) + string.Format(" : UUID({0})", req.Uuid)));
                    }
                    break;

                case REQ_TYPE.REQ_UTIL_SEARCH_TIME:
                case REQ_TYPE.REQ_UTIL_SEARCH_TIME_AND_INFO:
                    {
                        SearchTime req = (SearchTime)ReqObj.m_lstData[0];
                        log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]", ReqObj.m_nCommand, ReqObj.m_nSubCommand,
                            ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) + string.Format(" : UUID({0}),START({1}),END({2}) FailoverCheck({3}) TrackID({4})", req.Uuid, req.m_tStart, req.m_tEnd, req.m_bRequestCheckFailOver, req.m_nTrackID)));
                    }
                    break;

                case REQ_TYPE.REQ_PTZ_CTRL:
                    {
                        PtzCtrl req = (PtzCtrl)ReqObj.m_lstData[0];
                        log.info((string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})]",
                                                 ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType()) +
                                                 String.Format(" : PTZ_COMMAND({0}),ACTION({1}, UUID({2}), PUID({3}))", req.m_nCommand, req.m_nAction, req.Uuid, req.ParentUuid)));
                    }
                    break;

                case REQ_TYPE.REQ_UTIL_INFO_SPY:
                    if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GET_CHANNEL_INFO)
                    {
                        if ((int)((Unit)ReqObj.m_lstData[0]).ChannelType == DeviceChannelType)
                        {
                            Unit reqUnit = (Unit)ReqObj.m_lstData[0];
                            Units.inst().GetChannel(reqUnit.ParentUuid);
                            string message1 = string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] nUID({5}),name({6}),Dev",
                                                           ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), reqUnit.Uuid, reqUnit.Name);
                            log.info(message1);
                        }
                        else if (ReqObj.m_lstData[0].DataType == BaseObject.ObjectType.Channel)
                        {
                            BaseComponent reqChannel = (BaseComponent)ReqObj.m_lstData[0];
                            string message1 = string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] nUID({5}),name({6}),Dev",
                                                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), reqChannel.Uuid, reqChannel.Name);
                            log.info(message1);
                        }
                    }
                    else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GET_CHANNEL_NAME)
                    {
                        Unit reqUnit = Units.inst().GetChannel(ReqObj.m_lstData[0].Uuid);
                        if (reqUnit != null && (int)reqUnit.ChannelType == DeviceChannelType)
                        {
                            BaseComponent channel = (BaseComponent)Units.inst().GetChannel(reqUnit.ParentUuid);
                            string message1 = string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] Uuid({5}),name({6}),Dev",
                                                           ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), reqUnit.Uuid, reqUnit.Name);
                            log.info(message1);
                        }
                    }
                    else if (ReqObj.m_nSubCommand == SUB_REQ_TYPE.GET_CHANNEL_COMPONENT)
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})] : UUID({5}))",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType(), ReqObj.m_lstData[0].Uuid);
                    }
                    else
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})])",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType());
                    }
                    break;

                case REQ_TYPE.REQ_UTIL_GET_LICENSE:
                    {
                        log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})])",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType());
                    }
                    break;

                case REQ_TYPE.REQ_MASTER_SETUP_NAME:
                    {
                        NameConfig reqConfig = ReqObj.m_lstData[0] as NameConfig;
                        string message1 = string.Format("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})])",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType());
                        if (reqConfig != null)
                        {
                            message1 += string.Format(" ChannelType({0}), IsChangedName({1}), Name({2}), IsChangedOSD({3}), OSDCameraUuid({4}), OSDDisplay({5}), OSDName({6})",
                                reqConfig.ChannelType, reqConfig.IsChangedName, string.IsNullOrEmpty(reqConfig.Name) ? "nullOrEmpty" : reqConfig.Name,
                                reqConfig.IsChangedOSD, reqConfig.OSDCameraUuid, reqConfig.OSDDisplay, string.IsNullOrEmpty(reqConfig.OSDName) ? "nullOrEmpty" : reqConfig.OSDName);
                        }
                        log.infof(message1);
                    }
                    break;                    

                case REQ_TYPE.REQ_NET_TEST:
                    {
                        log.debugf("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})])",
                            ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType());
                    }
                    break;

                case REQ_TYPE.REQ_UTIL_NET_ACL_L2:
                    break;

                default:
                    log.infof("[REQ2] [CMD({0}/{1}),SEQ({2}),SessID({3}),ReqMan({4})])",
                        ReqObj.m_nCommand, ReqObj.m_nSubCommand, ReqObj.m_nSeqID, ReqObj.m_nSessID, ReqObj.PeekLastManType());
                    break;
            }
        }
    }
}
