/*
 * Maps tenant keys from the "Tenants" configuration section to their values and skips blank
 * entries. It keeps the current value per async flow and falls back to the dictionary's first
 * value.
 */
using Microsoft.Extensions.Configuration;

namespace PRIVONOR.Configuration.MultiTenant;

public class TenantMapProvider : ITenantProvider
{
    private readonly Dictionary<string, string> _tenants;
    private readonly string _defaultTenantId;
    
    private readonly AsyncLocal<string?> _currentTenant = new();

    public TenantMapProvider(IConfiguration config)
    {
        _tenants = config.GetSection("Tenants").GetChildren().Where(x => !string.IsNullOrWhiteSpace(x.Value)).ToDictionary(k => k.Key, v => v.Value!);
        // Throws if no tenant with a non-blank value is configured.
        _defaultTenantId = _tenants.Values.First();
    }

    public string GetTenant()
    {
        return _currentTenant.Value ?? _defaultTenantId;
    }

    public void SetTenant(string tenant)
    {
        // Takes a key but stores its mapped value: with Tenants:a = "x", SetTenant("a") makes
        // GetTenant return "x".
        if (!_tenants.TryGetValue(tenant, out var c))
        {
            throw new ArgumentOutOfRangeException(nameof(tenant), tenant, "Received unknown tenant");
        }

        _currentTenant.Value = c;
    }
    public List<string> ListTenants()
    {
        return _tenants.Values.ToList();
    }
}
