namespace Dalnetix.Common.Service.Contract.Clm;

/// <summary>
/// Minimal projection of a CLM version. CLM maps its entity into this
/// before calling the resolver — we don't want to leak entity references.
/// </summary>
public sealed record ClmVersionInfo(int Seq, string? Version, bool IsMajor);
