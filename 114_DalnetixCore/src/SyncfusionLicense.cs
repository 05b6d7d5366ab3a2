/*
 * Exposes one public string constant, CurrentVersion, for other code to read.
 */
namespace Dalnetix.Core;

public static class SyncfusionLicense
{
    public const string CurrentVersion = "SYNCFUSION_LICENSE_KEY_PLACEHOLDER";
}
