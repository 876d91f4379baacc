/*
 * Loads the localized strings for the media gateway form into public static fields. SetLanguage
 * picks a language, either the one passed in or, for NONE, a value read from the registry with
 * Korean as the fallback. It applies that language to the shared Language instance and then fills
 * each field from it by key. Any instance constructed calls SetLanguage(NONE), so creating one
 * overwrites the static strings for every user of the class.
 */
using RENSATO.SSM.Libraries.DataStructure;

namespace ServiceClass.SSM.MediaGateway
{
    public class MediaGatewayFormLanguage
    {
        /// <summary>
        /// These empty defaults stay in place until SetLanguage runs; the constructor or a direct
        /// static call does that.
        /// </summary>
        public static string m_strMulticastInputError = "";
        public static string m_strMulticastRangeError = "";
        public static string m_strMulticastIPDClass = "";
        public static string m_strConfirmPort = "";
        public static string m_strInsertWrongIP = "";
        public static string m_strInsertRightPort = "";

        /// <summary>
        /// SetLanguage never assigns this or m_strMediaGateway, so both keep their English text
        /// whatever language is chosen.
        /// </summary>
        public static string m_strSystemManager = "System Manager";
        public static string m_strMediaGateway = "Media Gateway";
        public static string m_strPort = "";
        public static string m_strIP = "";

        public static string m_strMulticast = "";
        public static string m_strStartIP = "";
        public static string m_strEndIP = "";

        public MediaGatewayFormLanguage()
        {
            SetLanguage(LANGUAGE_TYPE.NONE);
        }

        public static string m_strOK = "ok";
        public static string m_strCancel = "cancel";
        public static string m_strApply = "apply";

        public static void SetLanguage(LANGUAGE_TYPE Lng)
        {
            // This runs on every call, before the language is chosen, in both the NONE and
            // explicit branches.
            CommUtil.SetModelType(MODEL_TYPE.HNP_321);

            int Lang = 0;

            if (Lng == LANGUAGE_TYPE.NONE)
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();
                CommUtil.GetRegValue("SSM Server\\Language", ref Lang);
                // A registry value of 0 or less is treated as unset, so for NONE a stored 0
                // selects Korean.
                if (Lang > 0)
                {
                    Language.GetInstance().SetLanguage((LANGUAGE_TYPE)Lang);
                }
                else
                {
                    Language.GetInstance().SetLanguage(LANGUAGE_TYPE.KOREAN);
                }
            }
            else
            {
                Language.GetInstance().InitLanguage();
                EX_LANGUAGE_TYPE.InitLanguageTypes();

                Lang = (int)Lng;

                Language.GetInstance().SetLanguage(Lng);
            }

            // Every lookup below uses the language just set, so the fields always match the most
            // recent SetLanguage call.
            Language L = Language.GetInstance();

            m_strMulticastInputError = L.GetText("IDS_CMS_MULTICAST_PORT_INPUT_ERROR");
            m_strMulticastRangeError = L.GetText("IDS_CMS_MULTICAST_PORT_RANGE_INPUT_ERROR");
            m_strMulticastIPDClass = L.GetText("IDS_CMS_MULTICAST_IP_D_CLASS");

            m_strInsertWrongIP = L.GetText("IDS_CMS_MSG_EMPTY_IP");
            m_strInsertRightPort = L.GetText("IDS_CMS_MSG_EMPTY_PORT_NUMBER");

            m_strPort = L.GetText("IDS_CMS_LABEL_PORT");

            m_strConfirmPort = L.GetText("IDS_CMS_MSG_CONFIRM_PORT");

            m_strOK = L.GetText("IDS_CMS_BTN_OK");
            m_strCancel = L.GetText("IDS_CMS_BTN_CANCEL");
            m_strApply = L.GetText("IDS_CMS_BTN_APPLY");


            // Unlike the other labels, this one is fixed text and is not looked up by key.
            m_strIP = "IP";
            m_strMulticast = L.GetText("IDS_CMS_MULTICAST");
            m_strStartIP = L.GetText("IDS_CMS_START_IP");
            m_strEndIP = L.GetText("IDS_CMS_END_IP");

        }
    }
}
