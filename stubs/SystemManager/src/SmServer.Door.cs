// Stand-in for the System Manager's data changes and its side of the gateways' event topic (not
// part of the real server's REST interface):
//   POST   /stub/data/{list}        body: one item of that data list (channels, recorders, servers,
//                                   schedules, recordSchedules, userGroups, users); it replaces the
//                                   item of the same guid/UID or is appended
//   DELETE /stub/data/{list}/{id}   removes the item
// Each change publishes the DB update message the gateways read (018 MqDBUpdateMessage) on
// MGMT_TOPIC, addressed as the gateways' selector reads it: CMS_UID = the media gateway the item
// belongs to, else CMS_GROUP_UID<domain> for the whole domain.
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
            { "schedules", 0x10 }, { "recordSchedules", 0x10E }, { "userGroups", 3 }, { "users", 4 },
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
                if (req.Method == "DELETE" && seg.Length == 4)
                {
                    item = items.FirstOrDefault(i => Key(i) == seg[3].ToLowerInvariant());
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
                    operation = old != null ? 3 : 1;      // DB_UPDATE, DB_CREATE
                }
                else return Error(405, "TSM-ERROR-405", "method not served by the stand-in");
            }

            int type;
            if (!ObjectTypes.TryGetValue(list, out type)) type = (int?)item["type"] ?? 0;
            string parent = Str(item, "componentGuid") ?? Str(item, "serverGuid") ?? Str(item, "ParentUID") ?? "";
            JObject msg = new JObject
            {
                ["uuid"] = Key(item), ["parentUuid"] = parent, ["object_type"] = type, ["operation"] = operation,
                ["lstUuid"] = new JArray(Key(item)), ["lstType"] = new JArray(type),
            };
            string gateway = list == "servers" ? Key(item) : Str(item, "serverGuid");
            Dictionary<string, string> props = new Dictionary<string, string>();
            if (gateway != null) props["CMS_UID"] = gateway;
            else props["CMS_GROUP_UID" + (Str(data["domain"], "guid") ?? "").Replace("-", "")] = "1";
            broker.Publish("MGMT_TOPIC", msg.ToString(Formatting.None), props);
            return Ok(msg);
        }

        private static string Key(JToken item) { return ((string)item["guid"] ?? (string)item["UID"] ?? "").ToLowerInvariant(); }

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
