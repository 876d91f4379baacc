using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.objects;
using mediaserver.service.media;
using System;

namespace mediaserver.service
{
    public partial class MediaService
    {
        /// <summary>Milliseconds without media after which an opened agent's media is counted as stalled.</summary>
        private const uint MEDIA_STALL_MILLISEC = 65000;

        /// <summary>
        /// The agent of a camera, profile and stream type. Key 0 (flush/talk streams) shares one
        /// agent per camera, profile and stream; any other key makes the agent with that ID.
        /// </summary>
        private MediaAgent createAgent(MediaReq mediaReq, uint key, bool isSvrEnc)
        {
            MediaAgent agent = null;
            if (key == 0)
            {
                agent = findBy(mediaReq.Uuid, mediaReq.m_nProfile, mediaReq.m_nStreamType);
                if (agent != null)
                {
                    return agent;
                }
            }
            else
            {
                agent = findByAgentID(key);
                if (agent != null)
                {
                    return agent;
                }
            }
            agent = new MediaAgent(_system_man, isSvrEnc);
            agent.agentID = key != 0 ? key : MediaUtil.getNextMediaID();
            agent.componentID = mediaReq.ParentUuid;
            agent.channelID = mediaReq.Uuid;
            agent.profileID = mediaReq.m_nProfile;
            agent.streamType = mediaReq.m_nStreamType;
            insert(agent);
            return agent;
        }

        /// <summary>
        /// Closes one client's media (MediaReq.m_nMediaID is its token); an agent left without tokens
        /// is removed unless it is a shared flush agent.
        /// </summary>
        public int reqMediaClose(RequestObj req)
        {
            if (req.m_lstData.Count == 0)
            {
                return -1;
            }
            MediaReq mediaReq = (MediaReq)req.m_lstData[0];
            MediaAgent agent = findByTokenID(mediaReq.m_nMediaID) ?? findByAgentID(mediaReq.m_nAgentMID);
            if (agent == null)
            {
                req.m_nResCode = RES_CODE.VIDEO_STREAM_NOT_FOUND;
                return req.onResponseEx(_system_man);
            }
            int ret = agent.reqMediaClose(req, true);
            if (agent.isEmpty() && agent.streamType != STREAM_TYPE.STREAM_FLUSH)
            {
                removeAgent(agent.agentID, false);
            }
            return ret;
        }

        /// <summary>
        /// Timer check (every 10 s): an opened agent with clients that received no media for 65 s
        /// tells its clients MEDIA_CLOSED. The one-shot timer is armed again each time.
        /// </summary>
        private void onMediaCheck(object state)
        {
            try
            {
                uint now = Win32API.GetTickCount();
                foreach (MediaAgent agent in findAll())
                {
                    if (agent.m_bMediaOpened && !agent.isEmpty() && agent.m_tLastMediaReceived != 0
                        && Win32API.GetTickDiff(agent.m_tLastMediaReceived, now) > MEDIA_STALL_MILLISEC)
                    {
                        log.infof("onMediaCheck : no media AgentID({0}) CamUID({1}) Profile({2})", agent.agentID, agent.channelID, agent.profileID);
                        agent.evtMediaEvent(EVENT_TYPE.MEDIA_CLOSED);
                    }
                }
            }
            catch (Exception e)
            {
                log.exception(e);
            }
            finally
            {
                _timer?.Change(10000, 0);
            }
        }
    }
}
