using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Library.Logger;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Services.DataService.WebService;
using System.ComponentModel.Design;
using System.Threading.Tasks;

namespace Services.DataService.WebService
{
    /// <summary>
    /// Holds one server's address, protocol, session ID and signing password as instance state, so
    /// every request made through an instance targets the same server and session. The fields are
    /// plain and unlocked; GET_PARALLEL reads them from several threads at once.
    /// </summary>
    class WebServiceManager
    {
        /// <summary>
        /// Name of the cookie that carries the session ID on every session-bound request.
        /// </summary>
        private const string SESSION_NAME = "Session_ID";
        public uint sslOption = 0;

        private string urlHttpProtocol;
        /// <summary>
        /// Set by SetWebServerInfo and then replaced by the SSL port in GetSystemManagerStatus.
        /// </summary>
        private UInt16 serverPort;
        private string serverIP;

        public string UrlPrefix
        {
            get
            {
                return urlHttpProtocol + this.serverIP + ":" + this.serverPort;
            }
        }

        private static readonly Logger logger = LogConfig.GET(typeof(WebServiceManager));
        /// <summary>
        /// Session ID sent as the cookie and inside the Authorization header. It is empty until
        /// ComponentLogIn succeeds, and GenerateHttpAuthorization replaces an empty value with "0".
        /// </summary>
        private string session = string.Empty;
        /// <summary>
        /// HMAC key for signed requests. GetComponentStatus writes it through TryGetValue, which
        /// assigns its out argument even when the key is absent, so a response with a valid UID but
        /// no "oid" leaves this field null.
        /// </summary>
        private string password = string.Empty;
        /// <summary>
        /// Shared settings for the deserializers that pass them: JSON nulls leave model defaults in
        /// place, and unknown properties are skipped. Some Select methods use the plain defaults or
        /// their own settings.
        /// </summary>
        private JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        /// <summary>
        /// Sets no state; SetWebServerInfo must supply the address and port before any URL can be
        /// built.
        /// </summary>
        public WebServiceManager()
        {
        }

        /// <summary>
        /// Stores only the host and port. The protocol stays as it was, so calling this after
        /// GetSystemManagerStatus keeps HTTPS but overwrites the SSL port with the given one.
        /// </summary>
        public void SetWebServerInfo(string ipAddress, UInt16 port)
        {
            this.serverIP = ipAddress;
            this.serverPort = port;
        }

        /// <summary>
        /// When the server IP is one of this machine's own addresses, the status call goes through
        /// loopback. After the call, the manager always switches to HTTPS on the SSL port. If the
        /// server sent no usable port, the caller's nSSLPort value is kept.
        /// </summary>
        public int GetSystemManagerStatus(string strIp, UInt16 nPort, ref UInt16 nSSLPort, ref string serverStatus, ref string locale)
        {
            // Exact string match against this machine's addresses, so the same address written
            // differently does not count as local.
            bool isLocalAddress = CheckLocalAddress(strIp);

            // GET REQUEST URL
            string strUrl = $"http://{strIp}:{nPort}/V1/report/status";

            // Only this status call uses loopback; serverIP keeps the original address for every
            // later request.
            if (isLocalAddress)
                strUrl = $"http://127.0.0.1:{nPort}/V1/report/status";

            // Stays null if the response had no "sslport" header, and the check below then keeps
            // the caller's port.
            string sslport = null;
            // The helper returns 0 or the connection-lost code, and fills sslport, serverStatus
            // and locale from response headers only when a response arrives.
            int nRes = WebServerStatusRequest_SSLInfo(strUrl, ref sslport, ref serverStatus, ref locale);

            // 1091 from the status request is treated as a lost connection. Any other value is
            // passed back unchanged.
            if (nRes == 1091)
            {
                return (int)RES_CODE.ERR_CONNECTION_LOST;
            }

            // The header may hold the literal text "null". That value, and anything that is not a
            // valid UInt16, leaves nSSLPort unchanged.
            if (sslport is not null && sslport != "null")
            {
                UInt16 rtn = 0;
                // Example: "8443" sets nSSLPort to 8443. "70000" is out of range for UInt16, so
                // TryParse fails and the caller's value stays.
                if (UInt16.TryParse(s: sslport, out rtn))
                {
                    nSSLPort = rtn;
                }
            }
            // Reached whenever the 1091 return above is not taken, so later UrlPrefix-based URLs
            // use HTTPS from here on.
            urlHttpProtocol = "https://";
            // The stored port becomes whatever nSSLPort now holds: the parsed header value, or the
            // caller's value if no usable port arrived.
            serverPort = nSSLPort;



            return nRes;
        }

        /// <summary>
        /// Sends an unsigned GET with no session cookie or Authorization header, so it works before
        /// login. It reads only the response headers, and the body stream is opened and closed
        /// without being read.
        /// </summary>
        public int WebServerStatusRequest_SSLInfo(string url, ref string sslPort ,ref string serverStatus, ref string locale)
        {
            int statusCode = 0;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse response = null;
            Stream stream = null;
            // Uses the process's default network credentials, as every request in this class does.
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ContentType = "application/json;charset=UTF-8";
            request.Accept = "application/json";
            // 30 s timeout, half of the 60 s used by the signed GET and PUT helpers.
            request.Timeout = 30000;
            request.Method = "GET";

            logger.Info($"[SSM]SELECT URL: {url}");

            try
            {

                response = (HttpWebResponse)request.GetResponse();
                // A missing header gives null for each of these three outputs, and the caller
                // treats null as "not sent".
                sslPort = response.Headers["sslport"];
                serverStatus = response.Headers["serverstatus"];
                locale = response.Headers["locale"];
                stream = response.GetResponseStream();

                // With no ServerVersion header, the global version falls back to 2.10.5. A header
                // with a dot count other than three leaves the previous global version unchanged.
                // A part that cannot be parsed leaves only that one component unchanged.
                string serverVersion = response.Headers["ServerVersion"];
                // These locals serve as the fallback version and as the TryParse targets. A failed
                // TryParse sets its target to 0, so for a header "3.1.x" the globals get major 3
                // and minor 1, the patch global is not changed, and the log line prints "3.1.0".
                UInt16 major = 2;
                UInt16 minor = 10;
                UInt16 patch = 5;
                if(serverVersion is not null)
                {
                    string[] version = serverVersion.Split('.');
                    if(version.Length == 3)
                    {
                        if (UInt16.TryParse(version[0], out major))
                            DEF_VALUE.MAJOR_VERSION = major;
                        if (UInt16.TryParse(version[1], out minor))
                            DEF_VALUE.MINOR_VERSION = minor;
                        if (UInt16.TryParse(version[2], out patch))
                            DEF_VALUE.PATCH_VERSION = patch;

                        // Logs the local values, which can differ from the globals when a part
                        // failed to parse.
                        logger.Info("************ SSM Server version has been set : " + $"{major}.{minor}.{patch}  WebServerStatusRequest_SSLInfo()");
                    }
                    
                }
                else
                {
                    DEF_VALUE.MAJOR_VERSION = major;
                    DEF_VALUE.MINOR_VERSION = minor;
                    DEF_VALUE.PATCH_VERSION = patch;
                }

                // Closes the response only on the success path; the catch blocks close it
                // themselves when a failure comes after GetResponse.
                response.Close();
                if (stream != null) stream.Close();
            }
            catch (WebException webEx)
            {
                // response is still null here if GetResponse itself threw, so only a stream or
                // response opened before the failure is closed.
                if(response != null) response.Close();
                if(stream != null) stream.Close();

                logger.Error(string.Format("####[{0}]{1} : {2} ", request.Method, url, webEx.Message));
                int errCode = 0;
                if (webEx.Response != null)
                {
                    errCode = (int)((HttpWebResponse)webEx.Response).StatusCode;
                }


                // Any web failure is reported as a lost connection. The HTTP status code that was
                // read is not returned.
                return (int)RES_CODE.ERR_CONNECTION_LOST;
            }
            catch (Exception e)
            {
                // Failures other than web errors, such as from header handling, are cleaned up the
                // same way before falling through to the return below.
                if (response != null) response.Close();
                if (stream != null) stream.Close();

                logger.Error(string.Format("####[{0}]{1} : {2} ", request.Method, url, e.Message));
            }

            // Non-web exceptions are logged and still return 0, the same result as success.
            return 0;
        }

