/*
 * Describes one user group: name, description, parent UID, own UID, and numeric authority level,
 * group type, permission and type.
 */
namespace WebServiceStubDll {
    public class UserGroupStubModel
    { 
        public long AuthorityLevel { get; set; }
        public string Description { get; set;}
        public long GroupType { get; set;}
        public string Name { get; set;}
        public string ParentUID { get; set;}
        public long Permission { get; set;}
        public long Type { get; set;}
        public string UID { get; set;}
    }
}
