/*
 * Holds one vehicle's plate, category, owner contact, car type and color. createDate is a
 * DateTime, but expireDate is kept as a string, so this class does no date check on it.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class VehicleInfo : BaseObj
    {
        public string plateNumber { get; set; } 
        public int plateCategory { get; set; }
        public string name { get; set; }
        public string phoneNumber { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string carType { get; set; }
        public string color { get; set; }
        public DateTime createDate { get; set; }
        public string expireDate { get; set; }
        public string description { get; set; }
    }
}
