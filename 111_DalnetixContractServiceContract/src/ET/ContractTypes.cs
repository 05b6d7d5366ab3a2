namespace Dalnetix.Contract.Service.Contract.ET;

using Dalnetix.Common.Service.Contract.ET;

/// <summary>
/// Contract types
/// </summary>
public class ContractTypes : DramerexTypeEnumerationTable<ContractTypes>
{
}
