/*
 * Wraps user group mappings in one list, null until assigned.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class UserGroupMappingListStubModel
    {
        public List<UserGroupMappingStubModel> UserGroupMapping { get; set; }
    }
}
