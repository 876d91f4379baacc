/*
 * Describes an event carrying a plate string and a direction, and writes it to a caller-supplied
 * JsonWriter as six named members followed by a parameter object, leaving the enclosing object to
 * the caller.
 */
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class SsmEventLogANPR :  IMenualJsonWriter
    {
        public string sourceGuid;
        public string description;
        public long occurrenceTime;
        public string fullPlate;
        public int direction;
        public string serverGuid;


        /// <summary>
        /// Starts as an empty dictionary, so WriteJsonData needs no null guard; if a caller sets it
        /// to null, the foreach there throws.
        /// </summary>
        public Dictionary<string, string> parameter = new Dictionary<string, string>();

        /// <summary>
        /// Members are written in a fixed order; occurrenceTime goes out as a raw long and
        /// direction as a plain integer, with no formatting.
        /// </summary>
        public void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("sourceGuid");
            writer.WriteValue(sourceGuid);

            writer.WritePropertyName("description");
            writer.WriteValue(description);

            writer.WritePropertyName("occurrenceTime");
            writer.WriteValue(occurrenceTime);

            writer.WritePropertyName("fullPlate");
            writer.WriteValue(fullPlate);

            writer.WritePropertyName("direction");
            writer.WriteValue(direction);

            writer.WritePropertyName("serverGuid");
            writer.WriteValue(serverGuid);

            writer.WritePropertyName("parameter");
            writer.WriteStartObject();
            foreach (KeyValuePair<string, string> pair in parameter)
            {
                writer.WritePropertyName(pair.Key);
                writer.WriteValue(pair.Value);
            }
            writer.WriteEndObject();
        }
    }
}
