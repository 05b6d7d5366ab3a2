/*
 * Static facade that forwards every user query, such as name, id, country code, super-admin status
 * and tab or pricing and licence permissions, to one UserIdentityProvider held in a static field.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Providers
{
    public static class UserIdentity
    {
        private static UserIdentityProvider _provider;

        /// <summary>
        /// Must run before any other member; until then the field is null and every call throws
        /// NullReferenceException. A later call replaces the provider for all callers, because the
        /// field is shared.
        /// </summary>
        public static void Initialize(UserIdentityProvider provider)
        {
            _provider = provider;
        }

        #region User helper methods
        public static string GetUserName()
        {
            return _provider.GetUserName();
        }

        public static int? GetUserId()
        {
            return _provider.GetUserId();
        }
        
        /// <summary>
        /// Goes through the provider's virtual method, which unless overridden returns the same
        /// value as GetUserName.
        /// </summary>
        public static string GetModifiedUserName()
        {
            return _provider.GetModifiedUserName();
        }

        public static string GetCurrentCountryCode()
        {
            return _provider.GetCurrentCountryCode();
        }

        public static bool IsCurrentUserSuperAdmin()
        {
            return _provider.IsCurrentUserSuperAdmin();
        }

        public static bool CanUserSeeSQLTab()
        {
            return _provider.CanUserSeeSQLTab();
        }

        public static bool CanUserSeeNoteTab()
        {
            return _provider.CanUserSeeNoteTab();
        }

        public static bool CanUserSetLicenses()
        {
            return _provider.CanUserSetLicenses();
        }

        public static bool CanUserSetPrices()
        {
            return _provider.CanUserSetPrices();
        }
        #endregion
    }
}
