/*
 * Seeds a Version group holding one Version entry with a fixed version string.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLVersion : BaseXMLElement
    {        
        public XMLVersion()
        {
            SetElementTitle("Version");
            InitElements();
        }

        public override void InitElements ()
        {
            m_listXMLElement.Add("Version", "1.0002");
        }
    }
}
