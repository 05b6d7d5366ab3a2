using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using System.Linq;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Module settings; the constructor initialises four lists, and the remaining list members
    /// start null.
    /// </summary>
    public class TOModuleSettingDto : UiSettingsDto
    {
        public TOModuleSettingDto()
        {
            this.FSMtypes = new List<FSMConfigDto>();
            this.AllowedFSMTypes = new List<Guid>();
            this.AllowedGroups = new List<Guid>();
            this.AllowedToStateIdsForCustomerCodesSearch = new List<Guid>();
        }

        public bool Recalculate { get; set; }

        public bool Revalidate { get; set; }

        public bool TodayAsDefault { get; set; }

        public bool ShowIco { get; set; }

        public bool AutoFillDistribCode { get; set; }
        // jsou povolene offline objednavky
        public bool AllowOffline { get; set; }

        /// <summary>
        /// Default #Days to fill price history filter
        /// </summary>
        public decimal HistoryDaysForTemplateFilter { get; set; }

        /// <summary>
        /// Defult #Days to fill price history for institution detail
        /// </summary>
        public int HistoryDaysForInstitutionDetail { get; set; }

        /// <summary>
        /// Profile States for disable free piecies
        /// </summary>
        public string DisableFreePiecesForProductType { get; set; }

        /// <summary>
        /// Profile Item Key for EditMode Condition  - WH ProductType When Edit Disabled Fid Discount
        /// </summary>
        public string DisableFidelityDiscountForProductType { get; set; }
        
        /// <summary>
        /// Profile state for enable/disable editing
        /// </summary>
        public string EditDisabledFidDiscountForProductTypeProfileValue { get; set; }
        /// <summary>
        /// Profile Id for enable/disable editing
        /// </summary>
        public Guid? EditDisabledFidDiscountForProductTypeProfileId { get; set; }

        public ProductPriceHistoryConfig PriceHistory { get; set; }
        public List<FSMConfigDto> FSMtypes { get; set; }
        public Object Initializer { get; set; }
        public IList<Guid> AllowedFSMTypes { get; set; }
        /// <summary>
        /// Allowed groups to list only at GroupPadding
        /// </summary>
        public IList<Guid> AllowedGroups { get; set; }
        /// <summary>
        /// Special Offer typy pro portal & standard type part.
        /// </summary>
        public IList<string> SpecialOfferTypes { get; set; }
        /// <summary>
        /// Special Offer typy pouze pro portal
        /// </summary>
        public IList<string> InfoSpecialOfferTypes { get; set; }
        /// <summary>
        /// Special Offer typy pouze pro standard TO widget
        /// </summary>
        public IList<string> WarningSpecialOfferTypes { get; set; }
        /// <summary>
        /// To States allowed for customer codes search 
        /// </summary>
        public IList<Guid> AllowedToStateIdsForCustomerCodesSearch { get; set; }
        /// <summary>
        /// bude se pouzivat kalkulacka TO i na product listu
        /// </summary>
        public bool UseCalculatorOnProductList { get; set; }

        public Guid? DistributorChainDfitem { get; set; }

        /// <summary>
        /// Price history setting for one FSM type, falling back to the module setting.
        /// </summary>
        public ProductPriceHistoryConfig GetUsePriceHistory(Guid fsmid)
        {
            // The module setting is the default; it may itself be null.
            var globalSetting = PriceHistory;

            if (this.FSMtypes != null)
            {
                // The first FSM type with a matching Id wins; a duplicate Id is ignored.
                var currentFsm = this.FSMtypes.FirstOrDefault(x => x.Id == fsmid);
                // An FSM type with a null UsePriceHistory falls back to the module setting rather
                // than overriding it.
                if (currentFsm != null && currentFsm.UsePriceHistory != null)
                {
                    globalSetting = currentFsm.UsePriceHistory;
                }
            }

            return globalSetting;
        }

        /// <summary>
        /// Roles (BasisValue2) allowed to set a due date.
        /// This is brand setting
        /// </summary>
        public List<KeyValuePair<Guid, string>> DueDateUserType { get; set; }

        /// <summary>
        /// Available State colors
        /// </summary>
        public List<KeyValuePair<Guid, string>> StateColors { get; set; }

        /// <summary>
        /// Default Item Discount for each prouct type (special offer for items without its own SpecialOffer)
        /// </summary>
        public List<KeyValuePair<string, string>> DefaultItemDiscountForProductType { get; set; }

        public string JsCustomCalculation { get; set; }

        /// <summary>
        /// Returns a clone, so changes to the result do not affect these settings.
        /// </summary>
        public UiSettingsDto GetUiSettings()
        {
            return this.Clone();
        }

        /// <summary>
        /// Produkty se zobrazuji v produktovych skupinach
        /// </summary>
        public bool ShowProductsInGroups { get; set; }

        /// <summary>
        /// Remove products that are disabled for b2b to order
        /// </summary>
        public bool RemoveB2BInactiveProducts { get; set; }

        /// <summary>
        /// Nazev skupiny pro produkty bez product listu
        /// </summary>
        public string DefaultProductGroupName { get; set; }

        /// <summary>
        /// Use ToDaySummaryService
        /// </summary>
        public bool ShowDaySummary { get; set; }
        /// <summary>
        /// Povoluje vyhledavani produktu dle idno2,nif do itemi T.O
        /// </summary>
        public bool AllowProductIdno2 { get; set; }

        /// <summary>
        /// Povoluje vyhledavani produktu dle EAN (a to nejen u modalu S&O)
        /// </summary>
        public bool AllowSearchByScan { get; set; }

        public bool AllowStockInfoWithoutDistributorCode { get; set; }

        /// <summary>
        /// Nove objednavky se plni z posledni objednavky
        /// </summary>
        public bool PopulateFromLastOrder { get; set; }

        /// <summary>
        /// Completed activities that must be under each TO
        /// </summary>
        public IList<Guid> MandatoryCompletedActivityTypesInDay { get; set; }

        public List<HistoryTranslation> HistoryTranslations { get; set; }
    }

    /// <summary>
    /// Price history access; Depth is the number of days to look back.
    /// </summary>
    public class ProductPriceHistoryConfig
    {
        /// <summary>
        /// Allowed to see the price history
        /// </summary>
        public Boolean Allowed { get; set; }
        /// <summary>
        /// Max backin time to search the history data. Days
        /// </summary>
        public Int32 Depth { get; set; }
        /// <summary>
        /// Price type: BPC, PP, ...
        /// </summary>
        public String PriceType { get; set; }
    }

    
    /// <summary>
    /// Translation of a history column for an FSM type key.
    /// </summary>
    public class HistoryTranslation
    {

        public HistoryTranslation(string fsmTypeKey, string columnKey, string translation)
        {
            this.FSMTypeKey = fsmTypeKey;
            this.ColumnKey = columnKey;
            this.Translation = translation;
        }

        public string FSMTypeKey { get; set; }
        public string ColumnKey { get; set; }
        public string Translation { get; set; }
    }
}
