/*
 * Data classes for XmlSerializer that read a service-manager info document. The root,
 * ServiceManagerInfoXml, holds two arrays, and each entry in them is a plain set of strings naming
 * a service or a program. Only the root has an XmlRoot, so the entry classes are read as its
 * children, with XMLSerializeManager.DeserializeObject<ServiceManagerInfoXml> as the reader for
 * such text.
 */
using System;
using System.Xml.Serialization;

namespace XmlLib {
    /// <summary>
    /// Service-manager info file of an installed product: the Windows services it watches
    /// (one WatchServices element each) and the programs it lists (one WatchProcess element each).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ServiceManagerInfoXml {
        
        /// <summary>
        /// Stays null, not empty, when the document has no WatchServices element, so code that
        /// loops over it must check for null first.
        /// </summary>
        private ServiceManagerInfoXmlWatchServices[] watchServicesField;
        
        private ServiceManagerInfoXmlWatchProcess[] watchProcessField;
        
        /// <summary>
        /// XmlElement with no wrapper element means each entry is a WatchServices element placed
        /// directly under the root, and a null array writes no such elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WatchServices")]
        public ServiceManagerInfoXmlWatchServices[] WatchServices {
            get {
                return this.watchServicesField;
            }
            set {
                this.watchServicesField = value;
            }
        }
        
        /// <summary>
        /// Same layout as WatchServices. The two lists are read independently, and each array keeps
        /// the order its entries have in the document.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WatchProcess")]
        public ServiceManagerInfoXmlWatchProcess[] WatchProcess {
            get {
                return this.watchProcessField;
            }
            set {
                this.watchProcessField = value;
            }
        }
    }

    /// <summary>
    /// Has no XmlRoot, so it is read only as a WatchServices entry inside ServiceManagerInfoXml.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ServiceManagerInfoXmlWatchServices {
        
        /// <summary>
        /// All four strings are null when their elements are missing, and none is checked or
        /// trimmed here.
        /// </summary>
        private string serviceNameField;
        
        private string serviceDisplayNameField;
        
        private string serviceFileNameField;
        
        private string setupExePathField;
        
        public string ServiceName {
            get {
                return this.serviceNameField;
            }
            set {
                this.serviceNameField = value;
            }
        }
        
        public string ServiceDisplayName {
            get {
                return this.serviceDisplayNameField;
            }
            set {
                this.serviceDisplayNameField = value;
            }
        }
        
        public string ServiceFileName {
            get {
                return this.serviceFileNameField;
            }
            set {
                this.serviceFileNameField = value;
            }
        }
        
        /// <summary>Path relative to the product's installed folder.</summary>
        public string SetupExePath {
            get {
                return this.setupExePathField;
            }
            set {
                this.setupExePathField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ServiceManagerInfoXmlWatchProcess {
        
        /// <summary>
        /// FilePath and DisplayFileName are independent elements, and a missing one leaves its
        /// string null.
        /// </summary>
        private string filePathField;
        
        private string displayFileNameField;
        
        /// <summary>Path relative to the product's installed folder.</summary>
        public string FilePath {
            get {
                return this.filePathField;
            }
            set {
                this.filePathField = value;
            }
        }
        
        public string DisplayFileName {
            get {
                return this.displayFileNameField;
            }
            set {
                this.displayFileNameField = value;
            }
        }
    }
}
