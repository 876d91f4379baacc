/*
 * Carries a string map of parameters and a permission string for a user log entry.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class UserLogStubModel
    {
        public Dictionary<string, string> parameter;
        public string permission { get; set; }
    }
}
