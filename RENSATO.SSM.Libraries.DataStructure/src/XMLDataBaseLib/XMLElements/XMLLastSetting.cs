/*
 * Names the keys of the LastSetting group and seeds just two of them, ManagerID with "0" and Index
 * with "1"; the other Field names get no default entry.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLLastSetting : BaseXMLElement
    {
        public struct Field
        {
            public const string ManagerID = "ManagerID";
            public const string INDEX = "Index";
            public const string LastLocation = "LastLocation";
            public const string WindowState = "WindowState";
            public const string ScreenDeviceName = "ScreenDeviceName";
            public const string LastSequence = "LastSequence";
            public const string IsShowTimeLine = "IsShowTimeLine";
            public const string IsCollaspedLeftPanel = "IsCollaspedLeftPanel";
            public const string IsCollapsedRightPanel = "IsCollapsedRightPanel";
            public const string IsCollaspedSmartPanel = "IsCollaspedSmartPanel";
        }

        public XMLLastSetting()
        {
            SetElementTitle("LastSetting");
            InitElements();
        }

        /// <summary>
        /// The constructor already runs this, so calling it again on the same instance makes
        /// SortedList.Add throw ArgumentException on the duplicate ManagerID key.
        /// </summary>
        public override void InitElements()
        {
            m_listXMLElement.Add(Field.ManagerID, "0");
            m_listXMLElement.Add(Field.INDEX, "1");
        }
    }
}
