/*
 * ImageCameraOptions describes what the camera's image settings allow. It gives a
 * CAMERA_SETTING_ACTION for the compensation mode, WDR level, P-iris position and day/night mode,
 * plus the ranges those settings take: enum values for the modes and a min/max pair for the P-iris
 * position. Its fields line up with those of ImageCameraBacklight, ImageCameraExposure and
 * ImageCameraDayNight.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageCameraOptions : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("CompensationModeAction")]
        public CAMERA_SETTING_ACTION m_nCompensationModeAction;
        [MessageDistributor(MessageType.Command), JsonProperty("WDRLevelAction")]
        public CAMERA_SETTING_ACTION m_nWDRLevelAction;
        [MessageDistributor(MessageType.Command), JsonProperty("PIRISPositionAction")]
        public CAMERA_SETTING_ACTION m_nPIRISPositionAction;
        [MessageDistributor(MessageType.Command), JsonProperty("DayNightModeAction")]
        public CAMERA_SETTING_ACTION m_nDayNightModeAction;

        [MessageDistributor(MessageType.Command), JsonProperty("CompensationModeRange")]
        public IMAGE_CAMERA_COMPENSATION_MODE m_nCompensationModeRange;

        /// <summary>
        /// Has no initializer, so on a new object both max and min are 0, and the range admits only
        /// 0 until a value is set.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("PIRISPositionMax")]
        public uint m_nPIRISPositionMax;
        [MessageDistributor(MessageType.Command), JsonProperty("PIRISPositionMin")]
        public uint m_nPIRISPositionMin = 0;

        [MessageDistributor(MessageType.Command), JsonProperty("IRISModeRange")]
        public IMAGE_CAMERA_IRIS_MODE m_nIRISModeRange;

        [MessageDistributor(MessageType.Command), JsonProperty("DayNightModeRange")]
        public IMAGE_CAMERA_DAYNIGHT_MODE m_nDayNightModeRange;
        #endregion
        #region Public Member Functions

        #endregion
        public ImageCameraOptions() : base(ObjectType.COMMAND) { }
    }
}
