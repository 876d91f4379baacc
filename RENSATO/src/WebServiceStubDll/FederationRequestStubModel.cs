/*
 * Describes one request with requestor and approver IDs, connection fields such as ip, username,
 * password and mqinfo, an integer status and two long times.
 */
namespace WebServiceStubDll
{
    public class FederationRequestStubModel
    {
        public string approverid { get; set; }

        /// <summary>
        /// createdtime and updatedtime are longs; this class fixes no unit or epoch for them.
        /// </summary>
        public long createdtime { get; set; }

        public string guid { get; set; }

        public string ip { get; set; }

        public string mqinfo { get; set; }

        public string name { get; set; }

        public string note { get; set; }

        public string password { get; set; }

        public string requestorid { get; set; }

        public int status { get; set; }

        public long updatedtime { get; set; }

        public string username { get; set; }

        public string uuid { get; set; }
    }
}
