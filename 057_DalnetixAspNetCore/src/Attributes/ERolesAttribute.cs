/*
 * Encodes role names into a policy name. Example: roles Admin and User give "D3SROLES:Admin,User",
 * which ERolesAuthorizationPolicyProvider parses back.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Authorization;

namespace Dalnetix.AspNetCore.Attributes
{
    public sealed class ERolesAttribute : AuthorizeAttribute
    {
        public const string PolicyPrefix = "D3SROLES:";
        public ERolesAttribute(params string[] roles)
        {
            Policy = PolicyPrefix + String.Join(",", roles);
        }
    }
}
