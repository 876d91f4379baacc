/*
 * Camera image settings grouped into one command. ImageCamera holds one backlight part, one
 * exposure part and one day/night part, each created with the object, so none is null by default.
 * Each part names the parameter it concerns and carries that setting's values: compensation mode
 * and WDR level; P-iris mode, P-iris position and iris mode; and day/night mode. The three parts
 * have no base class, and only ImageCamera derives from BaseCommand. All fields carry
 * MessageDistributor Command tags and JSON names, so the parts appear as Backlight, Exposure and
 * DayNight objects in the JSON.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageCameraBacklight
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public IMAGE_CAMERA_BACKLIGHT_PARAM m_nParameter;

        [MessageDistributor(MessageType.Command), JsonProperty("CompensationMode")]
        public IMAGE_CAMERA_COMPENSATION_MODE m_nCompensationMode;
        [MessageDistributor(MessageType.Command), JsonProperty("WDRLevel")]
        public IMAGE_SETTING_LEVEL m_nWDRLevel;
        #endregion
        #region Public Member Functions

        #endregion
    }
    [Serializable]
    public class ImageCameraExposure
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public IMAGE_CAMERA_EXPOSURE_PARAM m_nParameter;

        [MessageDistributor(MessageType.Command), JsonProperty("PIRISMode")]
        public IMAGE_CAMERA_PIRISMODE m_nPIRISMode;
        /// <summary>
        /// Starts at 0. ImageCameraOptions carries PIRISPositionMin and PIRISPositionMax for this
        /// value, but nothing here checks the range.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("PIRISPosition")]
        public uint m_nPIRISPosition = 0;
        [MessageDistributor(MessageType.Command), JsonProperty("IRISModeRange")]
        public IMAGE_CAMERA_IRIS_MODE m_nIRISMode;
        #endregion
        #region Public Member Functions
        #endregion
    }

    [Serializable]
    public class ImageCameraDayNight
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public IMAGE_CAMERA_DAYNIGHT_PARAM m_nParameter;

        [MessageDistributor(MessageType.Command), JsonProperty("DayNightMode")]
        public IMAGE_CAMERA_DAYNIGHT_MODE m_nDayNightMode;
        #endregion
        #region Public Member Functions
        #endregion
    }

    [Serializable]
    public class ImageCamera : BaseCommand
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Backlight")]
        public ImageCameraBacklight m_ImageCameraBacklight = new ImageCameraBacklight();
        [MessageDistributor(MessageType.Command), JsonProperty("Exposure")]
        public ImageCameraExposure m_ImageCameraExposure = new ImageCameraExposure();
        [MessageDistributor(MessageType.Command), JsonProperty("DayNight")]
        public ImageCameraDayNight m_ImageCameraDayNight = new ImageCameraDayNight();
        #endregion
        #region Public Member Functions

        #endregion
        /// <summary>
        /// Relies on the field initializers above for its three parts and passes no ObjectType,
        /// unlike the BaseObject types beside it.
        /// </summary>
        public ImageCamera() { }
    }
}
