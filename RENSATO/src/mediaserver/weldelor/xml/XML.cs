/*
 * XmlSerializer wrappers that turn an object into UTF-8 XML text and parse it back; both methods
 * log failures and return null or default(T).
 */
using mediaserver.weldelor.log;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace mediaserver.weldelor.xml
{
    public class XML
    {
        private static readonly Log log = Logs.GET(typeof(XML));

        public static string FROM(object obj)
        {
            try
            {
                // The serializer is built from the runtime type, so a derived object is written
                // with its own members; a null obj throws here, and the method returns null.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                MemoryStream memoryStream = new MemoryStream();
                XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                serializer.Serialize(xmlWriter, obj);
                MemoryStream stream = xmlWriter.BaseStream as MemoryStream;

                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return null;
        }

        public static T TO<T>(string xml)
        {
            try
            {
                // The string is encoded to UTF-8 bytes for the serializer; XML that does not match
                // T makes Deserialize throw, and the method returns default(T).
                MemoryStream stream = new MemoryStream(new UTF8Encoding().GetBytes(xml));
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                return (T)serializer.Deserialize(stream);
            }
            catch (System.Exception e)
            {
                log.exception(e);
            }
            return default(T);
        }
    }
}
