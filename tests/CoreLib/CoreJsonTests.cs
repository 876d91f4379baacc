/*
 * Puts a camera and a PTZ command into a request, serialises them with a contract resolver bound
 * to one MessageType, and checks which members reach the JSON under each type. The same JSON is
 * then read back through JsonObjectConverter into a list of BaseObject. The converter picks the
 * concrete class from TypeName and falls back to BaseObject when the name is unknown or absent.
 * ToJson and MakeRequest are shared helpers, and each test builds its own objects, so the tests
 * share no state.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// Requests and events carry units and commands as JSON: JsonContractResolver sends only the
    /// members the message type selects, JsonObjectConverter rebuilds the objects by TypeName.
    /// </summary>
    public class CoreJsonTests
    {
        /// <summary>
        /// A new resolver on each call ties the member filter to the one MessageType passed in, for
        /// this serialisation only.
        /// </summary>
        private static string ToJson(object data, MessageType type)
        {
            return JsonConvert.SerializeObject(data, new JsonSerializerSettings { ContractResolver = new JsonContractResolver(type) });
        }

        private static RequestObj MakeRequest(out Camera camera, out PtzCtrl ptz)
        {
            camera = new Camera(Guid.NewGuid(), Guid.NewGuid()) { Name = "Gate", Status = ENTITY_STATUS.CONNECT };
            // This temp parameter lets the Response check prove that m_lstTempParam stays out of
            // the JSON.
            camera.m_lstTempParam["OID"] = "3.1.0";
            // The command shares the camera's Uuid and sets X1 to 7, the value later looked for as
            // "X1" in the JSON and as m_nX1 after reading back.
            ptz = new PtzCtrl { Uuid = camera.Uuid, m_nCommand = PTZ_COMMAND.MOVE_PTZ, m_nX1 = 7 };
            RequestObj req = new RequestObj(REQ_TYPE.PTZ_CONTROL);
            // The camera goes in first and the PtzCtrl second, because the tests index both the
            // JSON array and the read-back list by these positions.
            req.m_lstData.Add(camera);
            req.m_lstData.Add(ptz);
            return req;
        }

        [Fact]
        public void RequestGoesOutWithSelectedMembersAndComesBackThroughJsonObjectConverter()
        {
            Camera camera; PtzCtrl ptz;
            RequestObj req = MakeRequest(out camera, out ptz);

            // Only the data list is serialised, giving a JSON array of two objects; under Response
            // both the camera's Name and the command's X1 appear.
            string json = ToJson(req.m_lstData, MessageType.Response);
            JArray sent = JArray.Parse(json);
            Assert.Equal("Camera", (string)sent[0]["TypeName"]);
            Assert.Equal("Gate", (string)sent[0]["Name"]);
            Assert.Null(sent[0]["m_lstTempParam"]);      // not distributed
            Assert.Equal(7, (int)sent[1]["X1"]);

            // Each element's TypeName picks the class, and a Camera comes back as a CameraEx, so
            // the checks below compare fields rather than references.
            List<BaseObject> back = JsonConvert.DeserializeObject<List<BaseObject>>(json, new JsonObjectConverter());
            CameraEx cameraBack = Assert.IsType<CameraEx>(back[0]);
            Assert.Equal(camera.Uuid, cameraBack.Uuid);
            Assert.Equal(camera.ParentUuid, cameraBack.ParentUuid);
            Assert.Equal("Gate", cameraBack.Name);
            Assert.Equal(ENTITY_STATUS.CONNECT, cameraBack.Status);
            PtzCtrl ptzBack = Assert.IsType<PtzCtrl>(back[1]);
            Assert.Equal(PTZ_COMMAND.MOVE_PTZ, ptzBack.m_nCommand);
            Assert.Equal(7, ptzBack.m_nX1);
            Assert.Equal(camera.Uuid, ptzBack.Uuid);
        }

        [Fact]
        public void EachFlagSelectsOnlyItsMembers()
        {
            Camera camera; PtzCtrl ptz;
            RequestObj req = MakeRequest(out camera, out ptz);
            // The event reuses the request's two objects, so the camera stays at index 0 and the
            // command at index 1.
            EventObj evt = new EventObj(EVENT_TYPE.UPDATE_OBJECT) { m_Uuid = camera.Uuid };
            evt.m_lstData.AddRange(req.m_lstData);

            // Under Status the ids and Status are kept, while attribute and command members are
            // dropped.
            JArray status = JArray.Parse(ToJson(evt.m_lstData, MessageType.Status));
            Assert.Equal(camera.Uuid, (Guid)status[0]["Uuid"]);
            Assert.NotNull(status[0]["Status"]);
            Assert.Null(status[0]["Name"]);            // Attribute only
            Assert.Null(status[1]["X1"]);              // Command only

            JArray command = JArray.Parse(ToJson(evt.m_lstData, MessageType.Command));
            Assert.Null(command[0]["Status"]);
            Assert.Equal(7, (int)command[1]["X1"]);
            Assert.Equal("PtzCtrl", (string)command[1]["TypeName"]); // ids and TypeName go with every object

            // A type whose members carry no flag at all is written whole (e.g. a SYSTEM_TIME inside).
            JObject time = JObject.Parse(ToJson(new SYSTEM_TIME(2024, 2, 29, 23, 59, 58, 0), MessageType.Command));
            Assert.Equal(29, (int)time["wDay"]);
        }

        [Fact]
        public void UnknownOrMissingTypeNameComesBackAsBaseObject()
        {
            // The array holds three cases: an unknown TypeName, no TypeName at all, and a JSON
            // null that must stay null.
            List<BaseObject> back = JsonConvert.DeserializeObject<List<BaseObject>>(
                "[{\"TypeName\":\"NoSuchThing\",\"Uuid\":\"" + Guid.Empty + "\"},{\"Uuid\":\"" + Guid.Empty + "\"},null]",
                new JsonObjectConverter());
            Assert.Equal(typeof(BaseObject), back[0].GetType());
            Assert.Equal(typeof(BaseObject), back[1].GetType());
            Assert.Null(back[2]);
        }
    }
}
