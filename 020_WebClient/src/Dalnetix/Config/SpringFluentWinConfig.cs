using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Dalnetix.Common.Business;
using Dalnetix.Security.Service;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Filters;

namespace Dalnetix.Config
{
	/// <summary>
	/// The desktop client's own Spring definitions, registered after the shared ones so that they
	/// take effect where a name is defined twice.
	/// </summary>
	public static class SpringFluentWinConfig
	{
		/// <summary>
		/// The in-process security service of the desktop client: the signed-in user is kept in the
		/// process (WinIdentityStorage) and passwords are the client's SHA-512 hashes (CryptoProvider,
		/// the scheme of UserBO.HashPassword). A login runs the account, password and expiry checks
		/// in that order.
		/// </summary>
		public static void Init_security(AbstractApplicationContext ctx)
		{
			ContextRegistrations.RegisterNamed<WinIdentityStorage>(ctx, "IdentityStorage");

			ContextRegistrations.RegisterNamed<CryptoProvider>(ctx, "CryptoProvider");

			ContextRegistrations.RegisterNamed<Entitlements>(ctx, "Entitlements")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.UserGroupDao).ToRegistered("UserGroupDao")
				.BindProperty(x => x.PasswordExpirationDao).ToRegistered("PasswordExpirationDao")
				.BindProperty(x => x.PasswordPolicyDao).ToRegistered("PasswordPolicyDao");

			ContextRegistrations.RegisterNamed<RightsObjectCache>(ctx, "RightsCache");

			ContextRegistrations.RegisterNamed<AccountExpiredOrLockedOutCheck>(ctx, "AccountExpiredOrLockedOutCheck")
				.BindProperty(x => x.Entitlements).ToRegistered("Entitlements")
				.BindProperty(x => x.CryptoProvider).ToRegistered("CryptoProvider")
				.BindProperty(x => x.IdentityStorage).ToRegistered("IdentityStorage")
				.BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider");

			ContextRegistrations.RegisterNamed<UserPasswordCheck>(ctx, "UserPasswordCheck")
				.BindProperty(x => x.Entitlements).ToRegistered("Entitlements")
				.BindProperty(x => x.CryptoProvider).ToRegistered("CryptoProvider")
				.BindProperty(x => x.IdentityStorage).ToRegistered("IdentityStorage");

			ContextRegistrations.RegisterNamed<ExpirationCheck>(ctx, "ExpirationCheck")
				.BindProperty(x => x.Entitlements).ToRegistered("Entitlements")
				.BindProperty(x => x.CryptoProvider).ToRegistered("CryptoProvider")
				.BindProperty(x => x.IdentityStorage).ToRegistered("IdentityStorage")
				.BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider");

			ContextRegistrations.RegisterNamed<WarnExpirationCheck>(ctx, "WarnExpirationCheck")
				.BindProperty(x => x.Entitlements).ToRegistered("Entitlements")
				.BindProperty(x => x.CryptoProvider).ToRegistered("CryptoProvider")
				.BindProperty(x => x.IdentityStorage).ToRegistered("IdentityStorage");

			// The filters run in list order and the first refusal ends the login.
			ContextRegistrations.RegisterNamed<SecurityService>(ctx, "SecurityService")
				.BindProperty(x => x.Entitlements).ToRegistered("Entitlements")
				.BindProperty(x => x.IdentityStorage).ToRegistered("IdentityStorage")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.UserGroupDao).ToRegistered("UserGroupDao")
				.BindProperty(x => x.RightsCache).ToRegistered("RightsCache")
				.BindProperty(x => x.EmergencySettingsProvider).ToRegistered("EmergencySettingsProvider")
				.BindProperty(x => x.ChainOwnerDao).ToRegistered("ChainOwnerDao")
				.BindProperty(x => x.ApplicationName).ToValue("WinClient")
				.BindProperty(x => x.AuthenticationFilters).ToList(
					Def.Reference<IAuthenticationFilter>("AccountExpiredOrLockedOutCheck"),
					Def.Reference<IAuthenticationFilter>("UserPasswordCheck"),
					Def.Reference<IAuthenticationFilter>("ExpirationCheck"),
					Def.Reference<IAuthenticationFilter>("WarnExpirationCheck"));
		}
	}
}
