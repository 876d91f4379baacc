/*
 * Serves the eventstatus CGI endpoint and keeps long-lived streaming responses open to monitoring
 * clients. A monitor or monitordiff request builds a StreamWriterResponse, stores it in the shared
 * static Clients map under the caller's host address and returns it, while check returns one
 * snapshot. Two paths then write to the stored streams: a status-change handler pushes each
 * changed status to both stream kinds, and a one-shot timer that re-arms itself pushes the full
 * current status to monitor streams about every five seconds. A write that throws is logged, its
 * stream is closed, and the client can be removed from Clients. MakeCgi describes the same submenu
 * and actions as a CGI tree.
 */
using Library.Logger;
using Nancy;
using Nancy.Security;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace SunapiServerWeb.Module
{
    public class EventStatusModule : NancyModule
    {
        #region Variable
        private static readonly Logger log = LogConfig.GET(typeof(EventStatusModule));

        /// <summary>
        /// Per-address record of a monitoring client: content type and timestamp choice fixed when
        /// the entry is created, plus at most one stream of each kind.
        /// </summary>
        public class ClientInfo
        {
            public readonly string UserName;
            /// <summary>
            /// Replaced in place when the same address requests monitor again, and set to null
            /// after a failed timer write.
            /// </summary>
            public StreamWriterResponse MonitorStreamResponse;
            public StreamWriterResponse MonitorDiffStreamResponse;
            /// <summary>
            /// Set by the first request from an address; a later request reuses the entry, so
            /// pushes keep this type even if that request asked for another one.
            /// </summary>
            public readonly CONTENT_TYPE ContentType;
            public readonly bool IncludeTimestamp;
            public ClientInfo(string userName, CONTENT_TYPE contentType, StreamWriterResponse monitorStreamResponse, StreamWriterResponse monitorDiffStreamResponse, bool includeTimestamp)
            {
                this.UserName = userName;
                this.ContentType = contentType;
                this.MonitorStreamResponse = monitorStreamResponse;
                this.MonitorDiffStreamResponse = monitorDiffStreamResponse;
                this.IncludeTimestamp = includeTimestamp;
            }
        }
        /// <summary>
        /// Shared by request threads, the change handler and the timer; every add, remove and copy
        /// is taken under lock (Clients).
        /// </summary>
        public static Dictionary<string, ClientInfo> Clients = new Dictionary<string, ClientInfo>();
        #endregion
        /// <summary>
        /// Runs through StatusManager.EventStatusChangedEvent with the status that changed. Both
        /// strings are built once and reused for all clients, so each client costs one
        /// concatenation and its writes. Unlike the timer, it writes to the diff stream and the
        /// full monitor stream.
        /// </summary>
        public static void EventStatusMonitorDiffPush(datastructure.EventStatus changedEventStatus)
        {
            try
            {
                string textData = changedEventStatus.GetMonitorString(CONTENT_TYPE.TEXT);
                string jsonData = changedEventStatus.GetMonitorString(CONTENT_TYPE.JSON);
                // Iterates over a snapshot so that removing a failed client from Clients inside
                // the loop does not break enumeration of the live dictionary. Every access to
                // Clients locks it: request threads add to it while this push and the timer copy
                // and remove. The writes to the streams stay outside the lock.
                Dictionary<string, ClientInfo> tempClients;
                lock (Clients)
                {
                    tempClients = new Dictionary<string, ClientInfo>(Clients);
                }
                // The "u" format gives yyyy-MM-dd HH:mm:ssZ in UTC; replacing the space yields
                // yyyy-MM-ddTHH:mm:ssZ. One value is shared by every client of this push.
                string timestamp = String.Format("Timestamp={0}\r\n", DateTime.UtcNow.ToString("u", CultureInfo.CreateSpecificCulture("en-US")).Replace(" ", "T"));
                foreach (KeyValuePair<string, ClientInfo> kv in tempClients)
                {
                    try
                    {
                        // A null entry is skipped rather than throwing inside the per-client try.
                        if (kv.Value == null) continue;
                        string data = "";
                        // The timestamp line goes first, then the payload in the client's content
                        // type; with IncludeTimestamp false, data is the payload alone.
                        if (kv.Value.IncludeTimestamp)
                        {
                            data = timestamp;
                        }
                        if (kv.Value.ContentType == CONTENT_TYPE.JSON)
                        {
                            data += jsonData;
                        }
                        else
                        {
                            data += textData;
                        }
                        if (kv.Value.MonitorDiffStreamResponse != null)
                        {
                            log.Debugf("[EventStatusMonitorDiffPush] MonitorDiffStreamResponse Response => \n{0}", data);
                            // The diff stream is written before the full stream, so if it throws,
                            // this client's full stream gets nothing this round.
                            kv.Value.MonitorDiffStreamResponse.Write(kv.Value.ContentType, data);
                        }
                        if (kv.Value.MonitorStreamResponse != null)
                        {
                            log.Debugf("[EventStatusMonitorDiffPush] MonitorStreamResponse Response => \n{0}", data);
                            kv.Value.MonitorStreamResponse.Write(kv.Value.ContentType, data);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Exception(ex);
                        log.Error(string.Format("[EventStatusMonitorDiffPush] failed to write to client, removing reference. Client : {0} / {1}", kv.Key, kv.Value.UserName));
                        // Closes and clears only the diff stream; the entry is removed only when
                        // the monitor stream is null too, so a client with a monitor stream stays
                        // registered.
                        kv.Value.MonitorDiffStreamResponse?.Close();
                        kv.Value.MonitorDiffStreamResponse = null;
                        if (kv.Value.MonitorDiffStreamResponse == null && kv.Value.MonitorStreamResponse == null)
                        {
                            lock (Clients)
                            {
                                Clients.Remove(kv.Key);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the per-client loop, such as building the monitor
                // strings.
                log.Exception(e);
            }
        }
        /// <summary>
        /// Created without a due time, so it does not fire until Change arms it, and with an
        /// Infinite period each arming fires once.
        /// </summary>
        static Timer timer = new Timer(new TimerCallback(EventStatusMonitorDataPushTimer));
        /// <summary>
        /// Pushes the full current status to each client's monitor stream; diff streams are not
        /// written here.
        /// </summary>
        private static void EventStatusMonitorDataPushTimer(object state)
        {
            try
            {
                // With no clients, no strings are built, and finally still re-arms the timer.
                if (Clients != null && Clients.Count > 0)
                {
                    string textData = StatusManager.EventStatus.GetMonitorString(CONTENT_TYPE.TEXT);
                    string jsonData = StatusManager.EventStatus.GetMonitorString(CONTENT_TYPE.JSON);
                    Dictionary<string, ClientInfo> tempClients;
                    lock (Clients)
                    {
                        tempClients = new Dictionary<string, ClientInfo>(Clients);
                    }
                    string timestamp = String.Format("Timestamp={0}\r\n", DateTime.UtcNow.ToString("u", CultureInfo.CreateSpecificCulture("en-US")).Replace(" ", "T"));
                    foreach (KeyValuePair<string, ClientInfo> kv in tempClients)
                    {
                        try
                        {
                            if (kv.Value == null) continue;
                            string data = "";
                            if (kv.Value.IncludeTimestamp)
                            {
                                data = timestamp;
                            }
                            if (kv.Value.ContentType == CONTENT_TYPE.JSON)
                            {
                                data += jsonData;
                            }
                            else
                            {
                                data += textData;
                            }
                            if (kv.Value != null && kv.Value.MonitorStreamResponse != null)
                            {
                                kv.Value.MonitorStreamResponse.Write(kv.Value.ContentType, data);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Exception(ex);
                            log.Error(string.Format("[EventStatusMonitorDataPushTimer] failed to write to client, removing reference. Client : {0} / {1}", kv.Key, kv.Value.UserName));
                            // A failing client is removed from Clients whatever diff stream it
                            // holds, and its monitor stream is then closed and cleared.
                            lock (Clients)
                            {
                                Clients.Remove(kv.Key);
                            }
                            kv.Value.MonitorStreamResponse.Close();
                            kv.Value.MonitorStreamResponse = null;
                            if (kv.Value.MonitorDiffStreamResponse == null && kv.Value.MonitorStreamResponse == null)
                            {
                                lock (Clients)
                                {
                                    Clients.Remove(kv.Key);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Re-arming only after the body ends keeps runs from overlapping: the next push
                // starts 5000 ms after this one finishes, not on a fixed schedule. Exceptions
                // swallowed above still reach this line.
                timer.Change(5000, Timeout.Infinite);
            }
        }

        public EventStatusModule() 
        {
            // The diff push is hooked only when no handler is set, so building the module again
            // does not replace it, and a handler set first elsewhere is kept.
            if (StatusManager.EventStatusChangedEvent == null)
            {
                StatusManager.EventStatusChangedEvent = EventStatusMonitorDiffPush;
            }
            // Change replaces any pending due time, so each construction restarts the five-second
            // countdown to the next timer push.
            timer.Change(5000, Timeout.Infinite);

            // The handler's work runs on Task.Run and its result is awaited, so the monitor and
            // check branches below run off the request thread.
            Get["/alredor-cgi/eventstatus.cgi", true] = async (_, token) =>
            {
                Response response = await Task.Run(() =>
                {
                    string msubmenu = Request.Query["msubmenu"];
                    string action = Request.Query["action"];
                    // The content type comes from the request's Content-Type header and picks the
                    // text or JSON form of every response.
                    CONTENT_TYPE contentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);
                    try
                    {
                        if (msubmenu == "eventstatus" && !string.IsNullOrEmpty(action))
                        {
                            switch (action)
                            {
                                case "monitor":
                                    // The stream opens with the current full status in the
                                    // requested content type; later timer and change pushes write
                                    // more data to it.
                                    StreamWriterResponse monitorResponse = new StreamWriterResponse(Response, contentType, StatusManager.EventStatus.GetMonitorString(contentType));
                                    // Clients are keyed by the host address, so one address holds
                                    // at most one entry; a later request from the same address
                                    // sets its stream on that entry, in place of an earlier
                                    // stream of the same kind.
                                    lock (Clients)
                                    {
                                        if (!Clients.TryGetValue(Context.Request.UserHostAddress, out ClientInfo clientOut))
                                        {
                                            // The IncludeTimestamp query value is stored as the
                                            // entry's bool flag, fixed for as long as the entry
                                            // exists.
                                            Clients.Add(Context.Request.UserHostAddress, new ClientInfo(Context.CurrentUser.UserName, contentType, monitorResponse, null, Request.Query["IncludeTimestamp"]));
                                            log.Infof("Clinet Add URI({0}) UserAddr({1}) UserName({2}) ContentType({3})", Context.Request.Url, Context.Request.UserHostAddress, Context.CurrentUser.UserName, contentType);
                                        }
                                        else
                                        {
                                            clientOut.MonitorStreamResponse = monitorResponse;
                                        }
                                    }
                                    return monitorResponse;
                                case "monitordiff":
                                    StreamWriterResponse monitordiffResponse = new StreamWriterResponse(Response, contentType, StatusManager.EventStatus.GetMonitorString(contentType));
                                    lock (Clients)
                                    {
                                        if (!Clients.TryGetValue(Context.Request.UserHostAddress, out ClientInfo clientOut2))
                                        {
                                            // An entry holding only a diff stream is skipped by
                                            // the timer, which writes only monitor streams, but it
                                            // receives every change push.
                                            Clients.Add(Context.Request.UserHostAddress, new ClientInfo(Context.CurrentUser.UserName, contentType, null, monitordiffResponse, Request.Query["IncludeTimestamp"]));
                                            log.Infof("Clinet Add URI({0}) UserAddr({1}) UserName({2}) ContentType({3})", Context.Request.Url, Context.Request.UserHostAddress, Context.CurrentUser.UserName, contentType);
                                        }
                                        else
                                        {
                                            clientOut2.MonitorDiffStreamResponse = monitordiffResponse;
                                        }
                                    }
                                    return monitordiffResponse;
                                case "check":
                                    // Returns a single snapshot of the current status and
                                    // registers nothing in Clients.
                                    return HttpResponseConverter.GetNancyResponse(Response, contentType, StatusManager.EventStatus);
                            }
                        }
                        // Reached when msubmenu is not eventstatus, action is missing or empty, or
                        // action is none of the three handled values.
                        throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
                    }
                    catch (SunapiException se)
                    {
                        // A SunapiException becomes an error body in the requested content type.
                        return HttpResponseConverter.GetNancyResponse(Response, contentType, se.SunapiErrorMsg);
                    }
                    catch (Exception)
                    {
                        // Any other exception becomes a bare 500 with no body from this module.
                        return (Response)HttpStatusCode.InternalServerError;
                    }
                });
                return response;
            };
        } 
        private class SubMenuName
        {
            public string eventstatus;

            /// <summary>
            /// The list MakeCgi walks; it is built from typeof(SubMenuName), whose only field is
            /// eventstatus.
            /// </summary>
            public static readonly List<string> NameList = AttributeUtility.GetFieldNameList(typeof(SubMenuName));
        }

        /// <summary>
        /// Built once when the type initializes, then shared as a static.
        /// </summary>
        public static CGI Cgi = MakeCgi();

        private static CGI MakeCgi()
        {
            CGI cgi = new CGI("eventstatus");
            foreach (string submenu in SubMenuName.NameList)
            {
                CgiSubMenu cgiSubMenu = new CgiSubMenu(submenu);
                if (submenu == "eventstatus")
                {
                    // All three actions need USER access level.
                    CgiAction checkAction = new CgiAction("check", AccessLevelType.USER);
                    cgiSubMenu.Children.Add(checkAction);
                    // Declares the IncludeTimestamp parameter that the handler reads from the
                    // query.
                    checkAction.AddParameter("IncludeTimestamp", true, false, new BoolType("", ""));
                    CgiAction monitorAction = new CgiAction("monitor", AccessLevelType.USER);
                    // monitor and monitordiff copy whatever check's Children hold at this point,
                    // so they share its parameters; anything added to check after this line is not
                    // copied.
                    monitorAction.Children.AddRange(checkAction.Children);
                    cgiSubMenu.Children.Add(monitorAction);
                    CgiAction monitordiffAction = new CgiAction("monitordiff", AccessLevelType.USER);
                    monitordiffAction.Children.AddRange(checkAction.Children);
                    cgiSubMenu.Children.Add(monitordiffAction);
                }
                // A submenu is added only if it received actions, so a name in NameList with no
                // branch above is left out.
                if (cgiSubMenu.Children.Count > 0)
                {
                    cgi.Children.Add(cgiSubMenu);
                }
            }
            return cgi;
        }
    }
}
