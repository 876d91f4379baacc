/*
 * Describes one email sender configuration: server, port, sender identity and credentials,
 * subject, send interval and a nested list of receivers. The authentication and SSL switches are
 * ints. Each receiver carries its own EmailUID and UserUID strings, plus an int IsCC.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class EmailStubModel
    {
        public string Description { get; set; }
        public List<EmailReceiverStubModel> EMAILRECEIVER { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string ParentUID { get; set; }
        public int SMTPPort { get; set; }
        public int SendInterval { get; set; }
        public string SenderAddress { get; set; }
        public string SenderID { get; set; }
        public string SenderName { get; set; }
        public string SenderPassword { get; set; }
        public string SenderServer { get; set; }
        public string Subject { get; set; }
        public int Type { get; set; }

        public string UID { get; set; }
        public int UseAuthentication { get; set; }
        public int UseSSL { get; set; }

        /// <summary>
        /// A separate property from SMTPPort: the two hold independent values, and each is read and
        /// written under its own name.
        /// </summary>
        public int smtpport { get; set; }

        public class EmailReceiverStubModel
        {
            public string Address { get; set; }
            public string EmailUID { get; set; }
            public int IsCC { get; set; }
            public string UserUID { get; set; }
        }
    }
}
