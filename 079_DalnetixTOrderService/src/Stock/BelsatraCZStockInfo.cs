/*
 * Supplies stock figures for a distributor found through an order template's FSM type.
 * GetDistributorByTemplate looks up the template's FSMTypeKey in the Helios module settings and
 * matches that setting's Sklad value against distributor Idno1 codes. GetStockInfo uses that
 * distributor id when the caller passes none, reads the last stock snapshot through the DAO and
 * caches the converted list for ten minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Dto.Helper;

namespace Dalnetix.TOrder.Service.Stock
{
    public class BelsatraCZStockInfo: IStockProvider
    {
        public string Name { get; set; }
        public bool StoreExactData { get { return false; } }
        protected ICacheService CacheService { get; set; }
        protected IManageOrderService OrderService { get; set; }
        protected IStockInfoDao StockInfoDao { get; set; }
        protected ISettingsProvider<HeliosModuleSettingDto> HeliosSettingsProvider;


        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId)
        {
            // Returns null when there is no template; the distributor, institution and code
            // arguments are not used.
            return templateId == null ? null : GetDistributorByTemplate(templateId);
        }

        private Guid? GetDistributorByTemplate(Guid? templateId)
        {
            if (templateId == null)
                return null;

            var template = OrderService.GetTemplate(templateId.Value);
            // An FSM type with no settings entry gives null, so the indexer below never sees an
            // unknown key.
            if (!HeliosSettingsProvider.Settings.FsmTypeSettingDictionary.ContainsKey(template.FSMTypeKey))
                return null;

            var settings = HeliosSettingsProvider.Settings.FsmTypeSettingDictionary[template.FSMTypeKey];
            // The first distributor whose Idno1 equals the configured Sklad wins; if none matches,
            // the result is null.
            return Distributors.ET.Data.FirstOrDefault(x => x.Idno1 == settings.Sklad)?.Id;
        }

        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            // A distributor id passed by the caller takes precedence; the template is consulted
            // only when it is null.
            distributorId ??= GetDistributorByTemplate(templateId);
            // This builds the same key string as DirectOrderStockInfo; with no distributor id, the
            // key is just the prefix.
            var cacheKey = "DirectOrderStockInfo" + distributorId;

            // noCache skips only the read; the fresh list is still written to the cache below.
            var stockInfo = noCache
                                ? null
                                : CacheService.Get<List<StockInfoDto>>(cacheKey);

            if (stockInfo == null)
            {
                stockInfo =
                    StockInfoDao.GetLastStockSnapshot(distributorId).Select(s => s.CreateDto()).ToList();

                CacheService.Add(stockInfo, cacheKey, DateTime.Now.AddMinutes(10));
            }

            return stockInfo;
        }
    }
}
