/*
 * Pairs each configuration key with a default strategy name, matching the key and defaultKey
 * arguments of IClmStrategyFactory.Get; the job code pattern key has no default.
 */
namespace Dalnetix.Common.Service.Contract.Clm;

public static class ClmNumberingSettings
{
    public const string VersionNumberingStrategyKey = "clm-version-numbering-strategy";
    public const string DefaultVersionNumberingStrategy = "ClmMajorMinorVersionNumbering";

    public const string JobCodeStrategyKey = "clm-jobcode-strategy";
    public const string DefaultJobCodeStrategy = "TokenPatternJobCodeStrategy";
    public const string JobCodePatternKey = "clm-jobcode-pattern";
}
