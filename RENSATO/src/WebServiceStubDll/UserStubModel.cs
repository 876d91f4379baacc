/*
 * Describes one user account: UIDs, names, user name and type, address, email and phone,
 * permission, password, and lock state given by a last update time, a locked time and a miss
 * count. All counters and times are long.
 */
using System;

namespace WebServiceStubDll
{
    public class UserStubModel
    {
        public string UID { get; set; }
        public string ParentUID { get; set; }

        public long Type { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }

        public string Description { get; set; }
        public string UserName { get; set; }
        public long UserType { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public long LastUpdate { get; set; }
        public long LockedTime { get; set; }
        public long Misscount { get; set; }
        public string Password { get; set; }
        public long Permission { get; set; }
        public string Phone { get; set; }
        public string Uuid { get; set; }
    }
}
