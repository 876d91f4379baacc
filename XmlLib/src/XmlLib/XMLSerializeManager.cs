using System.IO;
using System.Xml.Serialization;

namespace XmlLib
{
    /// <summary>
    /// Turns XML text into the XmlLib classes (DiskInfoList, ServiceManagerInfoXml ...) with XmlSerializer.
    /// </summary>
    public static class XMLSerializeManager
    {
        /// <summary>
        /// Reads an object of type T from XML text. Malformed XML or another root element throws
        /// InvalidOperationException.
        /// </summary>
        public static T DeserializeObject<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
