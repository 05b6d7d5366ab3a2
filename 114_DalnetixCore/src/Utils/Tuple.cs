namespace Dalnetix.Core.Utils;

/// <summary>
/// A row of six values of which two are read by name: the third is the agent (OZ) id and the
/// fourth the id of the profiting contract.
/// </summary>
public class Tuple<T1, T2, T3, T4, T5, T6>
{
    public T3 OZ_Id { get; set; }

    public T4 ProfitingContractId { get; set; }
}
