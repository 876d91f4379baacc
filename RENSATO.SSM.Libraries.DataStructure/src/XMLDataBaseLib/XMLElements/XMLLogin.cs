/*
 * Seeds the Login group with a default account, a loopback connection target and option flags; the
 * account name and password are kept as Base64 text of the bytes StrongPW.EncryptPW returns.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLLogin : BaseXMLElement
    {
        public struct Field
        {
            public const string ID = "ID";
            public const string PASSWORD = "Password";
            public const string ADDRESS = "Address";
            public const string PORT = "Port";
            public const string ISLOCALACCESS = "IsLocalAccess";
            public const string ISSAVEID = "IsSaveID";
            public const string ISAUTOLOGIN = "IsAutoLogin";
            public const string ISMULTICAST = "IsMulticast";
            public const string SMSELECTEDTYPE = "SMSelectedType";
        }

        public XMLLogin()
        {
            SetElementTitle("Login");
            InitElements();
        }

        public override void InitElements()
        {
            StrongPW pSecurePW = new StrongPW();

            var defaultID = "admin";
            var defaultPassword = "4321";

            // Base64 turns the encrypted bytes into plain element text, so a reader must
            // Base64-decode the value to get those bytes back.
            m_listXMLElement.Add(Field.ID, Convert.ToBase64String(pSecurePW.EncryptPW(defaultID)));
            m_listXMLElement.Add(Field.PASSWORD, Convert.ToBase64String(pSecurePW.EncryptPW(defaultPassword)));
            m_listXMLElement.Add(Field.ADDRESS, "127.0.0.1");
            m_listXMLElement.Add(Field.PORT, "8000");
            // Flags are "1" for on and "0" for off: by default the save-ID option is on, while
            // local access, auto login and multicast stay off.
            m_listXMLElement.Add(Field.ISLOCALACCESS, "0");
            m_listXMLElement.Add(Field.ISSAVEID, "1");
            m_listXMLElement.Add(Field.ISAUTOLOGIN, "0");
            m_listXMLElement.Add(Field.ISMULTICAST, "0");
            m_listXMLElement.Add(Field.SMSELECTEDTYPE, "0");
        }
    }
}
