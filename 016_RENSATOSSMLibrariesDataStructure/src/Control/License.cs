namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The key list starts empty rather than null, so a record with no keys can still be iterated
    /// and added to without a null check.
    /// </summary>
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

        /// <summary>
        /// uuid defaults to Guid.Empty and licenseChannel to 0 until set, so an unfilled entry
        /// still serialises with those values.
        /// </summary>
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
