/*
 * Abstract base on the configuration ProviderBase that a concrete provider implements to report
 * the current user and which features that user may use.
 */
using System.Configuration.Provider;

namespace Welvolor.Dalnetix.AdminTool.RPE.Providers;

public abstract class UserIdentityProvider : ProviderBase
{
    public abstract string GetUserName();
    public abstract int? GetUserId();
    public abstract string GetCurrentCountryCode();

    public abstract bool IsCurrentUserSuperAdmin();

    public abstract bool CanUserSeeSQLTab();

    public abstract bool CanUserSeeNoteTab();

    public abstract bool CanUserSetLicenses();

    public abstract bool CanUserSetPrices();

    /// <summary>
    /// Overridable; by default the modified user name is simply the current user name.
    /// </summary>
    public virtual string GetModifiedUserName()
    {
        return GetUserName();
    }
}
