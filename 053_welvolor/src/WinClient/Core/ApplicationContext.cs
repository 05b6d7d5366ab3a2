using System;
using System.Collections.Generic;
using System.Security.Principal;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using Spring.FluentContext;

namespace WinClient.Core;

/// <summary>
/// The desktop client's in-process application context: the Spring root context built from a
/// configurator, the locator that resolves from it, and the signed-in user's security context.
/// </summary>
public static class ApplicationContext
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ApplicationContext));

    /// <summary>
    /// Builds the Spring root context from <typeparamref name="TConfigurator"/>, registers it as the
    /// process's root context and points <see cref="Locator"/> at it. No user is signed in yet:
    /// <see cref="InitSecurity(string)"/> follows after the login.
    /// </summary>
    public static void InitSpringOnly<TConfigurator>() where TConfigurator : IContextConfigurator, new()
    {
        Spring.FluentContext.ContextRegistry.RegisterContext(ctx => new TConfigurator().LoadObjectDefinitions(ctx));
        Locator.Resolver = new Resolver { ApplicationContext = Spring.Context.Support.ContextRegistry.GetContext() };
        Log.Information("Spring root context created from {Configurator}", typeof(TConfigurator).Name);
    }

    /// <summary>
    /// Sets the security context for a user signed in elsewhere (single sign-on): no password is
    /// checked, the login only has to name an active user.
    /// </summary>
    public static void InitSecurity(string loginName)
    {
        var user = Security.GetUser(loginName)
                   ?? throw new UnauthorizedAccessException("No active user " + loginName);
        SetPrincipal(user);
    }

    /// <summary>
    /// Sets the security context for a user signed in with a password. A hashed password is
    /// compared with the stored hash; a plain one goes through the service's authentication
    /// filters. A wrong password leaves no user signed in and throws.
    /// </summary>
    public static void InitSecurity(string loginName, string password, bool isHashed)
    {
        ISecurityService security = Security;
        UserDto user;
        if (isHashed)
        {
            user = security.GetUser(loginName);
            var credentials = user == null ? null : security.GetUserWithCredentials(user.Id);
            if (credentials == null || string.IsNullOrEmpty(password)
                || !string.Equals(credentials.PasswordHash, password, StringComparison.Ordinal))
            {
                user = null;
            }
        }
        else
        {
            var result = security.Authenticate(loginName, password, new Dictionary<string, string>());
            user = result.IsAuthenticated ? result.User ?? security.GetUser(loginName) : null;
        }

        if (user == null)
        {
            SetPrincipal(null);
            throw new UnauthorizedAccessException("The credentials of " + loginName + " were refused");
        }
        SetPrincipal(user);
    }

    private const string IdentityStorageName = "IdentityStorage";

    private static ISecurityService Security => Locator.Get<ISecurityService>("SecurityService");

    /// <summary>
    /// The user becomes the current principal and, where the configuration keeps one, the security
    /// service's stored identity (its CurrentUser); null clears both.
    /// </summary>
    private static void SetPrincipal(UserDto user)
    {
        if (Locator.ContainsObject(IdentityStorageName))
        {
            Locator.Get<IIdentityStorage>(IdentityStorageName).Set(user);
        }
        SecurityPrincipalHelper.Context.CurrentPrincipal = user == null
            ? null
            : new GenericPrincipal(new GenericIdentity(user.Login), null);
        if (user != null)
        {
            Log.Information("Security context set for {Login}", user.Login);
        }
    }
}
