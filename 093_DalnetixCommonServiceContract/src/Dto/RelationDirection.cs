namespace Dalnetix.Common.Service.Contract.Dto;

/// <summary>
/// Must match West.Contract.Relation.RelationDirection
/// </summary>
public enum RelationDirection : byte
{
    /// <summary>
    /// Owner of relation is master side of relation
    /// </summary>
    Direct = 0,

    /// <summary>
    /// Owner of relation is slave side of relation
    /// </summary>
    Reversed = 1,

    /// <summary>
    /// Both sides are slaves, no owner
    /// </summary>
    None = 2
}
