/*
 * Ties a site and its parent UID to a list of UID entries for user group mapping.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class SiteUserGroupMappingStubModel
    {
        public string ParentUID { get; set; }
        public string SiteUID { get; set; }
        public List<UserGroupMappingUIDListStubModel> UserGroupMappingUIDList { get; set; }
    }
}