        /// <summary>
        /// This request is posted before any session exists; the URL is under /V1/report. The "oid"
        /// value is written straight into the signing password field, even though the UID check
        /// comes first. Because the three checks are nested, componentUid and objectId are set only
        /// when UID parses and oid is present.
        /// </summary>
        public int GetComponentStatus(ref Guid componentUid, ref string objectId)
        {
            string url = "https://" + this.serverIP + ":" + this.serverPort + "/V1/report/component/status";
            // The body is a server model built from two empty GUIDs, converted to its stub model
            // and serialized to JSON.
            Channels.SunapiServer sunapiServer = new Channels.SunapiServer(Guid.Empty, Guid.Empty);
            ServerStubModel stubmodel = ObjectConverter.convert(sunapiServer);
            var request = JsonConvert.SerializeObject(stubmodel);
            string strResBuffer = string.Empty;
            byte[] postBuffer = Encoding.UTF8.GetBytes(request);
            // POST exempts "/V1/report" from the session check. It still signs the request, which
            // sets session to "0" if it is still empty.
            HTTP_STATUS_CODE resCode = POST(url, ref strResBuffer, postBuffer);
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                // The response is read as a flat string map; only the "UID" and "oid" keys are
                // consulted.
                var dateObjc = JsonConvert.DeserializeObject<Dictionary<string, string>>(strResBuffer);
                // uid starts as Guid.Empty and is replaced only when "UID" parses.
                string uidString; Guid uid = new Guid();
                if (dateObjc.TryGetValue("UID", out uidString))
                    if (Guid.TryParse(uidString, out uid))
                        if (dateObjc.TryGetValue("oid", out password))
                        {
                            componentUid = uid;
                            objectId = password;
                        }
            }
            else return (int)RES_CODE.ERR_CONNECTION_LOST;


            // A 200 response always ends here, even when the keys were missing, so the caller can
            // tell success only by whether its ref arguments changed.
            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Posts the login request to /V1/Session. POST sends it without a session cookie and with
        /// KeepAlive off, but still signs it with the current session and password.
        /// </summary>
        public int ComponentLogIn(string componentGuid, string encryptedObjectId, string strClientIP, uint channelType)
        {

            string url = "https://" + this.serverIP + ":" + this.serverPort + "/V1/Session";

            LoginRequestStubModel loginReq = new LoginRequestStubModel();
            loginReq.id = componentGuid;
            loginReq.ip = strClientIP;
            loginReq.password = encryptedObjectId;
            // The channel type goes into the "service" field of the login body unchanged.
            loginReq.service = channelType;

            string requestJson = JsonConvert.SerializeObject(loginReq);
            string responseData = "";
            byte[] postBuffer = Encoding.UTF8.GetBytes(requestJson);
            HTTP_STATUS_CODE resCode = POST(url, ref responseData, postBuffer);
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                // If the body has no SessionId, the session becomes null, and the session checks
                // in GET, PUT and GET_PARALLEL then reject every later request.
                LoginResponseStubModel responseModel = JsonConvert.DeserializeObject<LoginResponseStubModel>(responseData);
                // From here on, every signed request carries this session ID.
                this.session = responseModel.SessionId;
                logger.Infof("ComponentLogIn success : URL({0})", url);
                return 0;
            }
            else
            {
                logger.Warnf("ComponentLogIn failed : URL({0}) HttpRes({1})", url, resCode);
                return (int)RES_CODE.ERR_CONNECTION_LOST;
            }
        }


        /// <summary>
        /// The URL uses the given address and port with the stored protocol, so it points at
        /// /V1/Session on whatever host the caller passes.
        /// </summary>
        public int HeartbeatRequest(string address, UInt16 port, ref string responseBuffer, byte[] requestBuffer, int timeOutMsec = 0)
        {
            RES_CODE resCode = (RES_CODE)0;
            string strUrl;

            strUrl = this.urlHttpProtocol + address + ":" + port + "/V1/Session";
            string strResBuffer = "";
            // The heartbeat sends a PUT with an empty body and the component scheme "TSMC". The
            // response body is thrown away.
            resCode = PUT(strUrl, ref strResBuffer, null, false);

            // Returns PUT's RES_CODE as an int: SUCCESS, or one of the mapped errors.
            return (int)resCode;
        }

        /// <summary>
        /// Sends a signed PUT with the session cookie. The body is written only when non-empty, and
        /// strResBuffer is filled only on a successful response. bUser chooses the scheme word, as
        /// the comment below explains.
        /// </summary>
        public RES_CODE PUT(string strURL, ref string strResBuffer, byte[] bReqBuffer, bool bUser)
        {
            string strTSM = null;
            int responseCode = 0;
            System.Net.Cookie cookie = null;
            System.IO.Stream stream = null;
            System.Net.HttpWebResponse httpWebResponse = null;

            // Unlike GET, a missing session is reported as a lost connection rather than
            // NO_SESSION.
            if (this.session == null || this.session.Length == 0)
            {
                return (RES_CODE)RES_CODE.ERR_CONNECTION_LOST;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strURL);
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            // A new cookie container per request means no cookies carry over between calls; the
            // session is added explicitly below.
            request.CookieContainer = new System.Net.CookieContainer();
            request.Method = "PUT";
            request.Timeout = 60000;
            request.ContentType = "application/json;charset=UTF-8";
            request.Accept = "application/json";

            // The cookie is scoped to this request's URI so the container will send it.
            cookie = new System.Net.Cookie(SESSION_NAME, this.session);
            request.CookieContainer.Add(request.RequestUri, cookie);

            // bUser chooses the Authorization scheme word: "TSM" for user requests and "TSMC" for
            // component requests.
            if(bUser)
            {
                strTSM = "TSM";
            }
            else
            {
                strTSM = "TSMC";
            }

            // Headers must be set before the request stream is opened below, because
            // HttpWebRequest does not allow header changes after that point.
            AddAuthorizationHeader(request, strURL, strTSM);

            try
            {
                // A null or empty buffer sends the PUT with no body at all.
                if (bReqBuffer != null && bReqBuffer.Length > 0)
                {
                    using (Stream st = request.GetRequestStream())
                    {
                        st.Write(bReqBuffer, 0, bReqBuffer.Length);
                    }
                }

                // GetResponse throws WebException for HTTP error statuses, so the error mapping
                // happens in the catch block.
                httpWebResponse = (HttpWebResponse)request.GetResponse();
                stream = httpWebResponse.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                strResBuffer = sr.ReadToEnd();
                sr.Close();

                responseCode = (int)httpWebResponse.StatusCode;
            }
            catch (WebException ex)
            {
                if (ex != null && ex.Response != null)
                {
                    // Keeping the error response in httpWebResponse lets the finally block close
                    // it, including after the early returns below.
                    httpWebResponse = (HttpWebResponse)ex.Response;
                    responseCode = (int)((HttpWebResponse)ex.Response).StatusCode;
                    // 601 is a status code specific to this server. It is mapped to the
                    // too-many-channels error.
                    if (responseCode == 601)
                    {
                        return (RES_CODE)RES_CODE.ERR_TSM_TOO_MANY_CHANNELS;
                    }

                    if (responseCode == 401)
                    {
                        return (RES_CODE)RES_CODE.ERR_TSM_UNAUTHORIZED;
                    }

                    if (responseCode == 403)
                    {
                        return (RES_CODE)RES_CODE.ERR_TSM_INVALID_METHOD;
                    }

                    // Any error status that is not mapped here ends in SUCCESS.
                }

                // A connection failure or timeout comes without a response.
                if (ex.Status == WebExceptionStatus.ConnectFailure ||
                    ex.Status == WebExceptionStatus.Timeout)
                {
                    return (RES_CODE)RES_CODE.ERR_CONNECT_SERVER;
                }
            }
            finally
            {
                // Runs on every exit, including the returns inside the catch block.
                if(httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }

                if(stream != null)
                {
                    stream.Close();
                    stream = null;
                }

                cookie = null;
            }

            return (RES_CODE)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Serializes the group through its stub model and PUTs it to the group's own URL, using
        /// the default "D" GUID format. The request uses the component scheme, and the response
        /// body is discarded.
        /// </summary>
        public RES_CODE UpdateUserGroup(Channels.UserGroup userGroup)
        {
            string strResBuffer = "";
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(ObjectConverter.convert(userGroup)));
            return PUT(this.UrlPrefix + "/V1/Domain/UserGroup/" + userGroup.Uuid.ToString(), ref strResBuffer, body, false);
        }

        /// <summary>
        /// Returns true only if some local address string equals ipAddress exactly; a null address
        /// list gives false.
        /// </summary>
        public bool CheckLocalAddress(string ipAddress)
        {
            bool bLocal = false;

            List<IPAddressInfo> lstAddress = CommUtil.GetIPAddressInfoList();
            if (lstAddress != null)
            {
                for (int nPos = 0; nPos < lstAddress.Count; nPos++)
                {
                    if (ipAddress == lstAddress[nPos].IPAddress)
                    {
                        bLocal = true;
                        break;
                    }
                }
            }

            return bLocal;
        }

