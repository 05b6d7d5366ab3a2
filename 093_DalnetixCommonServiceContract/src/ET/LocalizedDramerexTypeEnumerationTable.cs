/*
 * Serves as the base for DramerexTypeDto tables whose names are localized to the current culture.
 * GetData keeps a separate cached list for each culture name. On a miss it loads the list from
 * DataAdapter, replaces each Name with a resource string found by the item's Key, and stores the
 * result. Derived tables set ResourceManager and can override Localize. Entries are keyed by Key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class LocalizedDramerexTypeEnumerationTable<TSelf> : ObjectWithIdEnumerationTable<TSelf, DramerexTypeDto> where TSelf : LocalizedDramerexTypeEnumerationTable<TSelf>
    {
        /// <summary>
        /// This shared placeholder entry has Id Guid.Empty and Name SR.EmptyValue.
        /// </summary>
        public static readonly DramerexTypeDto EmptyValue = new DramerexTypeDto
                                                    {
                                                        Id = System.Guid.Empty,
                                                        Name = SR.EmptyValue
                                                    };

        public LocalizedDramerexTypeEnumerationTable()
        {
        }

        /// <summary>
        /// Resource manager, used to localize data
        /// </summary>
        public IResourceManager ResourceManager { get; set; }

        protected override string GetMemberKey(DramerexTypeDto enumerationMember)
        {
            return enumerationMember.Key;
        }

        public string GroupKey
        {
            get
            {
                // The result is null when the adapter does not implement
                // IEnumerationDataGroupAdapter.
                var groupAdapter = DataAdapter as IEnumerationDataGroupAdapter<DramerexTypeDto>;
                return groupAdapter == null
                    ? null
                    : groupAdapter.GroupKey;
            }
        }

        protected override IList<DramerexTypeDto> GetData()
        {
            // The culture read here drives Localize, while GetCacheName reads CurrentCulture again
            // to build the cache name.
            var currentCulture = CultureHelper.CultureProvider.CurrentCulture;
            var cacheName = GetCacheName();
            var data = Cache.Get<IList<DramerexTypeDto>>(cacheName);
            if(data != null)
            {
                return data;
            }
            // The lock makes this a double-checked cache. After taking _writeLock, the cache is
            // checked again, so a thread that waited does not load and localize a list that
            // another thread has just added.
            lock(_writeLock)
            {
                data = Cache.Get<IList<DramerexTypeDto>>(cacheName);
                if(data != null)
                {
                    return data;
                }
                data = DataAdapter.GetData().ToList();
                // The list is localized before Cache.Add, so readers never see it with unlocalized
                // names. ResourceManager must be set before the first load, or Localize fails on a
                // null reference.
                Localize(data, currentCulture);
                Cache.Add(data, cacheName);
            }
            return data;
        }

        protected virtual void Localize(IList<DramerexTypeDto> data, CultureInfo culture)
        {
            foreach(var dramerex in data)
            {
                // The resource name is "E_" plus the Key. For example, Key NOTE looks up E_NOTE.
                // An empty or null result keeps the adapter's Name.
                var cultureValue = ResourceManager.Localize("E_" + dramerex.Key, culture);
                if(!string.IsNullOrEmpty(cultureValue))
                {
                    dramerex.Name = cultureValue;
                }
            }
        }

        protected string GetCacheName()
        {
            var culture = CultureHelper.CultureProvider.CurrentCulture;
            // The culture name is appended to CacheName. For example, a CacheName of "Types" under
            // de-DE gives "Typesde-DE", so each culture has its own cache entry.
            return CacheName + culture.Name;
        }
    }
}
