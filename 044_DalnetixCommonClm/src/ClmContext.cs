/*
 * Dictionary-backed IClmContext, filled by key with Add before the actions read it.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Clm
{
    public class ClmContext : IClmContext
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            // Dictionary.Add throws when a key is added twice, so each key can be set only once.
            _values.Add(key, value);
        }

        public object this[string key]
        {
            get { return _values.TryGetValue(key, out var value) ? value : null; }
        }
    }
}