        /// <summary>
        /// Matches the exact type only, so a subclass of a listed type returns null. The status of
        /// the select call is not checked, so when the request fails the default model made here is
        /// converted.
        /// </summary>
        public BaseObj SelectUnit(Guid guid, Type unitType)
        {
            if (typeof(Channels.UserGroup) == unitType)
            {
                UserGroupStubModel userGroup = new UserGroupStubModel();
                // Fills userGroup only when the response holds at least one group.
                SelectUserGroup(guid, ref userGroup);
                Channels.UserGroup usergroup = ObjectConverter.ConvertUserGroup(userGroup);
                return usergroup;
            }
            else if (typeof(Channels.User) == unitType)
            {
                UserStubModel user = new UserStubModel();
                // Fills user only when the response holds at least one user.
                SelectUser(guid, ref user);
                Channels.User result = ObjectConverter.ConvertUser(user);
                return result;
            }
            else if (typeof(Site) == unitType)
            {
                SiteStubModel site = new SiteStubModel();
                // A failed request leaves site as the new model; a JSON null body sets it to null
                // before conversion.
                SelectSite(guid, ref site);
                Site result = ObjectConverter.ConvertSite(site);
                return result;
            }
            else return null;
        }

        /// <summary>
        /// Returns the recorder first, followed by its supported channels. The list is empty if the
        /// recorder request fails, and holds only the recorder if the channel request fails.
        /// </summary>
        public List<BaseObj> SelectRecorderWithSubChannels(Guid nUID)
        {
            List<BaseObj> lstResult = new List<BaseObj>();
            ComponentStubModel componentStubModel = new ComponentStubModel();
            // componentStubModel stays the new model on failure and becomes null for a JSON null
            // body, which the check below handles.
            HTTP_STATUS_CODE nRes = this.SelectRecorder(nUID, ref componentStubModel);

            if (nRes == HTTP_STATUS_CODE.HTTP_OK)
            {
                if (componentStubModel != null)
                {
                    Channels.Recorder recorder = ObjectConverter.ConvertRecorder(componentStubModel);
                    // Extension recorders are forced to the extension-unit type and NORMAL status,
                    // whatever the server reported for them.
                    if (recorder.Extension)
                    {
                        recorder.RecorderType = Channels.RECORDER_TYPE.EXTENSION_UNIT;
                        recorder.Status = ENTITY_STATUS.NORMAL;
                    }
                    lstResult.Add(recorder);

                    Channels.BaseChannel channel = null;
                    List<BaseObj> lstChannels = new(); List<BaseObj> lstModules = new();
                    List<ChannelStubModel> lstChannelListStubModels = new List<ChannelStubModel>();
                    // The recorder's parent UUID is sent as the serverGuid query value, and the
                    // recorder's own UUID selects the component.
                    HTTP_STATUS_CODE resCode = SelectSubChannels(recorder.ParentUuid, recorder.Uuid, ref lstChannelListStubModels);
                    if (resCode == HTTP_STATUS_CODE.HTTP_OK)
                    {
                        // Only camera, sensor, relay and audio channels are kept. An audio channel
                        // is converted through convertEpos. Channels of any other type are
                        // dropped, and lstModules is never filled.
                        foreach (var item in lstChannelListStubModels)
                        {
                            // Both sides are cast to uint because the stub's type and
                            // DataStructure.CHANNEL_TYPE are compared as numbers.
                            if ((uint)item.type == (uint)DataStructure.CHANNEL_TYPE.CHANNEL_TYPE_CAMERA)
                            {
                                channel = ObjectConverter.convertCamera(item);
                                channel.ParentUuid = recorder.Uuid;
                                lstChannels.Add(channel);
                            }
                            else if ((uint)item.type == (uint)DataStructure.CHANNEL_TYPE.CHANNEL_TYPE_SENSOR)
                            {
                                channel = ObjectConverter.convertSensor(item);
                                channel.ParentUuid = recorder.Uuid;
                                lstChannels.Add(channel);
                            }
                            else if ((uint)item.type == (uint)DataStructure.CHANNEL_TYPE.CHANNEL_TYPE_RELAY)
                            {
                                channel = ObjectConverter.convertRelay(item);
                                channel.ParentUuid = recorder.Uuid;
                                lstChannels.Add(channel);
                            }
                            else if ((uint)item.type == (uint)DataStructure.CHANNEL_TYPE.CHANNEL_TYPE_AUDIO)
                            {
                                channel = ObjectConverter.convertEpos(item);
                                channel.ParentUuid = recorder.Uuid;
                                lstChannels.Add(channel);
                            }
                        }
                        // Channels are appended in the order the server returned them.
                        lstResult.AddRange(lstChannels);
                        lstResult.AddRange(lstModules);
                    }
                }
            }

            return lstResult;
        }



