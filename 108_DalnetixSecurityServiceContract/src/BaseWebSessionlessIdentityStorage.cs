/*
 * Keeps the current user's identity in one of two places. When HasHttpContext is true, the
 * identity sits in MemoryCache.Default under a key built from a login name; otherwise it is the
 * User of BaseUserScopeFactory.Factory.CurrentScope. Get and Set choose the place by the same
 * test, so a value written in one mode is not seen in the other. Cache entries expire a fixed
 * Interval after each write.
 */
using System;
using System.Security.Principal;
using System.Runtime.Caching;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Security.Service.Contract
{
    /// <summary>
    /// Authentication ticket storage operation abstraction.
    /// </summary>
    public abstract class BaseWebSessionlessIdentityStorage : IIdentityStorage
    {
        protected abstract bool HasHttpContext { get; }
        protected const string CacheId = "__currentuser__{0}";

        /// <summary>
        /// Counts minutes, as ImAdd passes it to AddMinutes; the default 600 gives an absolute
        /// expiry ten hours after each write.
        /// </summary>
        public double Interval { get; set; }

        protected BaseWebSessionlessIdentityStorage()
        {
            Interval = 600;
        }

        public object Get()
        {
            if (HasHttpContext)
            {
                return ImGet();
            }
            if (BaseUserScopeFactory.Factory.CurrentScope == null) return null;
            return BaseUserScopeFactory.Factory.CurrentScope.User;
        }

        public void Set(object identity, string key = null)
        {
            if (HasHttpContext)
            {
                ImAdd(identity, key);
                return;
            }
            // Without an HTTP context the identity must be a UserDto or null, because the cast
            // throws for any other type.
            BaseUserScopeFactory.Factory.CurrentScope.User = (UserDto)identity;
        }


        protected virtual object ImGet() {
            var key = GetKey(null);
            if (key == null) return null;
            return MemoryCache.Default.Get(key);
        }

        /// <summary>
        /// With no UserDto, the key part comes from the current principal's name; a keygetter
        /// overrides either source. Login "abc" gives "__currentuser__abc", and an empty part gives
        /// a null key, which callers treat as nothing to read or write.
        /// </summary>
        protected virtual string GetKey(UserDto userdto, Func<string> keygetter = null) { 
            string keypart = userdto != null ? userdto.Login : SecurityPrincipalHelper.Context.CurrentPrincipal.GetName();
            if (keygetter != null)
            {
                keypart = keygetter();
            }
            if (string.IsNullOrEmpty(keypart)) return null;
            var key = string.Format(CacheId, keypart);
            return key;

        }

        protected virtual void ImAdd(object value, string pkey = null) {

            string key = null;
            if (string.IsNullOrEmpty(pkey))
            {
                key = GetKey(value as UserDto);
            }
            else
            {
                key = GetKey(value as UserDto, () => pkey);

            }
            if (key == null) return;
            // A null value removes the entry; its key comes from the principal's name or from
            // pkey, since there is no UserDto to take a login from.
            if (value == null)
            {
                if (MemoryCache.Default.Contains(key))
                {
                    MemoryCache.Default.Remove(key);
                }
                return;
            }
            var duration = DateTime.UtcNow.AddMinutes(Interval);
            // MemoryCache.Set replaces an existing entry, so a second Set under the same key
            // stores the newer identity.
            MemoryCache.Default.Set(key, value, duration);
        }
    }
}
