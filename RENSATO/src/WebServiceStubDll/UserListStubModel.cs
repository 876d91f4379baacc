/*
 * Wraps user records in one list under USER, null until assigned.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class UserListStubModel
    {
        public List<UserStubModel> USER { get; set; }
    }
}
