/*
 * Table of consumer-state entries, reached through a lazily created singleton and searched by id
 * or key.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using System.Linq;
using System.Threading;

namespace Dalnetix.CallCenter.Service.Contract.ET
{
    /// <summary>
    /// ET<ConsumerStateEnum>
    /// </summary>
    public class ConsumerStates : EnumerationTables.AbstractCollectionTable<DramerexTypeDto>
    {
        private static ConsumerStates _tet;
        public static ConsumerStates ET
        {
            get
            {
                // The first access fetches the instance from the locator, and EnsureInitialized
                // publishes one value even if threads race.
                LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ConsumerStates>());
                return _tet;
            }
        }

        public override void Initialize()
        {
        }

        public override DramerexTypeDto Lookup(DramerexTypeDto enumerationMember)
        {
            // Returns null if nothing matches and throws if two entries share the id.
            return Data.SingleOrDefault(n => n.Id == enumerationMember.Id);
        }

        public override DramerexTypeDto FindByKey(string key)
        {
            // Same as above, but by key.
            return Data.SingleOrDefault(p => p.Key == key);
        }
    }
}
