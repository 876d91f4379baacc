/*
 * Seeds the Layout group with an empty-GUID UID, "0" for screen, map and pattern, "1" for screen
 * mode, and sixty-four camera slots.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLLayout : BaseXMLElement
    {
        public struct Field
        {
            public const string UID = "UID";
            public const string SCREEN_ID = "ScreenID";
            public const string MAP_UID = "MapUID";
            public const string SCREEN_MODE = "ScreenMode";
            public const string PATTERNID = "PatternID";
            public const string CAMUID = "CamUID";
        }

        public XMLLayout()
        {
            SetElementTitle("Layout");
            InitElements();
        }

        public override void InitElements()
        {
            m_listXMLElement.Add(Field.UID, Guid.Empty.ToString());
            m_listXMLElement.Add(Field.SCREEN_ID, "0");
            m_listXMLElement.Add(Field.MAP_UID, "0");
            m_listXMLElement.Add(Field.SCREEN_MODE, "1");
            m_listXMLElement.Add(Field.PATTERNID, "0");
            
            // i runs from 1 to 64, giving keys CamUID1 through CamUID64, each set to "0"; the
            // sorted list orders them as text, so CamUID10 comes before CamUID2.
            for (int i = 1 ; i < 65 ; i++)
            {
                m_listXMLElement.Add($"{Field.CAMUID}{i}", "0");
            }
        }
    }
}
