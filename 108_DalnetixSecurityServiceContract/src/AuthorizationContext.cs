/*
 * Wraps a string-keyed dictionary that keeps the user's Guid under the "user" key. User reads null
 * when that entry is missing or not a Guid, and CreateWithUser builds a context that holds one.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Contract
{
    public class AuthorizationContext : Dictionary<string,object>
    {
        public Guid? User {
            get {
                object o;
                TryGetValue("user",out o);
                return o as Guid?;
            }

            set {
                this["user"] = value;
            }
        }

        public static AuthorizationContext CreateWithUser(Guid id) {
            return new AuthorizationContext()
            {
                User=id,
            };
        }
    }
}
