// Stand-in for the System Manager's data changes and its side of the gateways' event topic (not
// part of the real server's REST interface):
//   POST   /stub/data/{list}        body: one item of that data list (channels, recorders, servers,
//                                   schedules, recordSchedules, userGroups, users, permissions); it
//                                   replaces the item of the same id or is appended
//   DELETE /stub/data/{list}/{id}   removes the item; a permission's id is {userGroupGuid}/{channelGuid}
// Each change is told to both kinds of client on MGMT_TOPIC. The gateways get the DB update message
// they read (018 MqDBUpdateMessage; a permission as a change of its user group), addressed as their
// selector reads it: CMS_UID = the media gateway the item belongs to, else CMS_GROUP_UID<domain> for
// the whole domain. The client services (023 MessageQueueManager) get {"mesgType", "message"}:
// DBUpdateMsg for a unit, DBUpdateChannelAssign for a permission, to CMS_GROUP_UID<domain>. Each
// client drops the other's shape (no object_type; no mesgType).
// The gateways' event messages (MG_EVENT_TOPIC) are kept in the data list "gatewayEvents" and
// printed one per line.
using System;
using System.Collections.Generic;
using System.Linq;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SystemManagerStandIn
{
    public partial class SmServer
    {
        /// <summary>Object type of a list's items in a DB update (UNIT_TYPE numbers); channels, recorders and servers carry theirs in "type".</summary>
        private static readonly Dictionary<string, int> ObjectTypes = new Dictionary<string, int>
        {
            { "schedules", 0x10 }, { "recordSchedules", 0x10E }, { "userGroups", 3 }, { "users", 4 }, { "permissions", 3 },
        };

        private IConnection eventConnection;

        private HttpResponse ChangeData(HttpRequest req, string[] seg)
        {
            string list = seg[2];
            JArray items = data[list] as JArray;
            if (items == null && !ObjectTypes.ContainsKey(list) && list != "channels" && list != "recorders" && list != "servers") return NotFound();
            if (items == null) data[list] = items = new JArray();

            JToken item;
            int operation;
            lock (data)
            {
                if (req.Method == "DELETE" && seg.Length >= 4)
                {
                    string id = string.Join("/", seg.Skip(3)).ToLowerInvariant();
                    item = items.FirstOrDefault(i => Key(i) == id);
                    if (item == null) return NotFound();
                    item.Remove();
                    operation = 4;      // DB_DELETE
                }
                else if (req.Method == "POST" && seg.Length == 3)
                {
                    try { item = JObject.Parse(req.BodyText); }
                    catch (JsonException) { return Error(400, "TSM-ERROR-400", "body is not JSON"); }
                    JToken old = items.FirstOrDefault(i => Key(i) == Key(item));
                    if (old != null) old.Replace(item); else items.Add(item);
                    operation = old != null ? 2 : 1;      // DB_PATCH (023's DB_UPDATE is a site's hierarchy), DB_CREATE
                }
                else return Error(405, "TSM-ERROR-405", "method not served by the stand-in");
            }

            int type;
            if (!ObjectTypes.TryGetValue(list, out type)) type = (int?)item["type"] ?? 0;
            bool assign = list == "permissions";
            string unit = assign ? Str(item, "userGroupGuid") : Key(item);
            string parent = Str(item, "componentGuid") ?? Str(item, "serverGuid") ?? Str(item, "ParentUID") ?? "";
            JObject msg = new JObject
            {
                ["uuid"] = unit, ["parentUuid"] = parent, ["object_type"] = type, ["operation"] = operation,
                ["lstUuid"] = new JArray(unit), ["lstType"] = new JArray(type),
            };
            string domain = "CMS_GROUP_UID" + (Str(data["domain"], "guid") ?? "").Replace("-", "");
            string gateway = list == "servers" ? Key(item) : Str(item, "serverGuid");
            Dictionary<string, string> props = new Dictionary<string, string>();
            if (gateway != null) props["CMS_UID"] = gateway;
            else props[domain] = "1";
            broker.Publish("MGMT_TOPIC", msg.ToString(Formatting.None), props);

            // 023 acts on the unit types its NotifyDb* switches name and on assignments created (1) or deleted (4).
            JObject message = assign
                ? new JObject
                {
                    ["crudOperation"] = operation == 4 ? 4 : 1,
                    ["assignMessageList"] = new JArray(new JObject
                    {
                        ["channelGuid"] = Str(item, "channelGuid"), ["parentGuid"] = Str(item, "componentGuid"),
                        ["siteGuid"] = Str(item, "siteGuid"), ["userGroupGuid"] = Str(item, "userGroupGuid"),
                    }),
                }
                : new JObject { ["UpdatedUnit"] = unit, ["ParentUID"] = parent, ["Type"] = type, ["CRUDOperation"] = operation, ["FromWhere"] = "" };
            JObject clientMsg = new JObject { ["mesgType"] = assign ? "DBUpdateChannelAssign" : "DBUpdateMsg", ["message"] = message };
            broker.Publish("MGMT_TOPIC", clientMsg.ToString(Formatting.None), new Dictionary<string, string> { { domain, "1" } });
            return Ok(msg);
        }

        private static string Key(JToken item)
        {
            return ((string)item["guid"] ?? (string)item["UID"] ?? (string)item["userGroupGuid"] + "/" + (string)item["channelGuid"]).ToLowerInvariant();
        }

        /// <summary>Subscribes to the gateways' event topic on the broker at this port.</summary>
        public void ReceiveGatewayEvents(int brokerPort)
        {
            eventConnection = new ConnectionFactory("tcp://127.0.0.1:" + brokerPort).CreateConnection();
            ISession session = eventConnection.CreateSession(AcknowledgementMode.AutoAcknowledge);
            session.CreateConsumer(session.GetDestination("topic://MG_EVENT_TOPIC")).Listener += message =>
            {
                JToken evt;
                try { evt = JToken.Parse(((ITextMessage)message).Text); }
                catch (JsonException) { evt = ((ITextMessage)message).Text; }
                lock (data)
                {
                    JArray events = data["gatewayEvents"] as JArray;
                    if (events == null) data["gatewayEvents"] = events = new JArray();
                    events.Add(evt);
                }
                Console.WriteLine("gateway event message: " + evt.ToString(Formatting.None));
            };
            eventConnection.Start();
        }
    }
}
