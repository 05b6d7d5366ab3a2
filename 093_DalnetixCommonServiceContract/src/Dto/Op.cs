namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
///     Typ operátoru. Produkc = And, soucet = or
/// </summary>
public enum Op
{
    /// <summary>
    /// And is value 0 and therefore the default operator.
    /// </summary>
    And,
    Or
}
