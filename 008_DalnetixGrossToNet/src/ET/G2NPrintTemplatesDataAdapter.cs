/*
 * Resolves a G2N template Id, or a template type Id, to the Ids of the print templates that apply
 * to it, behind two cache layers. On first use, a single map from every template to its print
 * templates is built from both DAOs and cached for all users. Get then copies one entry of that
 * map into a cache entry keyed by the requested Id and the current user. Set and Remove always
 * throw, so the adapter is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Context;
using Spring.Context.Support;
using Dalnetix.Core;

namespace Dalnetix.GrossToNet.ET
{
    /// <summary>
    /// Datový zdroj mapující G2N šablonu (případně typ šablony) na seznam idček G2NPrintTemplatů.
    /// </summary>
    public class G2NPrintTemplatesDataAdapter : IDictionaryDataAdapter<Guid, IList<Guid>>
    {
        private const string CachePrefix = "G2NPrintTemplatesDataAdapter_";

        public ISecurityService SecurityService { get; set; }
        public ICacheService CacheService { get; set; }
        public IG2NTemplateDao G2NTemplateDao { get; set; }
        public IDao<G2NPrintTemplate> G2NPrintTemplateDao { get; set; }

        public IList<Guid> Get(Guid key)
        {
            var userId = SecurityService.CurrentUser.Id;
            // The current user's Id is part of the key, so each user gets a separate cached copy
            // of the list even though the map behind it is shared.
            var cacheKey = $"{CachePrefix}{key}_{userId}";

            var list = CacheService.Get<IList<Guid>>(cacheKey);
            if (list == null)
            {
                // FirstOrDefault over the map yields a default pair with a null Value when the key
                // is absent, so an unknown key leaves tmp null.
                var tmp = GetCachedToPrintTemplates().FirstOrDefault(a => a.Key == key).Value;
                list = tmp?.ToList();
                // Unknown keys return null without caching anything, so each later call for them
                // searches the shared map again.
                if (list == null)
                    return null;

                CacheService.Add(list, cacheKey, null);
            }

            return list;
        }

        private IDictionary<Guid, IList<Guid>> GetCachedToPrintTemplates()
        {
            var result = CacheService.Get<IDictionary<Guid, IList<Guid>>>($"{CachePrefix}All");
            if (result == null)
            {
                var g2nTemplates = G2NTemplateDao.List(true);
                var printTemplates = G2NPrintTemplateDao.List(true);

                // A print template applies to a G2N template when its G2NTemplate is null or equal
                // to it and its TemplateType is null or equal to the template's Type. A print
                // template with both null therefore appears in every list.
                result = g2nTemplates.ToDictionary(
                    to => to.Id,
                    to => (IList<Guid>)printTemplates
                        .Where(p => (p.G2NTemplate == null || to.Equals(p.G2NTemplate)) &&
                                    (p.TemplateType == null || to.Type.Equals(p.TemplateType)))
                        .Select(p => p.PrintTemplateId)
                        .ToList());

                // Šablony s templateType bez konkrétní G2NTemplate (typu)
                foreach (var bonusTemplate in printTemplates
                    .Where(x => x.G2NTemplate == null && x.TemplateType != null &&
                                g2nTemplates.All(t => t.Type.Id != x.TemplateType.Id))
                    .ToList())
                {
                    // Print templates sharing the same type are collected into one list.
                    if (result.TryGetValue(bonusTemplate.TemplateType.Id, out var existing))
                        existing.Add(bonusTemplate.PrintTemplateId);
                    else
                        result.Add(bonusTemplate.TemplateType.Id, new List<Guid> { bonusTemplate.PrintTemplateId });
                }

                // The map is cached without the user Id, so it is built once for all users.
                CacheService.Add(result, $"{CachePrefix}All", null);
            }

            return result;
        }

        public bool Set(Guid key, IList<Guid> value, bool cacheonly = true)
        {
            throw new NotSupportedException();
        }

        public bool Remove(Guid key, bool cacheonly = true)
        {
            throw new NotSupportedException();
        }
    }
}
