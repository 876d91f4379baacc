/*
 * Holds one vehicle history record. It has plate, owner and car details with an account, a status
 * and an edit time, plus a StartDateTime to EndDateTime span. editDate and the span are plain
 * longs, while plateNumberCreateDate is a DateTime.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class VehicleHistoryInfo : BaseObj
    {
        public string guid { get; set; } 
        public string useraccount { get; set; }
        public string status { get; set; }
        public int plateCategory { get; set; }
        /// <summary>
        /// No unit or epoch for editDate is fixed in this class.
        /// </summary>
        public long editDate { get; set; }
        public string plateNumber { get; set; }
        public string digit { get; set; }
        public string name { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string phoneNumber { get; set; }
        public string carType { get; set; }
        public string color { get; set; }
        public DateTime plateNumberCreateDate { get; set; }
        public string expireDate { get; set; }
        public string description { get; set; }


        public long StartDateTime { get; set; }
        public long EndDateTime { get; set; }
    }
}
