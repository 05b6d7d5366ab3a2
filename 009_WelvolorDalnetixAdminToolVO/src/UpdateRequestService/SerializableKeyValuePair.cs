/*
 * Serializable key/value pair with settable properties; Person.Profiles uses it for string pairs.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    [Serializable]
    public struct SerializableKeyValuePair<K, V>
    {
        /// <summary>
        /// Chaining to this() zeroes every field first, which a struct constructor needs before it
        /// can assign its auto-properties.
        /// </summary>
        public SerializableKeyValuePair(K key, V value)
            : this()
        {
            Key = key;
            Value = value;
        }

        public K Key { get; set; }
        public V Value { get; set; }
    }
}
