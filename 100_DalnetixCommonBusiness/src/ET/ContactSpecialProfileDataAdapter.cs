/*
 * Builds and caches, per ContactSpecialProfileKey, the list of dynamic-field values shown for a
 * contact, keeping them in a dictionary stored in the enumeration-table cache under CacheName. Get
 * builds a missing entry. The first lookup for a user and contact type searches the contact's
 * fields and keeps a copy as that user's template. Later lookups for that user read values field
 * by field from the template. Set overwrites an entry, Remove drops one, and Invalidate drops
 * every entry that holds a changed field, all under one static lock.
 */
using Spring.Util;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    public class ContactSpecialProfileDataAdapter : IDictionaryDataAdapter<ContactSpecialProfileKey, IList<DFItemValueDto>>
    {
        /// <summary>
        /// Static, so every instance shares this lock even when the instances use different cache
        /// names.
        /// </summary>
        private readonly static object m_sync = new object();
        public string CacheName { get; set; }
        public IList<string> AllowedKeys
        { get; set; }
        public IList<string> AllowedDataTypes
        { get; set; }
        public virtual IMaintainDynamicValuesService DFService { get; set; }
        public virtual Dalnetix.Core.Dao.IDao<Dalnetix.Core.Domain.Object001> Object001Dao { get; set; }
        public IEnumerationTableCache Cache { get; set; }
        /// <summary>
        /// Field templates per UserId, added on the first type-10 lookup for that user and never
        /// removed here, so a user's field set stays fixed for this instance's lifetime.
        /// </summary>
        protected IDictionary<Guid, IList<DFItemValueDto>> PersonItems
        { get; set; }
        protected IDictionary<Guid, IList<DFItemValueDto>> InstitutionItems
        { get; set; }
        public ContactSpecialProfileDataAdapter()
        {
            PersonItems = new Dictionary<Guid, IList<DFItemValueDto>>();
            InstitutionItems = new Dictionary<Guid, IList<DFItemValueDto>>();
        }
        /// <summary>
        /// Callers hold m_sync, because this shared dictionary is created lazily and mutated with
        /// no locking of its own.
        /// </summary>
        protected Dictionary<ContactSpecialProfileKey, IList<DFItemValueDto>> GetCachedData()
        {
            var data = Cache.Get<Dictionary<ContactSpecialProfileKey, IList<DFItemValueDto>>>(CacheName);
            if (data == null)
            {
                data = new Dictionary<ContactSpecialProfileKey, IList<DFItemValueDto>>();
                Cache.Add(data, CacheName);
            }
            return data;
        }
        /// <summary>
        /// Example: user U opens type-10 contact A. PersonItems lacks U, so SearchItems loads A's
        /// fields, the template PersonItems[U] is stored and A's list is cached. When U later opens
        /// contact B, the first branch calls GetValue for each template item against B.
        /// </summary>
        protected IList<DFItemValueDto> GetIm(ContactSpecialProfileKey key)
        {
            lock (m_sync)
            {
                var cached = GetCachedData();
                IList<DFItemValueDto> data = null;
                if (!cached.TryGetValue(key, out data))
                {
                    var contact = Object001Dao.Find(key.TargetId, false);
                    // The template branches need a stored template for this user and a contact of
                    // the matching type. A user who has only a person template and opens an
                    // institution contact falls through to the search branch.
                    if (contact != null && PersonItems.ContainsKey(key.UserId) && contact.BeTypeNumber == 10)
                    {
                        data = new List<DFItemValueDto>();
                        foreach (var item in PersonItems[key.UserId])
                        {
                            // One template item can return several values, and all of them are
                            // appended.
                            var n = DFService.GetValue(item.ItemId, key.TargetId, null, null, null, true, true, false, true, false);
                            // With no stored value, an item built from the template's identifying
                            // fields stands in, so the field still appears in the profile.
                            if (n == null || n.Count == 0)
                                n = new List<DFItemValueDto>() { new DFItemValueDto() { ItemId = item.ItemId, IsReadOnly = item.IsReadOnly, Name = item.Name, Key = item.Key } };
                            (data as List<DFItemValueDto>).AddRange(n);
                        }
                    }
                    else if (contact != null && InstitutionItems.ContainsKey(key.UserId) && contact.BeTypeNumber == (int)BeTypes.Institution)
                    {
                        data = new List<DFItemValueDto>();
                        foreach (var item in InstitutionItems[key.UserId])
                        {
                            var n = DFService.GetValue(item.ItemId, key.TargetId, null, null, null, true, true, false, true, false);
                            if (n == null || n.Count == 0)
                                n = new List<DFItemValueDto>() { new DFItemValueDto() { ItemId = item.ItemId, IsReadOnly = item.IsReadOnly, Name = item.Name, Key = item.Key } };
                            (data as List<DFItemValueDto>).AddRange(n);
                        }
                    }
                    else if (contact != null)
                    {
                        if (contact.BeTypeNumber == 10)
                        {
                            data = DFService.SearchItems(GroupType.Person, null, null, key.TargetId, true, null, true, this.AllowedKeys, false);
                            if (data != null)
                            {
                                if (this.AllowedDataTypes != null && this.AllowedDataTypes.Count > 0)
                                {
                                    // The type filter here uses exact case-insensitive equality,
                                    // and a null or empty AllowedDataTypes keeps every item.
                                    data = data.Where(x => this.AllowedDataTypes.Any(dt => dt.ToLowerInvariant() == x.DataType.ToLowerInvariant())).ToList();
                                }
                                // The template copies only the identifying fields and values. If
                                // SearchItems returns null, no template is stored and an empty
                                // profile is cached below.
                                PersonItems.Add(key.UserId, data.Select(x => new DFItemValueDto() { Values = x.Values, ItemId = x.ItemId, IsReadOnly = x.IsReadOnly, Name = x.Name, Key = x.Key }).ToList());
                            }
                        }
                        else if (contact.BeTypeNumber == (int)BeTypes.Institution)
                        {
                            data = DFService.SearchItems(GroupType.Institution, null, null, key.TargetId, true, null, true, this.AllowedKeys, false);
                            if (data != null)
                            {
                                if (this.AllowedDataTypes != null && this.AllowedDataTypes.Count > 0)
                                {
                                    data = data.Where(x => this.AllowedDataTypes.Any(dt => dt.ToLowerInvariant() == x.DataType.ToLowerInvariant())).ToList();
                                }
                                InstitutionItems.Add(key.UserId, data.Select(x => new DFItemValueDto() { Values = x.Values, ItemId = x.ItemId, IsReadOnly = x.IsReadOnly, Name = x.Name, Key = x.Key }).ToList());
                            }
                        }
                        else
                        {
                            // Other type numbers throw, and nothing is cached for the key.
                            throw new Exception("unrecognized type of " + key);
                        }
                    }
                    else
                    {
                        // Throwing leaves the cache unchanged, so the next Get for this key looks
                        // the contact up again.
                        throw new NullReferenceException("Contact is not in t0001_be table.");
                    }
                    // An empty list is cached instead of null, so a contact with no matching
                    // fields is not searched again until its entry is removed.
                    if (data == null)
                        data = new List<DFItemValueDto>();
                    // Items with no Group get a null first sort key and come before grouped items.
                    data = data.OrderBy(x => x.Group?.Sorder).ThenBy(x => x.Sorder).ToList();
                    cached[key] = data;
                }
                return data;
            }
        }
        /// <summary>
        /// Writes under m_sync, like GetIm.
        /// </summary>
        protected void SetIm(ContactSpecialProfileKey key, IList<DFItemValueDto> data)
        {
            lock (m_sync)
            {
                var cached = GetCachedData();
                cached[key] = data;
            }
        }
        /// <summary>
        /// Returns false when the key was not cached. The per-user templates are kept.
        /// </summary>
        public bool Remove(ContactSpecialProfileKey key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                var cached = GetCachedData();
                return cached.Remove(key);
            }
        }
        public IList<DFItemValueDto> Get(ContactSpecialProfileKey key)
        {
            return GetIm(key);
        }
        /// <summary>
        /// The value replaces any cached profile for the key, and later Gets return it as given.
        /// </summary>
        public bool Set(ContactSpecialProfileKey key, IList<DFItemValueDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");
            SetIm(key, value);
            return true;
        }
        /// <summary>
        /// Returns false when df or its Key is null, or when df fails the filters. Otherwise it
        /// returns true, even if no profile matched.
        /// </summary>
        public bool Invalidate(DFItemValueDto df)
        {
            if (df != null && df.Key != null)
            {
                // Here keys and data types match by case-insensitive substring. For example, an
                // AllowedKeys entry "phone" accepts the Key "MobilePhone".
                var k = this.AllowedKeys == null || this.AllowedKeys.Count == 0 || this.AllowedKeys.Any(x => df.Key.ToLowerInvariant().Contains(x.ToLowerInvariant()));
                var d = this.AllowedDataTypes == null || this.AllowedDataTypes.Count == 0 || this.AllowedDataTypes.Any(x => df.DataType.ToLowerInvariant().Contains(x.ToLowerInvariant()));
                if (k && d)
                {
                    lock (m_sync)
                    {
                        var cached = GetCachedData();
                        var removeKeys = new List<ContactSpecialProfileKey>();
                        // A profile is dropped if any of its items has an Id or ItemId equal to
                        // df.ItemId. The keys are collected first because the dictionary cannot
                        // change while it is being enumerated.
                        foreach (var item in cached)
                        {
                            if (item.Value.Any(x => x.Id == df.ItemId || x.ItemId == df.ItemId))
                            {
                                removeKeys.Add(item.Key);
                            }
                        }
                        foreach (var item in removeKeys)
                        {
                            cached.Remove(item);
                        }
                    }
                    return true;
                }
                else return false;
            }
            else return false;
        }
    }
}
