/*
 * Builds the XML element titled Screen: the constructor sets the title, then InitElements adds a
 * DeviceName entry with an empty default value, keyed by its Field constant.
 */
namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLScreen : BaseXMLElement
    {
        public struct Field
        {
            public const string DeviceName = "DeviceName";
            public const string ScreenBounds = "ScreenBounds";

        }

        public XMLScreen()
        {
            SetElementTitle("Screen");
            InitElements();
        }

        public override void InitElements()
        {
            m_listXMLElement.Add(Field.DeviceName, "");
        }

    }
}
