/*
 * Describes a federation join request: who asked, who approved, when it was created and updated,
 * its status, and the connection values ip, mqinfo, username and password.
 * FederationRequestListStubModel wraps a list of these requests under request.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class FederationRequestStubModel
    {
        public string approverid { get; set; }
        /// <summary>
        /// createdtime and updatedtime are longs.
        /// </summary>
        public long createdtime { get; set; }
        public string guid { get; set; }
        public string ip { get; set; }
        public string mqinfo { get; set; }
        public string name { get; set; }
        public string note { get; set; }
        public string password { get; set; }
        public string requestorid { get; set; }
        /// <summary>
        /// status is an int code.
        /// </summary>
        public int status { get; set; }
        public long updatedtime { get; set; }
        public string username { get; set; }
        public string uuid { get; set; }
    }

    public class FederationRequestListStubModel
    {
        public List<FederationRequestStubModel> request { get; set; }
    }
}
