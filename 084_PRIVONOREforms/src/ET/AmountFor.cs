/*
 * An enumeration table whose entries and lookups all come from its base class.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace PRIVONOR.Eforms.ET
{
    public class AmountFor : DramerexTypeEnumerationTable<AmountFor>
    {
    }
}
