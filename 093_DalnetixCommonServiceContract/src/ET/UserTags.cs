/*
 * Per-user tag lists keyed by user id, with one shared instance obtained lazily from the service
 * locator.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{   
    public class UserTags : AbstractDictionaryTable<Guid, IList<TagDto>>
    {
        private static UserTags _tet;
        public static UserTags ET
        {
            get
            {
                // EnsureInitialized already writes the field, so assigning its return value stores
                // the same instance again.
                _tet = System.Threading.LazyInitializer.EnsureInitialized(ref _tet, () =>
                {
                    return Locator.Get<UserTags>();
                });

                return _tet;
            }
        }
    }
}
