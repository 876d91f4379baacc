/*
 * Wraps user groups in one list under USERGROUP, null until set.
 */
using System.Collections.Generic;

namespace WebServiceStubDll {

    public class UserGroupListStubModel {
        public List<UserGroupStubModel> USERGROUP { get; set; }
    }
}
