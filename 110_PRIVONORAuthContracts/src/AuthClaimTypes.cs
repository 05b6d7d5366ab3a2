/*
 * Claim names used in tokens; what appears in a claim is the short string value, not the member
 * name.
 */
namespace PRIVONOR.Auth.Contracts;

public static class AuthClaimTypes
{
    public const string Subject = "sub";
    public const string Tenant = "tenant";
    public const string Environment = "env";
    public const string TenantUserId = "tuid";
    public const string SessionId = "sid";
    public const string Actor = "act";
}
