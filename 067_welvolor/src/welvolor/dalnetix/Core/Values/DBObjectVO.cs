/*
 * Value object with a name, a parent Guid, a type string and a string dictionary that starts
 * empty, so entries can be added at once.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DBObjectVO : BaseVO
    {
        public string Name { get; set; }
        public Guid ParentId { get; set; }
        public string Type { get; set; }

        public Dictionary<string, string> DataDictionary { get; set; } = new Dictionary<string, string>();
    }
}
