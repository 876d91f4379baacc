/*
 * Holds the attributes read for one detected object and exposes them as yes/no checks. Attributes
 * are kept as strings and string lists. Each Is, Has and NotHas property either compares a string
 * against a fixed literal or tests a list's count. A value other than the expected literals
 * therefore makes both the Has and the NotHas form false.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class LiveEventBestShotMetaObject
    {
        public Guid CameraGuid = Guid.Empty;
        public string ObjectId = string.Empty;
        public DateTime Time;
        public ulong UtcTime;
        public ulong RecTime;
        public DateTime localRecTime;
        public string ObjectType = string.Empty;
        public string ImagePath = string.Empty;

        public string Gender = string.Empty;

        public string UpperClothLength = string.Empty;

        public string LowerClothLength = string.Empty;

        public List<string> UpperColorList = new List<string>();
        /// <summary>
        /// These flags test only the list length. With two colors both are true, with one only the
        /// first is true, and with none neither is.
        /// </summary>
        public bool HasUpperColor1 { get { return UpperColorList.Count >= 1; } }
        public bool HasUpperColor2 { get { return UpperColorList.Count >= 2; } }

        public List<string> LowerColorList = new List<string>();
        public bool HasLowerColor1 { get { return LowerColorList.Count >= 1; } }
        public bool HasLowerColor2 { get { return LowerColorList.Count >= 2; } }

        public string Hat = string.Empty;

        public string Bag = string.Empty;

        public string Age = string.Empty;

        public string Glasses = string.Empty;

        public string Mask = string.Empty;

        public string VehicleType = string.Empty;

        public List<string> VehicleColorList = new List<string>();

        /// <summary>
        /// The comparisons are exact and case-sensitive, so "person" leaves IsPerson false.
        /// </summary>
        public bool IsPerson { get { return ObjectType == @"Person"; } }
        public bool IsVehicle { get { return ObjectType == @"Vehicle"; } }
        public bool IsFace { get { return ObjectType == @"Face"; } }
        public bool IsLicensePlate { get { return ObjectType == @"LicensePlate"; } }

        public bool IsMale { get { return Gender == "Male"; } }
        public bool IsFemale { get { return Gender == "Female"; } }

        /// <summary>
        /// A Hat of "true" sets HasHat, "false" sets NotHasHat, and an empty string sets neither,
        /// so an unknown value reads as neither.
        /// </summary>
        public bool HasHat { get { return Hat == @"true"; } }
        public bool NotHasHat { get { return Hat == @"false"; } }

        public bool HasBag { get { return Bag == @"true"; } }
        public bool NotHasBag { get { return Bag == @"false"; } }

        /// <summary>
        /// Unlike HasVehicleType, this check also treats a null Age as absent.
        /// </summary>
        public bool HasAgeType { get { return Age != null && Age != string.Empty; } }

        public bool HasGlasses { get { return Glasses == @"true"; } }
        public bool NotHasGlasses { get { return Glasses == @"false"; } }

        public bool HasMask { get { return Mask == @"true"; } }
        public bool NotHasMask { get { return Mask == @"false"; } }

        /// <summary>
        /// Only string.Empty is excluded here, so a null VehicleType counts as present.
        /// </summary>
        public bool HasVehicleType { get { return VehicleType != string.Empty; } }

        public bool HasVehicleColor1 { get { return VehicleColorList.Count >= 1; } }
        public bool HasVehicleColor2 { get { return VehicleColorList.Count >= 2; } }
    }
}
