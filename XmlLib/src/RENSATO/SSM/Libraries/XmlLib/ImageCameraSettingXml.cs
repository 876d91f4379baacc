/*
 * Holds three XmlSerializer data classes for the backlight, exposure and day/night settings of a
 * camera image, each a set of uint values kept in private fields behind public get/set properties.
 * Each class has an explicit XmlRoot name, so it can also be read or written as a document of its
 * own, for example with XMLSerializeManager.DeserializeObject<ImageCameraBackLightXml>. Elements
 * are matched by property name, and an element left out keeps its field at 0.
 */
#pragma warning disable 1591

namespace RENSATO.SSM.Libraries.XmlLib
{
    using System.Xml.Serialization;

    /// <summary>
    /// Backlight part of ImageCameraXml: which setting (Parameter), compensation mode and WDR level.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageCameraBackLightXml", Namespace = "", IsNullable = false)]
    public partial class ImageCameraBackLightXml
    {

        /// <summary>
        /// Backing field of Parameter. The properties do no checks, so any uint the XML gives is
        /// kept as it is.
        /// </summary>
        private uint parameterField;

        private uint compensationModeField;

        private uint wDRLevelField;

        /// <summary>
        /// Serialized as a child element named Parameter. Text that is not a whole number from 0 to
        /// uint.MaxValue makes deserialization throw InvalidOperationException.
        /// </summary>
        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        public uint CompensationMode
        {
            get
            {
                return this.compensationModeField;
            }
            set
            {
                this.compensationModeField = value;
            }
        }

        /// <summary>
        /// The element name is WDRLevel, matching the property name letter for letter, because
        /// XmlSerializer compares element names case-sensitively.
        /// </summary>
        public uint WDRLevel
        {
            get
            {
                return this.wDRLevelField;
            }
            set
            {
                this.wDRLevelField = value;
            }
        }
    }

    /// <summary>
    /// Exposure part of ImageCameraXml: which setting (Parameter), P-Iris mode and position.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageCameraExposureXml", Namespace = "", IsNullable = false)]
    public partial class ImageCameraExposureXml
    {

        private uint parameterField;

        private uint pIRISModeField;

        private uint pIRISPositionField;

        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        /// <summary>
        /// PIRISMode and PIRISPosition are separate elements, and nothing here ties the position to
        /// the mode, so both are written whatever the mode holds.
        /// </summary>
        public uint PIRISMode
        {
            get
            {
                return this.pIRISModeField;
            }
            set
            {
                this.pIRISModeField = value;
            }
        }

        public uint PIRISPosition
        {
            get
            {
                return this.pIRISPositionField;
            }
            set
            {
                this.pIRISPositionField = value;
            }
        }
    }

    /// <summary>
    /// Day/night part of ImageCameraXml: which setting (Parameter) and the day/night mode.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("ImageCameraDayNightXml", Namespace = "", IsNullable = false)]
    public partial class ImageCameraDayNightXml
    {

        private uint parameterField;

        private uint dayNightModeField;

        public uint Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        public uint DayNightMode
        {
            get
            {
                return this.dayNightModeField;
            }
            set
            {
                this.dayNightModeField = value;
            }
        }
    }
}
