/*
 * Holds a permission string and a parameter dictionary; parameter is a public field, not a
 * property.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class UserLogStubModel
    {
        public string permission { get; set; }
        public Dictionary<string, string> parameter;
    }
}
