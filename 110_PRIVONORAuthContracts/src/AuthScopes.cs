/*
 * Scope names as strings; TenantsManage has a dotted value, while the others are single words.
 */
namespace PRIVONOR.Auth.Contracts;

public static class AuthScopes
{
    public const string Permissions = "permissions";
    public const string Login = "login";
    public const string Directory = "directory";
    public const string Sync = "sync";
    public const string TenantsManage = "tenants.manage";
}
