/*
 * Loads a table of localised strings from an XML file and answers lookups by string ID in the
 * language chosen at runtime. InitLanguage picks the file from the model type and reads every
 * ns1:Raws element into a sorted table keyed by its IDS_CMS_ attribute. For some models it also
 * fills a second table of error-code texts. SetLanguage chooses which attribute name the lookups
 * read, so GetText and GetTextByErrorCode read that language's column from the stored element. One
 * shared instance holds all of this state, and lookups find nothing until InitLanguage has filled
 * the tables.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 언어 파일 관리
    /// </summary>
    public class Language
    {
        static private Language m_Instance;

        /// <summary>
        /// Returns the last value passed to SetLanguage, even when that value was mapped to a
        /// fallback column name.
        /// </summary>
        public LANGUAGE_TYPE nLanguageType
        {
            get
            {
                return m_nLangType;
            }
        }
        /// <summary>
        /// Name of the attribute read from each stored element. Only SetLanguage changes it, and
        /// the lookups use it as the column for the current language.
        /// </summary>
        private string m_strLanguage = "";
        /// <summary>
        /// Main string table. It stays null until InitLanguage reaches the point where it creates
        /// the tables, and every lookup checks for that null first.
        /// </summary>
        private SortedList<string, XmlElement> m_xmlNodeList;
        /// <summary>
        /// Error-code table. It is created with the main table but filled only for models that set
        /// an error-code file path, so for other models it stays empty.
        /// </summary>
        private SortedList<string, XmlElement> m_xmlNodeList_ErrCode;

        private LANGUAGE_TYPE m_nLangType;

        /// <summary>
        /// The constructor is private, so the instance made by the static constructor is the only
        /// one and GetInstance is the only way to reach it.
        /// </summary>
        private Language()
        {
        }

        ~Language()
        {
        }

        public static Language GetInstance()
        {
            return m_Instance;
        }

        /// <summary>
        /// The static constructor creates the instance once, so GetInstance never returns null. The
        /// tables stay null until InitLanguage succeeds.
        /// </summary>
        static Language()
        {
            m_Instance = new Language();
        }

        /// <summary>
        /// Language 설정 파일을 로딩합니다.
        /// </summary>
        /// <returns></returns>
        public bool InitLanguage()
        {
            // Returns false when the install path is empty or any step throws, and true once the
            // main file, plus the error-code file where one applies, has loaded.
            try
            {
                string strPath = CommUtil.GetInstPathRegValue();
                string strErrCodePath = "";

                if (string.Empty == strPath)
                {
                    // Returning here happens before the tables are replaced, so the tables from an
                    // earlier successful call stay in use.
                    return false;
                }

                // A model type with no case below leaves strPath as the bare install path, and
                // Load receives it unchanged.
                MODEL_TYPE modelType = CommUtil.GetModelType();
                switch (modelType)
                {
                    case MODEL_TYPE.CONSOLE:
                    case MODEL_TYPE.CONFIG_MANAGER:
                    case MODEL_TYPE.HEALTH_CHECKER:
                    case MODEL_TYPE.SVM_VMD:
                        {
                            // A second registry read builds the error-code path because strPath
                            // has already been extended above.
                            strPath = System.IO.Path.Combine(strPath, "System", "dalbeRex.xml");
                            strErrCodePath = CommUtil.GetInstPathRegValue();
                            strErrCodePath = System.IO.Path.Combine(strErrCodePath, "System", "SSMErrCode.xml");
                        }
                        break;
                    // Only the case group above sets strErrCodePath, so every other model skips
                    // the second file.
                    case MODEL_TYPE.UPDATER:
                        strPath = System.IO.Path.Combine(strPath, "Updater.xml");
                        break;
                    case MODEL_TYPE.SERVICE_MANAGER:
                    case MODEL_TYPE.SSM:        // 022 ServiceManager and 019's setup forms
                    case MODEL_TYPE.HNP_321:    // 019 MediaGatewayFormLanguage
                        // This model reads its file from the executable's folder, not from the
                        // install path.
                        strPath = System.IO.Path.Combine(Application.StartupPath, "ServiceManager.xml");
                        break;

                    case MODEL_TYPE.SCHEDULE_BACKUP:
                        strPath = System.IO.Path.Combine(strPath, "ScheduleBackup.xml");
                        break;

                    case MODEL_TYPE.SVM_VMM:
                        strPath = System.IO.Path.Combine(strPath, "System", "dalbeRex_SVM.xml");
                        break;
                }

                // New tables are created on every call, so re-initialising discards earlier
                // entries. Readers that locked the old lists keep their own references.
                m_xmlNodeList = new SortedList<string, XmlElement>();
                m_xmlNodeList_ErrCode = new SortedList<string, XmlElement>();

                XmlDataDocument xmlDoc = new XmlDataDocument();
                // With no resolver, external DTDs and entities are never fetched while loading.
                xmlDoc.XmlResolver = null;
                // If this load throws, both tables have already been replaced by empty ones, so
                // GetText answers "No text" for every ID until a later call succeeds.
                xmlDoc.Load(strPath);
                // Each "ns1:Raws" element is one string, keyed by its IDS_CMS_ attribute. That
                // element has one attribute per language.
                XmlNodeList xmlList = xmlDoc.DocumentElement.GetElementsByTagName("ns1:Raws");
                if (null == xmlList)
                {
                    return false;
                }

                for (int i = 0; i < xmlList.Count; i++)
                {
                    XmlElement xmlElem = ((XmlElement)xmlList.Item(i));
                    if (null != xmlElem)
                    {
                        string strID = xmlElem.GetAttribute("IDS_CMS_");
                        // When an ID appears more than once, the first element wins and later ones
                        // are skipped.
                        if (!m_xmlNodeList.ContainsKey(strID))
                        {
                            m_xmlNodeList.Add(strID, xmlElem);

                        }

                    }
                }
                // SSMErrCode 추가
                if (strErrCodePath.Length > 0)
                {
                    // The error-code file is loaded in the same way, with external resolution off.
                    // If it fails, the main table stays filled but the method still returns false.
                    XmlDataDocument xmlDocErrCode = new XmlDataDocument();
                    xmlDocErrCode.XmlResolver = null;
                    xmlDocErrCode.Load(strErrCodePath);

                    xmlList = xmlDocErrCode.DocumentElement.GetElementsByTagName("ns1:Raws");
                    for (int i = 0; i < xmlList.Count; i++)
                    {
                        XmlElement xmlElem = ((XmlElement)xmlList.Item(i));
                        if (null != xmlElem)
                        {
                            string strID = xmlElem.GetAttribute("IDS_CMS_");
                            // Duplicate IDs follow the same first-wins rule as the main table.
                            if (!m_xmlNodeList_ErrCode.ContainsKey(strID))
                            {
                                m_xmlNodeList_ErrCode.Add(strID, xmlElem);
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message goes only to trace listeners, and the caller sees just the false
                // result.
                System.Diagnostics.Trace.WriteLine("[LANGUAGE EXCEPTION] Language Setting Failed : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Language 설정을 변경합니다.
        /// </summary>
        /// <param name="nLangType">Language 타입</param>
        /// <returns></returns>
        public bool SetLanguage(LANGUAGE_TYPE nLangType)
        {
            try
            {
                // The type is stored before the switch runs, so nLanguageType reflects the
                // argument even when the name comes from the fallback below.
                m_nLangType = nLangType;
                switch (nLangType)
                {
                    case LANGUAGE_TYPE.ENGLISH:
                        // Each name here must match an attribute name in the XML exactly, because
                        // GetText passes it straight to GetAttribute.
                        m_strLanguage = "English";
                        break;

                    case LANGUAGE_TYPE.KOREAN:
                        m_strLanguage = "Korean";
                        break;

                    case LANGUAGE_TYPE.CHINESE:
                        m_strLanguage = "Chinese";
                        break;

                    case LANGUAGE_TYPE.CROATIAN:
                        m_strLanguage = "Croatian";
                        break;
                    case LANGUAGE_TYPE.CZECH:
                        m_strLanguage = "Czech";
                        break;
                    case LANGUAGE_TYPE.DANISH:
                        m_strLanguage = "Danish";
                        break;
                    case LANGUAGE_TYPE.FRENCH:
                        m_strLanguage = "French";
                        break;
                    case LANGUAGE_TYPE.GERMAN:
                        m_strLanguage = "German";
                        break;
                    case LANGUAGE_TYPE.GREEK:
                        m_strLanguage = "Greek";
                        break;
                    case LANGUAGE_TYPE.HUNGARIAN:
                        m_strLanguage = "Hungarian";
                        break;
                    case LANGUAGE_TYPE.ITALIAN:
                        m_strLanguage = "Italian";
                        break;
                    case LANGUAGE_TYPE.JAPANESE:
                        m_strLanguage = "Japanese";
                        break;
                    case LANGUAGE_TYPE.POLISH:
                        m_strLanguage = "Polish";
                        break;
                    case LANGUAGE_TYPE.PORTUGUESE:
                        m_strLanguage = "Portuguese";
                        break;
                    case LANGUAGE_TYPE.ROMANIAN:
                        m_strLanguage = "Romanian";
                        break;
                    case LANGUAGE_TYPE.RUSSIAN:
                        m_strLanguage = "Russian";
                        break;
                    case LANGUAGE_TYPE.SERBIAN:
                        m_strLanguage = "Serbian";
                        break;
                    case LANGUAGE_TYPE.SPANISH:
                        m_strLanguage = "Spanish";
                        break;
                    case LANGUAGE_TYPE.SWEDISH:
                        m_strLanguage = "Swedish";
                        break;
                    case LANGUAGE_TYPE.TURKISH:
                        m_strLanguage = "Turkish";
                        break;
                    case LANGUAGE_TYPE.DUTCH:
                        m_strLanguage = "Dutch";
                        break;
                    case LANGUAGE_TYPE.NORWEGIAN:
                        m_strLanguage = "Norwegian";
                        break;
                    case LANGUAGE_TYPE.FINNISH:
                        m_strLanguage = "Finnish";
                        break;
                    case LANGUAGE_TYPE.ARABIC:
                        m_strLanguage = "Arabic";
                        break;
                    case LANGUAGE_TYPE.TAIWANESE:
                        m_strLanguage = "Taiwanese";
                        break;
                    case LANGUAGE_TYPE.THAI:
                        m_strLanguage = "Thai";
                        break;
                    default:
                        // A value outside the listed cases is passed as its integer to
                        // EX_LANGUAGE_TYPE.GetLanguageValue. A non-null result becomes the column
                        // name, and a null result falls back to English.
                        String langTemp = EX_LANGUAGE_TYPE.GetLanguageValue((int)nLangType);
                        if (langTemp != null)
                        {
                            m_strLanguage = langTemp;
                        }
                        else
                        {
                            m_strLanguage = "English";
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[LANGUAGE EXCEPTION] Language Setting Failed : " + e.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Resource 아이디에 해당하는 문자열을 리턴합니다.
        /// </summary>
        /// <param name="strID">Resource 아이디</param>
        /// <returns>해당 문자열</returns>
        public string GetText(string strID)
        {
            // Looks up the element for the ID under the table lock, then reads the current
            // language's attribute from it. Returns "No text" when the table is missing, the ID is
            // unknown or an exception occurs.
            string strText = "";

            try
            {
                if (null != m_xmlNodeList)
                {
                    XmlElement xmlNode = null;
                    // Only the lookup is locked. The attribute read happens outside the lock on
                    // the element already obtained.
                    lock (m_xmlNodeList)
                    {
                        if (true == m_xmlNodeList.ContainsKey(strID))
                        {
                            xmlNode = m_xmlNodeList[strID];
                        }
                    }

                    if (null != xmlNode)
                    {
                        // GetAttribute returns an empty string for a missing attribute, so a known
                        // ID with no entry for the current language yields an empty string, not
                        // "No text".
                        strText = xmlNode.GetAttribute(m_strLanguage);
                    }
                    else
                    {
                        strText = "No text";
                    }

                    return strText;
                }
                else
                {
                    return "No text";
                }
            }
            catch (Exception e)
            {
                // The exception is only traced, and control falls through to the "No text" return
                // below.
                System.Diagnostics.Trace.WriteLine("[LANGUAGE EXCEPTION] Language Load Failed at " + strID + "and" + strText + " : " + e.Message);
            }

            return "No text";
        }

        /// <summary>
        /// Language List
        /// </summary>
        /// <returns></returns>
        public List<string> GetLanguageTypes()
        {
            // Builds the list from the names of every attribute on the IDS_CMS_LANGUAGE_LIST
            // element, in document order. That element is keyed by its own IDS_CMS_ attribute, so
            // the name IDS_CMS_ is one of the entries. Returns an empty list before initialisation
            // or when that element is absent.
            List<string> tList = new List<string>();
            if (null == m_xmlNodeList)
            {
                return tList;
            }
            XmlElement xmlNode = null;
            lock (m_xmlNodeList)
            {
                if (true == m_xmlNodeList.ContainsKey("IDS_CMS_LANGUAGE_LIST"))
                {
                    xmlNode = m_xmlNodeList["IDS_CMS_LANGUAGE_LIST"];
                }
            }

            if (null != xmlNode)
            {
                // Attributes are read outside the lock, on the element reference already taken, so
                // a concurrent InitLanguage does not change this element.
                for (int i = 0; i < xmlNode.Attributes.Count; i++)
                {
                    tList.Add(xmlNode.Attributes[i].Name);
                }
            }
            return tList;
        }
        /// <summary>
        /// Language List
        /// </summary>
        /// <returns></returns>
        public List<string> GetLanguageValues()
        {
            // Reads the same element and order as GetLanguageTypes but collects the attribute
            // values, so index i in both lists pairs a name with its value. This list includes the
            // value IDS_CMS_LANGUAGE_LIST itself.
            List<string> tList = new List<string>();
            if (null == m_xmlNodeList)
            {
                return tList;
            }
            XmlElement xmlNode = null;
            lock (m_xmlNodeList)
            {
                if (true == m_xmlNodeList.ContainsKey("IDS_CMS_LANGUAGE_LIST"))
                {
                    xmlNode = m_xmlNodeList["IDS_CMS_LANGUAGE_LIST"];
                }
            }

            if (null != xmlNode)
            {
                for (int i = 0; i < xmlNode.Attributes.Count; i++)
                {
                    tList.Add(xmlNode.Attributes[i].Value);
                }
            }

            return tList;
        }

        /// <summary>
        /// 에러코드에 해당하는 문구를 반환
        /// m_xmlNodeList_ErrCode
        /// </summary>
        /// <param name="strErrCode"></param>
        /// <returns></returns>
        public string GetTextByErrorCode(string strErrCode)
        {
            // Looks up error-code text in the second table. When no text is found, it returns the
            // code string itself, so callers always have something to show.
            string strText = "";
            // A null code returns the literal "NULL" without any lookup.
            if (strErrCode == null)
                return "NULL";
            
            // For example, code "1001" becomes the key "IDS_ERR_1001", which must match the
            // IDS_CMS_ attribute in the error-code file.
            string strID = "IDS_ERR_" + strErrCode;

            try
            {                
                if (null != m_xmlNodeList_ErrCode)
                {
                    XmlElement xmlNode = null;
                    lock (m_xmlNodeList_ErrCode)
                    {
                        if (true == m_xmlNodeList_ErrCode.ContainsKey(strID))
                        {
                            xmlNode = m_xmlNodeList_ErrCode[strID];
                        }
                    }

                    if (null != xmlNode)
                    {
                        // As in GetText, a known code with no entry for the current language
                        // returns an empty string.
                        strText = xmlNode.GetAttribute(m_strLanguage);
                    }
                    else
                    {
                        // An unknown code is returned unchanged, so the caller shows the raw code
                        // instead of a placeholder.
                        strText = strErrCode;
                    }

                    return strText;
                }
                else
                {
                    // The table is null only before InitLanguage has created it. For models
                    // without an error-code file, the table exists but is empty, and the branch
                    // above handles that case.
                    return strErrCode;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("[LANGUAGE EXCEPTION] ErrCode Language Load Failed at " + strID + "and" + strText + " : " + e.Message);
            }

            return "strErrCode";
        }

    }
}
