/*
 * Holds the Sunapi server form's captions as static strings and refreshes them from the shared
 * Language singleton. Constructing an instance runs SetLanguage with LNG_LAST, so every instance
 * overwrites the same static values.
 */
using RENSATO.SSM.Libraries.DataStructure;


namespace ServiceClass.SSM.SunapiServer
{
    public class SunapiServerFormLanguage
    {
        
        
        public SunapiServerFormLanguage()
        {
            SetLanguage(LANGUAGE_TYPE.LNG_LAST);
        }

        /// <summary>
        /// SetLanguage never reassigns the IP caption or the server title, so these two keep their
        /// defaults in every language.
        /// </summary>
        public static string m_strIP = "IP";
        public static string m_strPort = "";
        public static string m_strSunapiServer = "Sunapi Server";
        public static string m_strOK = "ok";
        public static string m_strCancel = "cancel";
        public static string m_strApply = "apply";
    
        public static void SetLanguage(LANGUAGE_TYPE Lng)
        {
            CommUtil.SetModelType(MODEL_TYPE.SSM);

            int nLanguage = 0;

            // LNG_LAST means "use the saved choice". The registry value under SSM Server\Language
            // is cast to a language type when it is positive; a value left at 0 falls back to
            // English.
            if (Lng == LANGUAGE_TYPE.LNG_LAST)
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();
                CommUtil.GetRegValue(@"SSM Server\Language", ref nLanguage);
                if (nLanguage > 0)
                {
                    Language.GetInstance().SetLanguage((LANGUAGE_TYPE)nLanguage);
                }
                else
                {
                    Language.GetInstance().SetLanguage(LANGUAGE_TYPE.LNG_ENG);
                }
            }
            else
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();
                nLanguage = (int)Lng;
                Language.GetInstance().SetLanguage(Lng);
            }
            Language mLanguage = Language.GetInstance();
                        
            // The captions are fetched only after the language has been set above, so they come
            // out in the chosen language.
            m_strPort = mLanguage.GetText("IDS_CMS_LABEL_PORT");            
            m_strOK = mLanguage.GetText("IDS_CMS_BTN_OK");
            m_strCancel = mLanguage.GetText("IDS_CMS_BTN_CANCEL");
            m_strApply = mLanguage.GetText("IDS_CMS_BTN_APPLY");                         
        }
    }
}
