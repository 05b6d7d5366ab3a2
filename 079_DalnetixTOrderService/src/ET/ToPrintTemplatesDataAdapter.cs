/*
 * Answers which print templates apply to a template ID, caching the answer at two levels in the
 * cache service. A shared dictionary, built from every template and every print template, maps
 * each template ID to its print template IDs. Get copies one entry from it into a separate cache
 * entry keyed by template and current user. The adapter is read-only: Set and Remove throw.
 */
namespace Dalnetix.TOrder.Service.ET
{
    using Dalnetix.Cache.Service.Contract;
    using Dalnetix.Core.Dao;
    using Dalnetix.Core.Dto;
    using Dalnetix.EnumerationTables;
    using Dalnetix.TOrder.Dao.Contract.Domain;
    using Dalnetix.Security.Service.Contract;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Предоставляет данные о привязке шаблонов печати к шаблонам.
    /// TO_TEMPLATE.ID -> {TO_PRINT_TEMPLATE.PRINT_TEMPLATE_ID}
    /// </summary>
    public class ToPrintTemplatesDataAdapter : IDictionaryDataAdapter<Guid, IList<Guid>>
    {
        private const string CachePrefix = "ToPrintTemplatesDataAdapter_";

        #region IoC

        public ISecurityService SecurityService { get; set; }
        public ICacheService    CacheService    { get; set; }

        public IDao<ToTemplate> ToTemplateDao { get; set; }
        public IDao<ToPrintTemplate> ToPrintTemplateDao { get; set; }

        #endregion IoC

        #region IDictionaryDataAdapter

        /// <summary>
        /// Возвращает список ID Шаблонов печати, привязанных к шаблону. 
        /// </summary>
        /// <param name="key">Id шаблона</param>
        public IList<Guid> Get(Guid key)
        {
            var userId = this.SecurityService.CurrentUser.Id;
            // The entry name joins the prefix, the template ID and the current user ID, so each
            // user gets their own copy of a template's list.
            var cachedKey = $"{CachePrefix}{key}_{userId}";

            var cacheData = this.CacheService.Get<IList<Guid>>(cachedKey);
            // When the template ID is absent from the shared dictionary, nothing is stored and
            // null is returned, so the next call repeats the lookup.
            if (cacheData == null
                && this.GetCachedToPrintTemplates().Any(a => a.Key == key))
            {
                // ToList copies the shared list, so the per-user entry is a separate list object
                // from the one inside the shared dictionary.
                cacheData = this.GetCachedToPrintTemplates().First(a => a.Key == key).Value.ToList();
                this.CacheService.Add(cacheData, cachedKey);
            }

            return cacheData;
        }

        private IDictionary<Guid, IList<Guid>> GetCachedToPrintTemplates()
        {
            // The shared dictionary lives under the prefix plus All and is rebuilt from both DAOs
            // only when that entry is missing.
            var cacheData = this.CacheService.Get<IDictionary<Guid, IList<Guid>>>($"{CachePrefix}All");
            if (cacheData == null)
            {
                // Выкачиваем все.
                // ReSharper disable once PossibleMultipleEnumeration
                var allTemplates = this.ToTemplateDao.List(true);
                // ReSharper disable once PossibleMultipleEnumeration
                var allPrintTemplates = this.ToPrintTemplateDao.List(true);
                // A print template links to a template when its ToTemplate is null or equal to it,
                // and its FsmType is null or has the template's FsmType ID; for example, a print
                // template with no ToTemplate and FSM type F1 links to every template of type F1.
                // ToDictionary throws if two templates share an ID.
                cacheData = allTemplates.ToDictionary(to => to.Id, // ReSharper disable once PossibleMultipleEnumeration
                    to => allPrintTemplates.Where(p => (p.ToTemplate == null
                                                        // шаблон совпадал
                                                        || to.Equals(p.ToTemplate))
                                                       // Тип ФСМ совпадал
                                                       && (p.FsmType == null
                                                           || to.FsmType.Id.Equals(p.FsmType.Id))).Select(p => p.PrintTemplateId)
                        .ToList() as IList<Guid>);
                this.CacheService.Add(cacheData, $"{CachePrefix}All");
            }
            return cacheData;
        }

        public bool Set(Guid key, IList<Guid> value, bool cacheonly = true)
        {
            throw new System.NotSupportedException();
        }

        public bool Remove(Guid key, bool cacheonly = true)
        {
            throw new System.NotSupportedException();
        }

        #endregion IDictionaryDataAdapter
    }
}
