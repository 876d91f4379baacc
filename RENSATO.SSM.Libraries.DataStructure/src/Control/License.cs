/*
 * Holds license data for commands. License and LicenseV2 each carry a KeyInfo list, and LicenseV2
 * also holds one license as flat fields, with methods that decide its validity and recording
 * protocols. getRecordingAllowedProtocols checks isValidLicense before isFreeLicense, so an
 * expired license yields NONE even when it has the free feature.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class License : BaseCommand
    {
        // 멤버 변수 - Public Method
        public List<KeyInfo> lstKeyInfo = new List<KeyInfo>();

        // 생성자 - Public Method
        public License()
        {
        }

        public class KeyInfo
        {
            // 멤버 변수 - Public Method
            public string                               strSeverName    ;
            public string                               strProductName  ;
            public string                               strLicenseID    ;
            public bool                                 bActivation     ;

            // 생성자 - Public Method
            public KeyInfo()
            {
            }
        }
    }

    [Serializable]
    public class LicenseV2 : BaseCommand
    {
        // 멤버 변수 - Public Method
        public List<KeyInfo> lstKeyInfo = new List<KeyInfo>();

        // 생성자 - Public Method
        public LicenseV2()
        {
        }

        // One license as the MediaServer line carries it (flat fields, not lstKeyInfo).
        public Guid uuid;
        public string featureId;
        public int licenseChannel;
        public int maxRecordingChannel;
        public bool isTrial;
        public bool expired;

        /// <summary>
        /// Returns true only when uuid is set and expired is false. isTrial plays no part, so a
        /// trial license counts as valid until it expires.
        /// </summary>
        public bool isValidLicense()
        {
            if (this.uuid != Guid.Empty && !this.expired)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: with a set uuid and expired false, a featureId equal to FREE_LICENSE_FEATURE
        /// gives SVP alone. Any other featureId, including null, gives SVP, ONVIF and RTSP combined
        /// as flags.
        /// </summary>
        public DEVICE_PROTOCOL_TYPE getRecordingAllowedProtocols()
        {
            if (isValidLicense())
            {
                if (isFreeLicense())
                {
                    return DEVICE_PROTOCOL_TYPE.SVP;
                }
                else
                {
                    return DEVICE_PROTOCOL_TYPE.SVP | DEVICE_PROTOCOL_TYPE.ONVIF | DEVICE_PROTOCOL_TYPE.RTSP;
                }
            }
            return DEVICE_PROTOCOL_TYPE.NONE;
        }

        public bool isFreeLicense()
        {
            // A null or empty featureId returns false before the comparison, so a missing feature
            // counts as not free and gets the wider protocol set when valid.
            return !string.IsNullOrEmpty(this.featureId) && this.featureId == RENSATO.SSM.MediaServer.Library.DataCenter.GlobalValue.FREE_LICENSE_FEATURE;
        }

        public class KeyInfo
        {
            public Guid uuid;
            public string featureId;
            public int licenseChannel;
            public bool isTrial;
            public bool expired;
        }
    }
}
