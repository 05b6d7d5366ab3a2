/*
 * Holds the fixed instance name, the media and patch download locations with their MD5 checksums,
 * and the setup command line for each SqlSetupMode. RequiredFiles and SetupArguments both branch
 * on the mode.
 */
namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// SQL Server 2025 Express media and the post-installation patch that makes it current.
/// </summary>
public static class SqlSetupMedia
{
    public const string InstanceName = "DALNETIX";

    public const string DefaultSaPasswordEncoded = "lexVmwArUyqa1xlljPkOYBXJVxt41Wt1vbdYFz+At6QAW5ekhBuH9G==";

    public const string InstallUrl = "https://downloads.example/SQLEXPR2025_x64_ENU.exe";

    public const string InstallMd5 = "3AABD0311BB2834C0E8ADF9B41F78AAB";

    public const string PatchUrl = "https://downloads.example/SQLServer2025-KB5077896-x64.exe";

    public const string PatchMd5 = "B4B1462EAEDD2B7B2A00DAB7DD3AC49B";

    public const int MajorVersion = 17;

    public const int PatchBuild = 4025;

    private const string GeneralArgs = " /q /IAcceptSQLServerLicenseTerms /INDICATEPROGRESS /InstanceName=" + InstanceName;

    /// <summary>
    /// True at or above 4025, and also for builds 1105 through 1999: for example, 1500 passes while
    /// 3000 and 1000 do not.
    /// </summary>
    public static bool IsUpToDate(int build) => build >= PatchBuild || (build < 2000 && build >= 1105);

    public static string InstallFile => Path.GetFileName(InstallUrl);

    public static string PatchFile => Path.GetFileName(PatchUrl);

    /// <summary>
    /// Patch needs only the patch file; any other mode also needs the media file.
    /// </summary>
    public static IReadOnlyList<string> RequiredFiles(SqlSetupMode mode) => mode == SqlSetupMode.Patch
            ? [ PatchFile ]
            : [ InstallFile, PatchFile ];

    /// <summary>
    /// Only Install uses saPassword. Any mode other than Install or Upgrade gets the patch action.
    /// </summary>
    public static string SetupArguments(SqlSetupMode mode, string saPassword) => mode switch
    {
        SqlSetupMode.Install => "/ACTION=Install /FEATURES=SQL /SAPWD=\"" + saPassword + "\" /SECURITYMODE=SQL /SQLSYSADMINACCOUNTS=\"BUILTIN\\ADMINISTRATORS\" /TCPENABLED=1 /NPENABLED=1 /BROWSERSVCSTARTUPTYPE=Automatic" + GeneralArgs,

        SqlSetupMode.Upgrade => "/ACTION=Upgrade /SkipRules=RebootRequiredCheck" + GeneralArgs,
        _ => "/ACTION=Patch" + GeneralArgs
    };
}
