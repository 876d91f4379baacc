/*
 * Describes one event log entry and writes it field by field to a caller-supplied JsonWriter.
 * WriteJsonData writes only property names and values, so the caller must already have started an
 * enclosing object and must close it afterwards. It writes seventeen named members in a fixed
 * order and then the parameter map as a nested object. logExplanation, sourceGroupGuid and
 * sourceGroupName are carried on the object but are not written by it.
 */
using mediaserver.weldelor.objects;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class SsmEventLog : IMenualJsonWriter
    {
        public string guid { get; set; }
        public int logType { get; set; }
        public int logSubType { get; set; }
        public int logCategory { get; set; }
        public string logExplanation { get; set; }
        public string status { get; set; }
        public string context { get; set; }
        public long occurrenceTimeMill { get; set; }
        public long detectionTimeMill { get; set; }
        public string sourceGuid { get; set; }
        public string sourceName { get; set; }
        public string sourcePguid { get; set; }
        public string sourceIpAddress { get; set; }
        public string domainGuid { get; set; }

        public string serverGuid { get; set; }
        public string sourceGroupGuid { get; set; }
        public string sourceGroupName { get; set; }

        /// <summary>
        /// Not initialised by either constructor; WriteJsonData writes an empty object for it
        /// unless a caller assigns it first.
        /// </summary>
        public Dictionary<string, string> parameter { get; set; }

        /// <summary>
        /// channelIndex, logTypeName and ruleName are plain fields, not properties, yet
        /// WriteJsonData writes them like the rest.
        /// </summary>
        public long channelIndex;
        public string logTypeName;
        public string ruleName;


        /// <summary>
        /// Leaves every member at its default: strings and parameter null, numbers zero.
        /// </summary>
        public SsmEventLog() { }
        /// <summary>
        /// Sets every member except logExplanation, sourceGroupGuid, sourceGroupName and parameter.
        /// </summary>
        public SsmEventLog(string guid, int logType, int logSubType, int logCategory, string status, string context, long occurrenceTimeMill,
            long detectionTimeMill, string sourceGuid, string sourceName, string sourcePguid, string sourceIpAddress,
            string domainGuid, string serverGuid, long channelIndex, string logTypeName, string ruleName)
        {
            this.guid = guid;
            this.logType = logType;
            this.logSubType = logSubType;
            this.logCategory = logCategory;
            this.status = status;
            this.context = context;
            this.occurrenceTimeMill = occurrenceTimeMill;
            this.detectionTimeMill = detectionTimeMill;
            this.sourceGuid = sourceGuid;
            this.sourceName = sourceName;
            this.sourcePguid = sourcePguid;
            this.sourceIpAddress = sourceIpAddress;
            this.domainGuid = domainGuid;
            this.serverGuid = serverGuid;
            this.channelIndex = channelIndex;
            this.logTypeName = logTypeName;
            this.ruleName = ruleName;
        }

        /// <summary>
        /// The writer is passed by ref, but only its methods are called and the reference is never
        /// replaced. Null string members are written as JSON null.
        /// </summary>
        public void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("guid");
            writer.WriteValue(guid);

            writer.WritePropertyName("logType");
            writer.WriteValue(logType);

            writer.WritePropertyName("logSubType");
            writer.WriteValue(logSubType);

            writer.WritePropertyName("logCategory");
            writer.WriteValue(logCategory);

            writer.WritePropertyName("status");
            writer.WriteValue(status);

            writer.WritePropertyName("context");
            writer.WriteValue(context);

            writer.WritePropertyName("occurrenceTimeMill");
            writer.WriteValue(occurrenceTimeMill);

            writer.WritePropertyName("detectionTimeMill");
            writer.WriteValue(detectionTimeMill);

            writer.WritePropertyName("sourceGuid");
            writer.WriteValue(sourceGuid);

            writer.WritePropertyName("sourceName");
            writer.WriteValue(sourceName);

            writer.WritePropertyName("sourcePguid");
            writer.WriteValue(sourcePguid);

            writer.WritePropertyName("sourceIpAddress");
            writer.WriteValue(sourceIpAddress);

            writer.WritePropertyName("domainGuid");
            writer.WriteValue(domainGuid);

            writer.WritePropertyName("serverGuid");
            writer.WriteValue(serverGuid);

            writer.WritePropertyName("channelIndex");
            writer.WriteValue(channelIndex);

            writer.WritePropertyName("logTypeName");
            writer.WriteValue(logTypeName);

            writer.WritePropertyName("ruleName");
            writer.WriteValue(ruleName);

            writer.WritePropertyName("parameter");
            // Each parameter key becomes a property name in the dictionary's enumeration order,
            // and a null value is written as JSON null.
            writer.WriteStartObject();
            foreach (KeyValuePair<string, string> pair in parameter ?? new Dictionary<string, string>())
            {
                writer.WritePropertyName(pair.Key);
                writer.WriteValue(pair.Value);
            }
            writer.WriteEndObject();
        }
    }
}
