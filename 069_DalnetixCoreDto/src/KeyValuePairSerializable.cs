/*
 * Mutable key-value pair with a parameterless constructor and settable members, unlike the
 * read-only framework KeyValuePair.
 */
namespace Dalnetix.Core.Dto
{
    public class KeyValuePairSerializable<TKey, TValue>
    {
        public KeyValuePairSerializable() {}

        public KeyValuePairSerializable(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }
}
