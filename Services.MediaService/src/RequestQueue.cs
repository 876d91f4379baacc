/*
 * Keeps pending requests in a list so that a reply can be matched back to the request that caused
 * it. PushRequest appends a RequestToken. PopRequest finds a token by sequence number and command,
 * removes it and returns it, and drops timed-out tokens it passes on the way. PeekRequest lists
 * matching request objects without removing anything. Every access locks on the list itself, so
 * calls may come from different threads.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System.Collections.Generic;

namespace Services.MediaService
{
    /// <summary>
    /// One pending request. requestTick is stamped when the token is constructed, so the timeout in
    /// PopRequest counts from creation, not from PushRequest.
    /// </summary>
    public class RequestToken
    {
        // 요청 일련번호
        public uint sequenceID;

        // 요청 명령 코드
        public REQ_TYPE command;

        // 요청 부가 명령 코드
        public SUB_REQ_TYPE subCommand;

        // 요청 고객 객체
        public RequestObj requestObject;

        // 요청 시간
        public uint requestTick = Win32API.GetTickCount();

    }

    // 요청별 고객 객체, 일련번호, 요청 명령
    class RequestQueue
    {
        private List<RequestToken> requestTokenList = new List<RequestToken>();

        // -------------------------------------------- //
        // Constructor/Destructor
        // -------------------------------------------- //
        public RequestQueue()
        {
        }

        ~RequestQueue()
        {
            Clear();
        }

        public void Clear()
        {
            lock (requestTokenList) 
            {
                requestTokenList.Clear();
            }
        }
        // -------------------------------------------- //
        // appendix function
        // -------------------------------------------- //
        public void PushRequest(RequestToken token)
        {
            lock (requestTokenList)
            {
                requestTokenList.Add(token);
            }
        }

        /// <summary>
        /// Returns, in a new list and in insertion order, the requestObject of every token whose
        /// command equals nReqType. The queue itself is left unchanged, and an empty list comes
        /// back when nothing matches.
        /// </summary>
        public List<RequestObj> PeekRequest(REQ_TYPE nReqType)
        {
            List<RequestObj> reqMatchedList = new List<RequestObj>();
            lock (requestTokenList)
            {
                for (int x = 0; x < requestTokenList.Count; x++)
                {
                    RequestToken token = requestTokenList[x];
                    if (token.command == nReqType)
                    {
                        reqMatchedList.Add(token.requestObject);
                    }
                }
            }


            return reqMatchedList;
        }

        // 요청객체를 찾아 삭제하고 요청객체 반환
        public RequestToken PopRequest(uint nSeqID, REQ_TYPE nCommand)
        {
            return PopRequest(nSeqID, nCommand, 0);
        }

        /// <summary>
        /// A nSubCommand of 0 matches any sub command, which is what the two-argument overload
        /// relies on. The scan stops at the first match, so only tokens ahead of it are checked for
        /// timeout. The method returns null when nothing matches.
        /// </summary>
        public RequestToken PopRequest(uint nSeqID, REQ_TYPE nCommand, SUB_REQ_TYPE nSubCommand)
        {
            uint nNowTick = Win32API.GetTickCount();

            lock (requestTokenList)
            {
                for (int x = 0; x < requestTokenList.Count; x++)
                {
                    RequestToken token = requestTokenList[x];

                    // 협상이 맞으면
                    if (token.sequenceID == nSeqID && token.command == nCommand)
                    {
                        // 부가협상이 때문이 아니거나 부가협상이 맞으면
                        if (nSubCommand == 0 || token.subCommand == nSubCommand)
                        {
                            // A matching token is returned even if it is past its timeout, because
                            // the timeout check comes after this point.
                            requestTokenList.RemoveAt(x);
                            return token;
                        }
                    }

                    int REQ_TIMEOUT = 140 * 1000;  // == 140s 기본 타임아웃은 140초로 설정
                    switch (token.command)
                    {
                        case REQ_TYPE.NET_RECORDINGRESULTSEARCH:    // 녹화이벤트검색     => 40분
                            {
                                REQ_TIMEOUT = 2400 * 1000;
                                break;
                            }

                        case REQ_TYPE.NET_RECORDDOWNLOAD:	        // 백업              => 10분
                        case REQ_TYPE.NET_RECORDDOWNLOAD_ABORT:      // 백업중지          => 10분
                            {
                                REQ_TIMEOUT = 600 * 1000;
                                break;
                            }
                    }

                    // 요청 시간 이후 일정시간이 지나면 해당 세션 없앰
                    if ((long)((ulong)nNowTick - (ulong)token.requestTick) > REQ_TIMEOUT)
                    {
                        // 시간 초과된 요청은 응답 실패를 하지 않는다.
                        // 어짜피 타임아웃시간에 타임아웃을 보낸다
                        requestTokenList.RemoveAt(x);
                        // Steps back so that the element shifted into slot x is not skipped.
                        // Example: a request stamped at tick 1000 and scanned at tick 150000 is
                        // 149000 old, which is above the 140000 default, so it is removed. If the
                        // tick counter has wrapped so that nNowTick is below requestTick, the
                        // difference comes out negative and the token stays.
                        x--;
                    }
                }
            }
            return null;
        }

        // setter/getter
        public int Count
        {
            get
            {
                lock (requestTokenList)
                {
                    return requestTokenList.Count;
                }
            }
        }
    }
}
