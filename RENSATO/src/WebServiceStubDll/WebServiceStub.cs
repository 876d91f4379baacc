/*
 * Wraps a JSON-over-HTTP management service. Each public endpoint method builds a URL from
 * m_strHttp, m_strAddress and m_strPort, serializes its model with Newtonsoft.Json, and passes the
 * bytes to one of the verb helpers: GET, GET_PARALLEL, POST, POST_LOGIN,
 * POST_WITHOUT_AUTOHRIZATION, PUT, PATCH or DELETE. Most helpers send the session as a Session_ID
 * cookie, add an x-ssm-date header with Unix seconds and an Authorization header built by
 * GenerateHttpAuthorization, and cast the numeric HTTP status to HTTP_STATUS_CODE. A request that
 * gets no response yields 0, and a missing session yields NO_SESSION without any traffic. Instance
 * state is shared by every call: m_strSession is set by POST_SESSION and cleared by a successful
 * body-less DELETE on the session URL, and m_strLoginPW keys the HMAC signature, so a login must
 * normally come first. Endpoint methods parse the body only on HTTP_OK and log a JsonException
 * instead of throwing it.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

namespace WebServiceStubDll
{
    /// <summary>
    /// One instance holds one server endpoint and one login. Every verb helper reads the
    /// m_strSession field afresh on each call, and GET_PARALLEL reads it from several worker
    /// threads. Changing SESSION, ADDRESS or PORT between calls therefore redirects or
    /// re-authenticates later requests without any other step.
    /// </summary>
    public class WebServiceStub
    {
        /// <summary>
        /// Cookie name under which each session-bearing helper sends m_strSession. The cookie is
        /// scoped to the request URI, so it matches only the request it was built for.
        /// </summary>
        private const string SESSION_NAME = "Session_ID";

        /// <summary>
        /// Host part placed between m_strHttp and ":" plus PORT in every URL the endpoint methods
        /// build. Because the parts are joined by plain concatenation, it must carry no scheme and
        /// no trailing slash. A new value takes effect on the next call.
        /// </summary>
        public string ADDRESS
        {
            get { return m_strAddress; }
            set { m_strAddress = value; }
        }

        /// <summary>
        /// Port text appended after a colon. It is kept as a string and never parsed or checked, so
        /// whatever is stored is concatenated into every URL as given.
        /// </summary>
        public string PORT
        {
            get { return m_strPort; }
            set { m_strPort = value; }
        }


        public string HTTP
        {
            get { return m_strHttp; }
            set { m_strHttp = value; }
        }

        /// <summary>
        /// Login name sent by POST_SESSION(ref LoginResponseStubModel). The parameterised
        /// POST_SESSION overwrites it after each successful login.
        /// </summary>
        public string LOGIN_ID
        {
            get { return m_strLoginID; }
            set { m_strLoginID = value; }
        }

        /// <summary>
        /// Plain-text password. Besides being encrypted into login bodies, its UTF-8 bytes are the
        /// HMAC key in GenerateHttpAuthorization, so changing it changes the signature of every
        /// later signed request. Encoding.GetBytes throws on a null string, so a signed call needs
        /// this set first.
        /// </summary>
        public string LOGIN_PW
        {
            get { return m_strLoginPW; }
            set { m_strLoginPW = value; }
        }

        /// <summary>
        /// Session id, sent both as the Session_ID cookie and inside the Authorization value. A
        /// null or empty value makes GET, GET_PARALLEL, PUT, PATCH and the body-less DELETE return
        /// NO_SESSION without contacting the server.
        /// </summary>
        public string SESSION
        {
            get { return m_strSession; }
            set { m_strSession = value; }
        }

		//DefaultValueHandling = DefaultValueHandling.Ignore 는 대문자로만 만든 클래스에서
		//언더바를 사용하여 변수를 만들었을때 뺴지는 문제가 발생
		//단순히 null만 허용하는 옵션 사용으로 해결
		private JsonSerializerSettings m_JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        /// <summary>
        /// Fixed at construction and passed as bUser by every endpoint method. True selects the
        /// "TSM" Authorization prefix and service 3 in POST_SESSION(ref LoginResponseStubModel);
        /// false selects "TSMC" and service 5.
        /// </summary>
        private bool m_bUser;
        private string m_strHttp;
        private string m_strPort;
        private string m_strAddress;
        private string m_strLoginID;
        private string m_strLoginPW;
        /// <summary>
        /// Starts empty. POST_SESSION stores the server's SessionId here, and a body-less DELETE
        /// answered with 200 on a /V1/Session URL resets it to empty. GenerateHttpAuthorization
        /// writes "0" into it when it is empty.
        /// </summary>
        private string m_strSession;//session 추가 

        /// <summary>
        /// Form without credentials. m_strLoginID and m_strLoginPW stay null, so LOGIN_PW must be
        /// set before any call that reaches GenerateHttpAuthorization, or GetBytes throws there.
        /// </summary>
        public WebServiceStub(string strAddress, string strPort, bool bUser)
        {
            m_strSession = "";
            m_bUser = bUser;
            m_strPort = strPort;
            m_strAddress = strAddress;
            m_strHttp = "http://";
        }

        /// <summary>
        /// Stores the credentials used by POST_SESSION(ref LoginResponseStubModel) and by the HMAC
        /// key. The session still starts empty, so a login must succeed before GET, PUT, PATCH or
        /// the body-less DELETE will send anything.
        /// </summary>
        public WebServiceStub(string strAddress, string strPort, string strLoginID, string strLoginPW, bool bUser)
        {
            m_strSession = "";
            m_bUser = bUser;
            m_strPort = strPort;
            m_strAddress = strAddress;
            m_strLoginID = strLoginID;
            m_strLoginPW = strLoginPW;
            m_strHttp = "http://";
        }

        /// <summary>
        /// Resumes an existing session. strSession overwrites the empty value assigned first, so
        /// verb calls proceed without a new login as long as the id is non-empty.
        /// </summary>
        public WebServiceStub(string strAddress, string strPort, string strLoginID, string strLoginPW, string strSession, bool bUser)
        {
            m_strSession = "";
            m_bUser = bUser;
            m_strPort = strPort;
            m_strAddress = strAddress;
            m_strLoginID = strLoginID;
            m_strLoginPW = strLoginPW;
            m_strSession = strSession;
            m_strHttp = "http://";
        }
        /// <summary>
        /// Sends one signed GET and returns its status. The body reaches strResBuffer only on
        /// success; an error body is logged and strResBuffer keeps the caller's value. A
        /// WebException without a response, such as a timeout after 60000 ms, yields status 0. Any
        /// other exception raised inside the try propagates to the caller.
        /// </summary>
        public HTTP_STATUS_CODE GET(string strURL, ref string strResBuffer, bool bUser)
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;

            // Checked before the request is built, so no network traffic happens without a
            // session. Null and empty are treated alike.
            if (m_strSession == null || m_strSession.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            // An invalid URL makes WebRequest.Create throw UriFormatException here, before the try
            // block, so that exception reaches the caller unchanged.
            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            // A fresh CookieContainer per request keeps cookies from earlier responses out of this
            // one. The Session_ID cookie added below is the only cookie in it.
            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "GET";
            // The timeout covers waiting for the response; GET uses 60000 ms, against 100000 ms in
            // GET_PARALLEL and 10000 ms in POST.
            oHttpRequest.Timeout = 60000;
            // ContentType is set even on a request without a body. Accept asks for JSON, which is
            // what every endpoint method later deserializes.
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";
            // Adding the cookie for RequestUri takes its domain and path from the target URL, so
            // the container sends it with this request.
            cookieSession = new Cookie(SESSION_NAME, m_strSession);
            oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);

            // bUser picks the word that prefixes the Authorization value. Every endpoint method
            // passes m_bUser here, except the site and user-group assignment deletes, which pass
            // true.
            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }
            // Adds x-ssm-date and Authorization. This must happen before GetResponse, because
            // HttpWebRequest rejects header changes once the request has been sent.
            AddAuthorizationHeader(oHttpRequest, strURL, strWho);

            try
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] GET URL({strURL})");
                // HttpWebRequest throws WebException carrying the response for error statuses such
                // as 404 or 500. This line therefore returns only for success-class answers, and
                // the catch block recovers the status of the others.
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                // StreamReader decodes as UTF-8 unless the body starts with a byte-order mark,
                // whatever charset the response declares.
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // A WebException without a Response, as for a timeout or a refused connection,
                // leaves nHttpResCode at 0, which the caller receives as (HTTP_STATUS_CODE)0.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    // The error status is read from the response carried by the exception.
                    // Example: a 401 reply returns (HTTP_STATUS_CODE)401 even though GetResponse
                    // threw.
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    oResStream = ((HttpWebResponse)loWebEx.Response).GetResponseStream();
                    StreamReader oSR = new StreamReader(oResStream);
                    string sReadData = oSR.ReadToEnd();
                    oSR.Close();
                    // The error body is appended to the log line but not returned; POST, PATCH and
                    // the body-carrying DELETE put it into strResBuffer instead.
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] GET URL({strURL}) {loWebEx.Message}" + sReadData);
                }
            }
            finally
            {
                // Runs on every path. oResStream may hold the error response's stream set in the
                // catch block; closing a stream whose reader already closed it does nothing
                // harmful.
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }

            // Casts the raw status directly. Example: 404 becomes (HTTP_STATUS_CODE)404 whether or
            // not the enum names that value.
            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// Fetches every URL in lstURL concurrently and returns (HTTP_STATUS_CODE)200 when each
        /// request answered 200. Otherwise it returns the status of one failing request, with 0 for
        /// a request that got no response. Only non-empty bodies of successful requests are kept,
        /// in completion order rather than lstURL order, so a body cannot be matched back to its
        /// URL by position.
        /// </summary>
        public HTTP_STATUS_CODE GET_PARALLEL(List<string> lstURL, ref List<string> lstResBuffer, bool bUser)
        {
            // The session is checked once before any request. Each parallel request then reads
            // m_strSession again when it builds its cookie.
            if (m_strSession == null || m_strSession.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            // Starts at 200, so an empty lstURL or a run where every request succeeds reports 200.
            // Any non-200 result overwrites it, and the last writer wins. Example: three URLs
            // answering 200, 404 and 500 end with either 404 or 500, depending on which finished
            // last.
            int nResCode = 200;
            List<string> lstParallelResBuffer = new List<string>();
            // Separate locks guard the status and the shared list. List<T> is not thread-safe, so
            // every Add from the worker threads goes through resBufferLock.
            object resCodeLock = new object();
            object resBufferLock = new object();

            // MaxDegreeOfParallelism 10 caps the number of requests running at the same time.
            // Batches larger than 10 URLs are processed in waves.
            ParallelOptions options = new ParallelOptions();
            options.MaxDegreeOfParallelism = 10;

            Parallel.ForEach(lstURL, options, strURL =>
            {
                int nHttpResCode = 0;
                Cookie cookieSession = null;
                Stream oResStream = null;
                HttpWebResponse oHttpResponse = null;
                string strWho = null;
                string strTempResBuffer = "";

                // This lies outside the try block of the lambda. A UriFormatException from a
                // malformed URL therefore escapes Parallel.ForEach, which rethrows it wrapped in
                // an AggregateException to the caller.
                HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

                oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
                oHttpRequest.CookieContainer = new CookieContainer();
                oHttpRequest.Method = "GET";
                // Each parallel request waits up to 100000 ms, longer than the 60000 ms of the
                // single GET.
                oHttpRequest.Timeout = 100000;
                oHttpRequest.ContentType = "application/json;charset=UTF-8";
                oHttpRequest.Accept = "application/json";
                cookieSession = new Cookie(SESSION_NAME, m_strSession);
                oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);

                if (bUser)
                {
                    strWho = "TSM";
                }
                else
                {
                    strWho = "TSMC";
                }
                // Each request is signed separately, so each gets its own x-ssm-date value taken
                // when it is built, not one shared timestamp.
                AddAuthorizationHeader(oHttpRequest, strURL, strWho);

                try
                {
                    // As in GET, error statuses arrive as WebException, and the success path only
                    // sets the temporary buffer and status.
                    oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                    oResStream = oHttpResponse.GetResponseStream();
                    StreamReader oSR = new StreamReader(oResStream);
                    strTempResBuffer = oSR.ReadToEnd();
                    oSR.Close();
                    nHttpResCode = (int)oHttpResponse.StatusCode;
                }
                catch (WebException loWebEx)
                {
                    if (loWebEx != null && loWebEx.Response != null)
                    {
                        // The error status is recorded for the combined result, but the error body
                        // is only logged, never added to the shared list.
                        nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                        oResStream = ((HttpWebResponse)loWebEx.Response).GetResponseStream();
                        StreamReader oSR = new StreamReader(oResStream);
                        string sReadData = oSR.ReadToEnd();
                        oSR.Close();
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] GET URL({strURL}) {loWebEx.Message}" + sReadData);
                    }
                }
                catch (Exception ex)
                {
                    // A non-Web exception is written to Trace and leaves nHttpResCode at 0. The
                    // whole call then reports a non-200 result instead of failing the ForEach.
                    System.Diagnostics.Trace.WriteLine("GET_PARALLEL Exception : " + ex.Message);
                }
                finally
                {
                    // Cleanup and recording both live in finally, so they run even when the catch
                    // blocks above swallowed an exception.
                    if (oHttpResponse != null)
                    {
                        oHttpResponse.Close();
                        oHttpResponse = null;
                    }
                    if (oResStream != null)
                    {
                        oResStream.Close();
                        oResStream = null;
                    }
                    if (cookieSession != null)
                    {
                        cookieSession = null;
                    }

                    // Only successful, non-empty bodies are collected. A failed request leaves
                    // strTempResBuffer at its initial value, so it adds nothing and the list can
                    // be shorter than lstURL.
                    if (strTempResBuffer != "")
                    {
                        lock (resBufferLock)
                        {
                            lstParallelResBuffer.Add(strTempResBuffer);
                        }
                    }
                    // Any result other than 200, including 0 from a missing response, replaces the
                    // combined status under its own lock.
                    if (nHttpResCode != 200)
                    {
                        lock (resCodeLock)
                        {
                            nResCode = nHttpResCode;
                        }
                    }
                }
            });

            // A fresh list replaces whatever the caller passed, so the caller's original list
            // object is never modified.
            lstResBuffer = new List<string>();
            lstResBuffer.AddRange(lstParallelResBuffer);

            // The combined status; callers that compare it with HTTP_OK parse none of the bodies
            // once any request has overwritten it.
            return (HTTP_STATUS_CODE)nResCode;
        }


        /// <summary>
        /// POST used for login. It sends no Authorization or x-ssm-date header, and on an error
        /// response it returns the body in strResBuffer and reads the LockTime and MissCount
        /// headers into lockTime and nLoginFailCount. Those ref values keep their input when the
        /// headers are absent or no response arrives. A header that is not an unsigned number sets
        /// its value to 0.
        /// </summary>
        public HTTP_STATUS_CODE POST_LOGIN(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser, ref uint nLoginFailCount, ref uint lockTime)
        {
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;


            //session 체크 
            if (!(strURL.Contains("/V1/Session") || strURL.Contains("/v3/servers") || strURL.Contains("/V1/report")))
            {
                // A session is required except for URLs containing /V1/Session, /v3/servers or
                // /V1/report. String.Contains is ordinal and case-sensitive, so "/v1/session"
                // would still need a session.
                if (m_strSession == null || m_strSession.Length == 0)
                {
                    return HTTP_STATUS_CODE.NO_SESSION;
                }
            }

            // Same UriFormatException behaviour as GET: a bad URL throws here, outside the try
            // block.
            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            // The request uses a 15000 ms timeout, between POST's 10000 ms and the 60000 ms of
            // GET, PUT and DELETE.
            oHttpRequest.Method = "POST";
            oHttpRequest.Timeout = 15000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";

            // Only URLs containing /V1/Session skip the cookie. Every other URL, including the
            // exempt /v3/servers and /V1/report ones, still carries m_strSession as Session_ID.
            if (!strURL.Contains("/V1/Session"))
            {
                cookieSession = new Cookie(SESSION_NAME, m_strSession);
                oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);
            }
            else
            {
                // With keep-alive off, the login connection is closed after this response instead
                // of being returned to the connection pool.
                oHttpRequest.KeepAlive = false;
            }

            try
            {
                // The request stream is opened only when there is a body. A null or empty buffer
                // sends the POST with no body, and the stream is closed before GetResponse so the
                // body is complete.
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    // GetRequestStream can itself throw WebException when the connection fails.
                    // That lands in the catch with no Response and yields 0.
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }

                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] POST URL({strURL})");
                // Error statuses throw here and are handled by the catch, which also extracts the
                // lockout headers.
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // Without a Response, as on timeout, strResBuffer, lockTime and nLoginFailCount
                // all keep the caller's values and the result is 0.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    oResStream = ((HttpWebResponse)loWebEx.Response).GetResponseStream();
                    StreamReader oSR = new StreamReader(oResStream);
                    // Unlike GET, the error body is handed back, so POST_SESSION can parse the
                    // server's error code from it.
                    strResBuffer = oSR.ReadToEnd();
                    oSR.Close();

                    // LockTime and MissCount are read only from error responses, so a successful
                    // login leaves both ref values exactly as passed.
                    string headerLockTime = ((HttpWebResponse)loWebEx.Response).Headers.Get("LockTime");
                    if (headerLockTime != null && headerLockTime != "")
                    {
                        // Example: a LockTime header of "300" sets lockTime to 300, while "abc"
                        // sets it to 0, because TryParse always assigns its out parameter.
                        UInt32.TryParse(headerLockTime, out lockTime);
                    }

                    // The same rule applies to MissCount: a present but non-numeric header resets
                    // nLoginFailCount to 0.
                    string headerMissCount = ((HttpWebResponse)loWebEx.Response).Headers.Get("MissCount");
                    if (headerMissCount != null && headerMissCount != "")
                    {
                        UInt32.TryParse(headerMissCount, out nLoginFailCount);
                    }

                    // Logs only the URL and exception message; the body is already returned to the
                    // caller.
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] POST URL({strURL}) {loWebEx.Message}");
                }
            }
            finally
            {
                // The error stream assigned in the catch block is closed here along with any
                // success response.
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }

            // Returns the cast status, or 0 when no response arrived.
            return (HTTP_STATUS_CODE)nHttpResCode;
        }


        /// <summary>
        /// General signed POST: an optional body written before the response is read, a 10000 ms
        /// timeout, the same session exemptions and /V1/Session cookie rule as POST_LOGIN, and the
        /// error body returned in strResBuffer. A non-empty strToken replaces the HMAC
        /// Authorization value with a Bearer token.
        /// </summary>
        public HTTP_STATUS_CODE POST(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser, string strToken = "")
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;


            //session 체크 
            if(!(strURL.Contains("/V1/Session") || strURL.Contains("/v3/servers") || strURL.Contains("/V1/report")))
            {
                // The exemption list matches POST_LOGIN; POST_WITHOUT_AUTOHRIZATION additionally
                // exempts /v3/components.
                if (m_strSession == null || m_strSession.Length == 0)
                {
                    return HTTP_STATUS_CODE.NO_SESSION;
                }
            }            

            // The URL is not validated before this point, so a malformed one throws
            // UriFormatException to the caller.
            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "POST";
            // 10000 ms is the shortest timeout among the helpers, shared with PATCH and
            // POST_WITHOUT_AUTOHRIZATION.
            oHttpRequest.Timeout = 10000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";

            // POST_SESSION(ref LoginResponseStubModel) reaches this method with a /V1/Session URL,
            // so that login carries no cookie but still gets an Authorization header built from
            // whatever session the instance holds.
            if (!strURL.Contains("/V1/Session"))
            {
                cookieSession = new Cookie(SESSION_NAME, m_strSession);
                oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);
            }
            else
            {
                oHttpRequest.KeepAlive = false;
            }


            // Chooses the Authorization prefix word; the endpoint methods pass m_bUser.
            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }

            // strToken decides the header form in AddAuthorizationHeader. Among this class's
            // methods, only POST_EVENT_SEARCH passes a token; the rest rely on the default.
            AddAuthorizationHeader(oHttpRequest, strURL, strWho, strToken);

            try
            {
                // Body handling is the same as in POST_LOGIN: it is written and closed before
                // GetResponse, and skipped for a null or empty buffer.
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }

                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] POST URL({strURL})");
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // Without a Response, strResBuffer keeps the caller's value and the returned
                // status is 0.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    oResStream = ((HttpWebResponse)loWebEx.Response).GetResponseStream();
                    StreamReader oSR = new StreamReader(oResStream);
                    // The error body is returned so callers such as POST_CLUSTERING_MEMBER can
                    // parse the server's error code out of strResBuffer.
                    strResBuffer = oSR.ReadToEnd();
                    oSR.Close();
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] POST URL({ strURL }) { loWebEx.Message }");
                }
            }
            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }
            
            // Returns the status cast to the enum, or 0 when no response was received.
            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// POST that, like POST_LOGIN, adds no Authorization or x-ssm-date header, but still sends
        /// the session cookie except on /V1/Session URLs. It additionally exempts /v3/components
        /// from the session check. On an error response it discards the body, leaving strResBuffer
        /// as the caller passed it.
        /// </summary>
        public HTTP_STATUS_CODE POST_WITHOUT_AUTOHRIZATION(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser)
        {
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;


            //session 체크 
            if (!(strURL.Contains("/V1/Session") || strURL.Contains("/v3/servers") || strURL.Contains("/v3/components") || strURL.Contains("/V1/report")))
            {
                // Reached only for URLs outside the four exempt paths, so
                // POST_COMPONENT_WITHOUT_SERVER and POST_DECODER_SERVER never return NO_SESSION
                // from here.
                if (m_strSession == null || m_strSession.Length == 0)
                {
                    return HTTP_STATUS_CODE.NO_SESSION;
                }
            }

            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "POST";
            // Uses the same 10000 ms timeout as POST.
            oHttpRequest.Timeout = 10000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";

            // Same cookie and keep-alive rule as POST: only /V1/Session URLs go without the
            // Session_ID cookie.
            if (!strURL.Contains("/V1/Session"))
            {
                cookieSession = new Cookie(SESSION_NAME, m_strSession);
                oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);
            }
            else
            {
                oHttpRequest.KeepAlive = false;
            }


            try
            {
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }

                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] POST URL({strURL})");
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // Only the status is recovered from an error; the body is not read.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] POST URL({strURL}) {loWebEx.Message}");
                    // The error response is closed directly, because this branch sets neither
                    // oHttpResponse nor oResStream and the finally block would not release it.
                    loWebEx.Response.Close();
                }
            }
            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }

            // Returns the cast status, 0 without a response, or NO_SESSION from the early check.
            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// Posts the GUID strings as a bare JSON array, for example ["a","b"], to the v2 user-group
        /// mapping URL. The response body is discarded and only the status is returned.
        /// </summary>
        public HTTP_STATUS_CODE POST_WALL_ASSIGN(Guid userGroupGuid, List<string> guidList)
        {
            string strPostURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/domains/usergroups/{userGroupGuid}/mapping";
            string strPostResponse = "";
            // Serialized with default settings, so a null guidList becomes the JSON literal null
            // rather than an empty array.
            string strJsonReuestBody = JsonConvert.SerializeObject(guidList);
            byte[] bPostMsg = Encoding.UTF8.GetBytes(strJsonReuestBody);
            return POST(strPostURL, ref strPostResponse, bPostMsg, m_bUser);
        }

        /// <summary>
        /// Signed PUT with a 60000 ms timeout that always requires a session, with no URL
        /// exemptions. The success body goes to strResBuffer, but an error body is discarded and
        /// strResBuffer keeps its input.
        /// </summary>
        public HTTP_STATUS_CODE PUT(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser)
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;

            // Unlike POST, there is no exemption list, so PUT_SESSION also returns NO_SESSION when
            // no session is held.
            if (m_strSession == null || m_strSession.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "PUT";
            // Shares the 60000 ms timeout with GET and both DELETE overloads.
            oHttpRequest.Timeout = 60000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";
            cookieSession = new Cookie(SESSION_NAME, m_strSession);
            oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);
                
            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }

            // Every PUT is HMAC-signed; there is no token overload.
            AddAuthorizationHeader(oHttpRequest, strURL, strWho);

            try
            {
                // A null body, as PUT_SESSION passes, sends the PUT without opening the request
                // stream.
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }

                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] PUT URL({strURL})"); 
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // Only the error status is recovered; callers of PUT never see the server's error
                // text.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] PUT URL({strURL}) {loWebEx.Message}");
                    // Closed here for the same reason as in POST_WITHOUT_AUTOHRIZATION: the
                    // finally block only closes oHttpResponse and oResStream, which this branch
                    // does not set.
                    loWebEx.Response.Close();
                }
            }
            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }
            // Returns the cast status, 0 without a response, or NO_SESSION.
            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// Signed PATCH with a 10000 ms timeout that always requires a session. Unlike PUT, it
        /// returns the error body in strResBuffer, reading it straight from the exception's
        /// response.
        /// </summary>
        public HTTP_STATUS_CODE PATCH(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser)
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;

            // No exemption list; PATCH always needs a stored session.
            if (m_strSession == null || m_strSession.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "PATCH";
            // The 10000 ms timeout matches POST.
            oHttpRequest.Timeout = 10000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";
            cookieSession = new Cookie(SESSION_NAME, m_strSession);
            oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);

            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }

            // Signed with the same HMAC scheme as GET and PUT.
            AddAuthorizationHeader(oHttpRequest, strURL, strWho);

            try
            {
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] PATCH URL({strURL})");
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();
                nHttpResCode = (int)oHttpResponse.StatusCode;
            }
            catch (WebException loWebEx)
            {
                // Without a Response, strResBuffer keeps its input and the result is 0.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    // The reader owns the error stream and closes it; oResStream stays unset on
                    // this path, so the finally block has nothing more to close.
                    StreamReader oSR = new StreamReader(loWebEx.Response.GetResponseStream());
                    strResBuffer = oSR.ReadToEnd();
                    oSR.Close();
                    // Status is read after the body; the order does not matter because the
                    // response object stays valid.
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] PATCH URL({strURL}) {loWebEx.Message}");
                }
            }

            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }
            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// Signed DELETE without a body that never reads the response body. It is the logout path:
        /// a 200 answer for a URL containing /V1/Session clears m_strSession, after which GET, PUT,
        /// PATCH and this method return NO_SESSION until the next login.
        /// </summary>
        public HTTP_STATUS_CODE DELETE(string strURL, bool bUser)
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;

            // No exemptions here, so logging out requires a stored session, which then rides along
            // as both the cookie and the signature.
            if (m_strSession == null || m_strSession.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "DELETE";
            // The 60000 ms timeout is shared with GET and PUT.
            oHttpRequest.Timeout = 60000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";
            cookieSession = new Cookie(SESSION_NAME, m_strSession);
            oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);

            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }

            AddAuthorizationHeader(oHttpRequest, strURL, strWho);

            try
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] DELETE URL({strURL})");
                // The response stream is opened but never read; the finally block closes it with
                // the response.
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                oResStream = oHttpResponse.GetResponseStream();
                nHttpResCode = (int)oHttpResponse.StatusCode;

                // Only an exact 200 clears the session. A 204 or any error keeps the stored id, so
                // later calls still send it.
                if (nHttpResCode == 200 && strURL.Contains("/V1/Session"))
                {
                    m_strSession = "";
                }
            }
            catch (WebException loWebEx)
            {
                if (loWebEx != null && loWebEx.Response != null)
                {
                    // Error status is recovered and the response is closed directly, because
                    // oResStream and oHttpResponse are unset here.
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] DELETE URL({strURL}) {loWebEx.Message}");
                    loWebEx.Response.Close();
                }
            }
            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }

            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// DELETE variant that can carry a JSON body. It applies the same session exemptions and
        /// /V1/Session keep-alive rule as POST and returns the body in strResBuffer on success and
        /// on error. Unlike the body-less overload, it never clears m_strSession, even for a
        /// /V1/Session URL.
        /// </summary>
        public HTTP_STATUS_CODE DELETE(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser)
        {
            string strWho = null;
            int nHttpResCode = 0;
            Cookie cookieSession = null;
            Stream oResStream = null;
            HttpWebResponse oHttpResponse = null;

            //session 체크 
            if (!(strURL.Contains("/V1/Session") || strURL.Contains("/v3/servers") || strURL.Contains("/V1/report")))
            {
                // The exemption list matches POST and POST_LOGIN.
                if (m_strSession == null || m_strSession.Length == 0)
                {
                    return HTTP_STATUS_CODE.NO_SESSION;
                }
            }


            HttpWebRequest oHttpRequest = (HttpWebRequest)WebRequest.Create(strURL);

            oHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            oHttpRequest.CookieContainer = new CookieContainer();
            oHttpRequest.Method = "DELETE";
            oHttpRequest.Timeout = 60000;
            oHttpRequest.ContentType = "application/json;charset=UTF-8";
            oHttpRequest.Accept = "application/json";

            // As in POST, only /V1/Session URLs go without the cookie and with keep-alive off.
            if (!strURL.Contains("/V1/Session"))
            {
                cookieSession = new Cookie(SESSION_NAME, m_strSession);
                oHttpRequest.CookieContainer.Add(oHttpRequest.RequestUri, cookieSession);
            }
            else
            {
                oHttpRequest.KeepAlive = false;
            }
            

            if (bUser)
            {
                strWho = "TSM";
            }
            else
            {
                strWho = "TSMC";
            }

            // Always HMAC-signed; DELETE has no token form.
            AddAuthorizationHeader(oHttpRequest, strURL, strWho);

            try
            {
                if ((bReqBuffer != null) && (bReqBuffer.Length != 0))
                {
                    Stream ooReqStream = oHttpRequest.GetRequestStream();
                    ooReqStream.Write(bReqBuffer, 0, bReqBuffer.Length);
                    ooReqStream.Close();
                }

                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 REQUEST] DELETE URL({strURL})");
                // Error statuses throw before the body is read, so this path only handles
                // success-class answers.
                oHttpResponse = (HttpWebResponse)oHttpRequest.GetResponse();
                nHttpResCode = (int)oHttpResponse.StatusCode;
                oResStream = oHttpResponse.GetResponseStream();
                StreamReader oSR = new StreamReader(oResStream);
                strResBuffer = oSR.ReadToEnd();
                oSR.Close();

                

            }
            catch (WebException loWebEx)
            {
                // Without a Response, strResBuffer keeps its input and the result is 0.
                if (loWebEx != null && loWebEx.Response != null)
                {
                    nHttpResCode = (int)((HttpWebResponse)loWebEx.Response).StatusCode;
                    oResStream = ((HttpWebResponse)loWebEx.Response).GetResponseStream();
                    StreamReader oSR = new StreamReader(oResStream);
                    // The error body is returned so DELETE_CLUSTERING can parse the server's error
                    // code from it.
                    strResBuffer = oSR.ReadToEnd();
                    oSR.Close();
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[V2 EXCEPTION] DELETE URL({strURL}) {loWebEx.Message}");
                }
            }
            finally
            {
                if (oHttpResponse != null)
                {
                    oHttpResponse.Close();
                    oHttpResponse = null;
                }
                if (oResStream != null)
                {
                    oResStream.Close();
                    oResStream = null;
                }
                if (cookieSession != null)
                {
                    cookieSession = null;
                }
            }

            return (HTTP_STATUS_CODE)nHttpResCode;
        }

        /// <summary>
        /// Adds the two headers every signed request carries: x-ssm-date with the current time as
        /// Unix seconds, and Authorization, either "Bearer " plus strToken or the HMAC value. The
        /// HMAC covers the same sTime string that goes into x-ssm-date; computing the time twice
        /// could let the two differ across a second boundary.
        /// </summary>
        private void AddAuthorizationHeader(HttpWebRequest request, string strURL, string strTSM, string strToken = "")
        {
            // UTC 타임 
            DateTime LastTime = DateTime.Now;
            // ToUniversalTime returns a value whose Kind is Utc, so ConvertDateTimeToTimeT takes
            // its first branch and returns plain seconds since 1970-01-01 UTC.
            string sTime = $"{(ConvertDateTimeToTimeT(LastTime.ToUniversalTime()))}";
            request.Headers.Add("x-ssm-date", sTime);
            // The default empty token selects the HMAC form; any other token selects Bearer.
            if (strToken.Equals(""))
            {
                request.Headers.Add("Authorization", GenerateHttpAuthorization(strTSM, strURL.Substring(strURL.IndexOf('/', 8), strURL.Length - strURL.IndexOf('/', 8)), sTime));
            }
            else
            {
                // Bearer form: GenerateHttpAuthorization is not called, so m_strSession is neither
                // read nor rewritten for this request.
                request.Headers.Add("Authorization", "Bearer "+strToken);
            }

        }

        /// <summary>
        /// Returns whole seconds since 1970-01-01 00:00, dropping any fraction by integer division.
        /// For a UTC value nothing more is subtracted: 1970-01-02 00:00:30 UTC gives 86430. For a
        /// local or unspecified value, the machine's UTC offset is subtracted first, so 09:00 local
        /// on 1970-01-01 at UTC+9 gives 0.
        /// </summary>
        private long ConvertDateTimeToTimeT(System.DateTime dt)
        {
            TimeSpan OffSet;
            TimeSpan elapseNumber;


            // 1970년 1월 1일 부터의 경과 시간수 구하기            
            elapseNumber = dt.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0));

            // The epoch DateTime has Kind Unspecified, but subtraction ignores Kind, so
            // elapseNumber is simply the tick difference.
            if (dt.Kind == DateTimeKind.Utc)
                return (int)(elapseNumber.Ticks / TimeSpan.TicksPerSecond);

            // 시스템의 TimeZone으로 OffSet 구하기            
            OffSet = System.TimeZone.CurrentTimeZone.GetUtcOffset(dt);
            // Removes the local UTC offset so that local wall-clock times map to the same instant
            // as their UTC equivalents.
            return (int)((elapseNumber.Ticks - OffSet.Ticks) / TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Builds "&lt;strTSM&gt; &lt;Base64(session:hex)&gt;", where hex is the lowercase
        /// HMAC-SHA256 of "path:time" keyed with the UTF-8 bytes of m_strLoginPW. SHA-256 gives 32
        /// bytes, so hex is always 64 characters. Example: strTSM "TSMC" and session "s1" give
        /// "TSMC " followed by the Base64 of "s1:" plus the 64 hex digits.
        /// </summary>
        private string GenerateHttpAuthorization(string strTSM, string strURL, string strTime)
        {
            // An empty session is written back into the field as "0". The id inside the signature
            // is then "0", and the field stays "0" until a login stores a real id.
            if (m_strSession == "")
                m_strSession = "0";

            byte[] hashValue;
            // messageBytes joins the path and the x-ssm-date value with a colon, e.g.
            // "/V1/Session:1700000000".
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] messageBytes = encoding.GetBytes(strURL + ":" + strTime);
            // Despite the name publicKeyBytes, the HMAC key is the UTF-8 login password.
            byte[] publicKeyBytes = encoding.GetBytes(m_strLoginPW);
            HMACSHA256 cryptoTransformSHA256 = new HMACSHA256(publicKeyBytes);
            // ComputeHash returns the 32-byte MAC of path and time under that key.
            hashValue = cryptoTransformSHA256.ComputeHash(messageBytes);

            StringBuilder sb = null;

            try
            {
                // Capacity is two characters per byte, 64 for SHA-256.
                sb = new StringBuilder(hashValue.Length * 2);

                foreach (byte b in hashValue)
                {
                    // "x2" formats each byte as two lowercase hex digits, e.g. 0x0A becomes "0a",
                    // so the result has a fixed length.
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            catch (Exception ex)
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, string.Format("[EXCEPTION] GenerateHttpAuthorization() : {0}", ex.Message));
            }
            finally
            {
                // The HMAC object is disposed on every path, after the hex string has been built.
                cryptoTransformSHA256.Dispose();
            }

            // The session id, a colon and the hex digest are Base64-encoded together, then
            // prefixed by strTSM and one space.
            return strTSM + " " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(m_strSession + ":" + (sb != null ? sb.ToString() : "")));
        }

        /// <summary>
        /// Reports a component status to /V1/report through POST_WITHOUT_AUTOHRIZATION. The
        /// /V1/report exemption means it runs without a login and without a signature. registerRes
        /// is set only on HTTP_OK with parseable JSON.
        /// </summary>
        public HTTP_STATUS_CODE POST_COMPONENT_STATUS(ComponentStatusStubModel component, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            // The exempt path must stay in this URL; changing it would make the call subject to
            // the session check.
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/V1/report/component/status";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(component);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // No Authorization header is sent, so neither LOGIN_PW nor the session has to be set
            // for this call.
            tsmRes = POST_WITHOUT_AUTOHRIZATION(strURL, ref strResponse, reqBody, m_bUser);

            // Any other status leaves registerRes as the caller passed it.
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_COMPONENT_STATUS() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Logs in with id and pwd. The password is encrypted into the body, POST_LOGIN sends it
        /// without a signature, and an HTTP_OK answer stores SessionId in m_strSession and the
        /// plain id and pwd in LOGIN_ID and LOGIN_PW for later signatures. On failure, the returned
        /// code comes from the error body's code field rather than from the HTTP status. response
        /// always receives the raw body.
        /// </summary>
        public HTTP_STATUS_CODE POST_SESSION(Boolean force, string id, string pwd, string strIpAddress, int strServiceType, string version, ref uint nLogInFailCnt, ref uint lockTime, ref string response )
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strTSMResponse = "";
            string strURL;

            // force selects the ForcedDisconnect URL; both choices contain /V1/Session, so both
            // are exempt from the session check and sent without a cookie and with keep-alive off.
            if(force)
            {
                // Both URLs contain /V1/Session, so both get the session exemption, no cookie and
                // keep-alive off in POST_LOGIN.
                strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/V1/Session/ForcedDisconnect";
            }
            else
            {
                strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/V1/Session";
            }
            

            // The login body carries id, encrypted password, client IP, service number and client
            // version, serialized with default settings.
            LoginRequestStubModel loginReq = new LoginRequestStubModel();
            loginReq.id = id;
            // A new random IV is drawn on every call, so the encrypted password differs between
            // logins even for the same pwd.
            loginReq.password = EncryptPassword(pwd);
            loginReq.ip = strIpAddress;
            loginReq.service = strServiceType;
            loginReq.clientVersion = version;
            

            // Default serialization, so a null version or IP is sent as JSON null.
            string strJsonReuestBody = JsonConvert.SerializeObject(loginReq);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // POST_LOGIN rather than POST, so no Authorization header is built and
            // GenerateHttpAuthorization does not rewrite an empty session to "0" during this
            // login.
            tsmRes = POST_LOGIN(strURL, ref strTSMResponse, reqBody, m_bUser, ref nLogInFailCnt, ref lockTime);


            LoginResponseStubModel loginRes = null;

            // Only HTTP_OK is treated as a login; any other status goes to the error-code parsing
            // below.
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"** Login OK - Rescode({tsmRes})");
                try
                {
                    // Parsed without m_JsonSettings, so unknown members are ignored by
                    // Newtonsoft's default and nulls are assigned as given.
                    loginRes = JsonConvert.DeserializeObject<LoginResponseStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SESSION() Deserialize LoginResponseStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

                // A body that fails to parse leaves m_strSession unchanged, while the credentials
                // below are still stored.
                if (loginRes != null)
                {
                    // Every later request sends this value as Session_ID and signs with it.
                    m_strSession = loginRes.SessionId;
                }

                // Stored only after success, so a failed attempt keeps signing with the previous
                // password; GenerateHttpAuthorization keys its HMAC with LOGIN_PW.
                LOGIN_PW = pwd;
                LOGIN_ID = id;

            }
            else
            {
                // The raw error body is logged in full before parsing.
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"** Login Error - Rescode({tsmRes}) POST_LOGIN Response ({strTSMResponse})");
                TsmResponseStubModel errRes = null;
                try
                {
                    // An error body that is not JSON leaves errRes null, and the fallback below
                    // applies.
                    errRes = JsonConvert.DeserializeObject<TsmResponseStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SESSION() Deserialize TsmResponseStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

                string[] elements = null;

                if (errRes != null)
                {
                    // Split on '-' always yields at least one piece, so once errRes parses, the
                    // branch below takes its last piece. Example: a code "AB-12-401" yields 401.
                    elements = errRes.code.Split('-');
                }

                // Elements is null only when errRes did not parse, which selects
                // HTTP_UNAUTHORIZED.
                if (elements != null && elements.Length > 0)
                {
                    int nResCode = 0;
                    // A last piece that is not an integer leaves nResCode at 0, so the call
                    // returns (HTTP_STATUS_CODE)0.
                    Int32.TryParse(elements[elements.Length - 1], out nResCode);
                    tsmRes = (HTTP_STATUS_CODE)nResCode;
                }
                else
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, "** POST_SESSION Response parsing fail");
                    // HTTP_UNAUTHORIZED is the fallback whenever the error body cannot be parsed
                    // into TsmResponseStubModel.
                    tsmRes = HTTP_STATUS_CODE.HTTP_UNAUTHORIZED;
                }
            }

            // Assigned on every path, including error bodies, so callers can show or parse the
            // server's message themselves.
            response = strTSMResponse;
            
            // An HTTP status on success, otherwise the number parsed from the error code.
            return tsmRes;
        }

        /// <summary>
        /// Copies fields of a login response JSON into the ref outputs and returns 0 whenever it
        /// returns, even after a JsonException. Callers learn of a parse failure only from the log.
        /// Outputs assigned before the failure keep their new values; the rest keep the caller's
        /// values.
        /// </summary>
        public uint GET_LOGIN_RESULT(string jsonData, ref string logInUserUID, ref string logInUserGroupUID, ref string logInSiteUID, ref uint passwordChangePeriod, ref string sessionID, ref uint licenseStatus, ref uint licenseFeatureID, ref uint licenseCap, ref string token)
        {
            LoginResponseStubModel loginRes = null;
            try
            {
                // Parsed without m_JsonSettings, so JSON nulls are assigned to the model members.
                loginRes = JsonConvert.DeserializeObject<LoginResponseStubModel>(jsonData);
                logInUserUID = loginRes.UID;
                logInUserGroupUID = loginRes.UserGroupUID;
                passwordChangePeriod = (uint)loginRes.PasswordChangePeriod;
                sessionID = loginRes.SessionId;
                licenseFeatureID = (uint)loginRes.LicenseFeatureID;
                // LicenseCap is held as text. A value that is not an unsigned number sets
                // licenseCap to 0, because TryParse always writes its out parameter.
                UInt32.TryParse(loginRes.LicenseCap, out licenseCap);
                token = loginRes.Token;
            }
            catch (JsonException ex)
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LOGIN_RESULT() Deserialize LoginResponseStubModel Message : {ex.Message}\nBody : {jsonData}\nStackTrace : {ex.StackTrace}");
            }

            // The constant result carries no success information; check the outputs instead.
            return 0;
        }

        /// <summary>
        /// Logs in with the stored LOGIN_ID and LOGIN_PW through the signed POST, sending a
        /// loopback IP and a service number chosen by m_bUser. An HTTP_OK answer replaces loginRes
        /// and stores its SessionId. On any other status loginRes keeps its input and no error code
        /// is parsed.
        /// </summary>
        public HTTP_STATUS_CODE POST_SESSION(ref LoginResponseStubModel loginRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strTSMResponse = "";
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/V1/Session";

            LoginRequestStubModel loginReq = new LoginRequestStubModel();
            // Uses the fields set by a constructor or the properties, not parameters, so they must
            // be set before calling.
            loginReq.id = m_strLoginID;
            loginReq.password = EncryptPassword(m_strLoginPW);
            // The IP sent is always the loopback literal, whatever the real client address is.
            loginReq.ip = "127.0.0.1";

            // m_bUser maps to service 3 when true and 5 when false, the same flag that picks the
            // "TSM" or "TSMC" Authorization prefix.
            if (m_bUser)
            {
                loginReq.service = 3;
            }
            else
            {
                loginReq.service = 5;
            }

            loginReq.clientVersion = "v1.3.0";

            string strJsonReuestBody = JsonConvert.SerializeObject(loginReq);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // POST rather than POST_LOGIN, so an Authorization header is added. With no session
            // yet, GenerateHttpAuthorization sets m_strSession to "0" before the request goes out,
            // and lockout headers are not read.
            tsmRes = POST(strURL, ref strTSMResponse, reqBody, m_bUser);

            // Any other status returns at once with the raw status; the error body in
            // strTSMResponse is discarded.
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    loginRes = JsonConvert.DeserializeObject<LoginResponseStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SESSION() Deserialize LoginResponseStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
                // A response that parses to null leaves m_strSession as it was, which may be "0"
                // from the signing step.
                if (loginRes != null)
                {
                    m_strSession = loginRes.SessionId;
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Sends a body-less signed PUT to /V1/Session with the stored cookie. Because PUT has no
        /// exemptions, it returns NO_SESSION when no session is held.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SESSION()
        {
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/V1/Session";
            string strResponse = "";

            // The response body is discarded; only the status tells the caller the outcome.
            return PUT(strURL, ref strResponse, null, m_bUser);
        }

        /// <summary>
        /// Fetches one component by uid from /v3/components. m_JsonSettings lets unknown JSON
        /// members pass and keeps JSON nulls from overwriting model defaults. component is replaced
        /// only on HTTP_OK with valid JSON.
        /// </summary>
        public HTTP_STATUS_CODE GET_COMPONENT(Guid uid, ref ComponentStubModel component)
        {
            HTTP_STATUS_CODE tsmRes = 0;

            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/components/" + uid.ToString();

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // A JsonException is logged with body and stack trace, and component keeps the
                    // caller's object.
                    component = JsonConvert.DeserializeObject<ComponentStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENT() Deserialize ComponentStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Same as GET_COMPONENT but on /v3/servers/{strUuid}. The id text is inserted into the
        /// path exactly as given.
        /// </summary>
        public HTTP_STATUS_CODE GET_SERVER(string strUuid, ref ComponentStubModel component)
        {
            HTTP_STATUS_CODE tsmRes = 0;

            // A /v3/servers URL is exempt only from POST and DELETE session checks; GET still
            // requires a session here.
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers/" + strUuid;

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    component = JsonConvert.DeserializeObject<ComponentStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SERVER() Deserialize ComponentStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Builds a v2 query: component_type always, parent and usergroup only when not Guid.Empty,
        /// and page with page_count only when page is non-zero. Example: type "cam", no parent,
        /// usergroup G, page 2 and count 50 give
        /// "?component_type=cam&amp;usergroup=G&amp;page=2&amp;page_count=50".
        /// </summary>
        public HTTP_STATUS_CODE GET_COMPONENT_LIST(string component_type, Guid parent, Guid usergroup, long page, long page_count, ref ComponentListStubModel componentList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v2/components" + "?component_type=" + component_type;

            // Guid.Empty means no parent filter.
            if (parent != Guid.Empty)
            {
                strURL += "&parent=" + parent.ToString();
            }
            if (usergroup != Guid.Empty)
            {
                strURL += "&usergroup=" + usergroup.ToString();
            }
            // page 0 means no paging parameters at all, so page_count is ignored in that case.
            if (page != 0)
            {
                strURL += "&page=" + page.ToString();
                strURL += "&page_count=" + page_count.ToString();
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    componentList = JsonConvert.DeserializeObject<ComponentListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENT_LIST() Deserialize ComponentListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Registers a component under its parent server, taking the server id from
        /// component.parentGuid. DefaultValueHandling.Ignore omits members equal to their type
        /// default, so 0, false and null are not sent.
        /// </summary>
        public HTTP_STATUS_CODE POST_COMPONENT(ComponentStubModel component, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            // parentGuid is concatenated into the path; a null value gives
            // "/v3/servers//components".
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers/" + component.parentGuid + "/components";
            string strResponse = "";
            // Indented formatting only adds whitespace; the JSON content is the same.
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_COMPONENT() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

		/// <summary>
		/// Posts to /v3/components, which POST_WITHOUT_AUTOHRIZATION exempts from the session
		/// check. This therefore works without a login and sends no Authorization header.
		/// </summary>
		public HTTP_STATUS_CODE POST_COMPONENT_WITHOUT_SERVER(ComponentStubModel component, ref RegisterResStubModel registerRes)
		{
			HTTP_STATUS_CODE tsmRes = 0;
			string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components";
			string strResponse = "";
			string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
			{
				DefaultValueHandling = DefaultValueHandling.Ignore
			});
			byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

			// The helper discards error bodies, so only the status explains a failure here.
			tsmRes = POST_WITHOUT_AUTOHRIZATION(strURL, ref strResponse, reqBody, m_bUser);
			if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
			{
				try
				{
					registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
				}
				catch (JsonException ex)
				{
					WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_COMPONENT_WITHOUT_SERVER() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
				}
			}

			return tsmRes;
		}

		/// <summary>
		/// Same URL and body as POST_COMPONENT, but through POST_WITHOUT_AUTOHRIZATION: no
		/// signature is sent, and since the URL contains /v3/servers the session check is skipped
		/// as well.
		/// </summary>
		public HTTP_STATUS_CODE POST_DECODER_SERVER(ComponentStubModel component, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers/" + component.parentGuid + "/components";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // The session cookie is still attached when a session is held, since only /V1/Session
            // URLs drop it.
            tsmRes = POST_WITHOUT_AUTOHRIZATION(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_DECODER_SERVER() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Serialized with default settings, so unlike POST_COMPONENT every member, including nulls
        /// and zeros, goes into the body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_COMPONENT(Guid uid, ComponentStubModel component)
        {
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/components/" + uid.ToString();
            string strResponse = "";
            // Compact JSON; PUT returns the status only and discards any error text.
            string strJsonReuestBody = JsonConvert.SerializeObject(component);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Wraps the single component id in a one-element JSON array, e.g. ["&lt;guid&gt;"], and
        /// PUTs it to the server's components-mapping resource.
        /// </summary>
        public HTTP_STATUS_CODE PUT_COMPONENT_MAPPING(Guid serverUuid, Guid componentUuid)
        {
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers/" + serverUuid.ToString() + "/components-mapping";
            List<string> componentUuidLIst = new List<string>();
            // Guid.ToString() gives the hyphenated 36-character form used throughout these URLs.
            componentUuidLIst.Add(componentUuid.ToString());
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(componentUuidLIst);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }


        /// <summary>
        /// NullValueHandling.Ignore drops only null members, so zero and false values are still
        /// sent, unlike the DefaultValueHandling.Ignore used by POST_COMPONENT.
        /// </summary>
        public HTTP_STATUS_CODE PATCH_COMPONENT(Guid uid, ComponentStubModel component)
        {
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/components/" + uid.ToString();
            string strResponse = "";
            // Through PATCH, the error body returns into strResponse, but this method does not
            // pass it on.
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PATCH(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Uses the body-less DELETE, so no response body is read and only the status returns.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_COMPONENT(Guid uid, bool depth = false)
        {
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/components/" + uid.ToString();

            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// ddns_type goes into the query. The response is parsed into response only when ddns_type
        /// is exactly "request" and the status is HTTP_OK; other types return the status alone.
        /// </summary>
        public HTTP_STATUS_CODE PUT_COMPONENT_DDNS(Guid uid, string ddns_type, DDNSStubModel ddns, ref DDNSStubModel response)
        {
            HTTP_STATUS_CODE tsmRes;
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v2/components/" + uid.ToString() + "?ddns_type=" + ddns_type;
            string strRes = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(ddns);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = PUT(strURL, ref strRes, reqBody, m_bUser);
            // The comparison is ordinal and case-sensitive, so "Request" leaves response
            // untouched.
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK && ddns_type == "request")
            {
                try
                {
                    response = JsonConvert.DeserializeObject<DDNSStubModel>(strRes);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] PUT_COMPONENT_DDNS() Deserialize DDNSStubModel Message : {ex.Message}\nBody : {strRes}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }


        // server list를 조회해서, 파라미터인 serverType에 맞는 Guid List를 만들고,  
        // 200개씩 나눠서 Server List Get (V3) 호출을 통해 실제 serverList return 함.
        public HTTP_STATUS_CODE GET_SERVER_LIST(long serverType, ref List<ComponentStubModel> serverList)
        {
            // serverList is appended to, never cleared or created, so the caller must pass an
            // initialized list. The return value is the status of the last GET made, which is the
            // summary GET when no server matches serverType.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers?type=all";
            string strTSMResponse = "";
            List<ComponentStubModel> lstSummary = null;

            // First pass: the summary list of all servers, used only for type and guid of each
            // entry.
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // Parsed without m_JsonSettings; a body that fails to parse leaves lstSummary
                    // null, and the method returns the HTTP_OK of the summary GET with nothing
                    // appended.
                    lstSummary = JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SERVER_LIST() Deserialize List<ComponentStubModel> lstSummary Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            // An empty summary skips the batch phase and returns the summary status.
            if (lstSummary != null && lstSummary.Count > 0)
            {
                strTSMResponse = "";
                int nCount = 0;
                // Base of each batch URL; ids are appended comma-separated after "GuidList=".
                strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers?GuidList=";
                for (int i = 0; i < lstSummary.Count; i++)
                {
                    
                    // serverType 0 matches every server; otherwise only entries whose type equals
                    // it are collected.
                    if (lstSummary[i].type == serverType || serverType == 0)
                    {
                        strURL += lstSummary[i].guid;
                        strURL += ",";
                        nCount++;
                    }
                    // A batch is sent when 200 ids are collected, or at the last summary entry
                    // with at least one id pending. Example: 450 matching servers give three
                    // requests with 200, 200 and 50 ids.
                    if (nCount == 0 || (nCount != 200 && i != (lstSummary.Count - 1)))
                    {
                        continue;
                    }

                    
                    // Drops the trailing comma, so "?GuidList=a,b," becomes "?GuidList=a,b".
                    strURL = strURL.Substring(0, strURL.Length - 1);

                    tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
                    // A failed batch is skipped and the loop moves on; its status becomes the
                    // return value only if no later batch overwrites it.
                    if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
                    {
                        try
                        {
                            // Details use m_JsonSettings, unlike the summary parse above.
                            serverList.AddRange(JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse, m_JsonSettings));
                        }
                        catch (JsonException ex)
                        {
                            WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SERVER_LIST() Deserialize List<ComponentStubModel> serverList Addrange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                        }
                    }
                    // Reset so the next batch starts with an empty GuidList and a zero count.
                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers?GuidList=";
                    nCount = 0;
                }
            }            

            // The status of the final GET, not an aggregate over all batches.
            return tsmRes;
        }

        // server머신들에 설치된 관리자 리스트 get
        public HTTP_STATUS_CODE GET_COMPONENTV2_LIST(string strServerUuid, ref List<ComponentStubModel> componentList)
        {
            // Lists the server's components, then fetches their full records through
            // /v3/components?GuidList= in sequential batches of 200 ids, appending to
            // componentList, which must be non-null. Every summary entry is included; there is no
            // type filter.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers/{strServerUuid}/components";

            string strTSMResponse = "";
            List<ComponentStubModel> lstSummary = null;

            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    lstSummary = JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENTV2_LIST() Deserialize List<ComponentStubModel> lstSummary Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            // Nothing is fetched and nothing appended when the summary is empty or unparsable.
            if (lstSummary != null && lstSummary.Count > 0)
            {
                strTSMResponse = "";
                int nCount = 0;
                strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components?GuidList=";
                for (int i = 0; i < lstSummary.Count; i++)
                {
                    strURL += lstSummary[i].guid;
                    strURL += ",";
                    nCount++;
                    // Sends on the 200th id or at the last entry. With 5 components, one request
                    // carries all 5; with 201, two requests carry 200 and 1.
                    if (nCount == 200 || i == lstSummary.Count - 1)
                    {
                        strURL = strURL.Substring(0, strURL.Length - 1);

                        tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
                        if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
                        {
                            try
                            {
                                // componentList is appended to, so earlier content stays and
                                // repeated calls accumulate duplicates.
                                componentList.AddRange(JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse, m_JsonSettings));
                            }
                            catch (JsonException ex)
                            {
                                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENTV2_LIST() Deserialize List<ComponentStubModel> AddRange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                            }
                        }
                        strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components?GuidList=";
                        nCount = 0;
                    }
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Splits the given ids into URLs of at most 128 ids and fetches them all through
        /// GET_PARALLEL. Example: 300 ids give batches of 128, 128 and 44. An empty id list makes
        /// no requests and appends nothing.
        /// </summary>
        public HTTP_STATUS_CODE GET_COMPONENT_GUID_LIST(List<Guid> lstComponentGuid, ref List<ComponentStubModel> componentList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strResponseList = new List<string>();
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components?GuidList=";

            int nCount = 0;
            List<string> urlList = new List<string>();

            // Ids are joined with commas in input order; the trailing comma is stripped when the
            // batch closes.
            for (int i = 0; i < lstComponentGuid.Count; i++)
            {
                strURL += lstComponentGuid[i].ToString();
                strURL += ",";
                nCount++;
                // 128 per URL here, against 200 in the sequential fetchers above.
                if (nCount == 128 || i == lstComponentGuid.Count - 1)
                {
                    strURL = strURL.Substring(0, strURL.Length - 1);
                    urlList.Add(strURL);

                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components?GuidList=";
                    nCount = 0;
                }
            }

            // Any batch status that replaces the combined result with something other than HTTP_OK
            // skips the parsing of every body, including those of batches that succeeded.
            tsmRes = GET_PARALLEL(urlList, ref strResponseList, m_bUser);

            // Bodies are parsed only when the combined status is HTTP_OK.
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                // Bodies arrive in completion order, so componentList order need not follow
                // lstComponentGuid.
                foreach (string strTSMResponse in strResponseList)
                {
                    try
                    {
                        componentList.AddRange(JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse, m_JsonSettings));
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENTV2_LIST() Deserialize List<ComponentStubModel> AddRange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Lists the component's channels, then fetches full channel records via
        /// /v3/channels?GuidList= in sequential batches of 200, appending to channelList. The
        /// return value is the status of the last GET made.
        /// </summary>
        public HTTP_STATUS_CODE GET_CHANNELV2_LIST(string strComponentUuid, ref List<ChannelStubModel> channelList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components/{strComponentUuid}/channels";

            string strTSMResponse = "";
            List<ChannelStubModel> lstSummary = null;

            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // The summary parse ignores JSON nulls but, unlike m_JsonSettings, leaves
                    // MissingMemberHandling at its default.
                    lstSummary = JsonConvert.DeserializeObject<List<ChannelStubModel>>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNELV2_LIST() Deserialize List<ChannelStubModel> lstSummary Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            if (lstSummary != null && lstSummary.Count > 0)
            {
                strTSMResponse = "";
                int nCount = 0;
                // Batch URLs reset to this base after each send, as in GET_SERVER_LIST.
                strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels?GuidList=";
                for (int i = 0; i < lstSummary.Count; i++)
                {
                    strURL += lstSummary[i].guid;
                    strURL += ",";
                    nCount++;
                    // Every summary entry is counted, with no type filter.
                    if (nCount == 200 || i == lstSummary.Count - 1)
                    {
                        strURL = strURL.Substring(0, strURL.Length - 1);

                        tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
                        if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
                        {
                            try
                            {
                                channelList.AddRange(JsonConvert.DeserializeObject<List<ChannelStubModel>>(strTSMResponse, m_JsonSettings));

                            }
                            catch (JsonException ex)
                            {
                                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNELV2_LIST() Deserialize List<ChannelStubModel> AddRange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                            }

                        }
                        strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels?GuidList=";
                        nCount = 0;
                    }
                }
            }

            return tsmRes;
        }

        //Get channel
        public HTTP_STATUS_CODE GET_CHANNEL_SUMMARY_LIST(Guid ComponentUuid, ref List<BaseObjStubModel> channelList)
        {
            // Unlike GET_CHANNELV2_LIST, this replaces channelList with the summary entries from
            // one request and fetches no details.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components/{ComponentUuid}/channels";

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // On a JsonException, channelList keeps the caller's list unchanged.
                    channelList = JsonConvert.DeserializeObject<List<BaseObjStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNEL_SUMMARY_LIST() Deserialize List<BaseObjStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        //GET Channel from GuidList
        public HTTP_STATUS_CODE GET_CHANNEL_GUID_LIST(List<Guid> lstChannelGuid, ref List<ChannelStubModel> channelList)
        {
            // Same 128-id batching and parallel fetch as GET_COMPONENT_GUID_LIST, against
            // /v3/channels; channelList is appended to and must be non-null.
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strResponseList = new List<string>();
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels?GuidList=";

            int nCount = 0;
            List<string> urlList = new List<string>();

            for (int i = 0; i < lstChannelGuid.Count; i++)
            {
                strURL += lstChannelGuid[i].ToString();
                strURL += ",";
                nCount++;
                if (nCount == 128 || i == lstChannelGuid.Count - 1)
                {
                    strURL = strURL.Substring(0, strURL.Length - 1);
                    urlList.Add(strURL);

                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels?GuidList=";
                    nCount = 0;
                }
            }
            // One failing batch that replaces the combined status skips all parsing below.
            tsmRes = GET_PARALLEL(urlList, ref strResponseList, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach(string strTSMResponse in strResponseList)
                {
                    try
                    {
                        channelList.AddRange(JsonConvert.DeserializeObject<List<ChannelStubModel>>(strTSMResponse, m_JsonSettings));
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNEL_GUID_LIST() Deserialize List<ChannelStubModel> AddRange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }
                }
            }

            return tsmRes;
        }

        //GET Entity from GuidList
        public HTTP_STATUS_CODE GET_ENTITY_GUID_LIST(List<Guid> lstEntityGuid, ref List<EntityStubModel>  entityList)
        {
            // Same scheme for channel-entities: 128 ids per URL, a parallel fetch, and results
            // appended to entityList only when the combined status is HTTP_OK.
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strResponseList = new List<string>();
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channel-entities?GuidList=";

            int nCount = 0;
            List<string> urlList = new List<string>();

            for (int i = 0; i < lstEntityGuid.Count; i++)
            {
                strURL += lstEntityGuid[i].ToString();
                strURL += ",";
                nCount++;
                if (nCount == 128 || i == lstEntityGuid.Count - 1)
                {
                    strURL = strURL.Substring(0, strURL.Length - 1);
                    urlList.Add(strURL);

                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channel-entities?GuidList=";
                    nCount = 0;
                }
            }
            // Bodies come back in completion order, so entityList order is not the order of
            // lstEntityGuid.
            tsmRes = GET_PARALLEL(urlList, ref strResponseList, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (string strTSMResponse in strResponseList)
                {
                    try
                    {
                        entityList.AddRange(JsonConvert.DeserializeObject<List<EntityStubModel>>(strTSMResponse, m_JsonSettings));
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNELV2_LIST() Deserialize List<EntityStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }
                }
            }

            return tsmRes;
        }
        /// <summary>
        /// Registers a server with the signed POST. DefaultValueHandling.Ignore leaves members at
        /// their default value out of the body.
        /// </summary>
        public HTTP_STATUS_CODE POST_SERVER(ComponentStubModel component, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers";
            string strResponse = "";
            // Members equal to 0, false or null are omitted from the new server record.
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SERVER() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces a server record addressed by serverUuid. Members at 0, false or null are
        /// omitted from the body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SERVER(Guid serverUuid, ComponentStubModel component)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers/{serverUuid}";
            string strResponse = "";
            // DefaultValueHandling.Ignore here, unlike PATCH_SERVER, which drops only nulls.
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Omits only null members, so zeros and false are sent.
        /// </summary>
        public HTTP_STATUS_CODE PATCH_SERVER(Guid serverUuid, ComponentStubModel component)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers/{serverUuid}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(component, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PATCH(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// strType chooses the list: "servers" lists all servers, and "components" lists those
        /// under serverUuid. Each entry whose type equals channelType is then fetched one at a time
        /// from /v3/servers/{guid} and appended. The return value is the status of the last
        /// request.
        /// </summary>
        public HTTP_STATUS_CODE GET_COMPONENTV3_LIST(long channelType, string strType, string serverUuid, ref List<ComponentStubModel> componentList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = "";

            // Only these two values are recognised; the comparison is ordinal and case-sensitive.
            if (strType == "servers")
            {
                strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers";
            }
            else if(strType == "components")
            {
                strURL = m_strHttp + m_strAddress + ":" + m_strPort + "/v3/servers/" + serverUuid + "/components";
            }

            string strTSMResponse = "";
            List<ComponentStubModel> lstSummary = null;

            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    lstSummary = JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENTV3_LIST() Deserialize List<ComponentStubModel> lstSummary Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            // No detail fetch happens when the list is empty or failed to parse.
            if (lstSummary != null && lstSummary.Count > 0)
            {                
                foreach(ComponentStubModel component in lstSummary)
                {
                    // Entries are matched on type, not on guid; a mismatch is skipped silently.
                    if(component.type == channelType)
                    {
                        strTSMResponse = "";
                        // Each detail request is sequential, so the time grows linearly with the
                        // number of matches.
                        strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers/{component.guid}";

                        tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
                        if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
                        {
                            ComponentStubModel tempComponent = null;
                            try
                            {
                                tempComponent = JsonConvert.DeserializeObject<ComponentStubModel>(strTSMResponse, m_JsonSettings);
                            }
                            catch (JsonException ex)
                            {
                                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNELV2_LIST() Deserialize ComponentStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                            }

                            // A detail that fails to parse is logged and skipped, without changing
                            // tsmRes.
                            if(tempComponent != null)
                            {
                                componentList.Add(tempComponent);
                            }
                        }
                    }
                }
            }

            // Reflects only the last GET issued, so an earlier failed detail request is not
            // visible here when later ones succeed.
            return tsmRes;
        }

        //서버 삭제
        public HTTP_STATUS_CODE DELETE_SERVER(string Uuid)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers/{Uuid}";

            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// Repeats uid in the query, e.g. two ids give "?uid=A&amp;uid=B", and an empty list gives
        /// plain /v3/components. deviceList is replaced, not appended.
        /// </summary>
        public HTTP_STATUS_CODE GET_DEVICE_BY_UIDLIST(List<Guid> lstUID, ref List<ComponentStubModel> deviceList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components";

            foreach (Guid uid in lstUID)
            {
                // Contains("?") switches to '&' after the first id has opened the query.
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&uid=" + uid.ToString();
                }
                else
                {
                    strURL = strURL + "?uid=" + uid.ToString();
                }
            }

            string strTSMResponse = "";
            HTTP_STATUS_CODE tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                // The parse is not wrapped in try, so a JsonException from a malformed body
                // reaches the caller.
                deviceList = JsonConvert.DeserializeObject<List<ComponentStubModel>>(strTSMResponse);
            }

            return tsmRes;
        }

        // v2용 get_channel == v3에서  channel_id로 바꿈. uuid를 input으로 넣는다.
        public HTTP_STATUS_CODE GET_CHANNEL(Guid channel_id, ref ChannelStubModel channel)
        {
            // Fetches one channel by id; JSON nulls are skipped, so the model keeps its defaults
            // for them.
            HTTP_STATUS_CODE tsmRes = 0;


            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels/" + channel_id.ToString();

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // Only nulls are ignored; unknown members follow Newtonsoft's default and are
                    // ignored as well.
                    channel = JsonConvert.DeserializeObject<ChannelStubModel>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                }

                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNEL() Deserialize ChannelStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }


            }

            return tsmRes;
        }
        /// <summary>
        /// Posts all channels as one JSON array, but keeps only the first entry of the response
        /// list in registerRes. An empty response list leaves registerRes as passed.
        /// </summary>
        public HTTP_STATUS_CODE POST_CHANNELV2_LIST(string strComponentUuid, List<ChannelStubModel> channelList, ref RegisterChannelResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components/{strComponentUuid}/channels";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(channelList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // The response is a list of registration results, parsed with nulls ignored.
                    List<RegisterChannelResStubModel> regRes = JsonConvert.DeserializeObject<List<RegisterChannelResStubModel>>(strResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                    // Only index 0 is kept; results for later channels in channelList are dropped.
                    if (regRes.Count > 0)
                    {
                        registerRes = regRes[0];
                    }
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_CHANNELV2_LIST() Deserialize List<RegisterChannelResStubModel> Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }


        /// <summary>
        /// PUTs the full channel, nulls included, as indented JSON to /v3/channels/{channel_id}.
        /// </summary>
        public HTTP_STATUS_CODE PUT_CHANNEL(Guid device_id, Guid channel_id, ChannelStubModel channel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels/" + channel_id.ToString();
            string strResponse = "";
            // Default settings send every member, in contrast to PATCH_CHANNEL.
            string strJsonReuestBody = JsonConvert.SerializeObject(channel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Bulk update: the whole list goes as one JSON array to /v3/channels, with every member of
        /// each channel.
        /// </summary>
        public HTTP_STATUS_CODE PUT_CHANNEL_LIST(List<ChannelStubModel> lstChannel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(lstChannel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Partial update by channel_id with null members omitted; zero and false are still sent.
        /// </summary>
        public HTTP_STATUS_CODE PATCH_CHANNEL(Guid device_id, Guid channel_id, ChannelStubModel channel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels/" + channel_id.ToString();
            string strResponse = "";
            // NullValueHandling.Ignore on serialization leaves null properties out of the JSON
            // entirely.
            string strJsonReuestBody = JsonConvert.SerializeObject(channel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PATCH(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Body-less DELETE; only the status is returned.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_CHANNEL(Guid channel_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels/" + channel_id.ToString();

            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// Fetches one wall layout from the v2 path. depth is appended only when non-null.
        /// </summary>
        public HTTP_STATUS_CODE GET_WALL_LAYOUT(string device_id, string layout_id, string depth, ref WallLayoutStubModel layout)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/layouts/{layout_id}";

            // The base URL has no query yet, so the "?" branch is the one taken whenever depth is
            // given.
            if (depth != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&depth=" + depth;
                }
                else
                {
                    strURL = strURL + "?depth=" + depth;
                }
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layout = JsonConvert.DeserializeObject<WallLayoutStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_WALL_LAYOUT() Deserialize WallLayoutStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

            }

            return tsmRes;
        }

        /// <summary>
        /// Each filter is added only when set: device_id and usergroup_id are skipped when empty,
        /// and depth when null. The first filter present opens the query with "?". Example: device
        /// "D", no usergroup and depth "2" give "?component=D&amp;depth=2".
        /// </summary>
        public HTTP_STATUS_CODE GET_WALL_LAYOUT_LIST(string device_id, string usergroup_id, string depth, ref WallLayoutListStubModel layoutList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/layouts";

            // Empty means no component filter; a null device_id passes this test and appends
            // "component=" with nothing after it.
            if (device_id != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&component=" + device_id;
                }
                else
                {
                    strURL = strURL + "?component=" + device_id;
                }
            }
            if (usergroup_id != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&usergroup=" + usergroup_id;
                }
                else
                {
                    strURL = strURL + "?usergroup=" + usergroup_id;
                }
            }
            // depth is tested against null, not empty, unlike the two filters above.
            if (depth != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&depth=" + depth;
                }
                else
                {
                    strURL = strURL + "?depth=" + depth;
                }
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layoutList = JsonConvert.DeserializeObject<WallLayoutListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_WALL_LAYOUT_LIST() Deserialize WallLayoutListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Creates a layout under device_id. Default-valued members are omitted from the body.
        /// </summary>
        public HTTP_STATUS_CODE POST_WALL_LAYOUT(string device_id, WallLayoutStubModel layout, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/layouts";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(layout, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_WALL_LAYOUT() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces one layout by id. Members at their default value are left out of the body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_WALL_LAYOUT(string device_id, string layout_id, WallLayoutStubModel layout)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/layouts/{layout_id}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(layout, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Body-less DELETE of one layout; only the status returns.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_WALL_LAYOUT(string device_id, string layout_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/layouts/{layout_id}";

            return DELETE(strURL, m_bUser);
        }

        public HTTP_STATUS_CODE GET_WALL_ASSIGN(Guid userGroupGuid, ref List<AssignStubModel> wallAssignList)
        {
            // Reads a user group's wall permissions from the V1 permission resource filtered with
            // type=wall; wallAssignList is replaced on success.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Permission" + "?type=wall";

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // null값 포함시 parsing error 발생하여 23.06.09 null처리하지 않음, nullvaluehandling ignore
                    wallAssignList = JsonConvert.DeserializeObject<List<AssignStubModel>>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        DefaultValueHandling = DefaultValueHandling.Include
                    });
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_WALL_ASSIGN() Deserialize List<AssignStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Maps user groups to one wall through the v3 usergroup-mapping resource.
        /// DELETE_WALL_ASSIGN sends the same kind of body to the same URL to undo it.
        /// </summary>
        public HTTP_STATUS_CODE POST_WALL_ASSIGN(string wallGuid, List<string> userGroupGuid)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components/{wallGuid}/usergroup-mapping";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(userGroupGuid, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Removes user-group mappings from a wall; the ids travel in the body.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_WALL_ASSIGN(string wallGuid, List<string> userGroupGuid)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/components/{wallGuid}/usergroup-mapping";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(userGroupGuid, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // The body-carrying DELETE is used because the user-group list travels in the request
            // body, and it returns the error body in strResponse.
            return DELETE(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Fetches one sequence; depth is appended with "?" directly, since the URL has no query
        /// yet.
        /// </summary>
        public HTTP_STATUS_CODE GET_SEQUENCE(string device_id, string sequence_id, string depth, ref SequenceStubModel sequence)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/sequences/{sequence_id}";

            // A null depth sends no depth parameter at all.
            if (depth != null)
            {
                strURL = strURL + "?depth=" + depth;
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    sequence = JsonConvert.DeserializeObject<SequenceStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SEQUENCE() Deserialize SequenceStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Filters as in GET_WALL_LAYOUT_LIST: device_id and usergroup are skipped when empty,
        /// sequence_type and depth when null.
        /// </summary>
        public HTTP_STATUS_CODE GET_SEQUENCE_LIST(string device_id, string sequence_type, string usergroup, string depth, ref SequenceListStubModel sequenceList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/sequences";

            if (device_id != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&component=" + device_id;
                }
                else
                {
                    strURL = strURL + "?component=" + device_id;
                }
            }
            // sequence_type is tested against null, so an empty string still adds
            // "sequence_type=".
            if (sequence_type != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&sequence_type=" + sequence_type;
                }
                else
                {
                    strURL = strURL + "?sequence_type=" + sequence_type;
                }
            }
            if (usergroup != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&usergroup=" + usergroup;
                }
                else
                {
                    strURL = strURL + "?usergroup=" + usergroup;
                }
            }
            if (depth != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&depth=" + depth;
                }
                else
                {
                    strURL = strURL + "?depth=" + depth;
                }
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    sequenceList = JsonConvert.DeserializeObject<SequenceListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SEQUENCE_LIST() Deserialize SequenceListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Creates a sequence. Serialized with default settings, so unlike PUT_SEQUENCE,
        /// default-valued members are sent.
        /// </summary>
        public HTTP_STATUS_CODE POST_SEQUENCE(string device_id, SequenceStubModel sequence, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/sequences";
            string strResponse = "";
            // Compact JSON including nulls and zeros.
            string strJsonReuestBody = JsonConvert.SerializeObject(sequence);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SEQUENCE() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces a sequence; members equal to their default are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SEQUENCE(string device_id, string sequence_id, SequenceStubModel sequence)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/sequences/{sequence_id}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(sequence, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Body-less DELETE of one sequence.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_SEQUENCE(string device_id, string sequence_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/sequences/{sequence_id}";

            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// Fetches one spot with an optional depth parameter, added with "?" since the URL has no
        /// query.
        /// </summary>
        public HTTP_STATUS_CODE GET_SPOT(string device_id, string spot_id, string depth, ref SpotStubModel spot)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/spots/{spot_id}";

            if (depth != null)
            {
                strURL = strURL + "?depth=" + depth;
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    spot = JsonConvert.DeserializeObject<SpotStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SPOT() Deserialize SpotStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

            }

            return tsmRes;
        }

        /// <summary>
        /// Same filter rules as GET_SEQUENCE_LIST, with spot_type in place of sequence_type.
        /// </summary>
        public HTTP_STATUS_CODE GET_SPOT_LIST(string device_id, string spot_type, string usergroup, string depth, ref SpotListStubModel spotList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/spots";

            if (device_id != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&component=" + device_id;
                }
                else
                {
                    strURL = strURL + "?component=" + device_id;
                }
            }
            if (spot_type != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&spot_type=" + spot_type;
                }
                else
                {
                    strURL = strURL + "?spot_type=" + spot_type;
                }
            }
            if (usergroup != "")
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&usergroup=" + usergroup;
                }
                else
                {
                    strURL = strURL + "?usergroup=" + usergroup;
                }
            }
            if (depth != null)
            {
                if (strURL.Contains("?"))
                {
                    strURL = strURL + "&depth=" + depth;
                }
                else
                {
                    strURL = strURL + "?depth=" + depth;
                }
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    spotList = JsonConvert.DeserializeObject<SpotListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SPOT_LIST() Deserialize SpotListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Creates a spot with default serialization, so every member is sent.
        /// </summary>
        public HTTP_STATUS_CODE POST_SPOT(string device_id, SpotStubModel spot, ref RegisterResStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/spots";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(spot);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SPOT() Deserialize RegisterResStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces a spot; default-valued members are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SPOT(string device_id, string spot_id, SpotStubModel spot)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/spots/{spot_id}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(spot, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Body-less DELETE of one spot.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_SPOT(string device_id, string spot_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{device_id}/spots/{spot_id}";

            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// Numeric ids are concatenated into the v2 devices path, e.g. 5 and 9 give
        /// "/v2/devices/5/programs/9".
        /// </summary>
        public HTTP_STATUS_CODE DELETE_PROGRAM(long device_id, long program_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/devices" + "/" + device_id + "/programs/" + program_id;

            return DELETE(strURL, m_bUser);
        }
        /// <summary>
        /// Reads the mappings of a user group; mapping_type is added as the only query parameter
        /// when non-null.
        /// </summary>
        public HTTP_STATUS_CODE GET_USERGROUP_MAPPING(long usergroup_id, string mapping_type, ref UserGroupMappingListStubModel mappingList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/domains/usergroups/{usergroup_id}" + "/mapping";

            if (mapping_type != null)
            {
                strURL = strURL + "?mapping_type=" + mapping_type;
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    mappingList = JsonConvert.DeserializeObject<UserGroupMappingListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USERGROUP_MAPPING() Deserialize UserGroupMappingListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

            }

            return tsmRes;
        }

        /// <summary>
        /// Posts the whole mapping list model with default serialization.
        /// </summary>
        public HTTP_STATUS_CODE POST_USERGROUP_MAPPING(long usergroup_id, UserGroupMappingListStubModel mappingList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/domains/usergroups/{usergroup_id}" + "/mapping";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(mappingList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Body-less DELETE on the user group's mapping resource as a whole.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_USERGROUP_MAPPING(long usergroup_id, long spot_id)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/domains/usergroups/{usergroup_id}" + "/mapping";
            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// component_type is always appended to the query, so the URL ends with
        /// "mapping?component_type=" followed by the given text.
        /// </summary>
        public HTTP_STATUS_CODE GET_COMPONENT_MAPPING(long component_id, string component_type, ref DeviceChannelMappingListStubModel mappingList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{component_id}" + "/mapping?component_type=" + component_type;

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    mappingList = JsonConvert.DeserializeObject<DeviceChannelMappingListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENT_MAPPING() Deserialize DeviceChannelMappingListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }

            }

            return tsmRes;
        }

        // tsm에게 이벤트를 줄때사용
        public HTTP_STATUS_CODE POST_EVENT(EventMessageStubModel eventMsg)
        {
            // The response body is discarded and only the status returns; POST_LOG_MESSAGE posts
            // to the same URL.
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/Event";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventMsg);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Encrypts with AES through RijndaelManaged (128-bit block, CBC mode and PKCS7 padding by
        /// default) under the key in baFixKey and a fresh random IV. It returns the uppercase hex
        /// of the IV followed by the ciphertext. Example: a 3-byte password pads to one 16-byte
        /// block, so 16 IV bytes plus 16 cipher bytes give 64 hex characters. Any exception makes
        /// it return null.
        /// </summary>
        public static string EncryptPassword(string password)
        {
            byte[] lpszCipher = null;
            // Replaced below by the generated IV; the initial array only fixes the expected
            // 16-byte length.
            byte[] lpszIV = new byte[16];

            try
            {
                // Used only to hold the key and generate the IV; the actual encryption runs in
                // EncryptStringToBytes_AES with a second instance.
                RijndaelManaged oRijCSP = new RijndaelManaged();
                byte[] baFixKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                oRijCSP.Key = baFixKey;
                // GenerateIV draws a random 16-byte IV, so two calls with the same password give
                // different strings. The receiver must read the first 32 hex characters as the IV.
                oRijCSP.GenerateIV();

                lpszIV = oRijCSP.IV;

                // The plain text is written as UTF-8, so non-ASCII characters take more than one
                // byte before padding.
                lpszCipher = EncryptStringToBytes_AES(password, oRijCSP.Key, oRijCSP.IV);



                // The output layout is the IV first, then the ciphertext, with no separator or
                // length field.
                byte[] byaData = new byte[lpszIV.Length + lpszCipher.Length];

                Array.Copy(lpszIV, 0, byaData, 0, lpszIV.Length);
                Array.Copy(lpszCipher, 0, byaData, lpszIV.Length, lpszCipher.Length);

                // BitConverter.ToString gives "0A-1B-..."; removing the dashes leaves plain
                // uppercase hex, two characters per byte.
                return (BitConverter.ToString(byaData).Replace("-", ""));

            }
            catch
            {
                // The catch returns null, and POST_SESSION then serializes a null password into
                // the login body.
                Console.Read();
                return null;
            }
        }

        /// <summary>
        /// Writes plainText as UTF-8 through a CryptoStream into memory and returns the ciphertext
        /// bytes. A null or empty Key or IV throws ArgumentNullException before any work.
        /// </summary>
        private static byte[] EncryptStringToBytes_AES(string plainText, byte[] Key, byte[] IV)
        {
            // Both checks run before any stream is created, so nothing needs cleanup when they
            // throw.
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("StrongPW : Key!!!");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("StrongPW : IV!!!");

            MemoryStream msEncrypt = null;
            CryptoStream csEncrypt = null;
            StreamWriter swEncrypt = null;
            RijndaelManaged aesAlg = null;
            try
            {
                // The Key and IV passed in define the transform; the instance's mode and padding
                // keep their defaults.
                aesAlg = new RijndaelManaged();
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                msEncrypt = new MemoryStream();
                // Write mode: bytes written into the CryptoStream are encrypted and forwarded to
                // msEncrypt.
                csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                // StreamWriter without an encoding argument writes UTF-8 with no byte-order mark.
                swEncrypt = new StreamWriter(csEncrypt);

                //Write all data to the stream.
                swEncrypt.Write(plainText);
            }
            finally
            {
                // Clean things up
                // Close the streams.
                if (swEncrypt != null)
                    swEncrypt.Close();
                // Closing swEncrypt has already flushed the text and closed this CryptoStream,
                // which writes the final padded block, so this second close changes nothing.
                if (csEncrypt != null)
                    csEncrypt.Close();
                // MemoryStream.ToArray still works after Close, so the return after the finally
                // block can read the bytes from the closed stream.
                if (msEncrypt != null)
                    msEncrypt.Close();


                // Clear the RijndaelManaged object.
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            // Return the encrypted bytes from the memory stream.
            return msEncrypt.ToArray();
        }

        /// <summary>
        /// The user is returned inside a list wrapper; user receives the first entry, and an empty
        /// list leaves user as passed.
        /// </summary>
        public HTTP_STATUS_CODE GET_USER(Guid uid, ref UserStubModel user)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/User/" + uid.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                UserListStubModel resUser = null;
                try
                {
                    resUser = JsonConvert.DeserializeObject<UserListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USER() Deserialize UserListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
                // Any additional users in the response are ignored.
                if (resUser != null && resUser.USER.Count > 0)
                {
                    user = resUser.USER[0];
                }

            }

            return tsmRes;
        }

        /// <summary>
        /// Wraps the single user in a UserListStubModel with one USER entry; the URL uses user.UID.
        /// </summary>
        public HTTP_STATUS_CODE PUT_USER(UserStubModel user)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/User/" + user.UID;
            string strTSMResponse = "";
            UserListStubModel lstUser = new UserListStubModel();
            lstUser.USER = new List<UserStubModel>();
            lstUser.USER.Add(user);
            string strJsonReuestBody = JsonConvert.SerializeObject(lstUser, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// The URL takes the parent group from the first user's ParentUID, so userList.USER must
        /// hold at least one user, and all users go in one request under that group.
        /// </summary>
        public HTTP_STATUS_CODE POST_USER(UserListStubModel userList, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            // An empty USER list throws ArgumentOutOfRangeException here, before any request.
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userList.USER[0].ParentUID}/User";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(userList, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_USER() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads one user group, unwrapping the first entry of the USERGROUP list.
        /// </summary>
        public HTTP_STATUS_CODE GET_USERGROUP(Guid uid, ref UserGroupStubModel userGroup)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/" + uid.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                UserGroupListStubModel resUserGroup = null;
                try
                {
                    resUserGroup = JsonConvert.DeserializeObject<UserGroupListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USERGROUP() Deserialize UserGroupListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
                // An empty USERGROUP list leaves userGroup as the caller passed it.
                if (resUserGroup != null && resUserGroup.USERGROUP.Count > 0)
                {
                    userGroup = resUserGroup.USERGROUP[0];
                }

            }

            return tsmRes;
        }

        /// <summary>
        /// The URL is built from the first USERGROUP entry's UID, while the whole list model is
        /// sent as the body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_USERGROUP(UserGroupListStubModel userGroupListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/" + userGroupListStubModel.USERGROUP[0].UID;
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(userGroupListStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }


        /// <summary>
        /// Creates user groups and returns the registration list on success.
        /// </summary>
        public HTTP_STATUS_CODE POST_USERGROUP(UserGroupListStubModel userGroupList, ref RegisterResListStubModel registerRes)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup";
			string strJsonReuestBody = JsonConvert.SerializeObject(userGroupList, Newtonsoft.Json.Formatting.Indented);
			byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            string strResponse = "";
            HTTP_STATUS_CODE retType = POST(strURL, ref strResponse, reqBody, m_bUser);
			if (retType == HTTP_STATUS_CODE.HTTP_OK)
			{
				// Unlike its siblings, this parse is not inside try, so a JsonException from a
				// malformed body reaches the caller.
				registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
			}

			return retType;
		}

        /// <summary>
        /// Reads the local domain, taking the first element of the returned array.
        /// </summary>
        public HTTP_STATUS_CODE GET_DOMAIN(ref DomainStubModel model)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain?type=local";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // An empty array throws ArgumentOutOfRangeException, which the JsonException
                    // handler does not catch.
                    model = JsonConvert.DeserializeObject<List<DomainStubModel>>(strTSMResponse, m_JsonSettings)[0];
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_DOMAIN() Deserialize List<DomainStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// DefaultValueHandling.Include sends every member, including zeros and false, unlike most
        /// PUT callers here, which omit defaults.
        /// </summary>
        public HTTP_STATUS_CODE PUT_DOMAIN(DomainStubModel managementServerStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/" + managementServerStubModel.guid;
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(managementServerStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Include
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Replaces model with every site returned by the V1 site resource.
        /// </summary>
        public HTTP_STATUS_CODE GET_SITE_LIST(ref List<SiteStubModel> model)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    model = JsonConvert.DeserializeObject<List<SiteStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SITE_LIST() Deserialize List<SiteStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        //하위의 모든 Site요청
        public HTTP_STATUS_CODE GET_SITE_CHILDREN(ref List<SiteStubModel> model, Guid guid)
        {
            // Uses the v3 sites path; model is replaced by the list of child sites on success.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/sites/" + guid.ToString() + "/site";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    model = JsonConvert.DeserializeObject<List<SiteStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SITE_CHILDREN() Deserialize List<SiteStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }


        /// <summary>
        /// Reads one site object directly, with no list wrapper, unlike GET_USER.
        /// </summary>
        public HTTP_STATUS_CODE GET_SITE(Guid uid, ref SiteStubModel site)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/" + uid.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    site = JsonConvert.DeserializeObject<SiteStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SITE() Deserialize SiteStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Wraps the single site in a one-element list for the body, while the URL carries
        /// siteStubModel.guid.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SITE(SiteStubModel siteStubModel)
        {

            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/" + siteStubModel.guid;
            string strTSMResponse = "";
            List<SiteStubModel> newSiteStubModel = new List<SiteStubModel>();
            newSiteStubModel.Add(siteStubModel);
            string strJsonReuestBody = JsonConvert.SerializeObject(newSiteStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Posts the site list as-is and returns the registration list on success.
        /// </summary>
        public HTTP_STATUS_CODE POST_SITE(List<SiteStubModel> siteStubModel, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(siteStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strTSMResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SITE() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        public HTTP_STATUS_CODE POST_LOG_QUERY(LogQueryStubModel logQueryStubModel, ref RegisterResStubModel registerRes)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/servers";
            HTTP_STATUS_CODE retType = 0;
            return retType;
        }

        /// <summary>
        /// Goes to the same /V1/Workflow/Event URL as POST_EVENT, differing only in the model
        /// serialized.
        /// </summary>
        public HTTP_STATUS_CODE POST_LOG_MESSAGE(LogMessageStubModel logMessageStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/Event";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(logMessageStubModel);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Reads one layout; the result is a list model even for a single id.
        /// </summary>
        public HTTP_STATUS_CODE GET_LAYOUT(Guid layoutUuid, ref LayoutListStubModel layoutListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout/{layoutUuid}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);

            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layoutListModel = JsonConvert.DeserializeObject<LayoutListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LAYOUT() Deserialize LayoutListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Guid.Empty selects every layout; any other value restricts the result to that user
        /// group's layouts.
        /// </summary>
        public HTTP_STATUS_CODE GET_LAYOUT_LIST(Guid UsergroupUuid, ref LayoutListStubModel layoutListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = "";

            // The URL has no query parameters in either branch; the filter is part of the path.
            if (UsergroupUuid != Guid.Empty)
            {
                strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout/UserGroup/{UsergroupUuid}";
            }
            else
            {
                strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout";
            }

            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layoutListModel = JsonConvert.DeserializeObject<LayoutListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LAYOUT_LIST() Deserialize LayoutListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Posts the layout list model and returns registration results on success.
        /// </summary>
        public HTTP_STATUS_CODE POST_LAYOUT(LayoutListStubModel layoutListModel, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(layoutListModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_LAYOUT() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// There is no id in the URL; the whole list model goes in one PUT, with default members
        /// omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_LAYOUT(LayoutListStubModel layoutListModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(layoutListModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Same list model as GET_LAYOUT, read from the Map sub-resource.
        /// </summary>
        public HTTP_STATUS_CODE GET_LAYOUT_MAP(Guid layoutUuid, ref LayoutListStubModel layoutListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout/{layoutUuid}/Map";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layoutListModel = JsonConvert.DeserializeObject<LayoutListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LAYOUT_MAP() Deserialize LayoutListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Same list model as GET_LAYOUT, read from the Panorama sub-resource.
        /// </summary>
        public HTTP_STATUS_CODE GET_LAYOUT_PANORAMA(Guid layoutUuid, ref LayoutListStubModel layoutListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout/{layoutUuid}/Panorama";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    layoutListModel = JsonConvert.DeserializeObject<LayoutListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LAYOUT_PANORAMA() Deserialize LayoutListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Body-less DELETE of one layout; only the status returns.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_LAYOUT(Guid layoutUuid)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/Layout/{layoutUuid}";
            return DELETE(strURL, m_bUser);
        }

        /// <summary>
        /// The ref model is both the request and the result.
        /// </summary>
        public HTTP_STATUS_CODE POST_TILEPATTERN(ref TilePatternDataModel tilePatternDataModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/layout-patterns";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(tilePatternDataModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // On HTTP_OK, tilePatternDataModel is replaced by the parsed response object;
                    // otherwise it keeps the object that was sent.
                    tilePatternDataModel = JsonConvert.DeserializeObject<TilePatternDataModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_TILEPATTERN() Deserialize TilePatternDataModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// The URL uses tilePatternDataModel.guid, and default-valued members are omitted from the
        /// body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_TILEPATTERN(TilePatternDataModel tilePatternDataModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/layout-patterns/{tilePatternDataModel.guid}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(tilePatternDataModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Reads one tile pattern using m_JsonSettings.
        /// </summary>
        public HTTP_STATUS_CODE GET_TILEPATTERN(Guid guid, ref TilePatternDataModel tilePatternDataModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/layout-patterns/{guid}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    tilePatternDataModel = JsonConvert.DeserializeObject<TilePatternDataModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_TILEPATTERN() Deserialize TilePatternDataModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces the caller's list with every tile pattern on success.
        /// </summary>
        public HTTP_STATUS_CODE GET_TILEPATTERN_LIST(ref List<TilePatternDataModel> listTilePatternDataModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/layout-patterns";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    listTilePatternDataModel = JsonConvert.DeserializeObject<List<TilePatternDataModel>>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_TILEPATTERN_LIST() Deserialize List<TilePatternDataModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads one recording schedule by id into a list model.
        /// </summary>
        public HTTP_STATUS_CODE GET_RECORDING_SCHEDULE(Guid scheduleUuid, ref RecordScheduleListStubModel recordingScheduleListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/Recording/" + scheduleUuid.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    recordingScheduleListModel = JsonConvert.DeserializeObject<RecordScheduleListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_RECORDING_SCHEDULE() Deserialize RecordScheduleListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// The trailing slash in the URL is sent as given; the response is the same list model as
        /// for one schedule.
        /// </summary>
        public HTTP_STATUS_CODE GET_RECORDING_SCHEDULE_LIST(ref RecordScheduleListStubModel recordingScheduleListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/Recording/";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    recordingScheduleListModel = JsonConvert.DeserializeObject<RecordScheduleListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_RECORDING_SCHEDULE_LIST() Deserialize RecordScheduleListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// The response is parsed into a second model without m_JsonSettings, leaving the request
        /// model untouched.
        /// </summary>
        public HTTP_STATUS_CODE POST_RECORDING_SCHEDULE(RecordScheduleListStubModel recordingScheduleListModel, ref RecordScheduleListStubModel resRecordScheduleListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/Recording/";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(recordingScheduleListModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    resRecordScheduleListStubModel = JsonConvert.DeserializeObject<RecordScheduleListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_RECORDING_SCHEDULE() Deserialize RecordScheduleListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Updates a recording schedule by id; default-valued members are omitted from the body.
        /// </summary>
        public HTTP_STATUS_CODE PUT_RECORDING_SCHEDULE(Guid scheduleUuid, RecordScheduleListStubModel recordingScheduleListModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/Recording/" + scheduleUuid.ToString();
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(recordingScheduleListModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Reads one schedule into a list model.
        /// </summary>
        public HTTP_STATUS_CODE GET_SCHEDULE(Guid scheduleUuid, ref ScheduleListStubModel scheduleListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/" + scheduleUuid.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    scheduleListModel = JsonConvert.DeserializeObject<ScheduleListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SCHEDULE() Deserialize ScheduleListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads every schedule from the schedule collection URL.
        /// </summary>
        public HTTP_STATUS_CODE GET_SCHEDULE_LIST(ref ScheduleListStubModel scheduleListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    scheduleListModel = JsonConvert.DeserializeObject<ScheduleListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SCHEDULE_LIST() Deserialize ScheduleListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Posts the schedule list and returns registration results.
        /// </summary>
        public HTTP_STATUS_CODE POST_SCHEDULE(ScheduleListStubModel scheduleListModel, ref RegisterResListStubModel registerResListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(scheduleListModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerResListStubModel = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_SCHEDULE() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Updates a schedule by id; members at their default are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SCHEDULE(Guid scheduleUuid, ScheduleListStubModel scheduleListModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Schedule/" + scheduleUuid.ToString();
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(scheduleListModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Reads the channel assignments of a site; nulls are assigned as given, since no settings
        /// are passed.
        /// </summary>
        public HTTP_STATUS_CODE GET_SITE_ASSIGN(Guid siteGuid, ref List<AssignStubModel> assignStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/" + siteGuid.ToString() + "/Channels";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    assignStubModel = JsonConvert.DeserializeObject<List<AssignStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SITE_ASSIGN() Deserialize List<AssignStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// PUT and DELETE_SITE_ASSIGN address the same Channels resource, each with a JSON array of
        /// ids.
        /// </summary>
        public HTTP_STATUS_CODE PUT_SITE_ASSIGN(Guid siteGuid, List<string> guidList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/" + siteGuid.ToString() + "/Channels";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(guidList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Removes channel assignments, sending the ids in the DELETE body.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_SITE_ASSIGN(Guid siteGuid, List<string> guidList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/" + siteGuid.ToString() + "/Channels";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(guidList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            // Passes true instead of m_bUser, so this DELETE is always signed with the "TSM"
            // prefix, whatever the instance was built with.
            return DELETE(strURL, ref strResponse, reqBody, true);
        }

        /// <summary>
        /// Reads every permission of a user group, with no type filter, unlike GET_WALL_ASSIGN.
        /// </summary>
        public HTTP_STATUS_CODE GET_USERGROUP_ASSIGN(Guid userGroupGuid, ref List<AssignStubModel> list)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Permission";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // null값 포함시 parsing error 발생하여 23.06.09 null처리하지 않음, nullvaluehandling ignore
                    list = JsonConvert.DeserializeObject<List<AssignStubModel>>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        DefaultValueHandling = DefaultValueHandling.Include
                    });
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USERGROUP_ASSIGN() Deserialize List<AssignStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces the user group's permissions with the given id array.
        /// </summary>
        public HTTP_STATUS_CODE PUT_USERGROUP_ASSIGN(Guid userGroupGuid, List<string> guidList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Permission";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(guidList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Removes permissions, sending the ids in the body.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_USERGROUP_ASSIGN(Guid userGroupGuid, List<string> guidList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Permission";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(guidList);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            // As in DELETE_SITE_ASSIGN, true is passed here, so the "TSM" prefix is always used.
            return DELETE(strURL, ref strResponse, reqBody, true);
        }

        /// <summary>
        /// Replaces the caller's model with all user groups on success.
        /// </summary>
        public HTTP_STATUS_CODE GET_USERGROUP_LIST(ref UserGroupListStubModel userGroupListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    userGroupListStubModel = JsonConvert.DeserializeObject<UserGroupListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USERGROUP_LIST() Deserialize UserGroupListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Lists the users of one group through its User sub-resource.
        /// </summary>
        public HTTP_STATUS_CODE GET_USER_LIST(Guid userGroupGuid, ref UserListStubModel userListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/User";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    userListStubModel = JsonConvert.DeserializeObject<UserListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USER_LIST() Deserialize UserListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// The body is a flat JSON object parsed into a string-to-string dictionary that replaces
        /// userGroupMapping on success.
        /// </summary>
        public HTTP_STATUS_CODE GET_USERGROUP_LAYOUT(Guid userGroupGuid, ref Dictionary<string, string> userGroupMapping)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Layouts";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    userGroupMapping = JsonConvert.DeserializeObject<Dictionary<string, string>>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_USERGROUP_LAYOUT() Deserialize Dictionary<String, String> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Sends the dictionary as a JSON object; DefaultValueHandling.Ignore has no effect on the
        /// string entries themselves.
        /// </summary>
        public HTTP_STATUS_CODE PUT_USERGROUP_LAYOUT(Guid userGroupGuid, Dictionary<string, string> userGroupMapping)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Layouts";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(userGroupMapping, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Removes layouts from a user group, sending the layout ids in the DELETE body.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_USERGROUP_LAYOUT(Guid userGroupGuid, List<string> layoutList)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/UserGroup/{userGroupGuid}/Layouts";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(layoutList, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return DELETE(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// nEventID goes into the value query parameter, e.g. 7 gives "/V1/event/types?value=7".
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENT_TYPE(uint nEventID, ref EventTypeListStubModel eventTypeListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/event/types?value=" + nEventID.ToString();
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                   eventTypeListModel = JsonConvert.DeserializeObject<EventTypeListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENT_TYPE() Deserialize EventTypeListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads every event type with m_JsonSettings.
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENT_TYPE_LIST(ref EventTypeListStubModel eventTypeListModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/event/types";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
					eventTypeListModel = JsonConvert.DeserializeObject<EventTypeListStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENT_TYPE_LIST() Deserialize EventTypeListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Posts event types and parses the returned list with m_JsonSettings into registerRes.
        /// </summary>
        public HTTP_STATUS_CODE POST_EVENT_TYPE(EventTypeListStubModel eventTypeListModel, ref EventTypeListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/event/types";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventTypeListModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<EventTypeListStubModel>(strResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_EVENT_TYPE() Deserialize EventTypeListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Updates event types; default-valued members are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_EVENT_TYPE(EventTypeListStubModel eventTypeListModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/event/types";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventTypeListModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Same body rules as PUT_EVENT_TYPE; only the update_type=all query differs.
        /// </summary>
        public HTTP_STATUS_CODE PUT_EVENT_TYPE_ALL(EventTypeListStubModel eventTypeListModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/event/types?update_type=all";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventTypeListModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Targets the given ipAddress and port rather than the stored address, and sends the token
        /// as a Bearer header. The session cookie from m_strSession still goes along and the
        /// session check still applies.
        /// </summary>
        public HTTP_STATUS_CODE POST_EVENT_SEARCH(string ipAddress, int port, string token, LogQueryStubModel logQueryStubModel, ref WorkFlowMessageStubModel workFlowMessageStubModel, ref string resBody)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{ipAddress}:{port}/V1/Workflow/Event/Search";
            string strJsonReuestBody = JsonConvert.SerializeObject(logQueryStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            // resBody is passed straight to POST, so it receives the raw body on success and on
            // error.
            tsmRes = POST(strURL, ref resBody, reqBody, m_bUser, token);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    workFlowMessageStubModel = JsonConvert.DeserializeObject<WorkFlowMessageStubModel>(resBody, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_EVENT_SEARCH() Deserialize WorkFlowMessageStubModel Message : {ex.Message}\nBody : {resBody}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Also uses the given host, but through plain GET, so the request is HMAC-signed rather
        /// than carrying a token.
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENT_SEARCH_HISTORY(string ipAddress, int port, string guid, ref WorkFlowMessageStubModel workFlowMessageStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{ipAddress}:{port}/V1/Workflow/Event/Search/{guid}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    workFlowMessageStubModel = JsonConvert.DeserializeObject<WorkFlowMessageStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENT_SEARCH_HISTORY() Deserialize WorkFlowMessageStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// fileName is inserted into the path exactly as given.
        /// </summary>
        public HTTP_STATUS_CODE GET_FILE_NAME(string fileName, ref FileInfoStubModel fileInfoStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v1/system/fileinfos/name/{fileName}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    fileInfoStubModel = JsonConvert.DeserializeObject<FileInfoStubModel>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_FILE_NAME() Deserialize FileInfoStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces the caller's list with the license entries on success.
        /// </summary>
        public HTTP_STATUS_CODE GET_LICENSE_LIST(ref List<LicenseStubModel> licenseListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/license";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    licenseListStubModel = JsonConvert.DeserializeObject<List<LicenseStubModel>>(strTSMResponse, m_JsonSettings);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_LICENSE_LIST() Deserialize List<LicenseStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Posts the email list and returns registration results.
        /// </summary>
        public HTTP_STATUS_CODE POST_EMAIL(EmailListStubModel emailListStubModel, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Email";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(emailListStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_EMAIL() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Parsed with nulls ignored, so JSON nulls keep the model's default values.
        /// </summary>
        public HTTP_STATUS_CODE GET_EMAIL(ref EmailListStubModel emailListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Email";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    emailListStubModel = JsonConvert.DeserializeObject<EmailListStubModel>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EMAIL() Deserialize EmailListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// The URL takes the first EMAIL entry's UID, so the list must be non-empty, or
        /// ArgumentOutOfRangeException is thrown before any request.
        /// </summary>
        public HTTP_STATUS_CODE PUT_EMAIL(EmailListStubModel emailListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Email/{emailListStubModel.EMAIL[0].UID}";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(emailListStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Posts the event-action table to /V1/Workflow and returns registration results.
        /// </summary>
        public HTTP_STATUS_CODE POST_EVENTACTION_TABLE(EventActionListStubModel eventActionListStubModel, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventActionListStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_EVENTACTION_TABLE() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Despite the GET name, this is a POST: the query model is sent in the body to
        /// /V1/Workflow/event, and the result list is parsed from the response.
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENTACTION_TABLE(EventActionQueryStubModel eventActionQueryStubModel, ref EventActionListStubModel eventActionListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/event";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventActionQueryStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            tsmRes = POST(strURL, ref strTSMResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    eventActionListStubModel = JsonConvert.DeserializeObject<EventActionListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENTACTION_TABLE() Deserialize EventActionListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// The body-less overload uses a real GET on /V1/Workflow for the full table.
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENTACTION_TABLE(ref EventActionListStubModel eventActionListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    eventActionListStubModel = JsonConvert.DeserializeObject<EventActionListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENTACTION_TABLE() Deserialize EventActionListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Nulls are omitted but default values are included, so zero and false fields are sent.
        /// </summary>
        public HTTP_STATUS_CODE PUT_EVENTACTION_TABLE(EventActionListStubModel eventActionListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(eventActionListStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }


        /// <summary>
        /// Reads one workflow entry by guid into the same list model as the table.
        /// </summary>
        public HTTP_STATUS_CODE GET_EVENTACTION(Guid guid, ref EventActionListStubModel eventActionListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/{guid}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    eventActionListStubModel = JsonConvert.DeserializeObject<EventActionListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_EVENTACTION() Deserialize EventActionListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Adds favorites for one user and returns registration results.
        /// </summary>
        public HTTP_STATUS_CODE POST_FAVORITE(Guid userGuid, FavoriteListStubModel favoriteListStubModel, ref RegisterResListStubModel registerRes)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/User/{userGuid}/Favorite";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(favoriteListStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);

            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    registerRes = JsonConvert.DeserializeObject<RegisterResListStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_FAVORITE() Deserialize RegisterResListStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads all favorites of one user.
        /// </summary>
        public HTTP_STATUS_CODE GET_FAVORITE(Guid userGuid, ref FavoriteListStubModel favoriteListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/User/{userGuid}/Favorite";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    favoriteListStubModel = JsonConvert.DeserializeObject<FavoriteListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_FAVORITE() Deserialize FavoriteListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Updates one favorite addressed by user and favorite id; default-valued members are
        /// omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_FAVORITE(Guid userGuid, Guid favoriteGuid, FavoriteListStubModel favoriteListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/User/{userGuid}/Favorite/{favoriteGuid}";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(favoriteListStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Parsed with nulls ignored and defaults included.
        /// </summary>
        public HTTP_STATUS_CODE GET_CAMERA_PRESET(Guid parentGuid, Guid guid, ref PresetListStubModel presetListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{parentGuid}/channels/{guid}/preset";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    presetListStubModel = JsonConvert.DeserializeObject<PresetListStubModel>(strTSMResponse, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        DefaultValueHandling = DefaultValueHandling.Include
                    });
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CAMERA_PRESET() Deserialize PresetListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Sends the preset list with every member, including nulls.
        /// </summary>
        public HTTP_STATUS_CODE PUT_CAMERA_PRESET(Guid parentGuid, Guid guid, PresetListStubModel presetListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/components/{parentGuid}/channels/{guid}/preset";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(presetListStubModel, Newtonsoft.Json.Formatting.Indented);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// type is appended to the path as a decimal number, e.g. 3 gives ".../TypeConfig/3".
        /// </summary>
        public HTTP_STATUS_CODE GET_TYPE_CONFIG(int type, ref TypeConfigStubModel typeConfigStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/TypeConfig/" + type;
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    typeConfigStubModel = JsonConvert.DeserializeObject<TypeConfigStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_TYPE_CONFIG() Deserialize TypeConfigStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        /// <summary>
        /// Updates the config for one type; default-valued members are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_TYPE_CONFIG(int type, TypeConfigStubModel typeConfigStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Management/Preference/TypeConfig/" + type;
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(typeConfigStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Filters by camera through the cam query parameter carrying the guid.
        /// </summary>
        public HTTP_STATUS_CODE GET_PRESET_GROUP(Guid guid, ref PresetGroupListStubModel presetGroupListStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/Action/Patrol/PresetGroup?cam={guid}";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    presetGroupListStubModel = JsonConvert.DeserializeObject<PresetGroupListStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_PRESET_GROUP() Deserialize PresetGroupListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Sends the preset groups to the collection URL, with no id in the path; default-valued
        /// members are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_PRESET_GROUP(PresetGroupListStubModel presetGroupListStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Workflow/Action/Patrol/PresetGroup";
            string strTSMResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(presetGroupListStubModel, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strTSMResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Reads the ordering entries of one site.
        /// </summary>
        public HTTP_STATUS_CODE GET_SITE_ORDERING(Guid guid, ref List<SiteOrderingStubModel> lstSiteOrderingModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Site/{guid}/ordering";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    lstSiteOrderingModel = JsonConvert.DeserializeObject<List<SiteOrderingStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SITE_ORDERING() Deserialize List<SiteOrderingStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }
            return tsmRes;
        }

        //federation 호출
        public HTTP_STATUS_CODE GET_FEDERATION_SITE_LIST(ref List<FederationsiteStubModel> model)
        {
            // Replaces model with the federation site list on success.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/federation/sites";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    model = JsonConvert.DeserializeObject<List<FederationsiteStubModel>>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_FEDERATION_SITE_LIST() Deserialize List<FederationsiteStubModel> Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// strTSMResponse starts as null. On failure GET leaves it null, but it is parsed only
        /// after HTTP_OK.
        /// </summary>
        public HTTP_STATUS_CODE GET_ENTITIY(Guid EntityUID, ref EntityStubModel entitiyModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channel-entities/" + EntityUID;
            string strTSMResponse = null;
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    entitiyModel = JsonConvert.DeserializeObject<EntityStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_ENTITIY() Deserialize EntityStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Pages through /V1/Domain/Permission in rounds of 20 parallel requests of 2000 entries
        /// each. It stops after a round in which some page came back with an empty content list, or
        /// as soon as a round's combined status is not HTTP_OK, returning that status. mappingList
        /// is appended to and must be non-null.
        /// </summary>
        public HTTP_STATUS_CODE GET_CHANNEL_MAPPING(ref List<ChannelMappingStubModel> mappingList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strList = new List<string>();
            List<string> resList = new List<string>();
            // 20 pages per round and 2000 entries per page, so one round covers up to 40000
            // entries.
            int page_num = 20;
            int pageCnt = 0;
            int scaleCnt = 2000;
            string strURL = "";
            bool EmptyIndex = false; // Empty index가 확인되면 검색 중단

            do
            {
                EmptyIndex = false;
                strList.Clear();
                resList.Clear();

                // pageCnt is declared outside the do loop and keeps counting across rounds: round
                // one asks pages 0 to 19, round two pages 20 to 39.
                for(int n = 0; n< page_num; n++)
                {
                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/V1/Domain/Permission?page={pageCnt++}&size={scaleCnt}";
                    strList.Add(strURL);
                }

                // A round whose combined status is not HTTP_OK ends the loop with that status;
                // entries from earlier rounds stay in mappingList.
                tsmRes = GET_PARALLEL(strList, ref resList, m_bUser);
                if(tsmRes != HTTP_STATUS_CODE.HTTP_OK)
                {
                    break;
                }

                // Responses arrive in completion order, so entries are appended page by page in no
                // fixed page order.
                foreach (string strTSMResponse in resList)
                {
                    ChannelMappingListStubModel res = null;
                    try
                    {
                        res = JsonConvert.DeserializeObject<ChannelMappingListStubModel>(strTSMResponse, m_JsonSettings);
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CHANNEL_MAPPING() Deserialize ChannelMappingListStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }

                    // A page with content is appended even when another page of the same round was
                    // empty, so the round is fully consumed before the loop ends.
                    if (res != null && res.content != null)
                    {
                        if (res.content.Count == 0)
                        {
                            EmptyIndex = true;
                        }
                        else
                        {
                            mappingList.AddRange(res.content);
                        }
                    }
                }
            }
            while (!EmptyIndex);
            
            return tsmRes;
        }

        /// <summary>
        /// Same paging scheme as GET_CHANNEL_MAPPING against /v3/channel-lists: rounds of 20
        /// parallel pages of 2000, stopping after a round with an empty page or a combined status
        /// that is not HTTP_OK.
        /// </summary>
        public HTTP_STATUS_CODE GET_ALL_CHANNELS(ref List<ChannelStubModel> channelList)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strList = new List<string>();
            List<string> resList = new List<string>();
            int page_num = 20;
            int pageCnt = 0;
            int scaleCnt = 2000;
            string strURL = "";
            bool EmptyIndex = false; // Empty index가 확인되면 검색 중단

            do
            {
                EmptyIndex = false;
                strList.Clear();
                resList.Clear();

                for (int n = 0; n < page_num; n++)
                {
                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channel-lists?page={pageCnt++}&size={scaleCnt}";
                    strList.Add(strURL);
                }

                tsmRes = GET_PARALLEL(strList, ref resList, m_bUser);
                if (tsmRes != HTTP_STATUS_CODE.HTTP_OK)
                {
                    break;
                }

                foreach (string strTSMResponse in resList)
                {
                    ChannelListPageStubModel res = null;
                    try
                    {
                        res = JsonConvert.DeserializeObject<ChannelListPageStubModel>(strTSMResponse, m_JsonSettings);
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_ALL_CHANNELS() Deserialize ChannelListPageStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }

                    if (res != null && res.content != null)
                    {
                        if (res.content.Count == 0)
                        {
                            EmptyIndex = true;
                        }
                        else
                        {
                            channelList.AddRange(res.content);
                        }
                    }
                }
            }
            while (!EmptyIndex);

            return tsmRes;
        }

        //GetChannelList Components 입력
        public HTTP_STATUS_CODE GET_ALL_CHANNELS(ref List<ChannelStubModel> channelList, List<Guid> componentGuidList)
        {
            // Groups component ids 10 per URL in the component_guid parameter and fetches the URLs
            // in parallel; results are appended only when the combined status is HTTP_OK. Example:
            // 25 components give batches of 10, 10 and 5.
            HTTP_STATUS_CODE tsmRes = 0;
            List<string> strResponseList = new List<string>();
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/component/channels?component_guid=";

            int nCount = 0;
            List<string> urlList = new List<string>();

            for (int i = 0; i < componentGuidList.Count; i++)
            {
                strURL += componentGuidList[i].ToString();
                strURL += ",";
                nCount++;
                // Batch size is 10 here, against 128 for the GuidList fetchers.
                if (nCount == 10 || i == componentGuidList.Count - 1)
                {
                    strURL = strURL.Substring(0, strURL.Length - 1);
                    urlList.Add(strURL);

                    strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/component/channels?component_guid=";
                    nCount = 0;
                }
            }
            tsmRes = GET_PARALLEL(urlList, ref strResponseList, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (string strTSMResponse in strResponseList)
                {
                    try
                    {
                        channelList.AddRange(JsonConvert.DeserializeObject<List<ChannelStubModel>>(strTSMResponse, m_JsonSettings));
                    }
                    catch (JsonException ex)
                    {
                        WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_COMPONENTV2_LIST() Deserialize List<ComponentStubModel> AddRange Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                    }
                }
            }

            return tsmRes;
        }
        //NTP 서버 동기화 마지막 시간 조회 
        public HTTP_STATUS_CODE GET_NTP_LASTSYNC_TIME(ref NtpSyncTimeStubModel ntpSyncTimeStubModel)
        {
            // Stores the raw response body as the ntpLastSync text without JSON parsing;
            // ntpSyncTimeStubModel must be non-null, since a field is set on it.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/domains/ntpLastSyncTime";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // The whole body, including any quotes the server puts around it, becomes the
                    // stored text.
                    ntpSyncTimeStubModel.ntpLastSync  = strTSMResponse;
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CLUSTERING() Deserialize ClusteringInfoStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Reads the cluster information and replaces the caller's model on success.
        /// </summary>
        public HTTP_STATUS_CODE GET_CLUSTERING(ref ClusteringInfoStubModel clusteringInfoStubModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/cluster";
            string strTSMResponse = "";
            tsmRes = GET(strURL, ref strTSMResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    clusteringInfoStubModel = JsonConvert.DeserializeObject<ClusteringInfoStubModel>(strTSMResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_CLUSTERING() Deserialize ClusteringInfoStubModel Message : {ex.Message}\nBody : {strTSMResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Serialized with m_JsonSettings, so null members are left out of the body.
        /// </summary>
        public HTTP_STATUS_CODE POST_CLUSTERING(ClusteringInfoStubModel clusteringInfoStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/cluster";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(clusteringInfoStubModel, m_JsonSettings);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// The URL carries serverGuid; default-valued members are omitted.
        /// </summary>
        public HTTP_STATUS_CODE PUT_CLUSTERING(ClusteringInfoStubModel clusteringInfoStubModel)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v2/cluster/{clusteringInfoStubModel.serverGuid}";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(clusteringInfoStubModel, new JsonSerializerSettings
            {
                DefaultValueHandling = DefaultValueHandling.Ignore
            });
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return PUT(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// Uses the body-carrying DELETE with no body, so the error body is available. A status
        /// other than HTTP_OK is replaced by the number after the last '-' in the error code,
        /// falling back to HTTP_UNAUTHORIZED when the body does not parse, as in POST_SESSION.
        /// </summary>
        public HTTP_STATUS_CODE DELETE_CLUSTERING(Guid guid)
        {
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/cluster/member/{guid}";
            string strResponse = "";
            // Passing null skips the request stream; the /v3/cluster path is not in the exemption
            // list, so a session is required.
            tsmRes = DELETE(strURL, ref strResponse, null, m_bUser);

            // Even NO_SESSION and 0 enter this branch and are then replaced by the parsed code or
            // by HTTP_UNAUTHORIZED.
            if (tsmRes != HTTP_STATUS_CODE.HTTP_OK)
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"** DELETE_CLUSTERING Error - Rescode({tsmRes}) Response ({strResponse})");
                TsmResponseStubModel errRes = null;
                try
                {
                    errRes = JsonConvert.DeserializeObject<TsmResponseStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] DELETE_CLUSTERING() Deserialize TsmResponseStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }

                string[] elements = null;

                if (errRes != null)
                {
                    elements = errRes.code.Split('-');
                }

                if (elements != null && elements.Length > 0)
                {
                    int nResCode = 0;
                    Int32.TryParse(elements[elements.Length - 1], out nResCode);
                    tsmRes = (HTTP_STATUS_CODE)nResCode;
                }
                else
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, "** DELETE_CLUSTERING Response parsing fail");
                    tsmRes = HTTP_STATUS_CODE.HTTP_UNAUTHORIZED;
                }
            }

            return tsmRes;
        }

        //재획득하여 index된 모든 server들의 정보를 제공
        public HTTP_STATUS_CODE GET_SERVERDISCORVERY(ref List<ServiceDiscoveryModel> serviceDiscoveryModelList)
        {
            // The service answers a JSON object keyed by string. Only the values are kept, in the
            // dictionary's enumeration order, and the keys are dropped.
            HTTP_STATUS_CODE tsmRes = 0;
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/service-discovery?async=true";
            string strResponse = "";

            tsmRes = GET(strURL, ref strResponse, m_bUser);
            if (tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                Dictionary<string, ServiceDiscoveryModel> serviceDiscoveryList = null;
                try
                {
                    serviceDiscoveryList = JsonConvert.DeserializeObject<Dictionary<string, ServiceDiscoveryModel>>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] GET_SERVERDISCORVERY() Deserialize Dictionary<String, ServiceDiscoveryModel> Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }

                if (serviceDiscoveryList != null)
                {
                    // The caller's list is replaced by a new list built from the values.
                    serviceDiscoveryModelList = serviceDiscoveryList.Values.ToList();
                }
            }

            return tsmRes;
        }

        /// <summary>
        /// Replaces clusteringJoinModel.encryptedPassword on the caller's object with
        /// EncryptPassword of its current text, so the field must hold plain text on entry. After
        /// the call it holds the encrypted hex, and passing the same object again would encrypt
        /// twice. On HTTP_OK, serviceDiscoveryModel is set from the response.
        /// </summary>
        public HTTP_STATUS_CODE POST_CLUSTERING_MEMBER(ClusteringJoinModel clusteringJoinModel, ref ServiceDiscoveryModel serviceDiscoveryModel)
        {
            HTTP_STATUS_CODE tsmRes = 0;

            // Runs before serialization, so the body carries the encrypted hex; a null result from
            // EncryptPassword is then dropped by m_JsonSettings.
            clusteringJoinModel.encryptedPassword = EncryptPassword(clusteringJoinModel.encryptedPassword);

            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/cluster/member";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(clusteringJoinModel, m_JsonSettings);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            // POST returns the error body in strResponse, which the error-code parsing below
            // needs.
            tsmRes = POST(strURL, ref strResponse, reqBody, m_bUser);

            if (tsmRes != HTTP_STATUS_CODE.HTTP_OK)
            {
                WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"** POST_CLUSTERING_MEMBER Error - Rescode({tsmRes}) Response ({strResponse})");
                TsmResponseStubModel errRes = null;
                try
                {
                    errRes = JsonConvert.DeserializeObject<TsmResponseStubModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_CLUSTERING_MEMBER() Deserialize TsmResponseStubModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }

                string[] elements = null;

                if (errRes != null)
                {
                    elements = errRes.code.Split('-');
                }

                if (elements != null && elements.Length > 0)
                {
                    int nResCode = 0;
                    Int32.TryParse(elements[elements.Length - 1], out nResCode);
                    tsmRes = (HTTP_STATUS_CODE)nResCode;
                }
                else
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, "** POST_CLUSTERING_MEMBER Response parsing fail");
                    tsmRes = HTTP_STATUS_CODE.HTTP_UNAUTHORIZED;
                }
            }
            else //tsmRes == HTTP_STATUS_CODE.HTTP_OK
            {
                try
                {
                    // On a JsonException, serviceDiscoveryModel keeps its input while the HTTP_OK
                    // status is still returned.
                    serviceDiscoveryModel = JsonConvert.DeserializeObject<ServiceDiscoveryModel>(strResponse);
                }
                catch (JsonException ex)
                {
                    WebServiceStubUtil.OutputDebugString(Mode.INFO, this, $"[EXCEPTION] POST_CLUSTERING_MEMBER() Deserialize ServiceDiscoveryModel Message : {ex.Message}\nBody : {strResponse}\nStackTrace : {ex.StackTrace}");
                }
            }

            return tsmRes;
        }


        /// <summary>
        /// Serialized with m_JsonSettings, omitting null members; only the status is returned.
        /// </summary>
        public HTTP_STATUS_CODE POST_PURCHASE_LICENSE(List<LicensePurchaseStubModel> licensePurchaseStubModelList, string filePath)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/license/purchase";
            string strResponse = "";
            string strJsonReuestBody = JsonConvert.SerializeObject(licensePurchaseStubModelList, m_JsonSettings);
            byte[] reqBody = System.Text.Encoding.UTF8.GetBytes(strJsonReuestBody);
            return POST(strURL, ref strResponse, reqBody, m_bUser);
        }

        /// <summary>
        /// On HTTP_OK, url receives the raw response body for the channel resource named by param,
        /// with no JSON parsing.
        /// </summary>
        public HTTP_STATUS_CODE GET_RTSP_URL(string param, ref string url)
        {
            string strURL = $"{m_strHttp}{m_strAddress}:{m_strPort}/v3/channels/{param}";
            string strResponse = "";
            HTTP_STATUS_CODE tsmRes = GET(strURL, ref strResponse, m_bUser);

            if(tsmRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                url = strResponse;
            }
            return tsmRes;
        }
    }
}
