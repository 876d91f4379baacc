// Stand-in for the System Manager server's REST interface: answers the calls of 023
// WebServiceManager/DataService and of 021 WebServiceStub (used by 018 DllSmClientMan) from the
// JSON data file (see SystemManager.json), in the shapes those clients parse.
// Sessions: POST /V1/Session checks the id/password against the data (a server component's oid, or
// a user's password), later requests must carry the HMAC signature made with that secret, and a
// session not used for sessionTimeoutSeconds is dropped (PUT /V1/Session keeps it alive).
// The media gateway's calls that change the data (channel/component delete, component register,
// DDNS report) change it in memory; the licence list is always empty (the stand-in grants none).
// POST /stub/mq/{topic} is the stand-in's own door for publishing a broker message (query
// parameters become message properties), /stub/data its door for changing the data
// (SmServer.Door.cs); neither is part of the real server's interface.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Apache.NMS.Loopback;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SystemManagerStandIn
{
    public partial class SmServer
    {
        private class SmSession
        {
            public string Id;
            public string Secret;
            public DateTime LastSeen;
        }

        private readonly JObject data;
        private readonly DomainCertificate certificate;
        private readonly Broker broker;
        private readonly Dictionary<string, SmSession> sessions = new Dictionary<string, SmSession>();
        public int SslPort;

        public SmServer(JObject data, DomainCertificate certificate, Broker broker)
        {
            this.data = data;
            this.certificate = certificate;
            this.broker = broker;
        }

        private JArray List(string name) { return data[name] as JArray ?? new JArray(); }
        private string Str(JToken t, string name) { return t == null ? null : (string)t[name]; }
        private TimeSpan SessionTimeout { get { return TimeSpan.FromSeconds((int?)data["sessionTimeoutSeconds"] ?? 60); } }

        public HttpResponse Handle(HttpRequest req)
        {
            string path = req.Path.TrimEnd('/');
            string[] seg = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (Is(req, "GET", path, "/V1/report/status")) return Status();
            if (Is(req, "POST", path, "/V1/report/component/status")) return ComponentStatus(req);
            if (Is(req, "POST", path, "/V1/Session") || Is(req, "POST", path, "/V1/Session/ForcedDisconnect")) return Login(req);
            if (req.Method == "POST" && seg.Length == 3 && seg[0] == "stub" && seg[1] == "mq") return Publish(req, seg[2]);
            if (seg.Length >= 3 && seg[0] == "stub" && seg[1] == "data") return ChangeData(req, seg);

            SmSession session;
            string why = Authenticate(req, out session);
            if (why != null) return Error(401, "TSM-ERROR-401", why);

            if (Is(req, "PUT", path, "/V1/Session")) return Ok("{}");
            if (Is(req, "DELETE", path, "/V1/Session"))
            {
                lock (sessions) sessions.Remove(session.Id);
                return Ok("{}");
            }
            if (Is(req, "POST", path, "/v3/users/valid")) return ValidateUser(req);
            // A changed user group (023 UpdateUserGroup): its rights are kept for later reads.
            if (req.Method == "PUT" && seg.Length == 4 && Is(req, "PUT", "/" + string.Join("/", seg.Take(3)), "/V1/Domain/UserGroup"))
            {
                JToken group = Find("userGroups", "UID", seg[3]);
                if (group == null) return NotFound();
                JObject changed = JObject.Parse(req.BodyText);
                if (changed["Permission"] != null) group["Permission"] = changed["Permission"];
                return Ok("{}");
            }
            HttpResponse gatewayCall = GatewayRoutes(req, path, seg);
            if (gatewayCall != null) return gatewayCall;
            if (req.Method != "GET") return Error(405, "TSM-ERROR-405", "method not served by the stand-in");

            string a = seg.Length > 0 ? seg[0].ToLowerInvariant() : "";
            string b = seg.Length > 1 ? seg[1].ToLowerInvariant() : "";
            if (a == "v1" && b == "domain") return DomainRoutes(seg.Skip(2).ToArray(), session);
            if (a == "v2" && path.Equals("/v2/federation/sites", StringComparison.OrdinalIgnoreCase)) return Ok(OutAll(List("federationSites"), true));
            if (a == "v3" && b == "servers") return ServerRoutes(req, seg.Skip(2).ToArray());
            if (a == "v3" && b == "components") return ComponentRoutes(req, seg.Skip(2).ToArray());
            if (a == "v3" && b == "channels") return ChannelRoutes(req, seg.Skip(2).ToArray());
            return NotFound();
        }

        private static bool Is(HttpRequest req, string method, string path, string route)
        {
            return req.Method == method && path.Equals(route, StringComparison.OrdinalIgnoreCase);
        }

        // ---- answers -------------------------------------------------------------------------

        private static HttpResponse Ok(JToken body) { return HttpResponse.Json(200, body.ToString(Formatting.None)); }
        private static HttpResponse Ok(string json) { return HttpResponse.Json(200, json); }
        private static HttpResponse NotFound() { return Error(404, "TSM-ERROR-404", "not found"); }

        /// <summary>Error body as the clients read it: code, message and description (023 AuthenticateUser).</summary>
        private static HttpResponse Error(int status, string code, string message)
        {
            JObject o = new JObject { ["code"] = code, ["message"] = message, ["description"] = message };
            return HttpResponse.Json(status, o.ToString(Formatting.None));
        }

        /// <summary>
        /// Copy for the wire: user names and passwords and network-info login ids and passwords go
        /// out in the encrypted form the clients decrypt (023 ObjectConverter.ConvertUser/
        /// ConvertNetworkInfo and 013 decrypt the id; the gateway keeps both and decrypts them where it
        /// logs in to a device: 004 RtspClientMan, 006 DeviceCenter).
        /// </summary>
        private static JToken Out(JToken item, bool user = false)
        {
            JToken copy = item.DeepClone();
            if (user)
            {
                foreach (string f in new[] { "Name", "Password", "userName", "password" })
                    if (copy[f] != null && copy[f].Type == JTokenType.String) copy[f] = SmCrypto.Encrypt((string)copy[f]);
            }
            foreach (JObject ni in copy.SelectTokens("$..networkInfo").OfType<JObject>())
                foreach (string f in new[] { "id", "password" })
                    if (ni[f] != null && ni[f].Type == JTokenType.String) ni[f] = SmCrypto.Encrypt((string)ni[f]);
            return copy;
        }

        private static JArray OutAll(IEnumerable<JToken> items, bool user = false)
        {
            return new JArray(items.Select(i => Out(i, user)));
        }

        private JToken Find(string list, string key, string value)
        {
            return List(list).FirstOrDefault(i => string.Equals(Str(i, key), value, StringComparison.OrdinalIgnoreCase));
        }

        private IEnumerable<JToken> Where(string list, string key, string value)
        {
            return List(list).Where(i => string.Equals(Str(i, key), value, StringComparison.OrdinalIgnoreCase));
        }

        private static HashSet<string> GuidList(HttpRequest req, string name)
        {
            string v;
            if (!req.Query.TryGetValue(name, out v)) return null;
            return new HashSet<string>(v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
        }

        // ---- before a session -----------------------------------------------------------------

        private HttpResponse Status()
        {
            HttpResponse res = Ok("{}");
            JObject status = data["status"] as JObject ?? new JObject();
            res.Headers["sslport"] = SslPort.ToString();
            foreach (JProperty p in status.Properties()) res.Headers[p.Name] = (string)p.Value;
            return res;
        }

        /// <summary>
        /// A component reports itself and gets its UID and its secret (oid), which is its login
        /// password and the key of its request signatures. Found by guid, by oid, or by the
        /// server's "match" fields all equal to the report's.
        /// </summary>
        private HttpResponse ComponentStatus(HttpRequest req)
        {
            JObject body;
            try { body = JObject.Parse(req.BodyText); }
            catch (JsonException) { return Error(400, "TSM-ERROR-400", "body is not JSON"); }

            string guid = Str(body, "guid");
            string oid = Str(body, "oid");
            JToken server = null;
            Guid g;
            if (Guid.TryParse(guid, out g) && g != Guid.Empty) server = Find("servers", "guid", guid);
            if (server == null && !string.IsNullOrEmpty(oid)) server = Find("servers", "oid", oid);
            if (server == null)
                server = List("servers").FirstOrDefault(s => s["match"] is JObject m &&
                    m.Properties().All(p => JToken.DeepEquals(p.Value, body[p.Name])));
            if (server == null) return NotFound();

            JObject res = new JObject
            {
                ["UID"] = Str(server, "guid"),
                ["guid"] = Str(server, "guid"),
                ["oid"] = Str(server, "oid"),
                ["parentGuid"] = Str(data["domain"], "guid")
            };
            return Ok(res);
        }

        /// <summary>
        /// Login of a server component (id = its guid, password = its oid) or of a user (id = user
        /// name, password = the user's password); the password may come encrypted or plain.
        /// </summary>
        private HttpResponse Login(HttpRequest req)
        {
            JObject body;
            try { body = JObject.Parse(req.BodyText); }
            catch (JsonException) { return Error(400, "TSM-ERROR-400", "body is not JSON"); }

            string id = SmCrypto.Plain(Str(body, "id"));
            string password = SmCrypto.Plain(Str(body, "password") ?? "");
            string secret = null, uid = null, groupUid = "";

            JToken server = Find("servers", "guid", id);
            if (server != null)
            {
                secret = Str(server, "oid");
                uid = Str(server, "guid");
            }
            else
            {
                JToken user = List("users").FirstOrDefault(u => Str(u, "Name") == id);
                if (user != null)
                {
                    secret = Str(user, "Password");
                    uid = Str(user, "UID");
                    groupUid = Str(user, "ParentUID");
                }
            }
            if (secret == null || secret != password) return Error(401, "TSM-ERROR-401", "Invalid id or password");

            SmSession s = new SmSession { Id = Guid.NewGuid().ToString("N"), Secret = secret, LastSeen = DateTime.UtcNow };
            lock (sessions) sessions[s.Id] = s;

            JObject domain = data["domain"] as JObject ?? new JObject();
            JObject res = new JObject
            {
                ["UID"] = uid,
                ["UserGroupUID"] = groupUid,
                ["SessionId"] = s.Id,
                ["Token"] = s.Id,
                ["HeartbeatInterval"] = (long?)data["heartbeatInterval"] ?? 10,
                ["PasswordChangePeriod"] = (long?)domain["passwordChangePeriod"] ?? 0,
                ["NotifyPasswordChangePeriod"] = (long?)domain["notifyPasswordChangePeriod"] ?? 0,
                ["ServerType"] = (long?)domain["type"] ?? 0,
                // No licensed feature: the stand-in grants no licence.
                ["LicenseFeatureID"] = 0,
                ["LicenseCap"] = "0",
                ["UserStatus"] = 0
            };
            return Ok(res);
        }

        /// <summary>
        /// "TSMC|TSM base64(session:hmac)" with x-ssm-date (or "Bearer token"); null when valid.
        /// </summary>
        private string Authenticate(HttpRequest req, out SmSession session)
        {
            session = null;
            string auth = req.Header("Authorization");
            if (string.IsNullOrEmpty(auth)) return "no Authorization";
            int sp = auth.IndexOf(' ');
            if (sp < 0) return "bad Authorization";
            string scheme = auth.Substring(0, sp), value = auth.Substring(sp + 1).Trim();

            string sessionId, signature = null;
            if (scheme == "Bearer") sessionId = value;
            else if (scheme == "TSMC" || scheme == "TSM")
            {
                string text;
                try { text = Encoding.UTF8.GetString(Convert.FromBase64String(value)); }
                catch (FormatException) { return "bad Authorization"; }
                int colon = text.LastIndexOf(':');
                if (colon < 0) return "bad Authorization";
                sessionId = text.Substring(0, colon);
                signature = text.Substring(colon + 1);
            }
            else return "unknown scheme " + scheme;

            lock (sessions)
            {
                if (!sessions.TryGetValue(sessionId, out session)) return "no such session";
                if (DateTime.UtcNow - session.LastSeen > SessionTimeout)
                {
                    sessions.Remove(sessionId);
                    session = null;
                    return "session expired";
                }
            }
            if (signature != null)
            {
                string expected = SmCrypto.HmacHex(session.Secret, req.Target + ":" + req.Header("x-ssm-date"));
                if (!string.Equals(expected, signature, StringComparison.OrdinalIgnoreCase)) return "bad signature";
            }
            session.LastSeen = DateTime.UtcNow;
            return null;
        }

        // ---- after login ----------------------------------------------------------------------

        /// <summary>
        /// Digest check for the web server (023 AuthenticateUser): 200, or 401 with TSM-ERROR-704
        /// for an unknown user or a wrong answer.
        /// </summary>
        private HttpResponse ValidateUser(HttpRequest req)
        {
            JObject d;
            try { d = JObject.Parse(req.BodyText); }
            catch (JsonException) { return Error(400, "TSM-ERROR-400", "body is not JSON"); }

            string name = SmCrypto.Plain(Str(d, "userName"));
            JToken user = List("users").FirstOrDefault(u => Str(u, "Name") == name);
            if (user == null) return Error(401, "TSM-ERROR-704", "Invalid id or password");

            string expected = SmCrypto.DigestResponse(Str(d, "algorithm"), name, Str(d, "realm"), Str(user, "Password"),
                Str(d, "method"), Str(d, "uri"), Str(d, "nonce"), Str(d, "nc"), Str(d, "cn"), Str(d, "qop"));
            if (expected == null) return Error(400, "TSM-ERROR-400", "unsupported digest algorithm");
            if (!string.Equals(expected, Str(d, "response"), StringComparison.OrdinalIgnoreCase))
                return Error(401, "TSM-ERROR-704", "Invalid id or password");
            return Ok("{}");
        }

        /// <summary>
        /// The calls of the media gateway's System Manager client (018 SmClientMan): delete a channel
        /// or a component, register a component under a server, report a component's DDNS state,
        /// and the licence list. Each changes or records the data; null for any other call.
        /// </summary>
        private HttpResponse GatewayRoutes(HttpRequest req, string path, string[] seg)
        {
            // The stand-in holds no licence and makes none: the list is always empty.
            if (Is(req, "GET", path, "/v3/license")) return Ok(new JArray());
            if (seg.Length < 3) return null;
            string a = seg[0].ToLowerInvariant(), b = seg[1].ToLowerInvariant();
            lock (data)
            {
                if (req.Method == "DELETE" && seg.Length == 3 && a == "v3" && b == "channels")
                {
                    if (RemoveWhere("channels", "guid", seg[2]) == 0) return NotFound();
                    RemoveWhere("siteChannels", "channelGuid", seg[2]);
                    RemoveWhere("permissions", "channelGuid", seg[2]);
                    Console.WriteLine("channel {0} deleted", seg[2]);
                    return Ok("{}");
                }
                if (req.Method == "DELETE" && seg.Length == 3 && a == "v3" && b == "components")
                {
                    if (RemoveWhere("recorders", "guid", seg[2]) == 0) return NotFound();
                    RemoveWhere("channels", "componentGuid", seg[2]);
                    Console.WriteLine("component {0} deleted", seg[2]);
                    return Ok("{}");
                }
                if (req.Method == "POST" && seg.Length == 4 && a == "v3" && b == "servers" && seg[3].Equals("components", StringComparison.OrdinalIgnoreCase))
                {
                    JToken server = Find("servers", "guid", seg[2]);
                    if (server == null) return NotFound();
                    JObject component = JObject.Parse(req.BodyText);
                    string guid = Guid.NewGuid().ToString();
                    component["guid"] = guid;
                    component["parentGuid"] = Str(server, "guid");
                    component["serverGuid"] = Str(server, "guid");
                    component["domainGuid"] = Str(data["domain"], "guid");
                    component["createTime"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    if (data["recorders"] == null) data["recorders"] = new JArray();
                    ((JArray)data["recorders"]).Add(component);
                    Console.WriteLine("component {0} ({1}) registered under {2}", guid, Str(component, "oid"), seg[2]);
                    return Ok(new JObject { ["UID"] = guid, ["guid"] = guid, ["parentGuid"] = Str(server, "guid") });
                }
                if (req.Method == "PUT" && seg.Length == 3 && a == "v2" && b == "components")
                {
                    JToken component = Find("servers", "guid", seg[2]) ?? Find("recorders", "guid", seg[2]);
                    if (component == null) return NotFound();
                    JObject ddns = component["ddns"] as JObject ?? new JObject();
                    foreach (JProperty p in JObject.Parse(req.BodyText).Properties())
                        if (p.Value.Type != JTokenType.Null) ddns[p.Name] = p.Value;
                    string type;
                    ddns["ddnsType"] = req.Query.TryGetValue("ddns_type", out type) ? type : "";
                    component["ddns"] = ddns;
                    Console.WriteLine("component {0} DDNS {1}", seg[2], ddns.ToString(Formatting.None));
                    return Ok(ddns);
                }
            }
            return null;
        }

        private int RemoveWhere(string list, string key, string value)
        {
            List<JToken> gone = Where(list, key, value).ToList();
            foreach (JToken t in gone) t.Remove();
            return gone.Count;
        }

        private HttpResponse DomainRoutes(string[] rest, SmSession session)
        {
            if (rest.Length == 0) return Ok(new JArray(data["domain"] ?? new JObject()));
            string kind = rest[0].ToLowerInvariant();
            if (kind == "certificate" && rest.Length == 1)
                return new HttpResponse { ContentType = "application/octet-stream", Body = certificate.Pfx(session.Secret) };

            if (kind == "usergroup")
            {
                if (rest.Length == 1) return Ok(new JObject { ["USERGROUP"] = OutAll(List("userGroups")) });
                JToken group = Find("userGroups", "UID", rest[1]);
                if (group == null) return NotFound();
                if (rest.Length == 2) return Ok(new JObject { ["USERGROUP"] = new JArray(Out(group)) });
                if (rest.Length == 3 && rest[2].Equals("User", StringComparison.OrdinalIgnoreCase))
                    return Ok(new JObject { ["USER"] = OutAll(Where("users", "ParentUID", rest[1]), true) });
                if (rest.Length == 3 && rest[2].Equals("Permission", StringComparison.OrdinalIgnoreCase))
                    return Ok(OutAll(Where("permissions", "userGroupGuid", rest[1])));
            }
            if (kind == "schedule" && rest.Length == 1)
                return Ok(new JObject { ["HolidaySchedule"] = data["holidaySchedule"], ["Schedule"] = OutAll(List("schedules")) });
            if (kind == "schedule" && rest.Length >= 2 && rest[1].Equals("Recording", StringComparison.OrdinalIgnoreCase))
            {
                IEnumerable<JToken> schedules = rest.Length == 2 ? List("recordSchedules") : Where("recordSchedules", "UID", rest[2]);
                return Ok(new JObject { ["RecordingSchedule"] = OutAll(schedules) });
            }
            if (kind == "user" && rest.Length == 2)
            {
                JToken user = Find("users", "UID", rest[1]);
                return user == null ? NotFound() : Ok(new JObject { ["USER"] = new JArray(Out(user, true)) });
            }
            if (kind == "site")
            {
                if (rest.Length == 1) return Ok(OutAll(List("sites")));
                JToken site = Find("sites", "guid", rest[1]);
                if (site == null) return NotFound();
                if (rest.Length == 2) return Ok(Out(site));
                if (rest.Length == 3 && rest[2].Equals("Channels", StringComparison.OrdinalIgnoreCase))
                    return Ok(OutAll(Where("siteChannels", "siteGuid", rest[1])));
            }
            return NotFound();
        }

        private HttpResponse ServerRoutes(HttpRequest req, string[] rest)
        {
            if (rest.Length == 0)
            {
                HashSet<string> guids = GuidList(req, "GuidList");
                return Ok(OutAll(List("servers").Where(s => guids == null || guids.Contains(Str(s, "guid")))));
            }
            JToken server = rest[0].Equals("local", StringComparison.OrdinalIgnoreCase)
                ? List("servers").FirstOrDefault(s => (bool?)s["local"] == true) ?? List("servers").FirstOrDefault()
                : Find("servers", "guid", rest[0]);
            if (server == null) return NotFound();
            if (rest.Length == 1) return Ok(Out(server));
            if (rest.Length == 2 && rest[1].Equals("components", StringComparison.OrdinalIgnoreCase))
                return Ok(OutAll(Where("recorders", "serverGuid", Str(server, "guid"))));
            return NotFound();
        }

        private HttpResponse ComponentRoutes(HttpRequest req, string[] rest)
        {
            if (rest.Length == 0)
            {
                HashSet<string> guids = GuidList(req, "GuidList");
                return Ok(OutAll(List("recorders").Where(r => guids == null || guids.Contains(Str(r, "guid")))));
            }
            if (rest.Length == 1 && rest[0].Equals("channels", StringComparison.OrdinalIgnoreCase))
            {
                HashSet<string> components = GuidList(req, "component_guid") ?? new HashSet<string>();
                return Ok(OutAll(List("channels").Where(c => components.Contains(Str(c, "componentGuid")))));
            }
            JToken recorder = Find("recorders", "guid", rest[0]);
            if (recorder == null) return NotFound();
            if (rest.Length == 1) return Ok(Out(recorder));
            if (rest.Length == 2 && rest[1].Equals("channels", StringComparison.OrdinalIgnoreCase))
                return Ok(OutAll(Where("channels", "componentGuid", rest[0])));
            return NotFound();
        }

        private HttpResponse ChannelRoutes(HttpRequest req, string[] rest)
        {
            if (rest.Length == 0)
            {
                HashSet<string> guids = GuidList(req, "GuidList");
                return Ok(OutAll(List("channels").Where(c => guids == null || guids.Contains(Str(c, "guid")))));
            }
            JToken channel = Find("channels", "guid", rest[0]);
            if (channel == null) return NotFound();
            if (rest.Length == 1) return Ok(Out(channel));
            // Privacy masks, each "x1*y1*x2*y2*x3*y3*x4*y4*h*w" (023 GetCameraMask).
            if (rest.Length == 2 && rest[1].Equals("mask", StringComparison.OrdinalIgnoreCase))
                return Ok(channel["masks"] ?? new JArray());
            return NotFound();
        }

        private HttpResponse Publish(HttpRequest req, string topic)
        {
            broker.Publish(topic, req.BodyText, new Dictionary<string, string>(req.Query));
            return Ok("{}");
        }
    }
}
