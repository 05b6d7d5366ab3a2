/*
 * Provider collection that accepts only UserIdentityProvider instances and hands them back already
 * typed.
 */
using System.Configuration.Provider;

namespace Welvolor.Dalnetix.AdminTool.RPE.Providers
{
    public class UserIdentityProviderCollection : ProviderCollection
    {
        /// <summary>
        /// Rejects null with ArgumentNullException and any other provider type with
        /// ArgumentException before the base collection stores it.
        /// </summary>
        public override void Add(ProviderBase provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            if (!(provider is UserIdentityProvider))
                throw new ArgumentException(string.Format(SR.Provider_must_implement_type, typeof(UserIdentityProvider).ToString()), "provider");

            base.Add(provider);
        }

        /// <summary>
        /// Hides the base string indexer and casts the stored provider; Add ensures every stored
        /// item is a UserIdentityProvider, so the cast holds.
        /// </summary>
        new public UserIdentityProvider this[string name]
        {
            get { return (UserIdentityProvider)base[name]; }
        }

        public void CopyTo(UserIdentityProvider[] array, int index)
        {
            base.CopyTo(array, index);
        }
    }
}
