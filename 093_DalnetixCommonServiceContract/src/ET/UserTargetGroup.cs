/*
 * Maps a user-and-target pair to a set of ids using a composite key with value equality. One
 * shared instance is resolved lazily from the locator. Its indexer reads from the cached data and
 * writes through to the data adapter.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UserTargetGroupKey
    {
        public UserTargetGroupKey(Guid userid, Guid targetid)
        {
            UserId = userid;
            TargetId = targetid;
        }

        public Guid UserId { get; set; }
        public Guid TargetId { get; set; }
        /// <summary>
        /// Both ids must match. This value equality is what lets a freshly built key find an
        /// existing entry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is UserTargetGroupKey other))
                return false;

            if (UserId.Equals(other.UserId))
                return TargetId.Equals(other.TargetId);

            return false;
        }

        public override int GetHashCode()
        {
            // Summing the two hashes gives (a,b) and (b,a) the same hash. Equals still tells them
            // apart, so lookups stay correct.
            return UserId.GetHashCode() + TargetId.GetHashCode();
        }
    }

    public class UserTargetGroup : AbstractDictionaryTable<UserTargetGroupKey, HashSet<Guid>>
    {
        private static UserTargetGroup _tet;

        public static UserTargetGroup ET
        {
            get
            {
                LazyInitializer.EnsureInitialized(ref _tet, () => { return Locator.Get<UserTargetGroup>(); });
                return _tet; ;
            }
        }

        static UserTargetGroup()
        {
            StaticInitialize();
        }

        public static void StaticInitialize() { }

        /// <summary>
        /// Hides the base indexer. A missing key yields null rather than throwing.
        /// </summary>
        public new HashSet<Guid> this[UserTargetGroupKey pKey]
        {
            get
            {
                TryGetValue(pKey, out var val);
                return val;
            }
            set
            {
                // Updates the in-memory data first, then passes the same pair to the adapter with
                // a true flag; what the flag does is up to the adapter.
                Data[pKey] = value;
                DataAdapter.Set(pKey, value, true);
            }
        }
    }
}
