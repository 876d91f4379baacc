/*
 * Names the Unit group's keys and, when InitElements runs, fills them with empty-GUID identifiers,
 * type "4096", a fixed name, status "0", and an empty extension name and description.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public class XMLUnit : BaseXMLElement
  {
    public struct Field
    {
      public const string UID = "UID";
      public const string TYPE = "Type";
      public const string PARENTUID = "ParentUID";
      public const string NAME = "Name";        // 객체의 영문명
      public const string NAMEEXT = "NameExt";     // 객체의 외국어명(한글이름이 표시됨)
      public const string STATUS = "Status";      // enable, disable
      public const string DESCRIPTION = "Description"; // Note
    }

    /// <summary>
    /// Unlike the other element classes here, this constructor never calls InitElements, so the
    /// list stays empty until a caller does.
    /// </summary>
    public XMLUnit()
    {
      SetElementTitle("Unit");
    }

    public override void InitElements()
    {
        m_listXMLElement.Add(Field.UID, Guid.Empty.ToString());
        m_listXMLElement.Add(Field.TYPE, "4096");// Console Type
        m_listXMLElement.Add(Field.PARENTUID, Guid.Empty.ToString());
        m_listXMLElement.Add(Field.NAME, "dalbeRex ConsoleStudio");
        m_listXMLElement.Add(Field.NAMEEXT, "");
        m_listXMLElement.Add(Field.STATUS, "0");
        m_listXMLElement.Add(Field.DESCRIPTION, "");
    }
  }
}
