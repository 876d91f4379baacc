/*
 * Keeps the System Manager form's captions in static strings filled from the Language singleton.
 * Each new instance reruns SetLanguage with LNG_LAST, so all instances share one set of captions.
 */
using RENSATO.SSM.Libraries.DataStructure;


namespace ServiceClass.SSM.SystemManager
{
    public class SystemManagerFormLanguage
    {
        
        
        public SystemManagerFormLanguage()
        {
            SetLanguage(LANGUAGE_TYPE.LNG_LAST);
        }

        /// <summary>
        /// SetLanguage leaves m_strIP and the form title untouched, so they stay in English.
        /// </summary>
        public static string m_strIP = "IP";
        public static string m_strPort = "";
        public static string m_strSystemManager = "System Manager";
        public static string m_strOK = "ok";
        public static string m_strCancel = "cancel";
        public static string m_strApply = "apply";
    
        public static void SetLanguage(LANGUAGE_TYPE Lng)
        {
            CommUtil.SetModelType(MODEL_TYPE.SSM);

            int nLanguage = 0;

            // With LNG_LAST the saved language is read from the registry under SSM
            // Server\Language. A positive value such as 2 is cast straight to LANGUAGE_TYPE, while
            // a value left at 0 gives English. Any other argument is applied directly.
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
                        
            // The texts are looked up only after the language has been set, so they match the
            // chosen language.
            m_strPort = mLanguage.GetText("IDS_CMS_LABEL_PORT");            
            m_strOK = mLanguage.GetText("IDS_CMS_BTN_OK");
            m_strCancel = mLanguage.GetText("IDS_CMS_BTN_CANCEL");
            m_strApply = mLanguage.GetText("IDS_CMS_BTN_APPLY");                         
        }
    }
}
