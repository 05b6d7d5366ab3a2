/*
 * Dictionary table of activity type defaults keyed by Guid, available as one shared instance that
 * the service locator supplies on the first read of ET.
 */
using System;
using System.Threading;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.ActivityCR.Service.Contract.ET
{
    public class DefaultUserActivityTypes : AbstractDictionaryTable<Guid, ActivityTypeDefaultsDto>
    {
        private static DefaultUserActivityTypes _tet;

        public static DefaultUserActivityTypes ET
        {
            get
            {
                // The locator is called only while _tet is null; later reads return the stored
                // instance, so replacing the locator's registration afterwards has no effect here.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<DefaultUserActivityTypes>());
                return _tet;
            }
        }

        /// <summary>
        /// The static constructor only calls the empty StaticInitialize hook.
        /// </summary>
        static DefaultUserActivityTypes()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
    }
}
