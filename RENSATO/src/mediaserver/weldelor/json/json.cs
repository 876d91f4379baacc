/*
 * Thin Newtonsoft.Json wrappers that turn objects into JSON text and back; every method logs any
 * exception and returns null or default(T) instead of throwing.
 */
using mediaserver.weldelor.log;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace mediaserver.weldelor.json
{
    public class JSON
    {
        private static readonly Log log = Logs.GET(typeof(JSON));
        /// <summary>
        /// Shared settings: null-valued members are left out of the output, and JSON properties
        /// with no matching member are skipped when reading.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static string FROM(object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, settings);
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return null;
        }
        /// <summary>
        /// Builds fresh settings with a JsonContractResolver for msgtype instead of the shared
        /// ones, so null values are written, and the output is indented.
        /// </summary>
        public static string FROM(object obj, MessageType msgtype)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, Formatting.Indented, new JsonSerializerSettings() { ContractResolver = new JsonContractResolver(msgtype) });
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return null;
        }

        public static string PrettyFROM(object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, Formatting.Indented, settings);
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return null;
        }

        /// <summary>
        /// On malformed input the result is default(T), which for value types cannot be told apart
        /// from a real value; for example, TO&lt;int&gt;("x") returns 0.
        /// </summary>
        public static T TO<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return default(T);
        }
    }
}
