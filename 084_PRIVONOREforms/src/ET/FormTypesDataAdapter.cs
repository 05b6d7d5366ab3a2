/*
 * Builds and caches form templates keyed by type Guid. On a miss, GetIm looks the type up in
 * FormTypeDetails.ET. It then collects the distinct group boxes from the active visibility rows
 * for that type, and fills each group box with its fields from the active field links, sorted by
 * Sorder. The templates live in the shared cache under CacheName, and access to them is serialized
 * by a static lock.
 */
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.ET
{
    public class FormTypesDataAdapter : IDictionaryDataAdapter<Guid, FormTemplateDto>
    {
        protected IDramerexTypeDao DramerexTypeDao { get; set; }
        protected IDao<CoGroupBoxVisibility> CoGroupBoxVisibilityDao { get; set; }
        protected IDao<CoFieldGroupBox> CoFieldGroupBoxDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }
        /// <summary>
        /// The default name is the full type name. Changing CacheName after use points the adapter
        /// at a different dictionary, and entries stored under the old name are no longer seen.
        /// </summary>
        protected string _cachename = typeof(FormTypesDataAdapter).FullName;

        public string CacheName { get => _cachename;
            set => _cachename = value; }

        public FormTypesDataAdapter(IDramerexTypeDao dramerexType, IDao<CoGroupBoxVisibility> coGroupVisibility, IDao<CoFieldGroupBox> coFieldGroup, IEnumerationTableCache cache)
        {
            DramerexTypeDao = dramerexType;
            CoGroupBoxVisibilityDao = coGroupVisibility;
            CoFieldGroupBoxDao = coFieldGroup;
            Cache = cache;
        }

        /// <summary>
        /// Static, so it is shared by all instances even when their CacheName values differ.
        /// </summary>
        private readonly static object m_sync = new object();

        protected Dictionary<Guid, FormTemplateDto> GetCachedData()
        {

            Dictionary<Guid, FormTemplateDto> typecache = Cache.Get<Dictionary<Guid, FormTemplateDto>>(CacheName);
            if (typecache == null)
            {
                typecache = new Dictionary<Guid, FormTemplateDto>();
                Cache.Add(typecache, CacheName);
            }
            return typecache;
        }

        protected FormTemplateDto GetIm(Guid key)
        {
            lock (m_sync)
            {
                Dictionary<Guid, FormTemplateDto> typecache = GetCachedData();
                FormTemplateDto tgttype = null;
                if (!typecache.TryGetValue(key, out tgttype))
                {
                    // When this lookup yields null, nothing is cached and null is returned, so a
                    // later call tries the lookup again.
                    var beitype = FormTypeDetails.ET[key];
                    if (beitype != null)
                    {
                        FormTemplateDto tgtval = null;
                        tgtval = new FormTemplateDto();
                        tgtval.Type = beitype;
                        // The same group box can appear in several rows for one type, and the
                        // check below keeps only its first row.
                        List<CoGroupBoxVisibility> gboxes = CoGroupBoxVisibilityDao.GetActive(false).Where(x => x.CoType.Id == beitype.Id).ToList();
                        if (gboxes.Count > 0)
                        {
                            foreach (var gb in gboxes)
                            {
                                // The first row for a group box decides its Sorder, and any later
                                // rows for that group box are skipped entirely.
                                if (!tgtval.Groups.Any(x => x.Id == gb.GroupBox.Id))
                                {
                                    FormFieldGroupDto fieldgroup = new FormFieldGroupDto();
                                    fieldgroup.Id = gb.GroupBox.Id;
                                    fieldgroup.Key = gb.GroupBox.Key;
                                    fieldgroup.Name = gb.GroupBox.Name;
                                    // Row-major order: row 2, column 3 gives 203. Columns of 100
                                    // or more would overlap the next row's range.
                                    fieldgroup.Sorder = gb.Row * 100 + gb.Column;
                                    tgtval.Groups.Add(fieldgroup);
                                    // Queries the active field links again for each distinct group
                                    // box and keeps only those that belong to this group box.
                                    foreach (var field in CoFieldGroupBoxDao.GetActive(true).Where(x => x.GroupBox.Id == gb.GroupBox.Id).ToList())
                                    {
                                        FormFieldDto f = field.Field.CreateDto();
                                        f.GroupKey = gb.GroupBox.Key;
                                        f.GroupId = gb.GroupBox.Id;
                                        f.Sorder = field.Sorder;
                                        // Each value list entry is copied into a new item DTO,
                                        // with false passed as its third argument.
                                        if (field.Field.ValueList != null)
                                        {
                                            f.ValueList = new List<FormValueListItemDto>();
                                            foreach (var valueList in field.Field.ValueList)
                                            {
                                                f.ValueList.Add(new FormValueListItemDto(valueList.Label, valueList.Value, false));
                                            }
                                        }
                                        fieldgroup.Fields.Add(f);
                                    }
                                    // OrderBy is stable, so fields with equal Sorder keep the
                                    // order in which they were loaded.
                                    fieldgroup.Fields = fieldgroup.Fields.OrderBy(x => x.Sorder).ToList();
                                }
                            }
                        }
                        tgttype = tgtval;
                        // Add cannot collide, because the key was found missing while the same
                        // lock was held.
                        typecache.Add(key, tgttype);
                    }
                }
                return tgttype;
            }
        }

        protected void SetIm(Guid key, FormTemplateDto data)
        {
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }

        /// <summary>
        /// Evicts the cached template, and the next Get rebuilds it from the DAOs.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public FormTemplateDto Get(Guid key)
        {
            return GetIm(key);
        }

        /// <summary>
        /// Guid is a value type, so the key check cannot fail. The value must be non-null, and the
        /// method always returns true.
        /// </summary>
        public bool Set(Guid key, FormTemplateDto value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }

        public Guid[] GetKeys()
        {
            throw new NotImplementedException();
        }

        public FormTemplateDto[] GetValues()
        {
            throw new NotImplementedException();
        }
    }
}
