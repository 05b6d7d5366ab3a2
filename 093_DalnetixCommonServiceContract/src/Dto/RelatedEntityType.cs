namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
/// Must match West.Contract.Person: PersonType, West.Contract.Institution: InstitutionType
/// </summary>
public enum RelatedEntityType : byte
{
    /// <summary>
    /// Stored as a byte; values must stay equal to the counterpart types named above.
    /// </summary>
    Person = 0,
    Institution = 1
}
