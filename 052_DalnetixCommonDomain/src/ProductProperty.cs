/*
 * Plain key-value pair for one product property. It has no entity base type.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class ProductProperty
    {
        public virtual string Key { get; set; } // unique key

        public virtual string Value { get; set; }
    }
}
