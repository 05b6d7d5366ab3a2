// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider (Syncfusion Essential Studio licensing).
// It keeps the key it is given; it makes and checks no keys.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The key last registered, null before any.</summary>
        public static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
        }
    }
}
