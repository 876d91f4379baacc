/*
 * Stores the client's login credentials, system preferences, layouts and last window settings in
 * one XML file, and reads them back into LogInInfo, SystemInfo, Layout and LastSetting objects.
 * The public insert and update methods fill a key/value table of a BaseXMLElement-derived class
 * and pass it to the private Add, Update or Delete. Those methods reload the document under
 * lock(this), edit it and save it. The read methods get section or entry nodes from the two Select
 * overloads, pull text out with GetTextFromNode and turn it back into typed values with the
 * Convert helpers. A key string written by one method must match the string its counterpart reads,
 * or that setting falls back to the object's default.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Keeps client settings in one XML file under the root element dalbeRex_System. Each section
    /// element (Login, System, Layout, LastSetting, and others) holds child entries whose
    /// sub-elements are key/value pairs. Every operation reloads the file into m_XMLDoc, changes
    /// it, and saves at once, so disk is always the source of truth. Int-returning methods give 0
    /// on success, -1 for a null argument and 65535 when an exception was caught.
    /// </summary>
    public class XMLManager : IDisposable
    {
        /// <summary>
        /// Holds the document from the most recent load. Select, Add, Update, Delete,
        /// GetNextLayoutGuid and SaveLastSetting each replace it. Nodes returned by Select and
        /// nodes built by GetLayoutXMLNode belong to whichever load came last. It is null when that
        /// load failed.
        /// </summary>
        private System.Xml.XmlDocument m_XMLDoc;
        /// <summary>
        /// Path used for every load and save. The parameterless CreateInitXMLFile writes to it, so
        /// it must be set before that overload runs.
        /// </summary>
        private string m_strXmlFileName;

        /// <summary>
        /// Makes sure a loadable settings file exists before any other call. A missing file is
        /// created from defaults, and a file that fails to load is overwritten with defaults. The
        /// System section is then read once through GetSystemInfo.
        /// </summary>
        public XMLManager(string strXmlFile)
        {
            // The file is created before m_strXmlFileName is assigned, which is why the overload
            // that takes the path is used here.
            if (!File.Exists(strXmlFile))
            {
                CreateInitXMLFile(strXmlFile);
            }

            m_strXmlFileName = strXmlFile;

            m_XMLDoc = this.ReadXML();
            // ReadXML returns null for any load failure, including malformed XML. The file is then
            // rewritten from defaults, which discards everything it held. m_XMLDoc itself stays
            // null here, but every later operation reloads it from disk.
            if (m_XMLDoc == null)
            {
                CreateInitXMLFile(strXmlFile);
            }

            SystemInfo tInfo = null;
            // GetSystemInfo turns a missing or unparsable System entry into a default SystemInfo
            // instead of throwing.
            tInfo = GetSystemInfo();
            if (tInfo == null)
            {
                tInfo = new SystemInfo();
                this.InsertSystemInfo(tInfo);
            }
        }

        ~XMLManager()
        {

        }

        public virtual void Dispose()
        {

        }

        /// <summary>
        /// Writes a new file at FileName with UTF-16 encoding and indented output, replacing any
        /// existing file. Login, System and Version each get their section element holding one
        /// entry, filled from that element class's default key/value table. An empty Layout section
        /// follows; Select, Update, Delete and GetNextLayoutGuid look that section up by name. No
        /// LastSetting section is written, so SaveLastSetting creates it on demand.
        /// </summary>
        public void CreateInitXMLFile(string FileName)
        {
            List<BaseXMLElement> tList = new List<BaseXMLElement>();

            tList.Add(new XMLLogin());
            tList.Add(new XMLSystem());
            tList.Add(new XMLVersion());

            // Encoding.Unicode is UTF-16. The declaration written by WriteStartDocument records
            // this encoding for the later load.
            XmlTextWriter textWritter = new XmlTextWriter(FileName, Encoding.Unicode);
            textWritter.Formatting = Formatting.Indented;
            textWritter.WriteStartDocument();
            textWritter.WriteStartElement("dalbeRex_System");

            foreach (BaseXMLElement tUnit in tList)
            {
                // Opens two nested elements: the section (ElementName) and its single entry
                // (SubElementName). The two WriteEndElement calls below close them in reverse
                // order.
                textWritter.WriteStartElement(tUnit.ElementName);
                textWritter.WriteStartElement(tUnit.SubElementName);
                foreach (DictionaryEntry tData in tUnit.m_listXMLElement)
                {
                    // Each key becomes a child element whose text is the value's ToString, the
                    // same form Add uses for later writes.
                    textWritter.WriteElementString(tData.Key.ToString(), tData.Value.ToString());
                }
                textWritter.WriteEndElement();
                textWritter.WriteEndElement();
            }

            // The Layout section is left without entries, so SelectLayoutList starts with an empty
            // list.
            textWritter.WriteStartElement("Layout");
            textWritter.WriteEndElement();

            // WriteEndDocument closes the still-open root element. Close releases the file so the
            // ReadXML that follows in the constructor can open it.
            textWritter.WriteEndDocument();
            textWritter.Flush();
            textWritter.Close();
        }

        /// <summary>
        /// Writes the same kind of file as the other overload, but to m_strXmlFileName. Layout is
        /// produced from XMLLayout's default table as a section with one entry, instead of an empty
        /// element. Calling it overwrites the current file, so all saved layouts, login data and
        /// last settings are lost.
        /// </summary>
        public void CreateInitXMLFile()
        {
            List<BaseXMLElement> tList = new List<BaseXMLElement>();

            // The list order decides the order of sections in the file. All lookups go by name, so
            // the order only affects how the text reads.
            tList.Add(new XMLLayout());
            tList.Add(new XMLLogin());
            tList.Add(new XMLSystem());
            tList.Add(new XMLVersion());


            XmlTextWriter textWritter = new XmlTextWriter(m_strXmlFileName, Encoding.Unicode);
            textWritter.Formatting = Formatting.Indented;
            textWritter.WriteStartDocument();
            textWritter.WriteStartElement("dalbeRex_System");

            foreach (BaseXMLElement tUnit in tList)
            {
                textWritter.WriteStartElement(tUnit.ElementName);
                textWritter.WriteStartElement(tUnit.SubElementName);
                foreach (DictionaryEntry tData in tUnit.m_listXMLElement)
                {
                    textWritter.WriteElementString(tData.Key.ToString(), tData.Value.ToString());
                }
                textWritter.WriteEndElement();
                textWritter.WriteEndElement();
            }

            textWritter.WriteEndDocument();
            textWritter.Flush();
            textWritter.Close();
        }

        /// <summary>
        /// Loads a new XmlDocument from m_strXmlFileName on every call, so changes written by other
        /// instances are picked up. Any failure, such as a missing file, bad XML or a locked file,
        /// is traced and returned as null. Callers either test for null or let their own catch
        /// absorb the NullReferenceException that follows.
        /// </summary>
        private XmlDocument ReadXML()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(m_strXmlFileName);
                XmlElement root = doc.DocumentElement;
                return doc;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] ReadXML" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Replaces the Login section's entries with one new entry: Delete clears every existing
        /// entry, then Add appends the new one and saves. ID and Password are encrypted by StrongPW
        /// and stored as Base64 text. The multicast flag is stored as 1 or 0, and the other fields
        /// as their ToString text. Returns 0 once Add has been called, because Add and Delete trace
        /// their own failures instead of throwing. 65535 covers exceptions raised here, such as
        /// from encryption.
        /// </summary>
        public int InsertLogInInfo(LogInInfo unit)
        {
            XMLLogin xmlLogin = new XMLLogin();
            try
            {
                // With CompareName null, Delete empties the section but keeps the Login element,
                // which Add needs as the parent.
                this.Delete("Login", null, null);

                StrongPW pp = new StrongPW();
                // GetLogInInfo reverses this with Base64 decoding followed by DecryptPW. The two
                // sides must stay paired.
                xmlLogin.m_listXMLElement["ID"] = System.Convert.ToBase64String(pp.EncryptPW(unit.m_strID));
                xmlLogin.m_listXMLElement["Password"] = System.Convert.ToBase64String(pp.EncryptPW(unit.m_strPassword));
                xmlLogin.m_listXMLElement["Address"] = unit.m_strAddress;
                xmlLogin.m_listXMLElement["Port"] = unit.m_nPort;
                xmlLogin.m_listXMLElement["IsLocalAccess"] = unit.m_IsLocalAccess;
                xmlLogin.m_listXMLElement["IsSaveID"] = unit.m_IsSaveID;
                xmlLogin.m_listXMLElement["IsAutoLogin"] = unit.m_IsAutoLogIn;
                // Written as 1 or 0 so that ConvertBoolean reads it back: "0" is false and "1" is
                // true.
                xmlLogin.m_listXMLElement["IsMulticast"] = (unit.m_bMulticast == true) ? 1 : 0;
                xmlLogin.m_listXMLElement["SMSelectedType"] = unit.m_nSMSelectedType;

                this.Add(xmlLogin);

                return 0;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole]InsertLoginInfo " + ex.Message);
                return 65535;
            }
            finally
            {
                // Runs on every path, after the return value has been chosen.
                xmlLogin.Dispose();
            }
        }

        /// <summary>
        /// Reads only the first entry under Login; the break ignores any further entries. Each
        /// field falls back to the text of the LogInInfo default when its element is absent. If an
        /// exception occurs, such as text that is not valid Base64, the catch only traces it. The
        /// fields assigned so far are kept, the rest stay at their defaults, and rtnLogin is still
        /// returned.
        /// </summary>
        public LogInInfo GetLogInInfo()
        {
            LogInInfo rtnLogin = new LogInInfo();

            try
            {
                // Select reloads the file and returns the Login section. It returns null when the
                // section is absent or the file cannot be read, and null leads to a default
                // LogInInfo.
                XmlNode setNode = this.Select("Login");
                if (setNode != null)
                {
                    IEnumerator enumer = setNode.GetEnumerator();
                    while (enumer.MoveNext())
                    {
                        XmlNode tempNode = (XmlNode)enumer.Current;
                        StrongPW pp = new StrongPW();
                        // The fallback for a missing ID also goes through FromBase64String and
                        // DecryptPW, so that fallback only works if the default text is itself
                        // valid Base64.
                        rtnLogin.m_strID = pp.DecryptPW(Convert.FromBase64String(this.GetTextFromNode(ref tempNode, "ID", rtnLogin.m_strID)));
                        rtnLogin.m_strPassword = pp.DecryptPW(Convert.FromBase64String(this.GetTextFromNode(ref tempNode, "Password", rtnLogin.m_strPassword)));
                        rtnLogin.m_strAddress = this.GetTextFromNode(ref tempNode, "Address", rtnLogin.m_strAddress);
                        // Empty text gives 0. Negative or non-numeric text throws into the catch.
                        rtnLogin.m_nPort = (uint)this.ConvertUint32(this.GetTextFromNode(ref tempNode, "Port", rtnLogin.m_nPort));
                        rtnLogin.m_IsLocalAccess = (uint)this.ConvertUint32(this.GetTextFromNode(ref tempNode, "IsLocalAccess", rtnLogin.m_IsLocalAccess));
                        rtnLogin.m_IsSaveID = (uint)this.ConvertUint32(this.GetTextFromNode(ref tempNode, "IsSaveID", rtnLogin.m_IsSaveID));
                        rtnLogin.m_IsAutoLogIn = (uint)this.ConvertUint32(this.GetTextFromNode(ref tempNode, "IsAutoLogin", rtnLogin.m_IsAutoLogIn));
                        // Accepts both the 1 or 0 written by InsertLogInInfo and the True or False
                        // text of a default.
                        rtnLogin.m_bMulticast = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsMulticast", rtnLogin.m_bMulticast));
                        rtnLogin.m_nSMSelectedType = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "SMSelectedType", rtnLogin.m_nSMSelectedType));
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole]GetLogInInfo " + ex.Message);
            }

            return rtnLogin;
        }

        /// <summary>
        /// Builds one XMLUnit entry from the object's Uuid and ParentUuid, with a fixed Name, empty
        /// NameExt and Description, and zero Type and Status. It appends the entry through Add to
        /// the section named by XMLUnit's element name. Unlike the Login and System inserts, it
        /// deletes nothing first, so repeated calls add more entries.
        /// </summary>
        private int InsertBaseUnit(BaseObj unit)
        {
            XMLUnit xmlUnit = new XMLUnit();

            try
            {
                xmlUnit.m_listXMLElement["UID"] = unit.Uuid.ToString();
                xmlUnit.m_listXMLElement["ParentUID"] = unit.ParentUuid;
                xmlUnit.m_listXMLElement["Name"] = "dalbeRex ConsoleStudio";
                xmlUnit.m_listXMLElement["NameExt"] = "";
                xmlUnit.m_listXMLElement["Description"] = "";
                xmlUnit.m_listXMLElement["Type"] = 0;
                xmlUnit.m_listXMLElement["Status"] = 0;

                this.Add(xmlUnit);

                return 0;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] InsertBaseUnit " + ex.Message);
                return 65535;
            }
            finally
            {
                if (xmlUnit != null)
                {
                    xmlUnit.Dispose();
                }
            }
        }

        /// <summary>
        /// Replaces the System section with one entry built from the SystemInfo fields, then
        /// empties the Monitor section. Most booleans are stored as 1 or 0, enums as their Int32
        /// values and other values as their ToString text. GetSystemInfo reads each value back by
        /// the same key string. Renaming a key here without the same change there makes that
        /// setting revert to its default. Returns -1 for null, 0 once the writes have run (they
        /// trace their own failures) and 65535 for exceptions raised here.
        /// </summary>
        private int InsertSystemInfo(SystemInfo system)
        {
            if (system == null)
            {
                return -1;
            }

            XMLSystem xmlSystem = null;

            try
            {
                // Clears the old entries so that the new entry is the first one, which is the only
                // one GetSystemInfo reads.
                this.Delete("System", null, null);

                xmlSystem = new XMLSystem();
                // UID is written from the SystemInfo object, but GetSystemInfo does not read it
                // back.
                xmlSystem.m_listXMLElement["UID"] = system.Uuid;
                xmlSystem.m_listXMLElement["Version"] = system.m_strVersion;
                // Enums are written as numbers. GetSystemInfo casts the parsed Int32 back to the
                // enum type.
                xmlSystem.m_listXMLElement["Language"] = Convert.ToInt32(system.m_nLanguage);
                xmlSystem.m_listXMLElement["KeepAspectRatio"] = (system.m_bKeepAspectRatio == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["KeepLastEnvironment"] = (system.m_bKeepLastEnvironment == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["UseInstantViewer"] = (system.m_bUseInstantViewer == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["ViewDisconnectedCamera"] = (system.m_bViewDisconnectedCamera == true) ? 1 : 0;
                // The key differs from the field name. What must match GetSystemInfo is the key
                // string, "ViewCameraNameOfDevice".
                xmlSystem.m_listXMLElement["ViewCameraNameOfDevice"] = (system.m_bViewCamName2 == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["ViewIPAddress"] = (system.m_bViewIPAddress == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["AutoStart"] = (system.m_bAutoStart == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["FullScreen"] = (system.m_bFullScreen == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["FullDecChannel"] = system.m_nFullDecChannel;
                xmlSystem.m_listXMLElement["HighProfileTileWidth"] = system.m_nHighProfileTileWidth;
                xmlSystem.m_listXMLElement["HighProfileTileHeight"] = system.m_nHighProfileTileHeight;
                xmlSystem.m_listXMLElement["UseLowVideoUID"] = system.m_nUseLowVideoUID;

                xmlSystem.m_listXMLElement["DateFormat"] = Convert.ToInt32(system.m_nDateFormat);
                xmlSystem.m_listXMLElement["TimeFormat"] = Convert.ToInt32(system.m_nTimeFormat);
                xmlSystem.m_listXMLElement["DisplayOSD"] = Convert.ToInt32(system.m_nDisplayOSD);

                xmlSystem.m_listXMLElement["CapturePath"] = system.m_strCapturePath;
                xmlSystem.m_listXMLElement["ShowCapturePath"] = (system.m_bShowCapturePath == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["UseCaptureDigitSigniture"] = (system.m_bCaptureUseDigitSignature == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["RecordPath"] = system.m_strRecordPath;
                xmlSystem.m_listXMLElement["ShowRecordPath"] = (system.m_bShowRecordPath == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["RecordDuration"] = system.m_nRecordDuration;
                xmlSystem.m_listXMLElement["VideoSummaryPath"] = system.m_strVideoSummaryPath;
                xmlSystem.m_listXMLElement["EventSingleMode"] = system.m_nEventSingleMode;
                xmlSystem.m_listXMLElement["PrintFormat"] = Convert.ToInt32(system.m_nPrintFormat);
                xmlSystem.m_listXMLElement["RecordFileType"] = Convert.ToInt32(system.m_nRecFileType);
                xmlSystem.m_listXMLElement["SecBackupPassword"] = (system.m_bSecBackupPassword == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["AutoLock"] = system.m_nAutoLock;
                xmlSystem.m_listXMLElement["AutoLockType"] = system.m_nAutoLockType;

                xmlSystem.m_listXMLElement["BufferringSec"] = system.m_nBufferingSec;
                // These values are stored with their own ToString rather than as 1 or 0.
                // ConvertBoolean treats "False", "false", "0" and empty text as false and anything
                // else as true, so both forms read back correctly.
                xmlSystem.m_listXMLElement["UseCUDADecoder"] = system.m_bUseCUDADecoder;
                xmlSystem.m_listXMLElement["CUDADecChannelCnt"] = system.m_nCudaDecChannelCnt;
                // A Size is stored as its ToString text, for example {Width=1920, Height=1080}.
                // ConvertSize splits that exact text apart when reading.
                xmlSystem.m_listXMLElement["CUDAMinimumResolution"] = system.MinimumResolutionForCudaDec;
                xmlSystem.m_listXMLElement["UseIQSDecoder"] = system.m_bUseQuickSyncDecoder;
                xmlSystem.m_listXMLElement["IQSDecChannelCnt"] = system.m_nIQSDecChannelCnt;
                xmlSystem.m_listXMLElement["IQSMinimumResolution"] = system.MinimumResolutionForIQSDec;
                
                xmlSystem.m_listXMLElement["InstantViewerCount"] = system.m_nInstantViewerCount;
                xmlSystem.m_listXMLElement["InstantDiscardDuration"] = system.m_nInstantDiscardDuration;
                xmlSystem.m_listXMLElement["InstantPlayDuration"] = system.m_nInstantPlayDuration;
                xmlSystem.m_listXMLElement["InstantAutoRecord"] = system.m_nInstantAutoRecord;
                xmlSystem.m_listXMLElement["InstantLocation"] = system.m_nInstantLocation;
                xmlSystem.m_listXMLElement["InstantSize"] = system.m_nInstantSize;

                xmlSystem.m_listXMLElement["SoundLoop"] = Convert.ToInt32(system.m_nSoundLoopType);
                xmlSystem.m_listXMLElement["SoundFileName"] = system.m_strSoundFileName;

                xmlSystem.m_listXMLElement["DisplayIVRule"] = (system.m_bDisplayIVRule == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["DisplayIVResult"] = (system.m_bDisplayIVResult == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["MediaCloseInSingle"] = (system.m_bMediaCloseInSingle == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["EventMapLink"] = (system.m_bEventMapLink == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["EventGISMapLink"] = (system.m_bEventGISMapLink == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["DeblockingChannel"] = system.m_nDeblockingChannel;
                xmlSystem.m_listXMLElement["RecordMinFreeSpace"] = system.m_nRecordMinFreeSpace;

                xmlSystem.m_listXMLElement["EventMoveMapIcon"] = (system.m_bEventMoveMapIcon == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["EmergencyLayoutTime"] = system.m_nEmergencyLayoutTime;
                xmlSystem.m_listXMLElement["EmergencyLayoutLocalOnly"] = system.m_nEmergencyLayoutLocalOnly;

                xmlSystem.m_listXMLElement["SeqPlayPreTime"] = system.m_nSeqPlayPreTime;
                xmlSystem.m_listXMLElement["SeqPlayPostTime"] = system.m_nSeqPlayPostTime;
                xmlSystem.m_listXMLElement["PlaybackPreTime"] = system.m_nInstantPlayPreTime;

                xmlSystem.m_listXMLElement["EnableMiniMapMode"] = system.m_bEnableMiniMapMode;
                // Ratios from 0.3 to 1 inclusive are kept. Any other value, such as 0.2 or 1.5, is
                // replaced with 0.5 before saving. GetSystemInfo applies only the upper bound, so
                // a value below 0.3 entered in the file by hand is read back unchanged.
                if (system.m_fMiniMapSizeRatio >= 0.3 && system.m_fMiniMapSizeRatio <= 1)
                {
                    xmlSystem.m_listXMLElement["MiniMapSizeRatio"] = system.m_fMiniMapSizeRatio;
                }
                else
                {
                    xmlSystem.m_listXMLElement["MiniMapSizeRatio"] = (double)0.5;
                }
                // The MINIMAP_POSITION value is cast to int first and stored as its number.
                xmlSystem.m_listXMLElement["MiniMapPos"] = Convert.ToInt32((int)system.m_nMiniMapPos);

                xmlSystem.m_listXMLElement["AutoSequence"] = (system.m_bAtuoSequence == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["ControllerModel"] = Convert.ToInt32(system.m_nControllerModel);
                xmlSystem.m_listXMLElement["ControllerEnable"] = (system.m_bControllerEnable == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["NewEventDiscardTime"] = system.m_nNewEventDiscardTime;

                xmlSystem.m_listXMLElement["bMultiCast"] = (system.m_bMulticast == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["bUseDigitSigniture"] = (system.m_bUseDigitSignature == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["bUseDocking"] = (system.m_bUseDocking == true) ? 1 : 0;

                xmlSystem.m_listXMLElement["EventPriority"] = system.EventPriority;
                xmlSystem.m_listXMLElement["IsUseIframeHighPriority"] = (system.IsUseIframeHighPriority == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["IsUseBackupHighProfile"] = (system.IsUseBackupHighProfile == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["dashboardDownloadPath"] = system.dashboardDownloadPath;
                xmlSystem.m_listXMLElement["KeepVideoUniformity"] = system.KeepVideoUniformity;
                // The key "AntiAliasing" holds PreferPerformanceForVideo. GetSystemInfo uses the
                // same pairing.
                xmlSystem.m_listXMLElement["AntiAliasing"] = system.PreferPerformanceForVideo;
                xmlSystem.m_listXMLElement["OSDFontSize"] = system.m_nOSDFontSize;
                xmlSystem.m_listXMLElement["OSDFontSizeType"] = system.m_nOSDFontSizeType;
                xmlSystem.m_listXMLElement["OSDEventDiscardDuration"] = system.m_nOSDEventDiscardDuration;
                xmlSystem.m_listXMLElement["EventSpotDuration"] = system.m_nEventSpotDuration;
                xmlSystem.m_listXMLElement["EventSpotSupportEventType"] = system.m_strEventSpotSupportEventType;
                xmlSystem.m_listXMLElement["DisplayObjectMasking"] = Convert.ToInt32(system.m_nDisplayMASK);
                xmlSystem.m_listXMLElement["DisplayMaskingTarget"] = Convert.ToInt32(system.m_nDisplayMaskTarget);
                xmlSystem.m_listXMLElement["DisplayMaskingScaleW"] = system.m_fDisplayMaskScaleW;
                xmlSystem.m_listXMLElement["DisplayMaskingScaleH"] = system.m_fDisplayMaskScaleH;
                xmlSystem.m_listXMLElement["OSDDisplayLocation"] = system.m_nOSDDisplayLocation;
                xmlSystem.m_listXMLElement["ANPRUseNotePopup"] = (system.m_bAnprUseNotePopup == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["ANPRShowOpenButton"] = (system.m_bAnprShowOpenButton == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["AutoVideoOptimization"] = (system.m_bAutoVideoOptimization == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["LiveViewerInstantLivePriority"] = (system.LiveViewerInstantLivePriority == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["AnprViewerInstantLivePriority"] = (system.AnprViewerInstantLivePriority == true) ? 1 : 0;
                xmlSystem.m_listXMLElement["AnprGridColumnOrdering"] = system.AnprGridColumnOrdering;

                this.Add(xmlSystem);

                // Every System save also clears all entries under Monitor. Delete returns without
                // saving when that section does not exist.
                this.Delete("Monitor", null, null);

                return 0;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] UpdateSystemInfo " + ex.Message);
                return 65535;
            }
            finally
            {
                if (xmlSystem != null)
                {
                    xmlSystem.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the same operation as InsertSystemInfo. The stored entry is rebuilt from scratch,
        /// not merged, so every field of system is written and the Monitor section is cleared too.
        /// </summary>
        public int UpdateSystemInfo(SystemInfo system)
        {
            return this.InsertSystemInfo(system);
        }

        /// <summary>
        /// Builds a SystemInfo from the first entry of the System section. It starts from a default
        /// object, so each missing element falls back to that field's default text. It never
        /// returns null. A missing section, an empty section or any conversion exception gives a
        /// fresh default SystemInfo. In the exception case, all values already read are discarded.
        /// </summary>
        public SystemInfo GetSystemInfo()
        {
            XmlNode tempNode = null;
            try
            {
                XmlNode setNode = this.Select("System");
                if (setNode != null)
                {
                    IEnumerator enumer = setNode.GetEnumerator();
                    enumer.Reset();
                    while (enumer.MoveNext())
                    {
                        tempNode = (XmlNode)enumer.Current;

                        SystemInfo rtnSystemInfo = new SystemInfo();
                        rtnSystemInfo.m_strVersion = this.GetTextFromNode(ref tempNode, "Version", rtnSystemInfo.m_strVersion);
                        // For an enum field the fallback is the enum's ToString, which is its name
                        // when the value is defined. ConvertInt32 maps only the name "NONE" to 0.
                        // So a missing key whose default has any other name throws into the catch,
                        // and the whole result reverts to defaults. Keys that are present hold
                        // numbers and convert normally.
                        rtnSystemInfo.m_nLanguage = (LANGUAGE_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "Language", rtnSystemInfo.m_nLanguage));
                        rtnSystemInfo.m_bKeepAspectRatio = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "KeepAspectRatio", rtnSystemInfo.m_bKeepAspectRatio));
                        rtnSystemInfo.m_bKeepLastEnvironment = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "KeepLastEnvironment", rtnSystemInfo.m_bKeepLastEnvironment));
                        rtnSystemInfo.m_bUseInstantViewer = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "UseInstantViewer", rtnSystemInfo.m_bUseInstantViewer));
                        rtnSystemInfo.m_bViewDisconnectedCamera = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ViewDisconnectedCamera", rtnSystemInfo.m_bViewDisconnectedCamera));
                        rtnSystemInfo.m_bViewCamName2 = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ViewCameraNameOfDevice", rtnSystemInfo.m_bViewCamName2));
                        rtnSystemInfo.m_bViewIPAddress = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ViewIPAddress", rtnSystemInfo.m_bViewIPAddress));
                        rtnSystemInfo.m_bAutoStart = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "AutoStart", rtnSystemInfo.m_bAutoStart));
                        rtnSystemInfo.m_bFullScreen = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "FullScreen", rtnSystemInfo.m_bFullScreen));
                        rtnSystemInfo.m_nFullDecChannel = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "FullDecChannel", rtnSystemInfo.m_nFullDecChannel));
                        rtnSystemInfo.m_nHighProfileTileWidth = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "HighProfileTileWidth", rtnSystemInfo.m_nHighProfileTileWidth));
                        rtnSystemInfo.m_nHighProfileTileHeight = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "HighProfileTileHeight", rtnSystemInfo.m_nHighProfileTileHeight));
                        rtnSystemInfo.m_nUseLowVideoUID = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "UseLowVideoUID", rtnSystemInfo.m_nUseLowVideoUID));
                        rtnSystemInfo.m_nDateFormat = (DATE_FORMAT_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "DateFormat", rtnSystemInfo.m_nDateFormat));
                        rtnSystemInfo.m_nTimeFormat = (TIME_FORMAT_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "TimeFormat", rtnSystemInfo.m_nTimeFormat));
                        rtnSystemInfo.m_nDisplayOSD = (DISPLAY_OSD_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "DisplayOSD", rtnSystemInfo.m_nDisplayOSD));
                        rtnSystemInfo.m_strCapturePath = this.GetTextFromNode(ref tempNode, "CapturePath", rtnSystemInfo.m_strCapturePath);
                        rtnSystemInfo.m_bShowCapturePath = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ShowCapturePath", rtnSystemInfo.m_bShowCapturePath));
                        rtnSystemInfo.m_bCaptureUseDigitSignature = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "UseCaptureDigitSigniture", rtnSystemInfo.m_bCaptureUseDigitSignature));
                        rtnSystemInfo.m_strRecordPath = this.GetTextFromNode(ref tempNode, "RecordPath", rtnSystemInfo.m_strRecordPath);
                        rtnSystemInfo.m_bShowRecordPath = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ShowRecordPath", rtnSystemInfo.m_bShowRecordPath));
                        rtnSystemInfo.m_nRecordDuration = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "RecordDuration", rtnSystemInfo.m_nRecordDuration));
                        rtnSystemInfo.m_strVideoSummaryPath = this.GetTextFromNode(ref tempNode, "VideoSummaryPath", rtnSystemInfo.m_strVideoSummaryPath);
                        rtnSystemInfo.m_nEventSingleMode = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "EventSingleMode", rtnSystemInfo.m_nEventSingleMode));
                        rtnSystemInfo.m_nPrintFormat = (PRINT_FORMAT_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "PrintFormat", rtnSystemInfo.m_nPrintFormat));
                        rtnSystemInfo.m_nRecFileType = (RECORD_FILE_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "RecordFileType", rtnSystemInfo.m_nRecFileType));
                        rtnSystemInfo.m_bSecBackupPassword = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "SecBackupPassword", rtnSystemInfo.m_bSecBackupPassword));
                        rtnSystemInfo.m_nAutoLock = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "AutoLock", rtnSystemInfo.m_nAutoLock));
                        rtnSystemInfo.m_nAutoLockType = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "AutoLockType", rtnSystemInfo.m_nAutoLockType));
                        // The key "BufferringSec" is spelled the same way in InsertSystemInfo, and
                        // the two must stay in step.
                        rtnSystemInfo.m_nBufferingSec = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "BufferringSec", rtnSystemInfo.m_nBufferingSec));
                        rtnSystemInfo.m_bUseCUDADecoder = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "UseCUDADecoder", rtnSystemInfo.m_bUseCUDADecoder));
                        rtnSystemInfo.m_nCudaDecChannelCnt = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "CUDADecChannelCnt", rtnSystemInfo.m_nCudaDecChannelCnt));
                        // ConvertSize parses the {Width=..., Height=...} text. Each part must fit
                        // a UInt16 (0 to 65535), or the conversion throws.
                        rtnSystemInfo.MinimumResolutionForCudaDec = this.ConvertSize(this.GetTextFromNode(ref tempNode, "CUDAMinimumResolution", rtnSystemInfo.MinimumResolutionForCudaDec));
                        rtnSystemInfo.m_bUseQuickSyncDecoder = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "UseIQSDecoder", rtnSystemInfo.m_bUseQuickSyncDecoder));
                        rtnSystemInfo.m_nIQSDecChannelCnt = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "IQSDecChannelCnt", rtnSystemInfo.m_nIQSDecChannelCnt));
                        rtnSystemInfo.MinimumResolutionForIQSDec = this.ConvertSize(this.GetTextFromNode(ref tempNode, "IQSMinimumResolution", rtnSystemInfo.MinimumResolutionForIQSDec));
                        rtnSystemInfo.m_nInstantViewerCount = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantViewerCount", rtnSystemInfo.m_nInstantViewerCount));
                        rtnSystemInfo.m_nInstantDiscardDuration = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantDiscardDuration", rtnSystemInfo.m_nInstantDiscardDuration));
                        rtnSystemInfo.m_nInstantPlayDuration = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantPlayDuration", rtnSystemInfo.m_nInstantPlayDuration));
                        rtnSystemInfo.m_nInstantAutoRecord = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantAutoRecord", rtnSystemInfo.m_nInstantAutoRecord));
                        rtnSystemInfo.m_nInstantLocation = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantLocation", rtnSystemInfo.m_nInstantLocation));
                        rtnSystemInfo.m_nInstantSize = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "InstantSize", rtnSystemInfo.m_nInstantSize));
                        rtnSystemInfo.m_nSoundLoopType = (SOUND_LOOP_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "SoundLoop", rtnSystemInfo.m_nSoundLoopType));
                        rtnSystemInfo.m_strSoundFileName = this.GetTextFromNode(ref tempNode, "SoundFileName", rtnSystemInfo.m_strSoundFileName);
                        rtnSystemInfo.m_bDisplayIVRule = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "DisplayIVRule", rtnSystemInfo.m_bDisplayIVRule));
                        rtnSystemInfo.m_bDisplayIVResult = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "DisplayIVResult", rtnSystemInfo.m_bDisplayIVResult));
                        rtnSystemInfo.m_bMediaCloseInSingle = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "MediaCloseInSingle", rtnSystemInfo.m_bMediaCloseInSingle));
                        rtnSystemInfo.m_bEventMapLink = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "EventMapLink", rtnSystemInfo.m_bEventMapLink));
                        rtnSystemInfo.m_bEventGISMapLink = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "EventGISMapLink", rtnSystemInfo.m_bEventGISMapLink));
                        rtnSystemInfo.m_nDeblockingChannel = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "DeblockingChannel", rtnSystemInfo.m_nDeblockingChannel));
                        rtnSystemInfo.m_nRecordMinFreeSpace = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "RecordMinFreeSpace", rtnSystemInfo.m_nRecordMinFreeSpace));
                        rtnSystemInfo.m_bEventMoveMapIcon = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "EventMoveMapIcon", rtnSystemInfo.m_bEventMoveMapIcon));
                        rtnSystemInfo.m_nEmergencyLayoutTime = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "EmergencyLayoutTime", rtnSystemInfo.m_nEmergencyLayoutTime));
                        rtnSystemInfo.m_nEmergencyLayoutLocalOnly = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "EmergencyLayoutLocalOnly", rtnSystemInfo.m_nEmergencyLayoutLocalOnly));
                        rtnSystemInfo.m_nSeqPlayPreTime = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "SeqPlayPreTime", rtnSystemInfo.m_nSeqPlayPreTime));
                        rtnSystemInfo.m_nSeqPlayPostTime = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "SeqPlayPostTime", rtnSystemInfo.m_nSeqPlayPostTime));
                        rtnSystemInfo.m_nInstantPlayPreTime = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "PlaybackPreTime", rtnSystemInfo.m_nInstantPlayPreTime));
                        rtnSystemInfo.m_bEnableMiniMapMode = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "EnableMiniMapMode", rtnSystemInfo.m_bEnableMiniMapMode));
                        rtnSystemInfo.m_fMiniMapSizeRatio = this.ConverFloat(this.GetTextFromNode(ref tempNode, "MiniMapSizeRatio", rtnSystemInfo.m_fMiniMapSizeRatio));
                        // Only the upper bound is enforced on read: 1.2 becomes 0.5, while 0.1 is
                        // kept. Text that float.TryParse rejects comes back as 0.
                        if (rtnSystemInfo.m_fMiniMapSizeRatio > 1.0)
                        {
                            rtnSystemInfo.m_fMiniMapSizeRatio = 0.5f;
                        }
                        // The default is cast to int before ToString, so the fallback is a number
                        // rather than an enum name and always converts.
                        rtnSystemInfo.m_nMiniMapPos = (MINIMAP_POSITION)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "MiniMapPos", (int)rtnSystemInfo.m_nMiniMapPos));
                        rtnSystemInfo.m_bAtuoSequence = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "AutoSequence", rtnSystemInfo.m_bAtuoSequence));
                        rtnSystemInfo.m_nControllerModel = (CONTROLLER_MODEL)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "ControllerModel", rtnSystemInfo.m_nControllerModel));
                        rtnSystemInfo.m_bControllerEnable = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ControllerEnable", rtnSystemInfo.m_bControllerEnable));
                        rtnSystemInfo.m_nNewEventDiscardTime = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "NewEventDiscardTime", rtnSystemInfo.m_nNewEventDiscardTime));
                        // "bMultiCast" is a separate key from the Login entry's IsMulticast. The
                        // two are stored and read independently.
                        rtnSystemInfo.m_bMulticast = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "bMultiCast", rtnSystemInfo.m_bMulticast));
                        rtnSystemInfo.m_bUseDigitSignature = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "bUseDigitSigniture", rtnSystemInfo.m_bUseDigitSignature));
                        rtnSystemInfo.m_bUseDocking = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "bUseDocking", rtnSystemInfo.m_bUseDocking));
                        rtnSystemInfo.EventPriority = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "EventPriority", rtnSystemInfo.EventPriority));
                        rtnSystemInfo.IsUseIframeHighPriority = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsUseIframeHighPriority", rtnSystemInfo.IsUseIframeHighPriority));
                        rtnSystemInfo.IsUseBackupHighProfile = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsUseBackupHighProfile", rtnSystemInfo.IsUseBackupHighProfile));
                        rtnSystemInfo.dashboardDownloadPath = this.GetTextFromNode(ref tempNode, "dashboardDownloadPath", rtnSystemInfo.dashboardDownloadPath);
                        rtnSystemInfo.KeepVideoUniformity = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "KeepVideoUniformity", rtnSystemInfo.KeepVideoUniformity));
                        rtnSystemInfo.PreferPerformanceForVideo = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "AntiAliasing", rtnSystemInfo.PreferPerformanceForVideo));
                        rtnSystemInfo.m_nOSDFontSize = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "OSDFontSize", rtnSystemInfo.m_nOSDFontSize));
                        rtnSystemInfo.m_nOSDFontSizeType = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "OSDFontSizeType", rtnSystemInfo.m_nOSDFontSizeType));
                        rtnSystemInfo.m_nOSDEventDiscardDuration = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "OSDEventDiscardDuration", rtnSystemInfo.m_nOSDEventDiscardDuration));
                        rtnSystemInfo.m_nEventSpotDuration = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "EventSpotDuration", rtnSystemInfo.m_nEventSpotDuration));
                        rtnSystemInfo.m_strEventSpotSupportEventType = this.GetTextFromNode(ref tempNode, "EventSpotSupportEventType", rtnSystemInfo.m_strEventSpotSupportEventType);
                        rtnSystemInfo.m_nDisplayMASK = (DISPLAY_MASK_TYPE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "DisplayObjectMasking", rtnSystemInfo.m_nDisplayMASK));
                        rtnSystemInfo.m_nDisplayMaskTarget = (DISPLAY_MASK_TARGET)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "DisplayMaskingTarget", rtnSystemInfo.m_nDisplayMaskTarget));
                        // ConverFloat uses float.TryParse with the current culture, so the decimal
                        // separator in the file must match the culture reading it. Text it cannot
                        // parse yields 0.
                        rtnSystemInfo.m_fDisplayMaskScaleW = this.ConverFloat(this.GetTextFromNode(ref tempNode, "DisplayMaskingScaleW", rtnSystemInfo.m_fDisplayMaskScaleW));
                        rtnSystemInfo.m_fDisplayMaskScaleH = this.ConverFloat(this.GetTextFromNode(ref tempNode, "DisplayMaskingScaleH", rtnSystemInfo.m_fDisplayMaskScaleH));
                        rtnSystemInfo.m_nOSDDisplayLocation = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "OSDDisplayLocation", rtnSystemInfo.m_nOSDDisplayLocation));
                        rtnSystemInfo.m_bAnprUseNotePopup = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ANPRUseNotePopup", rtnSystemInfo.m_bAnprUseNotePopup));
                        rtnSystemInfo.m_bAnprShowOpenButton = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "ANPRShowOpenButton", rtnSystemInfo.m_bAnprShowOpenButton));
                        rtnSystemInfo.m_bAutoVideoOptimization = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "AutoVideoOptimization", rtnSystemInfo.m_bAutoVideoOptimization));
                        rtnSystemInfo.LiveViewerInstantLivePriority = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "LiveViewerInstantLivePriority", rtnSystemInfo.LiveViewerInstantLivePriority));
                        rtnSystemInfo.AnprViewerInstantLivePriority = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "AnprViewerInstantLivePriority", rtnSystemInfo.AnprViewerInstantLivePriority));
                        rtnSystemInfo.AnprGridColumnOrdering = this.GetTextFromNode(ref tempNode, "AnprGridColumnOrdering", rtnSystemInfo.AnprGridColumnOrdering);
                        

                        // Returns after the first entry; any later entries in the System section
                        // are ignored.
                        return rtnSystemInfo;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] SelectSystemList " + ex.Message);
                // The partly filled object is dropped and a default one is returned.
                return new SystemInfo();
            }

            // Reached when the System section is missing or unreadable, or has no entries.
            return new SystemInfo();
        }

        /// <summary>
        /// Appends one entry to the LastSetting section and saves, creating the section when it is
        /// absent. Unlike the other inserts, it edits m_XMLDoc directly instead of going through
        /// Add, does not take the lock and never clears existing entries. Earlier entries stay
        /// until DeleteAllLastSetting removes them. Returns 0 in every case, including when the
        /// file cannot be loaded or an exception stops the save.
        /// </summary>
        public int SaveLastSetting(LastSetting lastSetting)
        {
            // The fresh load must come first. GetLayoutXMLNode and the element creation below
            // build nodes in m_XMLDoc, and XmlNode.AppendChild rejects nodes created by a
            // different document.
            m_XMLDoc = this.ReadXML();
            if (m_XMLDoc == null)
            {
                return 0;
            }

            XMLLastSetting xmlLastSetting = new XMLLastSetting();

            try
            {
                xmlLastSetting.m_listXMLElement["ManagerID"] = lastSetting.ManagerID.ToString();
                // TabWindowIndex is stored under the key "Index", which SelectLastSetting reads
                // back.
                xmlLastSetting.m_listXMLElement["Index"] = lastSetting.TabWindowIndex.ToString();
                // The rectangle is packed as X,Y,Width,Height. A form at (100, 50) sized 800x600
                // gives "100,50,800,600", which SelectLastSetting splits on commas in the same
                // order.
                xmlLastSetting.m_listXMLElement["LastLocation"] = string.Format("{0},{1},{2},{3}",
                    lastSetting.LastFormLocation.X,
                    lastSetting.LastFormLocation.Y,
                    lastSetting.LastFormLocation.Width,
                    lastSetting.LastFormLocation.Height);

                xmlLastSetting.m_listXMLElement["LastSequence"] = lastSetting.LastSequence;
                xmlLastSetting.m_listXMLElement["WindowState"] = lastSetting.WindowState;
                xmlLastSetting.m_listXMLElement["ScreenDeviceName"] = lastSetting.ScreenDeviceName;
                // Booleans in this entry are stored as True or False text, which ConvertBoolean
                // reads back.
                xmlLastSetting.m_listXMLElement["IsShowTimeLine"] = lastSetting.IsShowTimeLine.ToString();
                xmlLastSetting.m_listXMLElement["IsCollaspedLeftPanel"] = lastSetting.IsCollaspedLeftPanel.ToString();
                xmlLastSetting.m_listXMLElement["IsCollapsedRightPanel"] = lastSetting.IsCollapsedRightPanel.ToString();
                xmlLastSetting.m_listXMLElement["IsCollaspedSmartPanel"] = lastSetting.IsCollaspedSmartPanel.ToString();

                XmlNode xmlRoot = m_XMLDoc.DocumentElement;
                // Looks up the section directly under the root by XMLLastSetting's element name.
                // SelectLastSetting reads the section named "LastSetting", so the two names have
                // to agree.
                XmlNode xmlParentNode = xmlRoot.SelectSingleNode(xmlLastSetting.ElementName);
                // The entry node is created now but attached to the tree only at the end, after
                // all its children are in place.
                XmlNode GridNode = this.m_XMLDoc.CreateNode("element", xmlLastSetting.SubElementName, "");

                // A missing section is created here, because the initial file written by
                // CreateInitXMLFile has no LastSetting section.
                if (xmlParentNode == null)
                {
                    XmlNode xmlNode = this.m_XMLDoc.CreateNode("element", xmlLastSetting.ElementName, "");
                    xmlRoot.AppendChild(xmlNode);
                    xmlParentNode = xmlNode;
                }

                foreach (DictionaryEntry tkeyValue in xmlLastSetting.m_listXMLElement)
                {
                    XmlElement ele = this.m_XMLDoc.CreateElement(tkeyValue.Key.ToString());
                    // Unlike Add, a null value is written as an empty element instead of throwing.
                    if (tkeyValue.Value != null)
                    {
                        ele.InnerText = tkeyValue.Value.ToString();
                    }
                    else
                    {
                        ele.InnerText = "";
                    }
                    GridNode.AppendChild(ele);
                }

                // LastLayout must be non-null even when IsSaveLayout is false, because the layout
                // node is built before that flag is checked. A null value ends in the catch
                // without saving.
                XmlNode layoutNode = this.GetLayoutXMLNode(lastSetting.LastLayout);
                if (layoutNode != null && lastSetting.IsSaveLayout)
                {
                    // The Layout node nests inside the entry itself, which is where
                    // SelectLastSetting looks for Layout/SubLayout.
                    GridNode.AppendChild(layoutNode);
                }

                xmlParentNode.AppendChild(GridNode);
                // One save for the whole entry. Nothing reaches the disk if any step above threw.
                m_XMLDoc.Save(m_strXmlFileName);

            }
            catch (System.Exception)
            {
                // The exception is not traced, and the caller still gets 0.
                xmlLastSetting.Dispose();
                xmlLastSetting = null;
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds one LastSetting per entry under LastSetting, in file order. Returns null when
        /// the section is missing or the file cannot be loaded, and an empty list when the section
        /// has no entries. An exception while parsing an entry stops the loop and returns only the
        /// entries parsed before it. Examples are a LastLocation with fewer than four parts or a
        /// layout UID that is not a GUID.
        /// </summary>
        public List<LastSetting> SelectLastSetting()
        {
            List<LastSetting> lstLastSeetings = new List<LastSetting>();
            XmlNode tempNode = null;
            try
            {
                XmlNode setNode = this.Select("LastSetting");
                if (setNode == null)
                {
                    return null;
                }

                IEnumerator enumer = setNode.GetEnumerator();
                enumer.Reset();
                while (enumer.MoveNext())
                {
                    tempNode = (XmlNode)enumer.Current;
                    LastSetting tLastSetting = new LastSetting();
                    // A new Layout is made for each entry. It is attached to the setting only when
                    // a nested SubLayout exists.
                    Layout tLayout = new Layout();

                    tLastSetting.TabWindowIndex = this.ConvertInt32(this.GetTextFromNode(ref tempNode, "Index", tLastSetting.TabWindowIndex));
                    tLastSetting.ManagerID = this.ConvertUint32(this.GetTextFromNode(ref tempNode, "ManagerID", tLastSetting.ManagerID));
                    // A fallback of 0 becomes the text "0" when the element is missing.
                    tLastSetting.LastSequence = this.GetTextFromNode(ref tempNode, "LastSequence", 0);
                    tLastSetting.IsShowTimeLine = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsShowTimeLine", 0));
                    tLastSetting.IsCollaspedLeftPanel = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsCollaspedLeftPanel", 0));
                    tLastSetting.IsCollapsedRightPanel = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsCollapsedRightPanel", 0));
                    tLastSetting.IsCollaspedSmartPanel = this.ConvertBoolean(this.GetTextFromNode(ref tempNode, "IsCollaspedSmartPanel", 0));

                    string LastLocation = "";
                    LastLocation = this.GetTextFromNode(ref tempNode, "LastLocation", LastLocation);
                    // A missing LastLocation gives an empty string, and Split then returns one
                    // element. locationData[1] then throws, so this entry and all following
                    // entries are dropped. "100,50,800,600" yields Rectangle(100, 50, 800, 600).
                    string[] locationData = LastLocation.Split(',');
                    tLastSetting.LastFormLocation = new Rectangle(
                        this.ConvertInt32(locationData[0]),
                        this.ConvertInt32(locationData[1]),
                        this.ConvertInt32(locationData[2]),
                        this.ConvertInt32(locationData[3]));

                    tLastSetting.WindowState = this.GetTextFromNode(ref tempNode, "WindowState", 0);
                    tLastSetting.ScreenDeviceName = this.GetTextFromNode(ref tempNode, "ScreenDeviceName", 0);
                    // This is a relative XPath, so only the Layout node nested inside this entry
                    // is found, not the top-level Layout section.
                    XmlNode tempLayoutNode = tempNode.SelectSingleNode("Layout");
                    if (tempLayoutNode != null)
                    {
                        XmlNode tempSubLayoutNode = tempLayoutNode.SelectSingleNode("SubLayout");
                        if (tempSubLayoutNode != null)
                        {
                            // new Guid throws on malformed text. The fallback is the default
                            // Uuid's own ToString, which always parses.
                            tLayout.Uuid = new Guid(this.GetTextFromNode(ref tempSubLayoutNode, "UID", tLayout.Uuid));
                            tLayout.TilePatternData.Uuid = new Guid(this.GetTextFromNode(ref tempSubLayoutNode, "TILE_PATTERN_DATA_ID", tLayout.TilePatternData.Uuid));
                            tLayout.TilePatternData.Name = this.GetTextFromNode(ref tempSubLayoutNode, "TILE_PATTERNDATA_NAME", 0);
                            tLayout.m_nScreenID = this.ConvertUint32(this.GetTextFromNode(ref tempSubLayoutNode, "SCREEN_ID", tLayout.m_nScreenID));
                            tLayout.m_nScreenMode = (SCREEN_MODE)this.ConvertInt32(this.GetTextFromNode(ref tempSubLayoutNode, "SCREEN_MODE", tLayout.m_nScreenMode));

                            tLayout.TilePatternData.m_nTotalRows = this.ConvertInt32(this.GetTextFromNode(ref tempSubLayoutNode, "TotalRows", tLayout.TilePatternData.m_nTotalRows));
                            tLayout.TilePatternData.m_nTotalColums = this.ConvertInt32(this.GetTextFromNode(ref tempSubLayoutNode, "TotalColums", tLayout.TilePatternData.m_nTotalColums));

                            for (int i = 0; i < tLayout.m_lstCamGUID.Length; i++)
                            {
                                // TryParse writes Guid.Empty into the slot when the text, or the
                                // fallback "0", is not a GUID. Missing camera entries therefore
                                // become empty GUIDs.
                                Guid.TryParse(
                                    this.GetTextFromNode(ref tempSubLayoutNode, "CamUID" + (i + 1).ToString(), 0),
                                    out tLayout.m_lstCamGUID[i]);
                            }

                            tLayout.TilePatternData.m_lstTileRect.Clear();
                            // The expected tile count is rows times columns; a 2x3 pattern reads
                            // TileRect1 to TileRect6. GetLayoutXMLNode writes one TileRect per
                            // list item, so the counts line up only when the saved list had
                            // rows*columns items.
                            for (int i = 0; i < (tLayout.TilePatternData.m_nTotalRows * tLayout.TilePatternData.m_nTotalColums); i++)
                            {
                                string[] strTempTileRect = this.GetTextFromNode(ref tempSubLayoutNode, "TileRect" + (i + 1).ToString(), 0).Split(',');
                                // A missing TileRect returns "0", which splits into one part and
                                // is skipped. Entries with four or more parts use the first four,
                                // and non-numeric parts throw into the outer catch.
                                if (strTempTileRect.Length > 3)
                                {
                                    TilePatternData.TileRect xmlTileRect = new TilePatternData.TileRect();
                                    xmlTileRect.m_nRowSpan = Convert.ToInt32(strTempTileRect[0]);
                                    xmlTileRect.m_nColumnSpan = Convert.ToInt32(strTempTileRect[1]);
                                    xmlTileRect.m_nX = Convert.ToInt32(strTempTileRect[2]);
                                    xmlTileRect.m_nY = Convert.ToInt32(strTempTileRect[3]);
                                    tLayout.TilePatternData.m_lstTileRect.Add(xmlTileRect);
                                }
                            }

                            // LastLayout is assigned only when both Layout and SubLayout exist.
                            // Otherwise it keeps whatever LastSetting's constructor set.
                            tLastSetting.LastLayout = tLayout;
                        }
                    }

                    lstLastSeetings.Add(tLastSetting);
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] SelectLayoutList " + ex.Message);
                return lstLastSeetings;
            }

            return lstLastSeetings;
        }

        /// <summary>
        /// Builds a detached Layout element holding one SubLayout child in the current m_XMLDoc;
        /// the caller appends it. The child names are the ones SelectLastSetting reads: UID,
        /// TILE_PATTERN_DATA_ID, SCREEN_ID, SCREEN_MODE, TILE_PATTERNDATA_NAME, TotalRows,
        /// TotalColums, CamUIDn and TileRectn. A rename here must be made there too. m_XMLDoc must
        /// be the document the result will be appended to.
        /// </summary>
        public XmlNode GetLayoutXMLNode(Layout layout)
        {
            XMLLayout myLayoutElement = new XMLLayout();
            XmlNode myLayout = this.m_XMLDoc.CreateNode("element", myLayoutElement.ElementName, "");
            XmlNode mySubLayout = this.m_XMLDoc.CreateNode("element", myLayoutElement.SubElementName, "");
            myLayout.AppendChild(mySubLayout);
            mySubLayout.AppendChild(this.MakeXmlElement("UID", layout.Uuid.ToString()));
            mySubLayout.AppendChild(this.MakeXmlElement("TILE_PATTERN_DATA_ID", layout.TilePatternData.Uuid.ToString()));
            mySubLayout.AppendChild(this.MakeXmlElement("SCREEN_ID", layout.m_nScreenID.ToString()));
            // The screen mode is stored as its unsigned number. SelectLastSetting converts it back
            // with ConvertInt32 and a cast.
            mySubLayout.AppendChild(this.MakeXmlElement("SCREEN_MODE", ((uint)layout.m_nScreenMode).ToString()));
            mySubLayout.AppendChild(this.MakeXmlElement("TILE_PATTERNDATA_NAME", layout.TilePatternData.Name));

            mySubLayout.AppendChild(this.MakeXmlElement("TotalRows", layout.TilePatternData.m_nTotalRows.ToString()));
            mySubLayout.AppendChild(this.MakeXmlElement("TotalColums", layout.TilePatternData.m_nTotalColums.ToString()));
            for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
            {
                // Numbering starts at 1, so array index 0 becomes CamUID1.
                mySubLayout.AppendChild(this.MakeXmlElement(string.Format("CamUID{0}", i + 1), layout.m_lstCamGUID[i].ToString()));
            }

            for (int i = 0; i < layout.TilePatternData.m_lstTileRect.Count; i++)
            {
                // Each tile is packed as rowSpan,columnSpan,x,y. A tile spanning 2 rows and 1
                // column at (0, 1) gives "2,1,0,1".
                string strTileRect = string.Format("{0},{1},{2},{3}",
                layout.TilePatternData.m_lstTileRect[i].m_nRowSpan,
                layout.TilePatternData.m_lstTileRect[i].m_nColumnSpan,
                layout.TilePatternData.m_lstTileRect[i].m_nX,
                layout.TilePatternData.m_lstTileRect[i].m_nY);

                mySubLayout.AppendChild(this.MakeXmlElement(string.Format("TileRect{0}", i + 1), strTileRect));
            }

            return myLayout;
        }

        /// <summary>
        /// Creates the element in m_XMLDoc without attaching it anywhere. It can be appended only
        /// to nodes of that same document.
        /// </summary>
        private XmlElement MakeXmlElement(string key, string value)
        {
            XmlElement myElement = m_XMLDoc.CreateElement(key);
            myElement.InnerText = value;
            return myElement;
        }

        /// <summary>
        /// Removes every LastSetting entry but keeps the section element. Delete traces its own
        /// failures, so this catch sees only exceptions raised outside it.
        /// </summary>
        public void DeleteAllLastSetting()
        {
            try
            {
                this.Delete("LastSetting", null, null);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] DeleteAllLastSetting " + ex.Message);
            }
        }

        /// <summary>
        /// Appends a new Layout entry through Add. Ordinary layouts get a generated UID from
        /// GetNextLayoutGuid, while MAP, MAP_FREESTYLE and PANORAMA_LAYOUT layouts keep their own
        /// Uuid. The generated UID is written only to the file, and layout.Uuid is left unchanged.
        /// Returns -1 for null, 0 once the write has run and 65535 for exceptions raised here.
        /// </summary>
        public int InsertLayout(Layout layout)
        {
            if (layout == null)
            {
                return -1;
            }

            XMLLayout xmlLayout = new XMLLayout();
            string strGUID = "";
            try
            {
                // GetNextLayoutGuid reloads the file and scans the existing layouts. If that scan
                // fails, Guid.Empty comes back and is used as the UID.
                Guid newGUID = this.GetNextLayoutGuid();
                strGUID = newGUID.ToString();

                // GetNextLayoutGuid skips these same modes, so their own GUIDs never affect the
                // numbering of generated ones.
                if (layout.m_nScreenMode == SCREEN_MODE.MAP || layout.m_nScreenMode == SCREEN_MODE.MAP_FREESTYLE || layout.m_nScreenMode == SCREEN_MODE.PANORAMA_LAYOUT)
                {
                    newGUID = layout.Uuid;
                    strGUID = newGUID.ToString();
                }

                xmlLayout.m_listXMLElement["UID"] = strGUID;
                xmlLayout.m_listXMLElement["ScreenID"] = layout.m_nScreenID;
                xmlLayout.m_listXMLElement["ScreenMode"] = Convert.ToInt32(layout.m_nScreenMode);
                for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
                {
                    // Cameras are stored as CamUID1 to CamUIDn, one per array slot, each as its
                    // Guid's ToString text.
                    xmlLayout.m_listXMLElement["CamUID" + (i + 1).ToString()] = layout.m_lstCamGUID[i];
                }

                this.Add(xmlLayout);

                return 0;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] InsertLayout " + ex.Message);
                return 65535;
            }
            finally
            {
                if (xmlLayout != null)
                {
                    xmlLayout.Dispose();
                }
            }
        }

        /// <summary>
        /// Overwrites ScreenID, ScreenMode and the CamUID elements of the first Layout entry whose
        /// UID equals layout.Uuid, and appends any that are missing. The UID itself is not
        /// rewritten. If no entry matches, the file is saved unchanged. Update traces its own
        /// errors, so this returns 0 even when nothing was updated; -1 is returned for a null
        /// layout.
        /// </summary>
        public int UpdateLayout(Layout layout)
        {
            if (layout == null)
            {
                return -1;
            }

            try
            {
                XMLLayout xmlLayout = new XMLLayout();
                // The value is cast to int before storage, while InsertLayout stores it as it is.
                // SelectLayout reads both forms with ConvertUint32.
                xmlLayout.m_listXMLElement["ScreenID"] = (int)layout.m_nScreenID;
                xmlLayout.m_listXMLElement["ScreenMode"] = Convert.ToInt32(layout.m_nScreenMode);
                for (int i = 0; i < layout.m_lstCamGUID.Length; i++)
                {
                    xmlLayout.m_listXMLElement["CamUID" + (i + 1).ToString()] = layout.m_lstCamGUID[i];
                }

                // The match is on the text of UID, so layout.Uuid's ToString must equal the stored
                // text exactly. InsertLayout stores the same default Guid format.
                this.Update("Layout", "UID", layout.Uuid.ToString(), xmlLayout);

                xmlLayout.Dispose();
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] UpdateLayout " + ex.Message);
                return 65535;
            }

            return 0;
        }

        /// <summary>
        /// Returns the Layout whose UID element equals nUID's text. Returns null when nothing
        /// matches, the file cannot be read or the stored UID is not a valid GUID. Cameras that are
        /// missing or unparsable come back as Guid.Empty through ConvertGuid.
        /// </summary>
        public Layout SelectLayout(Guid nUID)
        {
            try
            {
                Layout rtnLayout = new Layout();

                // The three-argument Select returns the matching entry node itself, so the element
                // lookups below are relative to that entry.
                XmlNode setNode = this.Select("Layout", "UID", nUID.ToString());
                if (setNode == null)
                {
                    return null;
                }

                rtnLayout.Uuid = new Guid(this.GetTextFromNode(ref setNode, "UID", rtnLayout.Uuid));
                rtnLayout.m_nScreenID = this.ConvertUint32(this.GetTextFromNode(ref setNode, "ScreenID", rtnLayout.m_nScreenID));
                rtnLayout.m_nScreenMode = (SCREEN_MODE)this.ConvertInt32(this.GetTextFromNode(ref setNode, "ScreenMode", rtnLayout.m_nScreenMode));
                for (int i = 0; i < rtnLayout.m_lstCamGUID.Length; i++)
                {
                    // Reads as many CamUID elements as the new Layout's array has slots, however
                    // many were stored.
                    rtnLayout.m_lstCamGUID[i] = this.ConvertGuid(this.GetTextFromNode(ref setNode, "CamUID" + (i + 1).ToString(), 0));
                }

                return rtnLayout;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] SelectLayout " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns one Layout per entry of the Layout section, in file order, or an empty list when
        /// the section is missing or unreadable. UID and camera texts go through Guid.TryParse, so
        /// a bad GUID becomes Guid.Empty instead of aborting as it does in SelectLayout. A
        /// non-numeric ScreenID or ScreenMode still throws, and the list built up to that entry is
        /// returned.
        /// </summary>
        public List<BaseConfig> SelectLayoutList()
        {
            List<BaseConfig> lstLayout = new List<BaseConfig>();
            XmlNode tempNode = null;
            try
            {
                XmlNode setNode = this.Select("Layout");
                if (setNode != null)
                {
                    IEnumerator enumer = setNode.GetEnumerator();
                    enumer.Reset();
                    while (enumer.MoveNext())
                    {
                        tempNode = (XmlNode)enumer.Current;
                        Layout tLayout = new Layout();

                        System.Guid parseGUID = new Guid();
                        Guid.TryParse(this.GetTextFromNode(ref tempNode, "UID", tLayout.Uuid), out parseGUID);
                        tLayout.Uuid = parseGUID;
                        tLayout.m_nScreenID = this.ConvertUint32(this.GetTextFromNode(ref tempNode, "ScreenID", tLayout.m_nScreenID));
                        tLayout.m_nScreenMode = (SCREEN_MODE)this.ConvertInt32(this.GetTextFromNode(ref tempNode, "ScreenMode", tLayout.m_nScreenMode));
                        for (int i = 0; i < tLayout.m_lstCamGUID.Length; i++)
                        {
                            // A missing camera element returns "0", which TryParse rejects,
                            // leaving Guid.Empty.
                            string strValue = this.GetTextFromNode(ref tempNode, "CamUID" + (i + 1).ToString(), 0);
                                System.Guid parseCamGuid = new Guid();
                                Guid.TryParse(strValue, out parseCamGuid);
                                tLayout.m_lstCamGUID[i] = parseCamGuid;
                        }

                        lstLayout.Add(tLayout);
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] SelectLayoutList " + ex.Message);
                return lstLayout;
            }

            return lstLayout;
        }

        /// <summary>
        /// Removes the first Layout entry whose UID matches. Returns 0 whether or not one was
        /// found, because Delete reports nothing back.
        /// </summary>
        public int DeleteLayout(Guid nUID)
        {
            try
            {
                this.Delete("Layout", "UID", nUID.ToString());
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] DeleteLayout " + ex.Message);
                return 65535;
            }

            return 0;
        }

        /// <summary>
        /// Empties the Layout section but keeps its element, so the section can still be found by
        /// name afterwards.
        /// </summary>
        public int DeleteAllLayout()
        {
            try
            {
                this.Delete("Layout", null, null);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XMLConsole] DeleteAllLayout " + ex.Message);
                return 65535;
            }

            return 0;
        }

        /// <summary>
        /// Returns the inner text of the first child of xmlnode that the XPath SingNode matches.
        /// Returns objInitValue.ToString() when no child matches or the query throws. An element
        /// that is present but empty returns "" rather than the fallback, and the Convert helpers
        /// map that to 0, false or empty values. With &lt;Port&gt;8000&lt;/Port&gt; it returns
        /// "8000"; without that element and with a fallback of 0 it returns "0".
        /// </summary>
        private string GetTextFromNode(ref XmlNode xmlnode, string SingNode, object objInitValue)
        {
            string rtnStr = null;

            try
            {
                // The query runs twice, once to test and once to read. Both see the same tree
                // because nothing changes in between.
                if (xmlnode.SelectSingleNode(SingNode) != null)
                {
                    rtnStr = xmlnode.SelectSingleNode(SingNode).InnerText;
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[XML Console] " + ex.Message + "[NodeName] " + SingNode.ToString() + " [" + "Return Init Value] " + objInitValue.ToString());
                return objInitValue.ToString();
            }

            if (rtnStr == null)
            {
                return objInitValue.ToString();
            }

            return rtnStr;
        }

        /// <summary>
        /// Reloads the file and returns the named section element under the root. Returns null when
        /// the file cannot be read or the section is absent. The returned node belongs to the newly
        /// loaded m_XMLDoc, and callers read it after the lock is released.
        /// </summary>
        private XmlNode Select(string ElementName)
        {
            XmlNode setNode = null;
            lock (this)
            {
                try
                {
                    m_XMLDoc = this.ReadXML();
                    // When ReadXML returned null, DocumentElement throws, and the catch turns that
                    // into a null result.
                    setNode = m_XMLDoc.DocumentElement.SelectSingleNode(ElementName); 
                    return setNode;
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] Select " + ex.Message);
                }
            }

            return setNode;
        }

        /// <summary>
        /// Reloads the file and returns the first child of the named section whose CompareName
        /// element has text equal to RelateValue. The comparison is ordinal and case-sensitive.
        /// Returns null when nothing matches. An exception during the scan ends the search with
        /// null even if a later entry would match. One example is an entry without the CompareName
        /// child before the match.
        /// </summary>
        private XmlNode Select(string ElementName, string CompareName, string RelateValue)
        {
            XmlNode setNode = null;
            bool bFind = false;

            lock (this)
            {
                try
                {
                    m_XMLDoc = this.ReadXML();
                    IEnumerator enumer = m_XMLDoc.DocumentElement.SelectSingleNode(ElementName).GetEnumerator();
                    while (enumer.MoveNext())
                    {
                        setNode = (XmlNode)enumer.Current;
                        if (setNode.SelectSingleNode(CompareName).InnerText.Equals(RelateValue))
                        {
                            // bFind is set only here, and the loop exits at once, so the first
                            // match wins.
                            if (!bFind)
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] Select" + ex.Message);
                }
            }

            // setNode still holds the last entry visited when nothing matched or the scan threw.
            // Clearing it keeps that entry from being returned as a match.
            if (bFind == false)
            {
                setNode = null;
            }

            return setNode;
        }

        /// <summary>
        /// Appends one new entry to the section named by ElementName and saves. The entry has one
        /// child element per key in the element's table, with each value's ToString as text. A
        /// missing section or a null value throws inside the try. The exception is traced, nothing
        /// is saved and the caller is not told.
        /// </summary>
        private void Add(BaseXMLElement InputXMLElement)
        {
            // This lock serializes Select, Add, Update, Delete and GetNextLayoutGuid on this
            // instance. SaveLastSetting writes the file without it.
            lock (this)
            {
                try
                {
                    m_XMLDoc = this.ReadXML();
                    XmlNode myParent = m_XMLDoc.DocumentElement.SelectSingleNode(InputXMLElement.ElementName);
                    // CreateNode with "element" creates an element named SubElementName in no
                    // namespace.
                    XmlNode myChild = this.m_XMLDoc.CreateNode("element", InputXMLElement.SubElementName, "");
                    foreach (DictionaryEntry tkeyValue in InputXMLElement.m_listXMLElement)
                    {
                        XmlElement ele = this.m_XMLDoc.CreateElement(tkeyValue.Key.ToString());
                        ele.InnerText = tkeyValue.Value.ToString();
                        myChild.AppendChild(ele);
                    }
                    myParent.AppendChild(myChild);

                    this.m_XMLDoc.Save(m_strXmlFileName);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] Select" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Finds the first entry of the named section whose CompareName text equals RelateValue and
        /// writes every key of UpdateXMLElement into it. Existing child elements get new text and
        /// missing ones are appended. Keys that are not in the table are left untouched. A null
        /// ElementName, CompareName or RelateValue returns before any load. Otherwise the document
        /// is saved even when no entry matched.
        /// </summary>
        private void Update(string ElementName, string CompareName, string RelateValue, BaseXMLElement UpdateXMLElement)
        {
            lock (this)
            {
                try
                {

                    if (ElementName == null || CompareName == null || RelateValue == null)
                    {
                        return;
                    }

                    m_XMLDoc = this.ReadXML();
                    IEnumerator enumer = m_XMLDoc.DocumentElement.SelectSingleNode(ElementName).GetEnumerator();
                    while (enumer.MoveNext())
                    {
                        XmlNode setNode = (XmlNode)enumer.Current;
                        // An entry without the CompareName child throws here, and the whole update
                        // is abandoned without saving.
                        if (setNode.SelectSingleNode(CompareName).InnerText.Equals(RelateValue))
                        {
                            foreach (DictionaryEntry tkeyValue in UpdateXMLElement.m_listXMLElement)
                            {
                                if (setNode.SelectSingleNode(tkeyValue.Key.ToString()) != null)
                                {
                                    setNode.SelectSingleNode(tkeyValue.Key.ToString()).InnerText = tkeyValue.Value.ToString();
                                }
                                else
                                {
                                    XmlElement ele = this.m_XMLDoc.CreateElement(tkeyValue.Key.ToString());
                                    ele.InnerText = tkeyValue.Value.ToString();
                                    setNode.AppendChild(ele);
                                }
                            }
                            // Only the first matching entry is changed.
                            break;
                        }
                    }

                    m_XMLDoc.Save(m_strXmlFileName);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] Update" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Removes entries from the named section and saves. With CompareName set, only the first
        /// entry whose CompareName text equals RelateValue is removed; with CompareName null, every
        /// child is removed. A null ElementName or an absent section returns without saving.
        /// </summary>
        private void Delete(string ElementName, string CompareName, string RelateValue)
        {
            lock (this)
            {
                try
                {
                    if (ElementName == null)
                    {
                        return;
                    }

                    m_XMLDoc = this.ReadXML();

                    XmlNode myParent = m_XMLDoc.DocumentElement.SelectSingleNode(ElementName);
                    if (myParent == null)
                    {
                        return;
                    }
                    // The enumerator walks the live child list. The loop breaks right after
                    // RemoveChild, so it never advances over the changed list.
                    IEnumerator enumer = myParent.GetEnumerator();
                    if (CompareName != null)
                    {
                        while (enumer.MoveNext())
                        {
                            XmlNode setNode = (XmlNode)enumer.Current;
                            if (setNode.SelectSingleNode(CompareName).InnerText.Equals(RelateValue))
                            {
                                myParent.RemoveChild(setNode);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // RemoveAll clears the section's children and its attributes but keeps the
                        // section element, so Add can still append to it.
                        myParent.RemoveAll();
                    }
                    m_XMLDoc.Save(m_strXmlFileName);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] Delete" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Computes the next UID for an ordinary layout. The last four characters of each existing
        /// layout UID are parsed as a decimal number, the largest is taken and one is added. The
        /// result is formatted as 32 zero-padded decimal digits, which Guid reads as 32 hex digits.
        /// UIDs ending in 0007 and 0012 give 13, so the new GUID is
        /// 00000000-0000-0000-0000-000000000013, whose last four characters again read as 13.
        /// Returns Guid.Empty when anything throws.
        /// </summary>
        private Guid GetNextLayoutGuid()
        {
            string strGUID = "0000";
            UInt32 nMaxUID = 0;
            lock (this)
            {
                try
                {
                    m_XMLDoc = this.ReadXML();
                    // A missing Layout section makes this lookup return null, so the call throws
                    // and the method returns Guid.Empty.
                    IEnumerator enumer = m_XMLDoc.DocumentElement.SelectSingleNode("Layout").GetEnumerator();
                    while (enumer.MoveNext())
                    {
                        XmlNode setNode = (XmlNode)enumer.Current;
                        string strParsedUID = setNode.SelectSingleNode("UID").InnerText;
                        int nScreenMode = Convert.ToInt32(setNode.SelectSingleNode("ScreenMode").InnerText);

                        // Map, free-style map and panorama layouts carry their own GUIDs, so they
                        // are left out of the numbering.
                        if (nScreenMode == (int)SCREEN_MODE.MAP
                            || nScreenMode == (int)SCREEN_MODE.MAP_FREESTYLE
                            || nScreenMode == (int)SCREEN_MODE.PANORAMA_LAYOUT)
                        {
                            continue;
                        }

                        // Last four characters such as "0012" parse as 12. Characters that are not
                        // decimal digits throw, and the method returns Guid.Empty.
                        strGUID = strParsedUID.Substring(strParsedUID.Length - 4, 4);
                        if (nMaxUID < Convert.ToUInt32(strGUID))
                        {
                            nMaxUID = Convert.ToUInt32(strGUID);
                        }
                    }

                    // With no ordinary layouts, nMaxUID stays 0, so the first generated UID ends
                    // in 0001.
                    nMaxUID++;

                    // D32 pads to 32 digits, so 13 becomes 30 zeros followed by 13. The Guid
                    // constructor accepts 32 digits with no hyphens.
                    return new Guid(string.Format("{0:D32}", nMaxUID));
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("[XMLConsole] GetNextUID " + ex.Message);
                    return System.Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Null, empty text and "NONE" give 0. Anything else goes to Convert.ToInt32, which throws
        /// on non-numeric text such as "True" or on values outside the Int32 range. "42" gives 42.
        /// </summary>
        private int ConvertInt32(string str)
        {
            if (str == null || str.Equals("") || str.Equals("NONE"))
            {
                return 0;
            }
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// Null, empty text, "False", "false" and "0" give false. Every other text is true,
        /// including "1", "True" and "-1".
        /// </summary>
        private bool ConvertBoolean(string str)
        {
            if (str == null || str.Equals("") || str.Equals("False") || str == "false" || str == "0")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null or empty text gives 0. Otherwise float.TryParse runs with the current culture, and
        /// text it cannot parse also gives 0 instead of throwing.
        /// </summary>
        private float ConverFloat(string str)
        {
            if (str == null || str.Equals(""))
            {
                return 0.0f;
            }

            float rtn = 0.0f;
            float.TryParse(str, out rtn);
            return rtn;
        }

        /// <summary>
        /// Null or empty text gives 0. Negative numbers and text outside the UInt32 range make
        /// Convert.ToUInt32 throw.
        /// </summary>
        private UInt32 ConvertUint32(string str)
        {
            if (str == null || str.Equals(""))
            {
                return 0;
            }
            return Convert.ToUInt32(str);
        }

        /// <summary>
        /// Null or empty text gives Guid.Empty. Unparsable text also gives Guid.Empty, because
        /// TryParse sets its output to Empty on failure.
        /// </summary>
        private System.Guid ConvertGuid(string str)
        {
            if (str == null || str.Equals(""))
            {
                return System.Guid.Empty;
            }

            Guid rtnGuid = new Guid();
            Guid.TryParse(str, out rtnGuid);
            return rtnGuid;
        }

        /// <summary>
        /// Parses the text produced by Size.ToString. Splitting "{Width=1920, Height=1080}" on the
        /// three markers gives "", "1920", "1080" and "", so data[1] and data[2] hold the width and
        /// height. Each must be a number from 0 to 65535 for Convert.ToUInt16. Text laid out any
        /// other way throws.
        /// </summary>
        private System.Drawing.Size ConvertSize(string str)
        {
            if (str == null || str.Equals(""))
            {
                return new Size();
            }

            string[] seperators = new string[] { "{Width=", ", Height=", "}" };
            string[] data = str.Split(seperators, StringSplitOptions.None);

            return new Size((int)Convert.ToUInt16(data[1]), (int)Convert.ToUInt16(data[2]));
        }
    }
}
