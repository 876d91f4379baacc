/*
 * Base for named key/value default groups: a subclass sets its name, then fills the sorted list in
 * InitElements.
 */
using System;
using System.Collections;

namespace RENSATO.SSM.Libraries.DataStructure.XMLDataBaseLib.XMLElements
{
    public abstract class BaseXMLElement : IDisposable
    {
        /// <summary>
        /// Entries are kept ordered by key, and Add throws on a repeated key, so each key can go in
        /// only once.
        /// </summary>
        public SortedList m_listXMLElement;

        public string ElementName;
        public string SubElementName;

        public BaseXMLElement()
        {
            m_listXMLElement = new SortedList();
        }

        ~BaseXMLElement()
        {
            m_listXMLElement.Clear();            
        }

        public virtual void Dispose()
        {
            m_listXMLElement.Clear();
        }

        protected virtual void SetElementTitle(string ElementName)
        {
            this.ElementName = ElementName;
            // For example, "Layout" gives SubElementName "SubLayout".
            SubElementName = "Sub" + this.ElementName;
        }

        public abstract void InitElements();
    }
}
