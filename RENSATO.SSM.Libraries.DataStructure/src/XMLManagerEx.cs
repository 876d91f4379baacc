/*
 * Reads and updates XML settings files kept in a Setting folder under the database path, all
 * through one shared XmlDocument. CreateXmlDocument or LoadXMLDocument must load a file before
 * ContainsValue or GetXmlValue, which query only the loaded document. AddValue and AddValueRange
 * reload their file on each call, change it and write it back, so they also replace whatever was
 * loaded before. Lookups build XPath from the arguments, so a key must be a valid element name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// XML 파일 생성자 클래스 입니다.
    /// </summary>
    public class XMLManagerEx
    {
        /// <summary>
        /// Shared by every method; each Load replaces its content, so one instance holds only the
        /// most recently loaded or written file.
        /// </summary>
        private XmlDocument XmlDocumentFile = new XmlDocument();

        public XMLManagerEx()
        {

        }

        /// <summary>
        /// 주어진 시작 Element 이름으로 XML 파일을 만듭니다.
        /// </summary>
        /// <param name="fileName">XML 파일 이름</param>
        /// <param name="startElementName">시작 Element 이름</param>
        public void CreateXmlDocument(string fileName, string startElementName)
        {
            // The Setting folder is created on demand, and every method builds paths the same way,
            // so a file name resolves to <DBPath>\Setting\<fileName>.
            string dir = $"{CommUtil.GetDBPath()}\\Setting";
            if (Directory.Exists(dir) == false)
            {
                Directory.CreateDirectory(dir);
            }

            string path = $"{dir}\\{fileName}";
            if (File.Exists(path) == false)
            {
                // Encoding.Unicode writes UTF-16; the root element is never explicitly ended, and
                // closing the writer closes it, which leaves an empty root element named
                // startElementName.
                using (XmlTextWriter XmlWriter = new XmlTextWriter(path, System.Text.Encoding.Unicode))
                {
                    XmlWriter.Formatting = Formatting.Indented;
                    XmlWriter.WriteStartDocument();
                    XmlWriter.WriteComment("");
                    XmlWriter.WriteStartElement(startElementName);
                    XmlWriter.Flush();
                    XmlWriter.Close();
                }
            }

            // Loads the file whether it was just created or already existed; a malformed existing
            // file makes Load throw XmlException out of this method.
            XmlDocumentFile.Load(path);
        }

        /// <summary>
        /// 단일 노드를 업데이트 합니다.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddValue(string fileName, string key, string value)
        {
            string dir = $"{CommUtil.GetDBPath()}\\Setting";
            string path = $"{dir}\\{fileName}";

            // When the file doesn't exist, the call does nothing and reports nothing.
            if (File.Exists(path))
            {
                XmlDocumentFile.Load(path);

                // "//key" finds the first element with that name anywhere in the document, at any
                // depth, so key Port updates the first <Port> found even inside a group.
                XmlNode GroupNode = XmlDocumentFile.DocumentElement.SelectSingleNode($"//{key}");
                if (GroupNode != null)
                {
                    // Setting InnerText replaces any child elements of the match with plain text.
                    GroupNode.InnerText = value;
                    XmlDocumentFile.Save(path);
                    return;
                }

                XmlElement Method = XmlDocumentFile.CreateElement(key);
                // An empty value leaves the new element with no text, so it is written as an empty
                // element.
                if (value != "")
                {
                    Method.InnerText = value;
                }
                XmlDocumentFile.DocumentElement.AppendChild(Method);
                using (XmlTextWriter XmlWriter = new XmlTextWriter(path, System.Text.Encoding.Unicode))
                {
                    XmlWriter.Formatting = Formatting.Indented;
                    XmlDocumentFile.WriteContentTo(XmlWriter);
                    XmlWriter.Close();
                }
            }
        }

        public void AddValueRange(string fileName, string nodeName, Dictionary<string, string> valueDictionary)
        {
            string dir = $"{CommUtil.GetDBPath()}\\Setting";
            string path = $"{dir}\\{fileName}";

            if (File.Exists(path))
            {
                XmlDocumentFile.Load(path);

                XmlNode parentNode = XmlDocumentFile.DocumentElement.SelectSingleNode($"//{nodeName}");

                // 특정 노드 검색 및 없으면 만들기
                if (parentNode != null)
                {
                    foreach (KeyValuePair<string, string> item in valueDictionary)
                    {
                        // A bare name selects only a direct child of the group, so an entry whose
                        // child is absent is skipped, not added.
                        XmlNode childNode = parentNode.SelectSingleNode(item.Key);

                        if (childNode != null)
                        {
                            childNode.InnerText = item.Value;
                        }
                    }

                    XmlDocumentFile.Save(path);
                    return;
                }

                // With no existing group, every dictionary entry becomes a child in enumeration
                // order: {ID: a, Port: b} under nodeName Login yields
                // <Login><ID>a</ID><Port>b</Port></Login>, appended to the root.
                XmlElement Group = XmlDocumentFile.CreateElement(nodeName);
                foreach (KeyValuePair<string, string> item in valueDictionary)
                {
                    XmlElement Node = MakeXmlElement(item.Key, item.Value);
                    Group.AppendChild(Node);
                }

                XmlDocumentFile.DocumentElement.AppendChild(Group);

                using (XmlTextWriter XmlWriter = new XmlTextWriter(path, System.Text.Encoding.Unicode))
                {
                    XmlWriter.Formatting = Formatting.Indented;
                    XmlDocumentFile.WriteContentTo(XmlWriter);
                    XmlWriter.Close();
                }
            }
        }

        private XmlElement MakeXmlElement(string key, string value)
        {
            
            // The element belongs to XmlDocumentFile, so it can be appended only within that same
            // document; appending it to another XmlDocument throws.
            XmlElement ReturnValue = XmlDocumentFile.CreateElement(key);
            ReturnValue.InnerText = value;
            return ReturnValue;
        }

        /// <summary>
        /// XMLDocument를 주어진 파일을 읽어서 생성하고 반환합니다.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public XmlDocument LoadXMLDocument(string fileName)
        {
            try
            {
                string dir = $"{CommUtil.GetDBPath()}\\Setting";
                string path = $"{dir}\\{fileName}";

                // Returns the shared instance itself, not a copy, so later calls on this manager
                // change the document the caller holds.
                XmlDocumentFile.Load(path);
                XmlElement em = XmlDocumentFile.DocumentElement;
                return XmlDocumentFile;
            }
            catch (Exception Ex)
            {
                // Any failure, such as a missing file or bad XML, is traced and turned into a null
                // result.
                Trace.WriteLine("[XMLConsole] ReadXML" + Ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 현재 로드된 XML 파일내에서 특정 xmlNode를 찾아 반환합니다. 
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public bool ContainsValue(string nodeName)
        {
            // Searches the whole loaded document; with nothing loaded, DocumentElement is null and
            // this throws NullReferenceException.
            if(XmlDocumentFile.DocumentElement.SelectSingleNode($"//{nodeName}") != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// key에 해당하는 값을 검색할때 parentNodeName 이 없으면 전체 탐색 하므로
        /// 동일한 노드이름이 존재할 경우 원하지 않는 값을 탐색할수도 있으니 주의 해야함
        /// 단일 노드의 경우 검색시에 전체탐색을 한번만 실행하면 되므로 구분을 명확히 하는게 좋음 
        /// </summary>
        /// <param name="key">검색할 대상의 노드이름</param>
        /// <param name="parentNodeName">검색할 대상의 상위 노드이름</param>
        /// <returns>검색대상의 Node Text </returns>
        public string GetXmlValue(string key, string parentNodeName = "")
        {
            string value = "";
            XmlElement rootNode = XmlDocumentFile.DocumentElement;
            if(parentNodeName != "")
            {
                // The parent is found anywhere in the document, but key must then be its direct
                // child; a miss at either step returns the empty string.
                XmlNode groupNode = rootNode.SelectSingleNode($"//{parentNodeName}");
                if(groupNode != null)
                {
                    XmlNode childNode = groupNode.SelectSingleNode(key);

                    if(childNode != null)
                    {
                        value = childNode.InnerText;
                    }
                }

            }
            else
            {
                // For <R><A><X>1</X></A><B><X>2</X></B></R>, GetXmlValue("X") returns "1", while
                // GetXmlValue("X", "B") returns "2".
                XmlNode childNode = rootNode.SelectSingleNode($"//{key}");

                if (childNode != null)
                {
                    value = childNode.InnerText;
                }
            }

            return value;
        }
    }
}
