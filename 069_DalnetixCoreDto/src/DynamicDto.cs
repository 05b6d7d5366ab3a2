/*
 * Dynamic object whose members are stored in a public dictionary under lowercased names, so d.Name
 * and d.name are one entry.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Dalnetix.Core.Dto
{
    public class DynamicDto : DynamicObject
    {    
        public int Count
        {
            get
            {
                return dictionary.Count;
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {

            // Reading a member never set returns false, which makes the dynamic access fail.
            var name = binder.Name.ToLower();
            return dictionary.TryGetValue(name, out result);


        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {

            dictionary[binder.Name.ToLower()] = value;

            return true;
        }

        /// <summary>
        /// Keys added here directly are not lowercased, so a key with capitals cannot be read
        /// through member syntax.
        /// </summary>
        public Dictionary<string, object> dictionary = new Dictionary<string, object>();

    }
}
