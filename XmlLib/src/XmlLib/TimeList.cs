/*
 * Pairs a start object and an end object for XmlSerializer, written as TIME_START and TIME_END
 * child elements of each TimeList element.
 */
namespace XmlLib {


    /// <summary>
    /// One start/end time range of a MediaRequest or MediaEvent (repeated TimeList element).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class TimeList {
        
        /// <summary>
        /// Either one may be null when its element is missing, and this class does not check that
        /// the start comes before the end.
        /// </summary>
        private TimeListTIME_START tIME_STARTField;
        
        private TimeListTIME_END tIME_ENDField;
        
        public TimeListTIME_START TIME_START {
            get {
                return this.tIME_STARTField;
            }
            set {
                this.tIME_STARTField = value;
            }
        }
        
        public TimeListTIME_END TIME_END {
            get {
                return this.tIME_ENDField;
            }
            set {
                this.tIME_ENDField = value;
            }
        }
    }
}
