/*
 * Hosts a Nancy self-host on a configured port through a singleton, started from a one-shot timer
 * that retries every five seconds until hosting succeeds, and bridges web requests to the rest of
 * the server by request/response matching. SendRequest registers a wait entry keyed by sequence
 * number, passes the request to the callback given to start, and blocks until OnResponse delivers
 * the matching response or the timeout passes. The response table is static, shared by all callers
 * and guarded by locking on itself.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;
using Nancy.Hosting.Self;
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace mediaserver.webserver
{
    /// <summary>
    /// Receives the request by reference so the handler can modify it; SendRequest ignores the
    /// returned value.
    /// </summary>
    public delegate int RequestCallback(ref RequestObj reqObj);

    public class WebServer
    {
        private static readonly WebServer _ws = new WebServer();
        private int _webServerPort;
        private string _hostName = "";
        private NancyHost _host;
        private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(WebServer));

        private static RequestCallback _requestCallback = null;

        public int WebServerPort
        {
            get { return _webServerPort; }
            protected set { _webServerPort = value; }
        }


        /// <summary>
        /// Pending requests keyed by sequence number; an entry lives only while SendRequest is
        /// waiting for it.
        /// </summary>
        private static Dictionary<uint, RequestInfo> _responseRepository = new Dictionary<uint, RequestInfo>();


        private WebServer()
        {
            // The port comes from the HttpPort setting, with 4514 passed as the fallback; the host
            // name is fixed to localhost for the listening URI.
            _webServerPort = SystemConfig.GetValue("HttpPort", 4514);
            _hostName = "localhost";

            // Makes Nancy's JSON serializer keep member names as declared instead of changing
            // their casing.
            Nancy.Json.JsonSettings.RetainCasing = true;
        }


        public static WebServer inst()
        {
            return _ws;
        }

        private static Timer _webServerInitializerTimer = null;

        private static void httpsWebServerInitializerHandler(Object obj)
        {
            bool bSuccess = false;
            try
            {
                string certFilePath = GlobalValue.WEB_SERVER_CERT_FILE_PATH;
                string certFilePassword = GlobalValue.MediaGatewayPassword;
                X509Certificate2 cert;
                if (!Utils.InstallCertificate(StoreName.My, StoreLocation.LocalMachine, certFilePath, certFilePassword, out cert))
                {
                    log.error("Failed to InstallCertificate!! - Can not use MS Webserver");
                }
                else
                {
                    Uri hostAddress = new Uri(string.Format("https://{0}:{1}", _ws._hostName, _ws._webServerPort));
                    Guid appid = Guid.Empty;
                    var attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(GuidAttribute), true);
                    if (attributes.Length > 0)
                    {
                        appid = new Guid(((GuidAttribute)attributes[0]).Value);
                    }


                    string thumbPrint = cert.Thumbprint.ToLower();
                    CmdProcess.Execute(string.Format("netsh http delete urlacl url=http://+:{0}/", _ws.WebServerPort));
                    CmdProcess.Execute(string.Format("netsh http delete urlacl url=https://+:{0}/", _ws.WebServerPort));
                    CmdProcess.Execute(string.Format("netsh http add urlacl url=https://+:{0}/ user=EVERYONE", _ws.WebServerPort));
                    CmdProcess.Execute(string.Format("netsh http delete sslcert ipport=0.0.0.0:{0}", _ws.WebServerPort));
                    CmdProcess.Execute(string.Format("netsh http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={{{2}}} clientcertnegotiation=enable", _ws.WebServerPort, thumbPrint, appid.ToString()));

                    var config = new HostConfiguration();
                    _ws._host = new NancyHost( config, hostAddress);
                    _ws._host.Start();

                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
                bSuccess = false;
            }

            try
            {
                if (!bSuccess)
                {
                    if (_webServerInitializerTimer != null)
                    {
                        _webServerInitializerTimer.Change(5000, System.Threading.Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex) { log.exception(ex); }
        }

        private static void webServerInitializerHandler(Object obj)
        {
            bool bSuccess = false;
            try
            {
                Uri hostAddress = new Uri(string.Format("http://{0}:{1}", _ws._hostName, _ws._webServerPort));
                // Existing HTTP and HTTPS reservations for the port are removed and an HTTP
                // reservation for all users is added before hosting; the outcome of each command
                // is not checked.
                CmdProcess.Execute(string.Format("netsh http delete urlacl url=http://+:{0}/", _ws.WebServerPort));
                CmdProcess.Execute(string.Format("netsh http delete urlacl url=https://+:{0}/", _ws.WebServerPort));
                CmdProcess.Execute(string.Format("netsh http add urlacl url=http://+:{0}/ user=EVERYONE", _ws.WebServerPort));

                var config = new HostConfiguration();
                _ws._host = new NancyHost(config, hostAddress);
                _ws._host.Start();

                bSuccess = true;
            }
            catch (Exception ex)
            {
                log.exception(ex);
                bSuccess = false;
            }

            try
            {
                // On any failure the one-shot timer is rearmed for five seconds later, so startup
                // keeps retrying until the host starts or stop disposes the timer.
                if (!bSuccess)
                {
                    if (_webServerInitializerTimer != null)
                    {
                        _webServerInitializerTimer.Change(5000, System.Threading.Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex) { log.exception(ex); }
        }

        /// <summary>
        /// The timer is created without a due time, so nothing runs until Change arms it to fire
        /// once after five seconds; calling start again only rearms it.
        /// </summary>
        public static void start(RequestCallback requestCallback)
        {
            try
            {
                log.info("MS Webserver start");
                if (_webServerInitializerTimer == null)
                {
                    _webServerInitializerTimer = new System.Threading.Timer(new System.Threading.TimerCallback(webServerInitializerHandler));
                }

                _webServerInitializerTimer.Change(5000, System.Threading.Timeout.Infinite);

                _requestCallback = requestCallback;
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }
        }


        /// <summary>
        /// Disposing the timer with a wait handle blocks until any running initializer callback
        /// finishes, so a host it creates is already set when the host is stopped and disposed
        /// below.
        /// </summary>
        public static void stop()
        {
            if (_webServerInitializerTimer != null)
            {
                AutoResetEvent waitHandle = new AutoResetEvent(false);
                _webServerInitializerTimer.Dispose(waitHandle);
                waitHandle.WaitOne(System.Threading.Timeout.Infinite);
                waitHandle.Dispose();
                _webServerInitializerTimer = null;
            }

            if (_ws != null)
            {
                if (_ws._host != null)
                {
                    _ws._host.Stop();
                    _ws._host.Dispose();
                    _ws._host = null;
                }
            }

            log.info("MS Webserver stopped");
        }

        /// <summary>
        /// Pairs the event a waiting SendRequest blocks on with the response OnResponse stores for
        /// it.
        /// </summary>
        private class RequestInfo : IDisposable
        {
            public AutoResetEvent _autoResetEvent;
            public RequestObj _requestObj;

            public RequestInfo(ref AutoResetEvent autoResetEvent)
            {
                _autoResetEvent = autoResetEvent;
            }

            public void Dispose()
            {
                if (_autoResetEvent != null)
                {
                    _autoResetEvent.Dispose();
                    _autoResetEvent = null;
                }
            }
        }


        /// <summary>
        /// When the response's sequence number is still pending, stores the response and wakes the
        /// waiter; otherwise, as after a timeout or for an unknown number, the response is dropped.
        /// Always returns 0.
        /// </summary>
        public int OnResponse(RequestObj responseObj)
        {
            lock (_responseRepository)
            {
                if (_responseRepository.ContainsKey(responseObj.m_nSeqID))
                {
                    _responseRepository[responseObj.m_nSeqID]._requestObj = responseObj;
                    _responseRepository[responseObj.m_nSeqID]._autoResetEvent.Set();
                }
            }
            return 0;
        }

        public void SendRequest(ref RequestObj request, int timeout)
        {
            // Zero means no sequence number has been assigned yet; a caller-supplied nonzero
            // number must not already be pending, because Dictionary.Add throws on a duplicate
            // key.
            if (request.m_nSeqID == 0)
            {
                request.m_nSeqID = CommUtil.GetNextSeqID();
            }
            // Routes the eventual reply back through OnResponse so it can be matched by sequence
            // number.
            request.funcOnResponse = new RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnResponse(this.OnResponse);

            AutoResetEvent waitObj = new AutoResetEvent(false);
            RequestInfo info = new RequestInfo(ref waitObj);

            lock (_responseRepository) 
            {
                _responseRepository.Add(request.m_nSeqID, info);
            }

            // Requires start to have set the callback first. The entry is registered before the
            // callback runs so a response arriving synchronously is not lost.
            _requestCallback.Invoke(ref request);
            if(waitObj.WaitOne(timeout) == true)
            {
                lock (_responseRepository)
                {
                    _responseRepository.Remove(request.m_nSeqID);
                }

                // A signalled wait with no stored response is reported as a timeout; otherwise the
                // caller's request is replaced by a copy of the response.
                if (info._requestObj != null) {
                    request = info._requestObj.Copy();
                }
                else { 
                    request.m_nResCode = RES_CODE.TIME_OUT;
                }
            }
            else
            {
                // Removing under the lock means a late OnResponse no longer finds the entry and
                // discards its reply.
                lock (_responseRepository)
                {
                    _responseRepository.Remove(request.m_nSeqID);
                }

                request.m_nResCode = RES_CODE.TIME_OUT;
            }

            waitObj.Dispose();
            waitObj = null;
        }

    }
}
