using Dalnetix.Common.Service.Contract.ET;

namespace PRIVONOR.Eforms.ET
{
    /// <summary>
    /// Enumeration table of form write-through types, built on the shared type table.
    /// </summary>
    public class FormWriteThroughTypes : DramerexTypeEnumerationTable<FormWriteThroughTypes>
    {

    }
}
