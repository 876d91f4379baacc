/*
 * Holds one saved search case. It has a date and time span, the checked person, face, vehicle and
 * plate conditions, a similarity value, a use switch per search type, a name and Guid, and a
 * camera list. HasPersonCase, HasFaceCase and HasVehicleCase each report whether any condition in
 * their group is set. They do not read the use flags, so a group can be switched on with no
 * condition, or hold conditions while switched off.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class SearchCaseModel
    {
        // 조회기간
        public DateTime startDate;
        /// <summary>
        /// Dates and times are kept in separate DateTime fields, and this class does not combine
        /// them.
        /// </summary>
        public DateTime startTime;
        public DateTime endDate;
        public DateTime endTime;

        // 인물 조건
        public bool PersonMaleChecked = false;
        public bool PersonFemaleChecked = false;
        public bool PersonLongUpperChecked = false;
        public bool PersonShortUpperChecked = false;
        public bool PersonLongLowerChecked = false;
        public bool PersonShortLowerChecked = false;
        public bool PersonHatChecked = false;
        public bool PersonNoHatChecked = false;
        public bool PersonBagChecked = false;
        public bool PersonNoBagChecked = false;
        /// <summary>
        /// These fields hold a chosen color string rather than a check state, and string.Empty
        /// means no color is chosen.
        /// </summary>
        public string PersonColor1UpperChecked = string.Empty;
        public string PersonColor2UpperChecked = string.Empty;
        public string PersonColor1LowerChecked = string.Empty;
        public string PersonColor2LowerChecked = string.Empty;
        /// <summary>
        /// True when any box is checked or any color string differs from string.Empty. With every
        /// flag false and all four colors empty it is false. A null color counts as set.
        /// </summary>
        public bool HasPersonCase
        {
            get
            {
                return PersonMaleChecked || PersonFemaleChecked || PersonLongUpperChecked || PersonShortUpperChecked
                    || PersonLongLowerChecked || PersonShortLowerChecked || PersonHatChecked || PersonNoHatChecked || PersonBagChecked
                    || PersonNoBagChecked || PersonColor1UpperChecked != string.Empty || PersonColor2UpperChecked != string.Empty || PersonColor1LowerChecked != string.Empty
                    || PersonColor2LowerChecked != string.Empty;
            }
        }

        // 얼굴 조건
        public bool FaceMaleChecked = false;
        public bool FaceFemaleChecked = false;
        public bool FaceYoungChecked = false;
        public bool FaceAdultChecked = false;
        public bool FaceMiddleChecked = false;
        public bool FaceSeniorChecked = false;
        public bool FaceHatChecked = false;
        public bool FaceNoHatChecked = false;
        public bool FaceGlassesChecked = false;
        public bool FaceNoGlassesChecked = false;
        public bool FaceMaskChecked = false;
        public bool FaceNoMaskChecked = false;
        /// <summary>
        /// Only checkboxes count here, since the face group has no color fields.
        /// </summary>
        public bool HasFaceCase
        {
            get
            {
                return FaceMaleChecked || FaceFemaleChecked || FaceYoungChecked || FaceAdultChecked || FaceMiddleChecked
                    || FaceSeniorChecked || FaceHatChecked || FaceNoHatChecked || FaceGlassesChecked || FaceNoGlassesChecked
                    || FaceMaskChecked || FaceNoMaskChecked;
            }
        }


        //차량 조건
        public bool VehicleCarChecked = false;
        public bool VehicleBusChecked = false;
        public bool VehicleTruckChecked = false;
        public bool VehicleMotorcycleChecked = false;
        public bool VehicleBicycleChecked = false;
        public bool VehicleTrainChecked = false;
        public string VehicleColor1Checked = string.Empty;
        public string VehicleColor2Checked = string.Empty;
        /// <summary>
        /// Same rule as HasPersonCase: setting only VehicleColor1Checked to "Red" already makes
        /// this true.
        /// </summary>
        public bool HasVehicleCase
        {
            get
            {
                return VehicleCarChecked || VehicleBusChecked || VehicleTruckChecked || VehicleMotorcycleChecked
                    || VehicleBicycleChecked || VehicleTrainChecked || VehicleColor1Checked != string.Empty || VehicleColor2Checked != string.Empty;
            }
        }

        // 번호판 조건
        public bool LicensePlateChecked = false;
        public string LicensePlateText = string.Empty;

        // 얼굴인식 검색 필터
        public int Similarity;

        public bool useHuman = false;
        public bool useFace = false;
        public bool useFaceRecognition = false;
        public bool useVehicle = false;
        public bool useLicensePlate = false;

        // DB 관련
        public Guid guid = Guid.Empty;
        public string Name = String.Empty;
        public List<Guid> CameraList = new List<Guid>();

        /// <summary>
        /// Face search images keyed by string. Add throws on a duplicate key, while assigning
        /// through the indexer replaces the earlier entry.
        /// </summary>
        public Dictionary<string, SearchFaceRecognition.SearchImage> faceSearchDictionary = new Dictionary<string, SearchFaceRecognition.SearchImage>();
    }
}