        /// <summary>
        /// Uses the "type=local" filter and takes the first domain. It returns a RES_CODE as int
        /// rather than the HTTP status.
        /// </summary>
        public int SelectDomain(ref DomainStubModel domainStubModel)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + "/V1/Domain?type=local";
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // Only the first domain in the returned list is used. An empty list raises an
                    // index error, which is not a JsonException and so is not caught here.
                    domainStubModel = JsonConvert.DeserializeObject<List<DomainStubModel>>(strResBuffer, this.jsonSettings)[0];
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectDomain() Deserialize List<DomainStubModel> Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            // A 200 response reports SUCCESS even if deserialization failed and the model was left
            // as the caller passed it.
            if (resCode == HTTP_STATUS_CODE.HTTP_OK) return (int)RES_CODE.SUCCESS;
            else return (int)RES_CODE.ERR_CONNECTION_LOST;
        }

        /// <summary>
        /// Returns GET_FILE's status: 200 when the file was written, NO_SESSION without a session,
        /// another HTTP status on an error response, or 0 when no response arrived.
        /// </summary>
        public HTTP_STATUS_CODE DownloadSslCertificationFile(string filePath)
        {
            HTTP_STATUS_CODE statusCode = 0;
            string url = this.UrlPrefix + "/V1/Domain/certificate";

            // Any old file is deleted first. If the deletion fails, it is logged and the download
            // still overwrites the file.
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception e)
                {
                    logger.Error($"[EXCEPTION] DownloadSSLCertificationFile : URL({url}) Changed Path({filePath}) Meg => {e.Message}");
                }
            }

            // GET_FILE creates the file, so the delete above only matters when the request fails
            // before that point.
            statusCode = this.GET_FILE(url, filePath);

            return statusCode;
        }

        /// <summary>
        /// Fetches every user group and converts each stub into a Channels.UserGroup, in response
        /// order. This deserializer uses the default settings, not jsonSettings.
        /// </summary>
        public List<BaseObj> SelectUserGroupList()
        {
            List<BaseObj> result = new List<BaseObj>();
            UserGroupListStubModel userGroupListStubModel = new UserGroupListStubModel();
            string url = this.UrlPrefix + "/V1/Domain/UserGroup";
            string strResBuffer = "";
            HTTP_STATUS_CODE resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    userGroupListStubModel = JsonConvert.DeserializeObject<UserGroupListStubModel>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectUserGroupList() Deserialize UserGroupListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            // If the request or the deserialization fails, the empty model made above is used.
            // This assumes its USERGROUP list is not null.
            foreach (var userGroup in userGroupListStubModel.USERGROUP)
            {
                Channels.UserGroup userGroupInfo = ObjectConverter.ConvertUserGroup(userGroup);
                result.Add(userGroupInfo);
            }

            return result;
        }

        /// <summary>
        /// Fetches the users of one group by its GUID; the path ends in "/User".
        /// </summary>
        public List<BaseObj> SelectUserList(Guid userGroupGuid)
        {
            List<BaseObj> result = new List<BaseObj>();
            UserListStubModel userListModel = new UserListStubModel();
            string url = this.UrlPrefix + "/V1/Domain/UserGroup/" + userGroupGuid.ToString() + "/User";
            string strResBuffer = "";
            HTTP_STATUS_CODE resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    userListModel = JsonConvert.DeserializeObject<UserListStubModel>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectUserList() Deserialize UserListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            // Each stub is converted in response order; a failed request gives whatever the new
            // model's USER list holds.
            foreach (var user in userListModel.USER)
            {
                Channels.User userInfo = ObjectConverter.ConvertUser(user);
                result.Add(userInfo);
            }

            return result;
        }

        /// <summary>
        /// Even a single-group lookup returns a list-shaped body, which is why the list model is
        /// deserialized here.
        /// </summary>
        public HTTP_STATUS_CODE SelectUserGroup(Guid uid, ref UserGroupStubModel userGroup)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + "/V1/Domain/UserGroup/" + uid.ToString();
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                // Stays null if deserialization fails, which skips the assignment below.
                UserGroupListStubModel? userGroupListStubModel = null;
                try
                {
                    userGroupListStubModel = JsonConvert.DeserializeObject<UserGroupListStubModel>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectUserGroup() Deserialize UserGroupListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }

                // Only the first group in the response is used. When nothing is found, the
                // caller's model is left unchanged.
                if (userGroupListStubModel != null && userGroupListStubModel.USERGROUP.Count > 0)
                    userGroup = userGroupListStubModel.USERGROUP[0];
            }

            return resCode;
        }

        /// <summary>
        /// Same pattern as SelectUserGroup, but against the single-user path and list model.
        /// </summary>
        public HTTP_STATUS_CODE SelectUser(Guid uid, ref UserStubModel user)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + "/V1/Domain/User/" + uid.ToString();
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);


            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                UserListStubModel? userListStubModel = null;
                try
                {
                    userListStubModel = JsonConvert.DeserializeObject<UserListStubModel>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectUser() Deserialize UserListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }

                // Only the first user is used. When nothing is found, the caller's model is left
                // unchanged.
                if (userListStubModel != null && userListStubModel.USER.Count > 0)
                    user = userListStubModel.USER[0];
            }

            return resCode;
        }

        /// <summary>
        /// The body is a single site object, unlike the user and group lookups. The HTTP status is
        /// returned either way.
        /// </summary>
        public HTTP_STATUS_CODE SelectSite(Guid uid, ref SiteStubModel site)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + "/V1/Domain/Site/" + uid.ToString();
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    site = JsonConvert.DeserializeObject<SiteStubModel>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectSite() Deserialize SiteStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }
            return resCode;
        }

        /// <summary>
        /// Returns a list of converted sites, which is empty when the request fails because the new
        /// list made here is iterated.
        /// </summary>
        public List<BaseObj> SelectSiteList()
        {
            List<BaseObj> result = new List<BaseObj>();
            List<SiteStubModel> siteStubModelList = new List<SiteStubModel>();
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + "/V1/Domain/Site";
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    siteStubModelList = JsonConvert.DeserializeObject<List<SiteStubModel>>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectSiteList() Deserialize List<SiteStubModel> Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            foreach (var siteStubModel in siteStubModelList)
            {
                Site siteInfo = ObjectConverter.ConvertSite(siteStubModel);

                result.Add(siteInfo);
            }

            return result;
        }

        /// <summary>
        /// Results are appended to serverList; when the request or deserialization fails, the list
        /// is left unchanged and only the status shows the failure.
        /// </summary>
        public HTTP_STATUS_CODE SelectServerList(bool isLocalServerOnly, ref List<ServerStubModel> serverList, long serverType = 0)
        {
            HTTP_STATUS_CODE resCode = 0;
            // A local-only request returns a single object, which is wrapped in a list. Otherwise
            // the response is already an array.
            string url = this.UrlPrefix + (isLocalServerOnly ? "/v3/servers/local" : "/v3/servers?type=all");
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // Filled from one of the two response shapes below.
                    List<ServerStubModel>? serverModelList = null;

                    if (isLocalServerOnly)
                    {
                        var serverModel = JsonConvert.DeserializeObject<ServerStubModel>(strResBuffer, this.jsonSettings);
                        serverModelList = new List<ServerStubModel> { serverModel };
                    }
                    else
                    {
                        serverModelList = JsonConvert.DeserializeObject<List<ServerStubModel>>(strResBuffer, this.jsonSettings);
                    }

                    if (serverModelList is not null && serverModelList.Count > 0)
                    {
                        foreach (var item in serverModelList)
                        {
                            // A serverType of 0 means no filter. Results are appended to the
                            // caller's list, which is not cleared first.
                            if((item.type == serverType) || (serverType == 0))
                            {
                                serverList.Add(item);
                            }
                        }
                    }
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectServerList() Deserialize List<ComponentStubModel> lstSummary Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }
            return resCode;
        }



        /// <summary>
        /// Appends the server's components to componentList without clearing it first.
        /// </summary>
        public HTTP_STATUS_CODE SelectRecorderListWithServerGuid(Guid serverGuid, ref List<ComponentStubModel> componentList)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + $"/v3/servers/{serverGuid}/components";
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    componentList.AddRange(JsonConvert.DeserializeObject<List<ComponentStubModel>>(strResBuffer, jsonSettings));
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectRecorderList() Deserialize List<ComponentStubModel> lstSummary Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }
            return resCode;
        }

        /// <summary>
        /// Collects channels for many components through batched parallel GETs. An empty GUID list
        /// sends no requests, and GET_PARALLEL reports 200 with nothing to add.
        /// </summary>
        public HTTP_STATUS_CODE SelectAllChannels(ref List<ChannelStubModel> channelList, string serverGuid, List<Guid> componentGuidList)
        {
            HTTP_STATUS_CODE resCode = (HTTP_STATUS_CODE)0;

            List<string> lstResBuffer = new List<string>();

            // All batch URLs share the same serverGuid and list the component GUIDs after
            // "component_guid=".
            string url = this.UrlPrefix + $"/v3/components/channels?serverGuid=" + serverGuid + "&component_guid=";

            int nCount = 0;
            List<string> strRequestList = new List<string>();
            for (int i = 0; i < componentGuidList.Count; i++)
            {
                // Guid formatting gives the hyphenated form, so each batch looks like
                // "...&component_guid=<g1>,<g2>,<g3>,".
                url += (componentGuidList[i]);
                url += ",";

                nCount++;

                // Channel lookups are batched 10 components per request. Example: 25 components
                // give batches of 10, 10 and 5.
                if (nCount == 10 || i == componentGuidList.Count - 1)
                {
                    // Drops the trailing comma, turning "<g1>,<g2>," into "<g1>,<g2>".
                    url = url.Substring(0, url.Length - 1);
                    strRequestList.Add(url);
                    // Resets to the base URL so the next batch starts empty.
                    url = this.UrlPrefix + $"/v3/components/channels?serverGuid=" + serverGuid + "&component_guid=";
                    nCount = 0;
                }
            }

            // GET_PARALLEL replaces lstResBuffer with the bodies it collected.
            resCode = GET_PARALLEL(strRequestList, ref lstResBuffer);

            // If any batch fails, nothing is added, including the bodies of batches that
            // succeeded.
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (var buff in lstResBuffer)
                {
                    try
                    {
                        var tempChannelList = JsonConvert.DeserializeObject<List<ChannelStubModel>>(buff, jsonSettings);
                        channelList.AddRange(tempChannelList);
                    }
                    catch (JsonException e)
                    {
                        logger.Errorf("[EXCEPTION] GET_COMPONENTV2_LIST() Deserialize List<ComponentStubModel> AddRange Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, buff, e.StackTrace);
                    }
                }
            }


            return resCode;
        }

        /// <summary>
        /// 사이트 할당 정보 조회
        /// </summary>
        public int SelectSiteAssignInfo(Guid siteGuid, ref List<AssignStubModel> assignStubModelList)
        {
            string url = this.UrlPrefix + "/V1/Domain/Site/" + siteGuid.ToString() + "/Channels";
            string strResBuffer = "";

            HTTP_STATUS_CODE resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    assignStubModelList = JsonConvert.DeserializeObject<List<AssignStubModel>>(strResBuffer);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectSiteAssignInfo() Deserialize List<AssignStubModel> Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            return (int)resCode;
        }

        /// <summary>
        /// 사용자그룹 할당 정보 조회
        /// </summary>
        public int SelectUserGroupAssignInfo(Guid userGroupGuid, ref List<AssignStubModel> list)
        {
            string url = this.UrlPrefix + "/V1/Domain/UserGroup/" + userGroupGuid.ToString() + "/Permission";
            string strResBuffer = "";

            var resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    // Null JSON values keep the model's defaults. Default values are still written
                    // into the list.
                    list = (JsonConvert.DeserializeObject<List<AssignStubModel>>(strResBuffer, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        DefaultValueHandling = DefaultValueHandling.Include,
                    }));
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] SelectUserGroupAssignInfo() Deserialize List<AssignStubModel> Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }
            return (int)resCode;
        }



        /// <summary>
        /// Returns the HTTP status as int. server is replaced only when a 200 body deserializes.
        /// </summary>
        public int SelectServer(Guid uid, ref ServerStubModel server)
        {
            var url = this.UrlPrefix + $"/v3/servers/{uid}";
            var responseBuffer = "";

            HTTP_STATUS_CODE resCode = GET(url, ref responseBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    server = JsonConvert.DeserializeObject<ServerStubModel>(responseBuffer, jsonSettings);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] GET_SERVER() Deserialize ComponentStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, responseBuffer, e.StackTrace);
                }
            }
            return (int)resCode;
        }

        /// <summary>
        /// The channel is looked up under a server GUID passed in the query string, and the
        /// deserializer ignores JSON nulls.
        /// </summary>
        public int SelectChannel(Guid serverGuid, Guid channelGuid, ref ChannelStubModel channel)
        {
            var url = this.UrlPrefix + $"/v3/channels/{channelGuid}?serverGuid={serverGuid.ToString()}";
            var responseBuffer = "";

            HTTP_STATUS_CODE resCode = GET(url, ref responseBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    channel = JsonConvert.DeserializeObject<ChannelStubModel>(responseBuffer, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] GET_CHANNEL() Deserialize ChannelStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, responseBuffer, e.StackTrace);
                }
            }
            return (int)resCode;
        }

        /// <summary>
        /// Converts every recording schedule into a flat BaseObj list. It returns null on any
        /// non-200 status, including NO_SESSION.
        /// </summary>
        public List<BaseObj> SelectRecordScheduleList()
        {
            // Overwritten by the request below; the initial value is never used.
            HTTP_STATUS_CODE statusCode = HTTP_STATUS_CODE.HTTP_OK;
            List<BaseObj> lstResult = new List<BaseObj>();
            RecordScheduleListStubModel recordScheduleListStubModel = new RecordScheduleListStubModel();
            string url = this.UrlPrefix + "/V1/Domain/Schedule/Recording/";
            string strResBuffer = "";

            statusCode = this.GET(url, ref strResBuffer);

            if (statusCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    recordScheduleListStubModel = JsonConvert.DeserializeObject<RecordScheduleListStubModel>(strResBuffer, this.jsonSettings);
                }
                catch (JsonException e)
                {
                    logger.Errorf("GET_RECORDING_SCHEDULE_LIST() Deserialize RecordScheduleListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            // A body that fails to parse still returns a list, converted from the empty model.
            // Null is returned only for a non-200 status.
            if (statusCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                List<Channels.RecordSchedule> recordScheduleList = ObjectConverter.ConvertRecordScheduleList(recordScheduleListStubModel);
                lstResult.AddRange(recordScheduleList);
                return lstResult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same list-shaped model as the full list, so a single UUID still yields a list
        /// of any length.
        /// </summary>
        public List<BaseObj> SelectRecordSchedule(Guid recordScheduleUuid)
        {
            HTTP_STATUS_CODE statusCode = HTTP_STATUS_CODE.HTTP_OK;
            List<BaseObj> lstResult = new List<BaseObj>();
            RecordScheduleListStubModel recordScheduleListStubModel = new RecordScheduleListStubModel();
            string url = this.UrlPrefix + "/V1/Domain/Schedule/Recording/" + recordScheduleUuid.ToString();
            string strResBuffer = "";

            statusCode = this.GET(url, ref strResBuffer);

            if (statusCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    recordScheduleListStubModel = JsonConvert.DeserializeObject<RecordScheduleListStubModel>(strResBuffer, this.jsonSettings);
                }
                catch (JsonException e)
                {
                    logger.Errorf("GET_RECORDING_SCHEDULE() Deserialize RecordScheduleListStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            if (statusCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                List<Channels.RecordSchedule> recordScheduleList = ObjectConverter.ConvertRecordScheduleList(recordScheduleListStubModel);
                lstResult.AddRange(recordScheduleList);
                return lstResult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The camera's own UUID, read from the passed model, selects the channel, and the masks
        /// are written back into that same model.
        /// </summary>
        public int GetCameraMask(Guid serverGuid, ref RENSATO.SSM.Libraries.DataStructure.Control.CameraMask cameraMaskInfo)
        {
            string url = this.UrlPrefix + $"/v3/channels/{cameraMaskInfo.Uuid}/mask?serverGuid={serverGuid}";
            // Declared nullable because GET assigns it only on a successful read.
            string? resStrBuffer = null;

            HTTP_STATUS_CODE resCode = this.GET(url, ref resStrBuffer);

            if (resCode != HTTP_STATUS_CODE.HTTP_OK)
            {
                return (int)RES_CODE.ERR_CONNECTION_LOST;
            }

            // A 200 response is assumed to have a JSON array body. Parse errors are not caught
            // here.
            List<string>? maskList = JsonConvert.DeserializeObject<List<string>>(resStrBuffer!);

            // Existing masks are cleared before the new ones are added, so a failed request leaves
            // the earlier masks in place.
            cameraMaskInfo.m_ltMask.Clear();

            // Example: "10*20*110*20*110*80*10*80*480*640" gives the points (10,20), (110,20),
            // (110,80) and (10,80), a height of 480 and a width of 640. Parts after the tenth are
            // ignored.
            foreach (string item in maskList)
            {
                // Each valid entry adds one rectangle, so the result holds one MaskRect per
                // well-formed string, in response order.
                MaskRect maskRect = new MaskRect();
                string[] eachRectPoint = item.Split('*');

                // Each mask is "x1*y1*x2*y2*x3*y3*x4*y4*h*w", which is four corner points and then
                // the original frame size. Height comes before width. Entries with fewer than 10
                // parts are skipped. A part that is not numeric throws from int.Parse.
                if (eachRectPoint is not null && eachRectPoint.Length > 9)
                {
                    Point point = new Point(int.Parse(eachRectPoint[0]), int.Parse(eachRectPoint[1]));
                    maskRect.m_lstPoints.Add(point);
                    point = new Point(int.Parse(eachRectPoint[2]), int.Parse(eachRectPoint[3]));
                    maskRect.m_lstPoints.Add(point);
                    point = new Point(int.Parse(eachRectPoint[4]), int.Parse(eachRectPoint[5]));
                    maskRect.m_lstPoints.Add(point);
                    point = new Point(int.Parse(eachRectPoint[6]), int.Parse(eachRectPoint[7]));
                    maskRect.m_lstPoints.Add(point);

                    maskRect.sizeOrg.Height = int.Parse(eachRectPoint[8]);
                    maskRect.sizeOrg.Width = int.Parse(eachRectPoint[9]);

                    cameraMaskInfo.m_ltMask.Add(maskRect); // add to camera mask info model
                }
            }

            return (int)RES_CODE.SUCCESS;
        }

        /// <summary>
        /// Appends to channelList. It does not use UrlPrefix, but the address it builds is the
        /// same.
        /// </summary>
        public HTTP_STATUS_CODE SelectSubChannels(Guid serverGuid, Guid componentGuid, ref List<ChannelStubModel> channelList)
        {
            HTTP_STATUS_CODE resCode = 0;
            // The URL is built from the current protocol field, so it depends on
            // GetSystemManagerStatus having set HTTPS first.
            string url = this.urlHttpProtocol + this.serverIP + ":" + this.serverPort
                + $"/v3/components/{componentGuid}/channels?serverGuid={serverGuid}";
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    channelList.AddRange(JsonConvert.DeserializeObject<List<ChannelStubModel>>(strResBuffer, jsonSettings));
                }
                catch (JsonException e)
                {
                    logger.Errorf("SelectSubChannels() Deserialize List<ChannelStubModel> lstSummary Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }

            return resCode;
        }

        /// <summary>
        /// Sends a signed GET with the session cookie and returns the HTTP status. strResBuffer
        /// changes only on success. The result is NO_SESSION when no session is held and 0 when no
        /// response arrived or a non-web exception was thrown.
        /// </summary>
        public HTTP_STATUS_CODE GET(string url, ref string strResBuffer)
        {
            int responseStatus = 0;
            System.Net.Cookie cookie = null;
            System.IO.Stream stream = null;
            System.Net.HttpWebResponse httpWebResponse = null;

            // Checked before the request is built, so no network traffic happens without a
            // session.
            if (this.session == null || this.session.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.CookieContainer = new System.Net.CookieContainer();
            request.Method = "GET";
            request.Timeout = 60000;
            request.ContentType = "application/json;charset=UTF-8";
            request.Accept = "application/json";

            cookie = new System.Net.Cookie(SESSION_NAME, this.session);
            request.CookieContainer.Add(request.RequestUri, cookie);
            // Signs with the component scheme "TSMC"; the signed path includes the query string.
            AddAuthorizationHeader(request, url, "TSMC");

            try
            {
                logger.Info($"[V2 REQUEST] GET URL({url})");
                httpWebResponse = (HttpWebResponse)request.GetResponse();
                stream = httpWebResponse.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                strResBuffer = sr.ReadToEnd();
                sr.Close();

                responseStatus = (int)httpWebResponse.StatusCode;
            }
            catch (WebException ex)
            {
                if (ex != null && ex.Response != null)
                {
                    responseStatus = (int)((HttpWebResponse)ex.Response).StatusCode;
                    // For error statuses the body is read only for the log, and the status code is
                    // returned to the caller. With no response, the result is 0.
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    StreamReader sr = new StreamReader(stream);
                    var errMsg = sr.ReadToEnd();
                    sr.Close();
                    logger.Error($"GET URL({url}) " + ex.Message + errMsg);
                }
            }
            catch (Exception ex1)
            {
                // Non-web failures leave responseStatus at 0, which the caller sees as a failed
                // status.
                logger.Error($" ----------------------------------->>>>  ex1.Message : " + ex1.Message);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }

                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }

                if (cookie != null) cookie = null;
            }

            // Any numeric status passes through the cast, even one not named in HTTP_STATUS_CODE,
            // so callers compare against HTTP_OK rather than switching on every value.
            return (HTTP_STATUS_CODE)responseStatus;
        }

        /// <summary>
        /// Same request and error handling as GET, but the success body is streamed to a file
        /// instead of a string, with octet-stream content types.
        /// </summary>
        public HTTP_STATUS_CODE GET_FILE(string url, string filePath)
        {
            int responseStatus = 0;
            System.Net.Cookie cookie = null;
            System.IO.Stream stream = null;
            System.Net.HttpWebResponse httpWebResponse = null;

            if (this.session == null || this.session.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.CookieContainer = new System.Net.CookieContainer();
            request.Method = "GET";
            request.Timeout = 60000;
            request.ContentType = "application/octet-stream";
            request.Accept = "application/octet-stream";

            cookie = new System.Net.Cookie(SESSION_NAME, this.session);
            request.CookieContainer.Add(request.RequestUri, cookie);
            AddAuthorizationHeader(request, url, "TSMC");

            try
            {
                logger.Info($"[V2 REQUEST] GET_FILE URL({url})");
                httpWebResponse = (HttpWebResponse)request.GetResponse();
                stream = httpWebResponse.GetResponseStream();

                // A relative path is resolved against the application base directory, and missing
                // folders are created.
                string combinedPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filePath);
                // If filePath is already absolute, Path.Combine returns it unchanged, so the base
                // directory applies only to relative paths.
                string directory = System.IO.Path.GetDirectoryName(combinedPath);

                var dirInfo = new DirectoryInfo(directory);

                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                // File.Create truncates any existing file at that path before the body is copied
                // in.
                var fileStream = File.Create(combinedPath);

                stream.CopyTo(fileStream);

                fileStream.Close();

                // The status is recorded only after the file is fully written, so a failure while
                // copying leaves it at 0.
                responseStatus = (int)httpWebResponse.StatusCode;
            }
            catch (WebException ex)
            {
                if (ex != null && ex.Response != null)
                {
                    responseStatus = (int)((HttpWebResponse)ex.Response).StatusCode;
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    StreamReader sr = new StreamReader(stream);
                    var errMsg = sr.ReadToEnd();
                    sr.Close();
                    logger.Error($"GET_FILE URL({url}) " + ex.Message + errMsg);
                }
            }
            catch (Exception ex1)
            {
                logger.Error($" ----------------------------------->>>>  ex1.Message : " + ex1.Message);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }

                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }

                if (cookie != null) cookie = null;
            }

            return (HTTP_STATUS_CODE)responseStatus;
        }

        /// <summary>
        /// Sends a signed POST and returns the HTTP status, with the response body or the error
        /// body in strResBuffer. A non-empty federationInformation switches signing to the
        /// federation session and password.
        /// </summary>
        public HTTP_STATUS_CODE POST(string url, ref string strResBuffer, byte[] bReqBuffer, string federationInformation = "")
        {
            int responseStatus = 0;
            System.Net.Cookie cookie = null;
            System.IO.Stream stream = null;
            System.Net.HttpWebResponse httpWebResponse = null;

            // Session, server discovery and report endpoints may be posted without a session,
            // because they are called before or during login. Every other path needs a logged-in
            // session.
            if (url.Contains("/V1/Session") == false &&
                url.Contains("/v3/servers") == false &&
                url.Contains("/v3/svm-servers") == false &&
                url.Contains("/V1/report") == false)
            {
                if (this.session == null || this.session.Length == 0)
                {
                    return HTTP_STATUS_CODE.NO_SESSION;
                }
            }

            // Each call builds a fresh request with its own cookie container, as the other helpers
            // do.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            request.CookieContainer = new System.Net.CookieContainer();
            request.Method = "POST";
            // POST uses a 10 s timeout, which is shorter than the 60 s used by GET and PUT.
            request.Timeout = 10000;
            request.ContentType = "application/json;charset=UTF-8";
            request.Accept = "application/json";

            // Login requests send no session cookie and close the connection afterwards. All other
            // POSTs carry the current session cookie.
            if (url.Contains("/V1/Session") == false)
            {
                cookie = new System.Net.Cookie(SESSION_NAME, this.session);
                request.CookieContainer.Add(request.RequestUri, cookie);
            }
            else
            {
                request.KeepAlive = false;
            }

            // Must run before GetRequestStream below, because headers cannot change once the body
            // stream is open.
            AddAuthorizationHeader(request, url, "TSMC", federationInformation);

            try
            {
                // A null or empty buffer sends the POST without a body.
                if (bReqBuffer != null && bReqBuffer.Length > 0)
                {
                    using (Stream st = request.GetRequestStream())
                    {
                        st.Write(bReqBuffer, 0, bReqBuffer.Length);
                    }
                }

                logger.Info($"[V2 REQUEST] POST URL({url})");
                httpWebResponse = (HttpWebResponse)request.GetResponse();
                stream = httpWebResponse.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                strResBuffer = sr.ReadToEnd();
                sr.Close();

                responseStatus = (int)httpWebResponse.StatusCode;
            }
            catch (WebException ex)
            {
                if (ex != null && ex.Response != null)
                {
                    responseStatus = (int)((HttpWebResponse)ex.Response).StatusCode;
                    // For POST, the error body is returned to the caller so it can read server
                    // error codes, as AuthenticateUser does.
                    stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                    StreamReader sr = new StreamReader(stream);
                    strResBuffer = sr.ReadToEnd();
                    sr.Close();
                    logger.Error($"[V2 EXCEPTION] POST URL({url}) " + ex.Message);
                }
                else if (ex != null)
                {
                    logger.Error($"[V2 EXCEPTION] POST URL({url}) " + ex.Message);
                }
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                    httpWebResponse = null;
                }

                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }

                if (cookie != null) cookie = null;
            }

            // 0 means no response was received, as in GET.
            return (HTTP_STATUS_CODE)responseStatus;
        }

        private void AddAuthorizationHeader(HttpWebRequest request, string url, string strTSM, string federationInformation = "")
        {
            // The timestamp is taken once and used for both the header and the signature, so the
            // two values always match.
            DateTime time = DateTime.Now;
            // Unix seconds of the current UTC time as a decimal string. The header and the
            // signature are built from this one string.
            string str = string.Format("{0}", ConvertDateTimeToTimeT(time.ToUniversalTime()));
            request.Headers.Add("x-ssm-date", str);
            if(federationInformation.Equals(""))
            {
                // Uses the instance session and password fields.
                request.Headers.Add("Authorization", GenerateHttpAuthorization(strTSM, url.Substring(url.IndexOf('/', 8), url.Length - url.IndexOf('/', 8)), str));
            }
            else
            {
                // Uses the session and password carried in federationInformation instead of the
                // instance fields.
                request.Headers.Add("Authorization", string.Format("{0}", GenerateHttpAuthorizationForFederation(strTSM, url.Substring(url.IndexOf('/', 8), url.Length - url.IndexOf('/', 8)), str, federationInformation)));
            }
        }

        /// <summary>
        /// Returns Unix seconds. For a UTC input the offset is not applied. Example: 1970-01-02
        /// 00:00 UTC gives 86400 ticks-seconds, which is 864000000000 / 10000000. The cast to int
        /// limits the range to dates before 2038.
        /// </summary>
        private long ConvertDateTimeToTimeT(DateTime dt)
        {
            // The epoch value has an unspecified kind, and DateTime subtraction ignores kind, so
            // the span is raw wall-clock difference.
            TimeSpan span = dt.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            if (dt.Kind == DateTimeKind.Utc)
                return (int)(span.Ticks / 10000000);
            // For local or unspecified input the UTC offset is subtracted. Example: 1970-01-01
            // 09:00 at a +9 h offset gives 32400 - 32400 = 0.
            TimeSpan tz = System.TimeZone.CurrentTimeZone.GetUtcOffset(dt);
            return (int)((span.Ticks - tz.Ticks) / 10000000);
        }

        /// <summary>
        /// Builds the session-bound Authorization value from the session and password fields; may
        /// rewrite session as described below.
        /// </summary>
        private string GenerateHttpAuthorization(string strTSM, string url, string strTime)
        {
            // An empty session is replaced with "0" before signing. This changes the field itself,
            // so every later call sees "0" and not empty, and the session checks in GET, PUT and
            // GET_PARALLEL then let requests through.
            if (session == "")
            {
                session = "0";
            }
            // The HMAC key is the password, which GetComponentStatus stores from the "oid" field.
            // The signed message is "<path>:<unix seconds>", and the same seconds value is sent in
            // x-ssm-date so the server can rebuild the message.
            byte[] keyBytes = Encoding.UTF8.GetBytes(url + ":" + strTime);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);

            // ComputeHash also stores the result in the Hash property, which the loop below reads.
            HMACSHA256 hmac = new HMACSHA256(passwordBytes);
            hmac.ComputeHash(keyBytes);

            StringBuilder sb = null;
            try
            {
                sb = new StringBuilder(hmac.Hash.Length * 2);
                foreach (byte b in hmac.Hash)
                {
                    // "x2" gives two lowercase hex digits per byte, so byte 0x0A becomes "0a".
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            catch (Exception e)
            {
                logger.Errorf(" GenerateHttpAuthorization() : {0}", e.Message);
            }
            finally
            {
                // Disposed in finally so the key material is released even if formatting fails.
                hmac.Dispose();
            }

            Encoding utf8 = Encoding.UTF8;
            string sval = "";
            if (sb != null) sval = sb.ToString();
            // The header value is "<scheme> " plus Base64 of "<session>:<lowercase hex HMAC>". A
            // SHA-256 hash gives 32 bytes, so the hex part is 64 characters. If hashing fails, the
            // hex part is empty and the header still goes out.
            string result = strTSM + " " + Convert.ToBase64String(utf8.GetBytes(session + ":" + sval));

            return result;
        }

        /// <summary>
        /// Signs the same path-and-time message as GenerateHttpAuthorization, but with a session ID
        /// and password taken from the argument. It never reads or changes the instance session or
        /// password.
        /// </summary>
        private string GenerateHttpAuthorizationForFederation(string strTSM, string url, string strTime, string federationInformation)
        {
            // Parse the federation information.
            string[] stringSeparators = new string[] { ":" };
            // The federation string must have the form "<sessionId>:<password>". With fewer than
            // two parts the method returns an empty string, and the request is sent with an empty
            // Authorization header. Any text after a second ':' is ignored.
            string[] federationInformationParsed = federationInformation.Split(stringSeparators, StringSplitOptions.None);
            if(federationInformationParsed.Length < 2)
            {
                return "";
            }
            string sessionId = federationInformationParsed[0];
            // This local password hides the instance field for the rest of the method.
            string password = federationInformationParsed[1];

            byte[] keyBytes = Encoding.UTF8.GetBytes(url + ":" + strTime);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);

            HMACSHA256 hmac = new HMACSHA256(passwordBytes);
            hmac.ComputeHash(keyBytes);

            StringBuilder sb = null;
            try
            {
                sb = new StringBuilder(hmac.Hash.Length * 2);
                foreach (byte b in hmac.Hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            catch (Exception e)
            {
                logger.Errorf("GenerateHttpAuthorization() : {0}", e.Message);
            }
            finally
            {
                hmac.Dispose();
            }

            Encoding utf8 = Encoding.UTF8;
            string sval = "";
            if (sb != null) sval = sb.ToString();
            // Same output shape as the session-bound version: scheme word, a space, and Base64 of
            // "<sessionId>:<hex HMAC>".
            string result = strTSM + " " + Convert.ToBase64String(utf8.GetBytes(sessionId + ":" + sval));

            return result;
        }

        public List<BaseObj> GetEventAction(RENSATO.SSM.Libraries.DataStructure.Control.Log logInfo)
        {
            return null;
        }

        public int SelectDDNS(ref string strDDNS, ref bool bDDNS, ref bool bActive)
        {
            return 0;
        }

        /// <summary>
        /// Looks up channels by GUID under one server, in parallel batches, and appends all parsed
        /// results to channelList.
        /// </summary>
        public HTTP_STATUS_CODE SelectChannelsWithServerGuid(Guid serverGuid, List<Guid> lstChannelGuid, ref List<ChannelStubModel> channelList)
        {
            HTTP_STATUS_CODE resCode = 0;
            List<string> lstResBuffer = new List<string>();
            // Each batch URL repeats the serverGuid and lists up to 128 channel GUIDs after
            // "GuidList=".
            string url = this.UrlPrefix + $"/v3/channels?serverGuid={serverGuid.ToString()}&GuidList=";

            int nCount = 0;
            List<string> strRequestList = new List<string>();
            for (int i = 0; i < lstChannelGuid.Count; i++)
            {
                url += (lstChannelGuid[i]);
                url += ",";

                nCount++;

                // URLs are batched 128 GUIDs per request to keep each URL short. Example: 300
                // GUIDs give three requests of 128, 128 and 44. The trailing comma is trimmed
                // before each batch is stored. An empty list produces no requests, and
                // GET_PARALLEL then reports 200 with no data.
                if (nCount == 128 || i == lstChannelGuid.Count - 1)
                {
                    url = url.Substring(0, url.Length - 1);
                    strRequestList.Add(url);
                    url = this.UrlPrefix + $"/v3/channels?serverGuid={serverGuid.ToString()}&GuidList=";
                    nCount = 0;
                }
            }

            // Returns 200 only if every batch returned 200.
            resCode = GET_PARALLEL(strRequestList, ref lstResBuffer);

            // A single failed batch leaves channelList unchanged, even for the batches that
            // succeeded.
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach(var res in lstResBuffer)
                {
                    try
                    {
                        var tempChannelList = JsonConvert.DeserializeObject<List<ChannelStubModel>>(res, jsonSettings);
                        channelList.AddRange(tempChannelList);
                    }
                    catch(JsonException e)
                    {
                        logger.Errorf("SelectChannelsWithServerGuid() Deserialize List<ChannelStubModel> AddRange Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, res, e.StackTrace);
                    }
                }
            }
            

            return resCode;
        }

        /// <summary>
        /// Runs one signed GET per URL and collects the non-empty bodies. It returns 200 only if
        /// every request returned 200, and NO_SESSION if no session is held.
        /// </summary>
        public HTTP_STATUS_CODE GET_PARALLEL(List<string> lstURL, ref List<string> lstResBuffer)
        {
            // Because the session is known to be non-empty here, the signing step inside the loop
            // never rewrites the session field while threads run.
            if (session == null || session.Length == 0)
            {
                return HTTP_STATUS_CODE.NO_SESSION;
            }

            // Starts at 200, so an empty URL list returns 200 with no bodies.
            int nResCode = (int)HTTP_STATUS_CODE.HTTP_OK;
            var lstParallelResBuffer = new List<string>();
            // Separate locks guard the body list and the result code, because the lambdas run on
            // several threads.
            var resCodeLock = new Object();
            var resBufferLock = new Object();
            ParallelOptions options = new ParallelOptions();
            options.MaxDegreeOfParallelism = 10;

            // Up to 10 requests run at once. The response order is not tied to the URL order, so
            // callers merge the results without assuming any order.
            Parallel.ForEach(lstURL, options, url =>
            {
                int responseStatus = 0;
                Cookie cookie = null;
                Stream stream = null;
                HttpWebResponse httpWebResponse = null;
                string bufferStr = "";

                // Each iteration builds its own request, cookie and streams, so only the result
                // list and code are shared.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Credentials = CredentialCache.DefaultCredentials;
                request.CookieContainer = new CookieContainer();
                request.Method = "GET";
                // 100 s timeout, longer than the 60 s used by GET, since each batch can cover many
                // GUIDs.
                request.Timeout = 100000;
                request.ContentType = "application/json;charset=UTF-8";
                request.Accept = "application/json";


                cookie = new Cookie(SESSION_NAME, this.session);
                request.CookieContainer.Add(request.RequestUri, cookie);
                // The Authorization header is signed per request, so each batch gets its own
                // timestamp.
                AddAuthorizationHeader(request, url, "TSMC");

                try
                {
                    httpWebResponse = (HttpWebResponse)request.GetResponse();
                    stream = httpWebResponse.GetResponseStream();
                    StreamReader sr = new StreamReader(stream);
                    bufferStr = sr.ReadToEnd();
                    sr.Close();

                    responseStatus = (int)httpWebResponse.StatusCode;
                }
                catch (WebException ex)
                {
                    if (ex != null && ex.Response != null)
                    {
                        responseStatus = (int)((HttpWebResponse)ex.Response).StatusCode;
                        stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                        StreamReader sr = new StreamReader(stream);
                        var msg = sr.ReadToEnd();
                        sr.Close();
                        logger.Errorf("GET URL(" + url + ") " + ex.Message + msg);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (httpWebResponse != null)
                    {
                        httpWebResponse.Close();
                        httpWebResponse = null;
                    }

                    if (stream != null)
                    {
                        stream.Close();
                        stream = null;
                    }

                    if (cookie != null) cookie = null;

                    // Only non-empty bodies are kept, so an error page without a body adds no
                    // entry. Error bodies that are not empty are added as well.
                    if(bufferStr != "")
                    {
                        lock (resBufferLock)
                        {
                            lstParallelResBuffer.Add(bufferStr);
                        }
                    }

                    // Any request that does not return 200 overwrites the shared code. If several
                    // fail, the last one to finish decides the result. A request that throws
                    // without a response leaves the status at 0 and so also marks the batch as
                    // failed.
                    if (responseStatus != (int)HTTP_STATUS_CODE.HTTP_OK)
                    {
                        lock (resCodeLock)
                        {
                            // Plain assignment, so the stored code is whichever failing request
                            // took the lock last.
                            nResCode = responseStatus;
                        }
                    }
                }
            });

            // The output list is replaced rather than appended to. Anything the caller had in it
            // is dropped.
            lstResBuffer = new List<string>();
            // The bodies are copied in the order their threads finished.
            lstResBuffer.AddRange(lstParallelResBuffer);

            return (HTTP_STATUS_CODE)nResCode;
        }

        /// <summary>
        /// Returns null for a non-200 status, and an empty list when the body does not deserialize.
        /// Otherwise each site is converted in response order.
        /// </summary>
        public List<BaseObj> GetFederationSiteList()
        {
            string url = UrlPrefix + "/v2/federation/sites";
            string? responseBuffer = null;
            HTTP_STATUS_CODE resCode = GET(url, ref responseBuffer);
            if (resCode != HTTP_STATUS_CODE.HTTP_OK)
                return null;

            List<FederationsiteStubModel>? siteList = null;
            try
            {
                siteList = JsonConvert.DeserializeObject<List<FederationsiteStubModel>>(responseBuffer);
            }
            catch (JsonException e)
            {
                logger.Errorf("GetFederationSiteList() Deserialize List<FederationsiteStubModel> Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, responseBuffer, e.StackTrace);
            }

            var sites = new List<BaseObj>();
            // Also covers a JSON null body, which deserializes to null.
            if (siteList is not null)
            {
                foreach (FederationsiteStubModel site in siteList)
                {
                    Channels.FederationSiteInfo siteInfo = ObjectConverter.ConvertFederationSite(site);
                    sites.Add(siteInfo);
                }
            }

            return sites;
        }

        /// <summary>
        /// Fetches component models by GUID in parallel batches of 128 and appends them to
        /// componentList only when every batch returned 200.
        /// </summary>
        public HTTP_STATUS_CODE SelectRecorders(List<Guid> lstComponentGuid, ref List<ComponentStubModel> componentList)
        {
            HTTP_STATUS_CODE resCode = 0;
            List<string> lstResBuffer = new List<string>();
            string url = this.UrlPrefix + $"/v3/components?GuidList=";

            int nCount = 0;
            List<string> strRequestList = new List<string>();
            for (int i = 0; i < lstComponentGuid.Count; i++)
            {
                url += (lstComponentGuid[i]);
                url += ",";

                nCount++;

                // Batching works the same way as for channels: 128 GUIDs per request, with the
                // trailing comma removed.
                if (nCount == 128 || i == lstComponentGuid.Count - 1)
                {
                    url = url.Substring(0, url.Length - 1);
                    strRequestList.Add(url);
                    url = this.UrlPrefix + $"/v3/components?GuidList=";
                    nCount = 0;
                }
            }

            resCode = GET_PARALLEL(strRequestList, ref lstResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                foreach (var buff in lstResBuffer)
                {
                    try
                    {
                        var tempComponentList = JsonConvert.DeserializeObject<List<ComponentStubModel>>(buff, jsonSettings);
                        componentList.AddRange(tempComponentList);
                    }
                    catch (JsonException e)
                    {
                        logger.Errorf("SelectRecorders() Deserialize List<ComponentStubModel> AddRange Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, buff, e.StackTrace);
                    }
                }
            }

            return resCode;
        }

        /// <summary>
        /// Replaces component with the parsed model on a 200 response; a JSON null body sets it to
        /// null.
        /// </summary>
        public HTTP_STATUS_CODE SelectRecorder(Guid uid, ref ComponentStubModel component)
        {
            HTTP_STATUS_CODE resCode = 0;
            string url = this.UrlPrefix + $"/v3/components/" + uid.ToString();
            string strResBuffer = "";

            resCode = GET(url, ref strResBuffer);

            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                try
                {
                    component = JsonConvert.DeserializeObject<ComponentStubModel>(strResBuffer, jsonSettings);
                }
                catch (JsonException e)
                {
                    logger.Errorf("[EXCEPTION] GET_COMPONENT() Deserialize ComponentStubModel Message : {0}\nBody : {1}\nStackTrace : {2}", e.Message, strResBuffer, e.StackTrace);
                }
            }
            return resCode;
        }

        /// <summary>
        /// Checks a user's digest credentials against the server. The user name is encrypted with
        /// StrongPW before sending, and the other digest fields go through unchanged.
        /// </summary>
        public RES_CODE AuthenticateUser(DigestAuthenticationInfo digestAuthenticationInfo)
        {
            // This path is not on POST's no-session list, so without a session POST returns
            // NO_SESSION without sending anything, and the non-200 branch below handles it.
            string url = this.UrlPrefix + "/v3/users/valid";
            string encryptedUserId = StrongPW.EncryptUserID(digestAuthenticationInfo.userName);

            DigestAuthenticationInfoStubModel digestAuthenticationInfoStubModel = new DigestAuthenticationInfoStubModel(
                encryptedUserId,
                digestAuthenticationInfo.realm,
                digestAuthenticationInfo.nonce,
                digestAuthenticationInfo.uri,
                digestAuthenticationInfo.algorithm,
                digestAuthenticationInfo.response,
                digestAuthenticationInfo.opaque,
                digestAuthenticationInfo.qop,
                digestAuthenticationInfo.nc,
                digestAuthenticationInfo.cNonce,
                digestAuthenticationInfo.method
            );

            var request = JsonConvert.SerializeObject(digestAuthenticationInfoStubModel);
            string strResBuffer = string.Empty;
            byte[] postBuffer = Encoding.UTF8.GetBytes(request);
            // On failure POST leaves the server's error body in strResBuffer, which the branch
            // below parses.
            HTTP_STATUS_CODE resCode = POST(url, ref strResBuffer, postBuffer);
            if (resCode == HTTP_STATUS_CODE.HTTP_OK)
            {
                return RES_CODE.SUCCESS;
            }
            else
            {
                // A non-200 body is expected to be a JSON object with code, message and
                // description. Only TSM-ERROR-704 and 705 map to wrong login info, and every other
                // failure is reported as terminated. A body that is not an object throws here.
                var dateObjc = JsonConvert.DeserializeObject<Dictionary<string, string>>(strResBuffer);
                string errorCode, errorMessage, errorDescription;
                if (dateObjc != null &&
                    dateObjc.TryGetValue("code", out errorCode) &&
                    dateObjc.TryGetValue("message", out errorMessage) &&
                    dateObjc.TryGetValue("description", out errorDescription))
                {
                    // Both codes count only when all three keys are present; any other combination
                    // falls through to ERR_API_TERMINATED.
                    if (errorCode == "TSM-ERROR-704" || errorCode == "TSM-ERROR-705")
                    {
                        return RES_CODE.ERR_LOGIN_WRONG_INFO;
                    }
                }
                return RES_CODE.ERR_API_TERMINATED;
            }
        }
    }
}
