using System;
using Newtonsoft.Json.Linq;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Control = RENSATO.SSM.Libraries.DataStructure.Control;

namespace Services.MediaService
{
    /// <summary>
    /// The gateway's answers and events as a console reads them: a "MediaReq" is the
    /// Control.MediaReq that the console sends (JsonObjectConverter makes the gateway's own class of
    /// that name); every other TypeName is left to JsonObjectConverter.
    /// </summary>
    internal class ConsoleObjectConverter : JsonObjectConverter
    {
        protected override BaseObj Create(Type objectType, JObject jsonObject)
        {
            if (jsonObject?["TypeName"]?.ToString() == typeof(Control.MediaReq).Name)
                return new Control.MediaReq();
            return base.Create(objectType, jsonObject);
        }
    }
}
