using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Contract.Service.Contract.ET
{
    /// <summary>
    /// CoEntryPurposes
    /// </summary>
    public class CoEntryPurposes : DramerexTypeEnumerationTable<CoEntryPurposes>
    {
    }
}
