/*
 * Mutable data holders for legacy registry replies: an enrollment result pairs a success flag with
 * the network it points to, and admin tool details pair URLs with a legacy environment.
 */
namespace PRIVONOR.Auth.Contracts.Registry.Legacy;

public sealed class EnrollmentResultDto
{
    public bool IsOK { get; set; }
    public NetworkInfoDto Network { get; set; } = default!;
}

public sealed class NetworkInfoDto
{
    public string Name { get; set; } = default!;
    public string Code { get; set; } = default!;
    public string Url  { get; set; } = default!;
    public LegacyEnv  Env  { get; set; } = LegacyEnv.NOT_SET;
}

public sealed class AdminToolInfo
{
    public string    Name             { get; set; } = default!;
    public string    AdminToolUrl     { get; set; } = default!;
    /// <summary>
    /// Only nullable member here; the default! members start null despite non-null types until
    /// assigned.
    /// </summary>
    public string?   SynchronizerUrl  { get; set; }
    public LegacyEnv Env              { get; set; } = default!;
}
