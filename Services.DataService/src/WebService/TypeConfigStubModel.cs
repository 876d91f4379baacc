/*
 * Holds a list of named type settings, each with a string Name and a string Value.
 */
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class TypeConfigStubModel
    {
        public List<TypeStubModel> Type { get; set; }
        public class TypeStubModel
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
