/*
 * Serves a shared table from user id to that user's cars. ET resolves the instance through the
 * service locator on first access and caches it in _tet, so every later access returns the same
 * object.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.ET
{
    using Dalnetix.EnumerationTables;
    using System;
    using System.Collections.Generic;
    using Dalnetix.Core.ServiceLocator;
    using System.Threading;
    using Dalnetix.TrackingDiary.Service.Contract.Dto;

    public class UserCars : AbstractDictionaryTable<Guid, IList<CarDto>>
    {
        private static UserCars _tet;
        public static UserCars ET
        {
            // EnsureInitialized may run the factory more than once under a race, but only one
            // result is stored and returned.
            get { return LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<UserCars>()); }
        }

        static UserCars()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
    }
}
