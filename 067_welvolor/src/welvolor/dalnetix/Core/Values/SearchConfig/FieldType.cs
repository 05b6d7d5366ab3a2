/*
 * Lists the value types a search config field can have, numbered from 0.
 */
namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public enum FieldType
    {
        Integer,
        String,
        DateTime,
        Money,
        Double
    }
}
