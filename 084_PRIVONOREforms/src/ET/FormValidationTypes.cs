using Dalnetix.Common.Service.Contract.ET;

namespace PRIVONOR.Eforms.ET
{
    /// <summary>
    /// Enumeration table of form validation types, built on the shared type table.
    /// </summary>
    public class FormValidationTypes : DramerexTypeEnumerationTable<FormValidationTypes>
    {

    }
}
