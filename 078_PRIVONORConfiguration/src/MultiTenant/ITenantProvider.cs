/*
 * Contract for reading, switching and listing the current tenant.
 */
namespace PRIVONOR.Configuration.MultiTenant;

public interface ITenantProvider
{
    public string GetTenant();
    public void SetTenant(string tenant);
    public List<string> ListTenants();
}
