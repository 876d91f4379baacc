/*
 * Groups the media tokens that subscribers open on one stream, keyed by media ID, and holds
 * per-stream state such as the multicast address, metadata settings and debug counters. Tokens
 * come in through either insert overload, are looked up by media ID or session ID, and leave
 * through removeByMediaID, removeBySessionID or removeAll, each of which disposes what it removes.
 * Close responses remove the token before the response is forwarded to the system manager. Media
 * events go to each token's requesting manager. Disposing the agent deletes its own media ID and
 * then disposes every remaining token.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.service.util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace mediaserver.service.media
{
    /// <summary>
    /// Debug counters for one open stream; reset stamps the open time with local now and zeroes the
    /// logged tick and the received video count.
    /// </summary>
    public class MediaDebug
    {
        public DateTime tDiagOpendTime;
        public uint tLoggedTick;
        public uint nReceivedVideoCount;
        public void reset()
        {
            DateTime dt = DateTime.Now;
            tDiagOpendTime = dt;
            tLoggedTick = 0;
            nReceivedVideoCount = 0;
        }
    }

    public partial class MediaAgent : BaseObject, IDisposable
    {
        private Log log;

        //key = MID
        private ConcurrentDictionary<uint, MediaToken> tokens = new ConcurrentDictionary<uint, MediaToken>();
        /// <summary>
        /// Receives forwarded responses and media events, and is handed to every token created by
        /// the request-based insert for its outgoing requests.
        /// </summary>
        private IBaseMan requestMan = null;

        private Queue<RequestObj> requestQueue = new Queue<RequestObj>();
        private bool isRecvOpenResponse = false;

        private ValueType m_videoRecvTime;
        private ValueType m_videoDateTime;

        /// <summary>
        /// Device에서 전송된 최종 Tick(밀리초 단위)
        /// Tick이 65초이상 사용되지 않았을때 VA Agent가 종료되는걸 방지하기 위해 사용한다.
        /// </summary>
        private uint m_lastTimeTick = 0;

        /// <summary>
        /// Device에서 전송되는 Realtime 프레임의 Timestamp(밀리초 단위)
        /// </summary>
        private uint m_lastTimestamp = 0;

        /// <summary>
        /// Realtime 프레임의 최근 Timestamp(밀리초 단위)와 직전 Timestamp의 차이
        /// </summary>
        private uint m_timestampSpan = 0;

        /// <summary>
        /// m_timestampSpan을 측정하기 위해 TimeTick(밀리초 단위)간 차이가 충분해 지도록 주기적으로 갱신한다.
        /// </summary>
        private uint m_timestampDuration = 0;

        public uint agentID = 0;
        public Guid componentID;
        public Guid channelID;
        public uint profileID = 0;
        public STREAM_TYPE streamType = STREAM_TYPE.NONE;

        /// <summary>
        /// Device media의 RTSP Multicast 필요 여부. Device에서 필요 여부와 storage type에 따라 달라진다.
        /// </summary>
        public bool isDeviceMulticast = false;

        public bool m_bMediaOpened = false;
        public bool m_bMetadataOpened = false;

        /// <summary>
        /// Device로 부터 최근 Media data를 받았을 시간(Camera Tick)
        /// </summary>
        public uint m_tLastMediaReceived = 0;
        public string m_strMulticastIP = "";
        public ushort m_nMulticastPort = 0;

        /// <summary>
        /// 0, 1, 2, 3번 프로파일만 camera에서 multicast하고, 그 외는 on-demand 방식으로 처리할 경우 전송되는 port 번호
        /// </summary>
        public ushort m_nMulticastPort2 = 0;
        public MetaInfo m_MetaInfo;
        public bool m_bUseVAmetadata = false;

        /// <summary>
        /// Device 1ch tool에서 Multi view일 경우 MediaServer가 transcoding 서비스를 실행하지 않도록 수정하기 위함
        /// </summary>
        public CAMERA_VIEW_MODE m_nViewMode = CAMERA_VIEW_MODE.NONE;
        public bool m_bMetadataAgent = false;

        public RES_CODE m_nMediaOpenResCode = RES_CODE.OK;
        public MediaDebug m_MediaLog = new MediaDebug();

        /// <summary>
        /// Live 화면에서 화면ID는 Device Time이고, 저장되는 PlayID는 PC time 으로 저장되는 동작여부 
        /// </summary>
        public bool _isChangeDisplayTimeToPCTimeOnLive = false;

        /// <summary>
        /// system_man becomes requestMan for the agent's lifetime.
        /// </summary>
        public MediaAgent(IBaseMan system_man, bool isChangeDisplayTimeToPCTimeOnLive)
        {
            this.log = Logs.GET(GetType());
            this.requestMan = system_man;
            this._isChangeDisplayTimeToPCTimeOnLive = isChangeDisplayTimeToPCTimeOnLive;
        }

        /// <summary>
        /// Dispose to media Agent release
        /// </summary>
        private void release()
        {
            // The cast keeps only the low 16 bits, so an agentID of 70000 deletes media ID 4464
            // (70000 - 65536). Tokens are disposed after this, and each one deletes its own media
            // ID.
            MediaUtil.deleteMediaID((ushort)agentID);
            removeAll();
        }

        public bool isEmpty()
        {
            // True only when no token is stored; with concurrent writers the answer can be stale
            // by the time the caller acts on it.
            return tokens.Count > 0 ? false : true;
        }

        public int tokenCount()
        {
            return tokens.Count;
        }

        public MediaToken findByMediaID(uint media_id)
        {
            // TryGetValue leaves the out value null when the key is absent, so a miss returns null
            // rather than throwing.
            MediaToken token = null;
            tokens.TryGetValue(media_id, out token);
            return token;
        }

        /// <summary>
        /// Linear scan over the map's values; the result is a new list, empty when nothing matches,
        /// so removing from it leaves the map untouched.
        /// </summary>
        public List<MediaToken> findBySessionID(uint session_id)
        {
            List<MediaToken> copy_tokens = new List<MediaToken>();

            foreach (MediaToken token in tokens.Values)
            {
                if (token.sessionID == session_id)
                    copy_tokens.Add(token);
            }

            return copy_tokens;
        }

        public List<MediaToken> copied_tokens()
        {
            return new List<MediaToken>(tokens.Values);
        }

        /// <summary>
        /// Insert to token in media map
        /// </summary>
        /// <param name="session_id"></param>
        /// <param name="media_request"></param>
        /// <param name="request_man"></param>
        public void insert(uint session_id, MediaReq media_request, MAN_TYPE request_man)
        {
            // A voice request always builds a new token; if its media ID is already present,
            // TryAdd returns false, the existing token stays and the new one is not stored.
            if (media_request.m_nStreamType == STREAM_TYPE.VOICE)
            {
                Guid parentUuid = media_request.ParentUuid;
                Guid uuid = media_request.Uuid;
                // The request's Uuid becomes the token's camera UUID and ParentUuid its component
                // UUID, the pair later sent in the STOP_SPEAK entry.
                MediaToken token2 = new MediaToken(this.requestMan, uuid, parentUuid, (int)media_request.m_nProfile);
                token2.set(session_id, media_request, request_man);
                tokens.TryAdd(media_request.m_nMediaID, token2);
            }
            else
            {
                // Other stream types reuse an existing token, so reopening media ID 5 from a
                // second session overwrites its session, callbacks and requesting manager instead
                // of adding a second entry.
                MediaToken token = findByMediaID(media_request.m_nMediaID);
                if (token == null) //2018.09.25 Token이 NULL이면 insert
                {
                    //2018.09.25 Talk 방송 정보 담기
                    Guid parentUuid = media_request.ParentUuid;
                    Guid uuid = media_request.Uuid;

                    //2019.03.28 cameraUuid 없는값 재구성시(m_Uuid 그대로 넣음) Metadata(14)나 Live(3)등으로 멈춰서 계속 송출되는 문제점 보완을 위해 Token 중복 체크하고 넘어가도록 수정.
                    token = new MediaToken(this.requestMan, uuid, parentUuid, (int)media_request.m_nProfile);
                    tokens.TryAdd(media_request.m_nMediaID, token);
                }
                // Runs for new and reused tokens alike; until set runs, a new token's media ID is
                // zero.
                token.set(session_id, media_request, request_man);
            }

        }

        /// <summary>
        /// The first token for a media ID wins; a duplicate is only logged, neither stored nor
        /// disposed.
        /// </summary>
        public void insert(MediaToken token)
        {
            // media id is key
            if (tokens.TryAdd(token.mediaID, token) != true)
            {
                //already insert mediaid 
                log.errorf("MediaToken(MID({0}) CamUuid({1})) is already Added in MediaAgent", token.mediaID, token._cameraUuid);
            }
        }

        public void removeByMediaID(uint media_id)
        {
            MediaToken token = null;
            // Only the thread whose TryRemove succeeds disposes the token, so two removals of the
            // same media ID dispose it once.
            if (tokens.TryRemove(media_id, out token) == true && token != null)
                token.Dispose();
        }

        public void removeBySessionID(uint session_id)
        {
            // Tokens are taken out of the map first and disposed afterward, so lookups by media ID
            // stop finding them before their disposal requests go out.
            List<MediaToken> copied_list = findBySessionID(session_id);

            if (copied_list != null)
            {
                // An unknown session yields an empty list and returns here with nothing removed.
                if (copied_list.Count <= 0)
                    return;

                // clean up
                MediaToken removed = null;
                foreach (MediaToken remove_token in copied_list)
                {
                    tokens.TryRemove(remove_token.mediaID, out removed);
                }

                // dispose
                MediaToken[] dispose_tokens = new MediaToken[copied_list.Count];
                copied_list.CopyTo(dispose_tokens);

                for (int i = 0; i < dispose_tokens.Length; i++)
                {
                    IDisposable token = dispose_tokens[i];
                    if (token != null)
                        token.Dispose();
                }
            }
        }

        /// <summary>
        /// remove all of media tokens
        /// </summary>
        public void removeAll()
        {
            m_bMediaOpened = false;

            List<MediaToken> copied_tokens = new List<MediaToken>();
            foreach (MediaToken token in tokens.Values)
            {
                copied_tokens.Add(token);
            }

            MediaToken[] tmp_objects = new MediaToken[copied_tokens.Count];
            copied_tokens.CopyTo(tmp_objects);

            // Each token is disposed before the map is cleared, so talking tokens send STOP_SPEAK
            // and each token deletes its media ID.
            for (int i = 0; i < tmp_objects.Length; i++)
            {
                IDisposable disposable = tmp_objects[i];
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            tokens.Clear();
        }

        public int resMediaClose(RequestObj res)
        {
            // Expects the first data item to be the MediaReq that opened the stream; an empty list
            // or another type throws instead of closing anything.
            MediaReq data = (MediaReq)res.m_lstData[0];
            removeByMediaID(data.m_nMediaID);

            // The token is removed before forwarding, and the forwarded call's return value is
            // passed back unchanged.
            return res.onResponseEx(requestMan);
        }

        public int resMetadataClose(RequestObj res)
        {
            MediaReq data = (MediaReq)res.m_lstData[0];
            removeByMediaID(data.m_nMediaID);

            return res.onResponseEx(requestMan);
        }

        public int resMediaControl(RequestObj res)
        {
            return res.onResponseEx(requestMan);
        }

        public int evtMediaEvent(EVENT_TYPE evt_type)
        {
            //Media event를 받은 Token으로 Event전송
            List<MediaToken> listMedia = new List<MediaToken>();

            // The map's monitor is held only for the copy, so event delivery below runs without
            // it.
            Monitor.Enter(tokens);
            listMedia.AddRange(tokens.Values);
            Monitor.Exit(tokens);

            foreach (MediaToken token in listMedia)
            {
                List<MAN_TYPE> man_list = new List<MAN_TYPE>();

                // One event per token, carrying the agent's channel ID and that token's media ID
                // and sent only to the manager that requested it; three tokens give three events,
                // and the method returns 0 in every case.
                EventObj evt = new EventObj();
                evt.m_nCommand = evt_type;
                evt.m_Uuid = channelID;
                evt.m_nParam = (int)token.mediaID;

                man_list.Add(token.requestMan);
                requestMan.OnEventEx(evt, man_list);
            }

            return 0;
        }

        private int countListenToken()
        {
            int nCount = 0;
            foreach (MediaToken token in tokens.Values)
            {
                if (true == token.isListen)
                {
                    nCount++;
                }
            }
            return nCount;
        }


        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
