/*
 * Wraps JsonConvert so that serializing produces indented JSON and leaves out null members.
 * Deserialize passes no settings to JsonConvert, so it uses the library defaults.
 */
using Newtonsoft.Json;

namespace SunapiServerWeb
{
    public class CustomJsonSerializer : JsonSerializer
    {
        private JsonSerializerSettings _settings = new JsonSerializerSettings();

        public CustomJsonSerializer()
        {
            _settings.NullValueHandling = NullValueHandling.Ignore;
        }

        public string SerializeObject(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj, Formatting.Indented, _settings);
        }

        public T Deserialize<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }
}
