/*
 * Serves the gross-to-net module's local operations: importing discount data from uploaded bytes,
 * looking up distributors and their customer links, and listing chain and holding names. Imports
 * choose a provider class by the discount type key and hand it the raw bytes. Each import reports
 * its problems in an ImportResultDto rather than throwing. Distributor and distributor-customer
 * lookups read the cache service first and fall back to the DAOs, caching only found records.
 * Chain and holding lists come either from static module settings or from dynamic profile values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Import;
using Dalnetix.TOrder.Dao.Contract;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.GrossToNet
{
    public class G2NLocal : IG2NLocal
    {
        private const string CacheRegionName = "G2NLocal";

        private static readonly ILogger Log = Serilog.Log.ForContext<G2NLocal>();

        /// <summary>
        /// These dependencies are assigned through public setters and must be set before any method
        /// that uses them is called; none of them is checked for null here.
        /// </summary>
        public IDfValueDao DfValueDao { get; set; }
        public IDistributorDao DistributorDao { get; set; }
        public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }
        public G2NSettingProvider SettingsProvider { get; set; }
        public ICacheService CacheService { get; set; }
        public IG2NTemplateDao G2NTemplateDao { get; set; }
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }

        /// <summary>
        /// Picks one provider for the discount type, runs it, and returns a result that always
        /// carries the discount passed in. Item providers import into the given discount, so
        /// ImportedDiscounts stays unset for them. Only the planar provider fills
        /// ImportedDiscounts.
        /// </summary>
        public ImportResultDto ImportDiscountItems(G2NDiscountDto discount, byte[] data)
        {
            var result = new ImportResultDto();
            result.Discount = discount;
            ItemsProvider itemsProvider = null;
            DiscountsProvider discountsProvider = null;
            // At most one of the two provider variables is set by this switch. An unknown key adds
            // an error and returns before any data is read.
            switch (discount.Type.Key)
            {
                case "S_CORRECT_LEK":
                case "T_CORRECT_RET":
                    itemsProvider = new CorrectTransferOrder();
                    break;
                case "X_VYHODNOC_MS_SIN":
                    itemsProvider = new MarketShare();
                    break;
                case "Y_VYHODNOC_MS_SOUT":
                    itemsProvider = new MarketShareSellout();
                    break;
                case "U_VYHODNOC_ZAVOZ":
                    itemsProvider = new Zavoz();
                    break;
                case "V_VYHODNOC_SELLOUT":
                    itemsProvider = new VyhodnocSellout();
                    break;
                case "Z_ZSC_IMPORT":
                    discountsProvider = new ZscaPlanar();
                    break;
                case "1_NC_INDIVIDUAL":
                case "2_NC_RET":
                case "3_NC_HOLD":
                case "4_NC_GLOBAL":
                    itemsProvider = new NastaveniCeny();
                    break;
                case "6_FB_RET":
                case "5_FB_INDI":
                case "7_FB_HOLD":
                    itemsProvider = new FinancniBonus();
                    break;
                case "8_VYHOD_INDI":
                case "9_VYHOD_RET":
                    itemsProvider = new VyhodnoceniFB();
                    break;
                default:
                    result.Errors.Add("Tento typ slevy nepodporuje import");
                    return result;
            }

            try
            {
                // Only ArgumentException is turned into an error entry; any other exception from a
                // provider propagates to the caller.
                if (itemsProvider != null) itemsProvider.Import(discount, data);
                else if (discountsProvider != null) result.ImportedDiscounts = discountsProvider.Import(data);
            }
            catch (ArgumentException e)
            {
                result.Errors.Add(e.Message);
            }
            return result;
        }


        /// <summary>
        /// Narrower variant of ImportDiscountItems that accepts only the planar type and does not
        /// copy the discount into the result.
        /// </summary>
        public ImportResultDto ImportDiscounts(G2NDiscountDto discount, byte[] data)
        {
            var result = new ImportResultDto();
            DiscountsProvider discountsProvider;
            switch (discount.Type.Key)
            {
                case "Z_ZSC_IMPORT":
                    discountsProvider = new ZscaPlanar();
                    break;
                default:
                    result.Errors.Add("Tento typ slevy nepodporuje import");
                    return result;
            }
            try
            {
                result.ImportedDiscounts = discountsProvider.Import(data);
            }
            catch (ArgumentException e)
            {
                result.Errors.Add(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Metoda ikuje z cache dtka distributoru 
        /// </summary>
        /// <param name="distKey">idno1 dtka</param>
        /// <returns>objekt typu DistributorDto</returns>
        public DistributorDto GetDistributorFromCache(string distKey)
        {
            // Cache key is a fixed prefix plus the raw key. A key with no matching distributor is
            // not cached, so every lookup for it queries the DAO again.
            var dist = CacheService.Get<DistributorDto>("G2NLocalDistributorId_" + distKey);
            if (dist == null)
            {
                var org = DistributorDao.FindByIdno1(distKey);
                if (org != null)
                {
                    dist = org.CreateDto();
                    CacheService.Add(dist, "G2NLocalDistributorId_" + distKey, null);
                }
            }
            return dist;
        }

        /// <summary>
        /// Metoda ikuje z cache dtka napojeni distributoru
        /// </summary>
        /// <param name="distributorId">id distributoru</param>
        /// <param name="customerCode">cis_lek</param>
        /// <param name="date">datum pro ktery hledame napojeni k bernu jedna se o napojení distributoru na odběrateby ke kterým se vazaji slevy</param>
        [Transaction(ReadOnly = true)]
        public DistribInstCodeDto GetDistributorInstitutionCode(Guid distributorId, string customerCode,
            DateTime date)
        {
            // The key joins the distributor id and customer code with no separator, then adds the
            // date as "_yy-MM-dd". Time of day is dropped, so calls at different times on the same
            // day share one cache entry.
            var distributorInst =
                CacheService.Get<DistribInstCodeDto>("G2NLocalDistributorInstitutionCode_" + distributorId +
                                                     customerCode +
                                                     date.ToString("_yy-MM-dd"));
            if (distributorInst == null)
            {
                // The DAO receives the full date including its time. Whatever it finds is then
                // cached under the day-level key and returned for the rest of that day.
                var org = DistributorInstitutionCodeDao.GetDistribInstitution(distributorId, customerCode, date);
                if (org != null)
                {
                    distributorInst = org.CreateInstDto();
                    CacheService.Add(distributorInst,
                        "G2NLocalDistributorInstitutionCode_" + distributorId +
                        customerCode + date.ToString("_yy-MM-dd"),
                        null);
                }
            }
            return distributorInst;
        }

        [Transaction(ReadOnly = true)]
        public IEnumerable<DistribInstCodeDto> GetDistributorInstitutionsList(DateTime date, Guid? distributorId,
            string customerCodePart, IEnumerable<Guid> geoUnits = null, string ico = null)
        {
            // Passes null when the collation setting is absent, leaving collation to the DAO.
            string searchCollate = SysInfoTable.SEARCH_COLLATE == null ? null : SysInfoTable.SEARCH_COLLATE.Value;
            // ToList materialises the results so the query and DTO conversion run inside the
            // read-only transaction, not later during enumeration.
            return DistributorInstitutionCodeDao.FindDistribInstitution(distributorId, customerCodePart, date, geoUnits, searchCollate, ico, true).Select(x => x.CreateInstDto()).ToList();
        }

        [Transaction(ReadOnly = true)]
        public IEnumerable<DistribInstCodeDto> FindByProfileValue(Guid? distributorId, Guid profileId, string profileValue, DateTime? from, DateTime? to)
        {
            // Also materialised with ToList inside the transaction. Results bypass the cache,
            // unlike GetDistributorInstitutionCode.
            return DistributorInstitutionCodeDao.FindByProfileValue(distributorId, profileId, profileValue, from, to).Select(x => x.CreateInstDto()).ToList();
        }

        [Transaction(ReadOnly = true)]
        public IEnumerable<InstitutionDto> FindInstitutionByProfileValue(Guid profileId, string profileValue, DateTime? @from, DateTime? to)
        {
            // Returns the DAO's history rows directly, materialised so they are read within the
            // transaction.
            return DfValueDao.FindByProfileValueHistory(profileId, profileValue, @from, to).ToList();
        }

        public G2NModuleSettingDto GetG2NModuleSettings()
        {
            // Returns the provider's settings object itself, so callers share that instance.
            return SettingsProvider.Settings;
        }

        public List<string> ListChains()
        {
            // An empty Guid means no dynamic profile is configured, so the static lists are used.
            // Except also removes duplicates: Chains ["A","B","A","C"] with ExcludedChains ["C"]
            // gives ["A","B"].
            if (SettingsProvider.Settings.Chains1ProfileId == default(Guid))
            {
                return SettingsProvider.Settings.Chains.Except(SettingsProvider.Settings.ExcludedChains).ToList();
            }
            // With a profile configured, the dynamic values replace the static Chains entirely,
            // and ExcludedChains is not applied.
            var values = DynamicValuesService.GetValue(null, SettingsProvider.Settings.Chains1ProfileId, false);
            if (values != null)
            {
                return values.Values.ToList();
            }
            // A null answer from the service yields an empty list rather than null, so callers can
            // always enumerate the result.
            return new List<string>();
        }

        public List<string> ListSecondaryChain()
        {
            // Unlike ListChains there is no static fallback: an unset profile simply gives an
            // empty list.
            if (SettingsProvider.Settings.Chains2ProfileId == default(Guid))
            {
                return new List<string>();
            }

            var values = DynamicValuesService.GetValue(null, SettingsProvider.Settings.Chains2ProfileId, false);
            if (values != null)
            {
                return values.Values.ToList();
            }
            return new List<string>();
        }

        public List<string> ListHoldings()
        {
            // Same pattern as ListSecondaryChain, using the holdings profile id. Each call queries
            // the dynamic values service anew, with no caching.
            if (SettingsProvider.Settings.HoldingsProfileId == default(Guid))
            {
                return new List<string>();
            }
            var values = DynamicValuesService.GetValue(null, SettingsProvider.Settings.HoldingsProfileId, false);
            if (values != null)
            {
                return values.Values.ToList();
            }
            return new List<string>();
        }
    }
}
