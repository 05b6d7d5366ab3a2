/*
 * Error codes as snake_case string constants. Anything that compares these codes depends on the
 * string values, so renaming a member is harmless but changing a value breaks those comparisons.
 */
namespace PRIVONOR.Auth.Contracts;

public static class AuthErrorCodes
{
    public const string ApplicationRequired = "application_required";
    public const string ClientIdTaken = "client_id_taken";
    public const string ClientSecretRequired = "client_secret_required";
    /// <summary>
    /// CodeTaken and EnrollmentCodeTaken are separate values, so matching on one does not catch the
    /// other.
    /// </summary>
    public const string CodeTaken = "code_taken";
    public const string DefinitionInUse = "definition_in_use";
    public const string DefinitionNotMultiple = "definition_not_multiple";
    public const string DomainTaken = "domain_taken";
    public const string EmailTaken = "email_taken";
    public const string EnrollmentCodeTaken = "enrollment_code_taken";
    public const string EnrollmentCodeUnavailable = "enrollment_code_unavailable";
    public const string EntraTenantRequired = "entra_tenant_required";
    public const string EntraTenantTaken = "entra_tenant_taken";
    public const string Forbidden = "forbidden";
    public const string GroupNameTaken = "group_name_taken";
    public const string GrantDefinitionRequired = "grant_definition_required";
    public const string GrantInstanceMismatch = "grant_instance_mismatch";
    /// <summary>
    /// Identity names a category rather than a specific condition, unlike the other codes here.
    /// </summary>
    public const string Identity = "identity";
    public const string InitialPasswordSharedUser = "initial_password_shared_user";
    public const string KeyApplicationPrefix = "key_application_prefix";
    public const string KeyTaken = "key_taken";
    public const string LoginTaken = "login_taken";
    public const string NotFound = "not_found";
    public const string NoTenant = "no_tenant";
    /// <summary>
    /// Conflict, Validation and NotFound are generic codes; the more specific codes above name the
    /// exact clash or missing item.
    /// </summary>
    public const string Conflict = "conflict";
    public const string Validation = "validation";
    public const string TenantCodeInvalid = "tenant_code_invalid";
    public const string TenantNotFound = "tenant_not_found";
    public const string UserAlreadyMember = "user_already_member";
    /// <summary>
    /// All five tunnel codes share the tunnel_ prefix, so they can be grouped by that prefix.
    /// </summary>
    public const string TunnelNotAvailable = "tunnel_not_available";
    public const string TunnelPublicKeyInvalid = "tunnel_public_key_invalid";
    public const string TunnelPoolExhausted = "tunnel_pool_exhausted";
    public const string TunnelRenewNotAllowed = "tunnel_renew_not_allowed";
    public const string TunnelLeasesActive = "tunnel_leases_active";
}
