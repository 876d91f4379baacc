/*
 * Holds one integer point for XmlSerializer, with nX and nY written as child elements with exactly
 * those names.
 */
namespace XmlLib {


    /// <summary>
    /// One polygon/line point of a RuleObjectXml.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PointXml {
        
        /// <summary>
        /// Signed ints, so negative coordinates pass, and a point with a missing element reads as 0
        /// on that axis.
        /// </summary>
        private int nXField;
        
        private int nYField;
        
        public int nX {
            get {
                return this.nXField;
            }
            set {
                this.nXField = value;
            }
        }
        
        public int nY {
            get {
                return this.nYField;
            }
            set {
                this.nYField = value;
            }
        }
    }
}
