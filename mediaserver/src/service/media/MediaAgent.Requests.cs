/*
 * Shares one device stream of an agent among many client tokens. The first open request registers
 * its token, queues itself in requestQueue and sends a single open to the device. Requests that
 * arrive before the answer only queue, and resMediaOpen or resMetadataOpen answers every queued
 * request with the device's result. Closing drops a token, and for media it also closes the device
 * stream once no token is left.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;
using System.Collections.Generic;

namespace mediaserver.service.media
{
    public partial class MediaAgent
    {
        /// <summary>
        /// Adds the client's token. The first request opens the agent's media on the device
        /// (MediaReq with m_nAgentMID = agentID, answered to MediaService.resMediaOpen); requests
        /// arriving meanwhile wait for that answer, later ones are answered at once.
        /// </summary>
        public int reqMediaOpen(ref RequestObj req)
        {
            // The first data item must be the client's MediaReq. Its token is inserted before the
            // open state is checked, so a client is registered even while the device open is still
            // pending.
            MediaReq mediaReq = (MediaReq)req.m_lstData[0];
            mediaReq.m_nAgentMID = agentID;
            insert(req.m_nSessID, mediaReq, req.PeekLastManType());
            if (m_bMediaOpened)
            {
                req.m_nResCode = RES_CODE.OK;
                return req.onResponseEx(requestMan);
            }
            // Queue length picks the sender. With three clients at once, the first makes the count
            // 1 and sends the device open, while the others see 2 and 3 and return 0. All three,
            // the first included, stay queued until AnswerWaiting answers them.
            lock (requestQueue)
            {
                requestQueue.Enqueue(req);
                if (requestQueue.Count > 1)
                {
                    return 0;
                }
            }
            // Marks an open as in flight, which lets reqMediaClose send a close before any answer
            // has come.
            isRecvOpenResponse = false;
            RequestObj open = new RequestObj(REQ_TYPE.REQ_MEDIA_OPEN_OBJ);
            open.m_nSeqID = CommUtil.GetNextSeqID();
            open.m_nSessID = req.m_nSessID;
            // The device gets a copy that carries the agent's channel, component, profile and
            // onMedia, so device frames come to this agent rather than to the client.
            MediaReq deviceReq = mediaReq.Copy();
            deviceReq.Uuid = channelID;
            deviceReq.ParentUuid = componentID;
            deviceReq.m_nProfile = profileID;
            deviceReq.m_nAgentMID = agentID;
            deviceReq.funcOnMedia = onMedia;
            open.m_lstData.Add(deviceReq);
            return requestMan.Request(ref open);
        }

        /// <summary>Device answer of the open: every waiting request gets its result.</summary>
        public int resMediaOpen(RequestObj res)
        {
            m_nMediaOpenResCode = res.m_nResCode;
            // A failed open leaves m_bMediaOpened false, so once the queue has been emptied the
            // next reqMediaOpen sends a new open.
            m_bMediaOpened = res.m_nResCode == RES_CODE.OK;
            isRecvOpenResponse = true;
            if (m_bMediaOpened)
            {
                m_MediaLog.reset();
            }
            return AnswerWaiting(res.m_nResCode);
        }

        private int AnswerWaiting(RES_CODE resCode)
        {
            List<RequestObj> waiting;
            lock (requestQueue)
            {
                // The queue is emptied under the lock and answered outside it, and every waiting
                // request gets the same result code.
                waiting = new List<RequestObj>(requestQueue);
                requestQueue.Clear();
            }
            foreach (RequestObj w in waiting)
            {
                w.m_nResCode = resCode;
                w.onResponseEx(requestMan);
            }
            return 0;
        }

        /// <summary>
        /// Drops the client's token; with the last token the device media is closed too. With
        /// isNotify the request is answered.
        /// </summary>
        public int reqMediaClose(RequestObj req, bool isNotify)
        {
            MediaReq mediaReq = (MediaReq)req.m_lstData[0];
            removeByMediaID(mediaReq.m_nMediaID);
            // A device close is sent only when no token is left and the media is either open or
            // its open is still unanswered. After a failed open that has been answered, no close
            // is sent.
            if (isEmpty() && (m_bMediaOpened || !isRecvOpenResponse))
            {
                m_bMediaOpened = false;
                RequestObj close = new RequestObj(REQ_TYPE.REQ_MEDIA_CLOSE);
                close.m_nSeqID = CommUtil.GetNextSeqID();
                // The close names the stream by the agent's ID, used as both agent ID and media
                // ID, rather than by the client's media ID.
                MediaReq deviceReq = new MediaReq { Uuid = channelID, ParentUuid = componentID, m_nProfile = profileID, m_nStreamType = streamType, m_nAgentMID = agentID, m_nMediaID = agentID };
                close.m_lstData.Add(deviceReq);
                requestMan.Request(ref close);
            }
            if (isNotify)
            {
                req.m_nResCode = RES_CODE.OK;
                return req.onResponseEx(requestMan);
            }
            return 0;
        }

        /// <summary>Metadata of the agent's camera: opened once on the device like the media.</summary>
        public int reqMetadataOpen(ref RequestObj req)
        {
            MediaReq mediaReq = (MediaReq)req.m_lstData[0];
            insert(req.m_nSessID, mediaReq, req.PeekLastManType());
            if (m_bMetadataOpened)
            {
                req.m_nResCode = RES_CODE.OK;
                return req.onResponseEx(requestMan);
            }
            // Metadata opens share requestQueue with media opens, so a metadata open that arrives
            // while a media open is waiting is only queued and gets the media result.
            lock (requestQueue)
            {
                requestQueue.Enqueue(req);
                if (requestQueue.Count > 1)
                {
                    return 0;
                }
            }
            RequestObj open = req.Copy();
            open.m_nSeqID = CommUtil.GetNextSeqID();
            // The device request is a copy of the client's request, with a fresh sequence ID and
            // without the client's response callback.
            open.funcOnResponse = null;
            MediaReq deviceReq = mediaReq.Copy();
            deviceReq.m_nAgentMID = agentID;
            deviceReq.funcOnMedia = onMedia;
            open.m_lstData[0] = deviceReq;
            return requestMan.Request(ref open);
        }

        public int resMetadataOpen(RequestObj res)
        {
            m_bMetadataOpened = res.m_nResCode == RES_CODE.OK;
            return AnswerWaiting(res.m_nResCode);
        }

        public int resMetadataClose(RequestObj req, bool isNotify)
        {
            MediaReq data = (MediaReq)req.m_lstData[0];
            removeByMediaID(data.m_nMediaID);
            // Unlike media, the last token here only clears the flag: nothing is sent to the
            // device, and the request is answered without setting m_nResCode.
            if (isEmpty())
            {
                m_bMetadataOpened = false;
            }
            return isNotify ? req.onResponseEx(requestMan) : 0;
        }

        /// <summary>Pause/resume and the like go to the device for the agent's media.</summary>
        public int reqMediaControl(RequestObj req)
        {
            foreach (BaseObject obj in req.m_lstData)
            {
                if (obj is MediaReq mediaReq)
                {
                    mediaReq.m_nAgentMID = agentID;
                }
            }
            return requestMan.Request(ref req);
        }

        /// <summary>Device media of the agent: handed to every client token.</summary>
        public int onMedia(MEDIA media)
        {
            m_tLastMediaReceived = Win32API.GetTickCount();
            // The counter rises on every call, whatever frame the MEDIA holds, and each token
            // receives the same MEDIA object.
            m_MediaLog.nReceivedVideoCount++;
            foreach (MediaToken token in copied_tokens())
            {
                token.onMedia(media);
            }
            return 0;
        }
    }
}
