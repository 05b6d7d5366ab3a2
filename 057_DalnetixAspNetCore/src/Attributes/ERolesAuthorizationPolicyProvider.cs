/*
 * Builds role policies on demand from names made by ERolesAttribute. Any other name, such as one
 * added with AddPolicy, goes to the default provider.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace Dalnetix.AspNetCore.Attributes
{
    public class ERolesAuthorizationPolicyProvider : DefaultAuthorizationPolicyProvider
    {
        public ERolesAuthorizationPolicyProvider(IOptions<AuthorizationOptions> options) : base(options)
        {
        }

        public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
        {
            
            if (!policyName.StartsWith(ERolesAttribute.PolicyPrefix))
            {
                return await base.GetPolicyAsync(policyName);
            }

            // Strips the prefix, splits on commas and trims each role, so a role name containing a
            // comma becomes two roles.
            var roles = policyName.Substring(ERolesAttribute.PolicyPrefix.Length).Split(',').Select(r => r.Trim()).ToArray();
            return new AuthorizationPolicyBuilder().AddRequirements(new ERolesRequirements(roles)).Build();
        }
    }

}
