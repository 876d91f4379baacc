/*
 * Pairs a numeric operation and a user group UID with a list of site mappings.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class UserGroupMappingStubModel
    {
        public long Operation { get; set; }
        public string UserGroupUID { get; set; }
        public List<SiteUserGroupMappingStubModel> SiteUserGroupMapping { get; set; }
    }
}
