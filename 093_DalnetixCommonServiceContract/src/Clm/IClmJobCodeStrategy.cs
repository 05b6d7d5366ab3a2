namespace Dalnetix.Common.Service.Contract.Clm;

/// <summary>
/// Spravi cely job code - to ktery je behem cyklu CLMka konstantni.
/// </summary>
public interface IClmJobCodeStrategy
{
    /// <summary>
    /// Creates a new root that stays constant for the whole CLM cycle.
    /// </summary>
    string NextJobCodeRoot(ClmJobCodeContext ctx);
    /// <summary>
    /// Builds the job code for a given major version from that root.
    /// </summary>
    string JobCodeForVersion(string root, int majorOrdinal);
}
