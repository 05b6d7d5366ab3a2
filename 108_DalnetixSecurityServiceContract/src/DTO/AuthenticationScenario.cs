namespace Dalnetix.Security.Service.Contract.DTO;

/// <summary>
/// Describes the scenario being authenticated for.
/// </summary>
public enum AuthenticationScenario
{
    /// <summary>Standard user login attempt.</summary>
    Login,

    /// <summary>Password change operation (verify current password).</summary>
    ChangePassword,

    /// <summary>Password reset operation.</summary>
    PasswordReset,

    /// <summary>SSO login validation.</summary>
    SsoLogin
}
