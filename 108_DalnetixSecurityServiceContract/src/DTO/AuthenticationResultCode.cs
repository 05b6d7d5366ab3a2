namespace Dalnetix.Security.Service.Contract.DTO;

/// <summary>
/// Result code from the AuthenticationService.
/// </summary>
public enum AuthenticationResultCode : int
{
    /// <summary>Password is valid, authentication successful.</summary>
    Success = 0,

    /// <summary>Username not found or password incorrect.</summary>
    InvalidCredentials = 10,

    /// <summary>Account is locked.</summary>
    AccountLocked = 20,

    /// <summary>Password has expired and must be changed.</summary>
    PasswordExpired = 30,

    /// <summary>User must change password before continuing.</summary>
    MustChangePassword = 31,

    /// <summary>Device is not authorized.</summary>
    DeviceNotAuthorized = 40,

    /// <summary>A feature is disabled for this user.</summary>
    FeatureDisabled = 50,

    /// <summary>New password does not meet complexity requirements.</summary>
    PasswordComplexityError = 60,

    /// <summary>New password matches a previously-used password in history.</summary>
    PasswordHistoryReuse = 61,

    /// <summary>Password change operation failed (generic).</summary>
    PasswordChangeFailed = 62,

    /// <summary>Unknown error during authentication.</summary>
    UnknownError = 99
}
