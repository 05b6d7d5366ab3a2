using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Contract.Service.Contract.ET;

/// <summary>
/// Contract states
/// </summary>
public class ContractStates : DramerexTypeEnumerationTable<ContractStates>
{
}
