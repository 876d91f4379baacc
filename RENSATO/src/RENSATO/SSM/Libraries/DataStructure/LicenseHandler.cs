 
/*
 * Keeps one process-wide license state in two static fields. SetLicense records the feature ID and
 * derives the capability mask from it, ClearLicense can later strip bits, and CheckActivation
 * tests requested bits against the mask. Until SetLicense runs, the feature is PROMOTION with
 * capability NONE.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public static class LicenseHandler
    {
        /// <summary>
        /// The feature ID is always stored, and the mask is replaced rather than merged with the
        /// previous one. NO_LICENSE ignores the argument, and ENTERPRISE and CUSTOMIZE OR it onto a
        /// fixed base set, with CUSTOMIZE adding FIRMWARE_UPGRADE and JOYSTICK. PROMOTION and any
        /// other ID take the argument as is.
        /// </summary>
        public static void SetLicense(LICENSE_FEATURE_ID nFeatureID, LICENSE_CAP nCapability)
        {
            m_nFeatureID = nFeatureID;

            switch(nFeatureID)
            {
                case LICENSE_FEATURE_ID.NO_LICENSE :
                    m_nCapability = LICENSE_CAP.NONE;
                    break;
                case LICENSE_FEATURE_ID.PROMOTION :
                    m_nCapability = nCapability;
                    break;
                case LICENSE_FEATURE_ID.ENTERPRISE :
                    m_nCapability = (LICENSE_CAP.MANAGEMENT | LICENSE_CAP.MONITORING | 
                                     LICENSE_CAP.MONITOR_OUTPUT | LICENSE_CAP.SEQUENCE |
                                     LICENSE_CAP.MOMENT_PLAY | LICENSE_CAP.NOTIFICATION |
                                     LICENSE_CAP.AUDIO_IN | LICENSE_CAP.AUDIO_IN0 | LICENSE_CAP.AUDIO_IN1 | LICENSE_CAP.AUDIO_IN2) | nCapability;
                    break;
                case LICENSE_FEATURE_ID.CUSTOMIZE :
                    m_nCapability = (LICENSE_CAP.MANAGEMENT | LICENSE_CAP.MONITORING |
                                     LICENSE_CAP.MONITOR_OUTPUT | LICENSE_CAP.SEQUENCE |
                                     LICENSE_CAP.MOMENT_PLAY | LICENSE_CAP.NOTIFICATION |
                                     LICENSE_CAP.FIRMWARE_UPGRADE | LICENSE_CAP.JOYSTICK |
                                     LICENSE_CAP.AUDIO_IN | LICENSE_CAP.AUDIO_IN0 | LICENSE_CAP.AUDIO_IN1 | LICENSE_CAP.AUDIO_IN2) | nCapability;
                    break;
                    default :
                    m_nCapability = nCapability;
                    break;
            }
        }

        /// <summary>
        /// Acts only for SSM_TC10 and removes TRANSCODER together with any bits passed in; for
        /// every other feature ID the mask is left untouched.
        /// </summary>
        public static void ClearLicense(LICENSE_FEATURE_ID nFeatureID, LICENSE_CAP nCapability)
        {
            if (nFeatureID == LICENSE_FEATURE_ID.SSM_TC10)
                m_nCapability &= ~(LICENSE_CAP.TRANSCODER | nCapability);
        }

        /// <summary>
        /// True only when every requested bit is set, so a combined argument such as MONITORING |
        /// SEQUENCE fails if either bit is missing.
        /// </summary>
        public static bool CheckActivation(LICENSE_CAP nCapability)
        {
            if ((m_nCapability & nCapability) == nCapability)
                return true;
            
            return false;
        }

        public static LICENSE_FEATURE_ID GetLicenseFeatureID()
        {
            return m_nFeatureID;
        }

        private static LICENSE_FEATURE_ID m_nFeatureID = LICENSE_FEATURE_ID.PROMOTION;
        private static LICENSE_CAP m_nCapability = LICENSE_CAP.NONE;
        
    }
}
