using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values.TransferOrders;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    /// <summary>
    /// Typed accessors over this module's settings XML. Scalar values are fetched and parsed anew
    /// on every get, so a changed stored value shows up at once. The composite lists (hidden
    /// controls, summaries, profitability colors, search translations, column settings) are parsed
    /// from Data once and then kept in fields. Nothing in this class clears those caches, so they
    /// keep reflecting Data as it was at first read, and every caller gets the same list instance.
    /// </summary>
    public class TransferOrdersModuleSetting : ModuleSettingVO
    {
        #region keys
        /// <summary>
        /// The string values are the stored setting names. Changing one makes the getter stop
        /// finding entries already saved under the old name. A few keys are passed as literals in
        /// the getters instead of being declared here.
        /// </summary>
        private const string MaxItemDiscountKey = "max-item-discount";

        private const string DefaultItemDiscountKey = "default-item-discount";
        private const string DefaultItemDiscountForProductTypeKey = "default-item-discount-for-product-type";
        private const string JDEPaymentTermsTypeKey = "jde-payment-terms-type";
        private const string CheckUseWarehousesCheckboxKey = "check-checkbox-use-warehouses";
        private const string ShowUseWarehousesCheckboxKey = "show-checkbox-use-warehouses";

        private const string HiddenControlsByFSMTypeKey = "hidden-controls-by-FSM-type-key";
        
        private const string ProfileIdToDisplayOnTODetailKey = "profile-id-to-display-on-TO-detail";
        
        private const string HowOldCanParentBeWhenCorrectingKey = "how-old-can-parent-be-when-correcting-in-hours";

        private const string HowOldCanParentBeWhenCorrecting_OnlyWorkingDaysKey = "how-old-can-parent-be-when-correcting-in-hours-only-working-days";
        private const string ParentStateIdsWhenCorrectingKey = "parent-state-ids-when-correcting";
        private const string ColumnsVisibleForFSMTypeKey = "columns-visible-for-FSM-Type";


        private const string ExportItemsKey = "export-items";
        private const string ExportItemsJDEKey = "export-items-JDE";
        private const string AvailablePaymentDueDateByPersonTypeKey = "payment-due-date-available-value-for-user-type";
        private const string HeaderColorForFSMTypeKey = "header-color-for-FSM-Type";
        private const string RowColorForFSMTypeKey = "row-color-for-FSM-Type";
        private const string RowColorForBrandTypeKey = "row-color-for-Brand-Type";
        private const string HighlightNewProductsKey = "highlight-new-products";
        private const string HighlightNewProductsColorKey = "highlight-new-products-color";
        private const string HighlightNewProductsAgeInDaysKey = "highlight-new-products-age-in-days-from-adddate";
        private const string HighlightTopProductsKey = "highlight-top-products";
        private const string HighlightTopProductsColorKey = "highlight-top-products-color";
        private const string HighlightTopProductsCountKey = "highlight-top-products-count";
        private const string SearchFilterAvailableConditionColumnsKey = "search-filter-available-condition-columns";
        private const string HiddenColumnsInSearchKey = "hidden-columns-in-search";
        private const string ShowParentForMotivationTypeKey = "show-parent-for-motivation-type";
        private const string ColumnsVisibleForMotivationTypeKey = "columns-visible-for-motivation-type";
        private const string FidelityDiscountEditableForMotivationTypeKey = "fidelity-discount-editable-for-motivation-type";
        private const string LoadFidelityDiscountFromParentForMotivationTypeKey = "load-fidelitydiscount-from-parent-for-motivation-type";
        private const string ExportItemsJDEShiftFromKey = "export-items-JDE-shift-from";
        private const string ExportItemsJDEShiftToKey = "export-items-JDE-shift-to";
        private const string ExportItemsJDEShiftFailedKey = "export-items-JDE-shift-failed";
        private const string ExporterTypeKey = "exporter-type";
        private const string EnableFidelDiscountWhenProfileValueIsThisKey = "enable-fidel-discount-when-profile-value-is-this";
        private const string DefaultPaymentDueDateKey = "default-payment-duedate";
        private const string LoadPiecesFromParentForMotivationTypeKey = "load-pieces-from-parent-for-motivation-type";
        private const string CalculateSummariesWithParentForFSMTypeKey = "calculate-summaries-with-parent-for-fsm-type";
        private const string Summary_Hide_PresentsValueKey = "summary-hide-presents-value";
        private const string Summary_Hide_TotalPiecesKey = "summary-hide-total-pieces";
        private const string LoadPiecesForLastNTOsKey = "load-pieces-for-last-n-tos";
        private const string LoadPiecesForLastNTOStatesKey = "load-pieces-for-last-n-tos-states";

        private const string ShowPiecesForLastNTO_ForFSMTypeKey = "show-pieces-for-last-n-tos-for-FSM-type";
        private const string RemoveFreePiecesFormulaAndAddActivationKey = "remove-free-pieces-formula-and-add-activation";
        private const string ParentFSMTypesIdsWhenCorrectingKey = "parent-fsm-types-ids-when-correcting";
        private const string PreloadPayDayForFSMtypeFromProfileIdKey = "preload-payday-for-FSM-type-from-profile-id";
        private const string AllowTOSaveWithNoProductValuesKey = "allow-to-save-with-no-product-values";
        private const string SummariesVisibleListByFSMTypeKey = "summaries-visible-by-fsm-type-list";
        private const string MaximalItemFidelityDiscountForProductTypeKey = "maximal-item-fidelity-discount-for-product-type";

        private const string DistributorProfilePairsKey = "distributor-profile-pairs";
        private const string ShowSwitchStateOnListKey = "show-switchState-on-list";

        private const string NamePartOfTemplateForWhichTheNetProfitIsCalculatedInDifferentWayKey = "name-part-of-template-with-diff-net-profit";

        private const string ExportItemsToDistributorKey = "export-to-distributor-button-visible";
        private const string DistributorExportStatesKey = "export-to-distributor-states";
        private const string DistributorExportTypesKey = "export-to-distributor-types";
        private const string DistributorExportTemplateNameKey = "export-to-distributor-template-name";
        private const string DistributorExportEmailSubjectKey = "export-to-distributor-email-subject";
        private const string ClientExportTemplateNameKey = "export-to-client-template-name";
        private const string ClientExportEmailSubjectKey = "export-to-client-email-subject";
        private const string ClientExportEmailProfileIdKey = "export-to-client-email-profile-id";

        private const string TransformProfileValueTableKey = "transform-profile-value-table";

        private const string ShowDetailInFullScreenKey = "show-detail-in-fullscreen";
        private const string RefreshAfterInstitutionChangedKey = "refresh-after-institution-changes";
        private const string WaitUntilRecalcIsDoneWhenSavingKey = "wait-until-recalc-is-done-when-saving";
        private const string SaveCalculatedDiscountKey = "save-calculated-discount";

        private const string ShowOnlyActiveTemplatesCheckboxOnTOListKey = "show-only-active-checkbox-on-to-list";
        private const string CheckedOnlyActivetemplatesCheckboxOnTOListKey = "checked-only-active-checkbox-on-to-list";
        private const string FilterTemplatesComboBySelectedTOKey = "filter-templates-combo-by-selected-to";

        private const string ClearFreePiecesIfDiscount2SetKey = "clear-free-pieces-if-discount2-set";
        private const string DisableDiscount2IfFreePiecesSetKey = "disable-discount2-if-free-pieces-set";

        private const string RefreshAfterDistributorChangedKey = "refresh-after-distributor-changes";

        private const string CopyMaximalDiscountToDiscountKey = "copy-maximal-discount-to-discount";

        private const string ShowMultiProfilesKey = "show-multiprofiles-button";
        private const string DisablePastDatesOfShipDateKey = "disable-past-dates-of-ship-date";

        private const string DisableFreePiecesForProductTypeKey = "disable-free-pieces-for-product-type-key";
        private const string DisableFidelityDiscountForProductTypeKey = "disable-fidelity-discount-for-product-type-key";

        private const string EnablePiecesAndFreePiecesEvenWhenRatiosSetKey = "enable-pieces-and-free-pieces-even-when-retios-set";

        private const string DistributorEmailTemplateNameKey = "distributor-email-template-name";
        private const string EmailSendingOnStateShift_FromAddressKey = "email-sending-on-stateshift-from-address";
        private const string EmailSendingOnStateShift_ReplyToAddressesKey = "email-sending-on-stateshift-reply-to-addresses";
        private const string EmailSendingOnStateShift_ReplyToUseRepsEmailKey = "email-sending-on-stateshift-reply-to-use-reps-email";

        private const string ProfitabilityColorsKey = "profitability-colors";
        private const string ProfitabilityHideNumberInSearchKey = "hide-profitability-numbers-in-search";
        private const string ProfitabilityDisplayColorInSearchKey = "display-profitability-as-color-in-search";

        private const string ApplyBestRatioAutomaticalyKey = "apply-best-ratio-automaticaly";

        private const string ValidateDiscountByMaximalDiscountKey = "validate-discount-by-max-discount";
        private const string EnablePayDayChangeAfterLoadingFromProfileKey = "enable-payday-change-after-loading-from-profile";
        private const string ProfilesForExporListKey = "profiles-for-export";
        private const string SuspendRefresingAfterMotivationChangeKey = "suspend-refresh-after-motivation-change";
        private const string UseTONumberAsFileNameForTemplateExportKey = "use-to-number-as-filename-for-template-export";
        private const string LastNProductPricesOnDetailKey = "last-n-product-prices-on-detail";
        private const string LoadLastNProductPricesOnDetailKey = "load-last-n-product-prices-on-detail";
        private const string CopyPrefilledPiecesToPieces2Key = "copy-prefilled-pieces-to-pieces2";
        private const string ExportExcelRowNumberWithSummariesKey = "export-excel-row-number-with-summaries";

        private const string Config_DuplicateToStatesForDaysOnlyKey = "config-display-day-only-in-states-search";

        private const string EditDisabledFidelityDiscountForProductType_ProfileValueKey = "edit-disabled-fid-discount-for-product-type-profile-value";
        private const string EditDisabledFidelityDiscountForProductType_ProfileIdKey = "edit-disabled-fid-discount-for-product-type-profile-id";
        private const string ExportButtonAliasInTODetailKey = "export-button-alias-in-to-detail";
        private const string SearchColumnTranslationsKey = "search-column-translation-override";
        private const string BestRatio_DontClearDiscountKey = "best-ratio-do-not-clear-discount";
        private const string ShowWpfFormForDetailKey = "show-wpf-form-for-detail";

        private const string ProfileForCanvasPromoGroupsExclusivityKey = "profile-for-canvas-promogroups-exclusivity";
        private const string WPF_TemplatePrefixKey = "wpf-template-prefix";
        private const string StockInfo_DisplayInStatesKey = "stock-info-display-in-states";
        private const string StockInfo_LoadWithoudDistributorKey = "stock-info-display-without-distributor";
        private const string UseDefaultDiscountAsMaxForFSMTypesKey = "use-default-discount-as-max-for-fsm-types";
        private const string CheckStocksOnServerKey = "check-stocks-on-server";
        private const string CheckStocksAlsoLocalyKey = "check-stocks-also-localy";
        private const string ValidateDiscount2ByMaximalDiscount2Key = "validate-discount2-by-max-discount2";
        private const string Priority_BoundedProfileKey = "priority-bound-profile";
        private const string Priority_ValuesEnablingShippingDateKey = "priority-values-enabling-shipping-date";
        private const string ValidateDistributorCodeBeforeSaveKey = "validate-distributors-code-before-save";
        private const string ValidatePharmacistBeforeSaveKey = "validate-pharmacist-before-save";
        private const string CutomNumberingKey_Key = "custom-numbering-key";
        private const string ValidateGridOnTheFlyKey = "validate-grid-on-the-fly";

        private const string WpfForForbiddenForFSMTypesKey = "wpf-form-forbidden-for-fsm-types-list";
        private const string NotificationStateIdsKey = "notification-state-ids";
        private const string PivotEnabledKey = "pivot-enabled";

        private const string LoadStockAfterInstitutionChangedKey = "load-stock-after-institution-changed";
        private const string HighlightMixProductsColorKey = "highlight-mix-products-color";
        private const string UseNewSearchMethodKey = "use-new-search-method";
        private const string DisableDefaulTodayOnShipDateKey = "disable-default-today-on-shipping-date";
        private const string UseMaxDiscountForDiscountForFSMTypesKey = "use-max-discount-for-discount-for-fsm-types";
        private const string LoadMinimalStocksKey = "load-minimal-stocks";
        private const string DisableProductBasedOnMinimalStockKey = "disable-product-based-on-minimal-stock";

        private const string UseGlobalDiscountAsGlobalDiscountNonLegEditorKey = "use-global-discount-as-global-discount-nonleg-editor";

        private const string AllowLoadG2NDetailsForItemsKey = "allow-load-g2n-details-for-items";
        private const string HideB2BInactiveProductsKey = "hide-b2b-inactive-products";

        private const string AvailableSequenceLengthOptionsKey = "available-sequence-length-options";
        private const string ShowDeliveriesButtonKey = "show-deliveries-button";
        private const string KeepPiecesAfterTemplateChangeKey = "keep-pieces-after-template-change";
        private const string ValidateGridOnTheFly_ExcludePiecesInStatesKey = "validate-on-the-fly-exclude-pieces-in-states";

        private const string ReloadStocksAfterTemplateChangeKey = "reload-stocks-after-template-change";
        private const string ReloadStocksOnInitialLoadKey = "reload-stocks-on-initial-load";

        private const string PharmacistPersonTypeKeyKey = "pharmacist-person-type-key";

        private const string VoucherEdit_ProductGroupFilterKey = "voucher-edit-product-group-filter";

        private const string UseVirtualWarehouseKey = "use-virtual-warehouse";

        private const string RestrictNote2ByVoucherEditRoleKey = "restrict-note2-by-voucher-edit";
        private const string RestrictIncidentComboByVoucherEditRoleKey = "restrict-incident-by-voucher-edit";

        private const string IncidentEmail_FROM_Key = "incident-email-from";
        private const string IncidentEmail_CC_Key = "incident-email-cc";
        private const string IncidentEmail_BCC_Key = "incident-email-bcc";
        private const string IncidentEmail_TemplateNameKey = "incident-email-template-name";
        private const string IncidentEmail_TestAddress_Key = "incident-email-test";

        private const string ShowDetailNonModalKey = "show-detail-non-modal";
        private const string PreloadLastUsedDistributorKey = "preload-last-used-distributor";
        private const string DefferedCheckboxRestrectedByRoleForTemplatesKey = "deffered-restrected-by-role-for-templates";
        private const string ExporterContentProducerType_Key = "exporter-content-producer-type";

        #endregion
        #region fields
        private List<HideControl> _HiddenControlsByFSMType;
        private List<TODetailSummarySetting> _summariesVisibleListByFSMType;
        private List<TODetailProfitabilityColorSetting> _ProfitabilityColorsByFSMType;
        private List<SearchColumnTranslation> _searchColumnTranslations;
        /// <summary>
        /// Cache keyed by element name, shared by ColumnsVisibleForFSMType and
        /// ColumnsVisibleForMotivationType. Each name is parsed once, and the same list instance is
        /// handed out afterwards, so a caller that changes it changes what every later caller sees.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<string, TODetailColumnSetting>>> _keyDictionaryStringTODetailColumnSetting = new Dictionary<string, List<KeyValuePair<string, TODetailColumnSetting>>>();
        #endregion
        #region properties
        public override string SettingsKey { get { return "TRANSFERORDERS_SETTINGS"; } }

        public decimal MaxItemDiscount
        {
            get
            {
                var value = GetValue(MaxItemDiscountKey);
                // A missing key gives 0, the same as a stored "0", so an unset maximum cannot be
                // told apart from a zero one. decimal.Parse here uses the current thread culture,
                // unlike the profitability levels, which are parsed with the invariant culture.
                return value == null ?  0 : decimal.Parse(value);
            }
            set
            {
                SetValue(MaxItemDiscountKey, value);
            }
        }

        public decimal DefaultItemDiscount
        {
            get
            {
                var value = GetValue(DefaultItemDiscountKey);

                // A missing key returns -1 rather than 0, so an explicit zero discount stays
                // distinguishable from no configured default.
                return value == null ? -1 : decimal.Parse(value);
            }
            set
            {
                SetValue(DefaultItemDiscountKey, value);
            }
        }
        public bool CheckUseWarehousesCheckbox
        {
            get
            {
                var value = GetValue(CheckUseWarehousesCheckboxKey);
                // Only null falls back to false. A stored empty or non-boolean value such as "1"
                // or "yes" throws FormatException from bool.Parse, which accepts only "true" or
                // "false" in any case, with surrounding whitespace. The other bool getters written
                // this way behave the same.
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(CheckUseWarehousesCheckboxKey, value);
            }
        }

        public bool ShowUseWarehousesCheckbox
        {
            get
            {
                var value = GetValue(ShowUseWarehousesCheckboxKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ShowUseWarehousesCheckboxKey, value);
            }
        }

        /// <summary>
        /// returns list of default item discount values for each product type
        /// for unisned types is default itemdiscount used
        /// </summary>
        public List<KeyValuePair<string, string>> DefaultItemDiscountForProductType
        {
            get
            {
                // Each get builds a new list, so callers may change it without affecting the
                // settings.
                return GetKeyValuePairValue(DefaultItemDiscountForProductTypeKey).ToList();
            }
            set
            {
            }
        }

        /// <summary>
        /// List of mappings to json keys
        /// Key - name of product type in U2I
        /// Value - name of value under which the option is stored in the JSON
        /// </summary>
        public List<KeyValuePair<string, string>> JDEPaymentTermsType
        {
            get
            {
                return GetKeyValuePairValue(JDEPaymentTermsTypeKey).ToList();
            }
        }

        /// <summary>
        /// returns list of which controls should be hidden by fsmType
        /// key:
        ///     new-record ... when new record is created
        ///     existing-record ... when opened existing
        ///     display-noninteractive ... list of controls, which should be visible, but noninteractive
        /// value: either list of controls, separated by comma, or if key is new-record or existing-record, it can be new-record or existing-record to show that section
        ///     controls is in form: {controlName}{constrolVersionSymbol}, e.g. b2bSalesProductionColumn.welvolor, datepk_shippDate.welvolor
        /// overrideRole:
        ///     If user is in this role, the controls defined in value will not be hidden despite the section (new-record, existing-record)
        /// </summary>
        public List<HideControl> HiddenControlsByFSMType
        {
            get
            {
                // Parsed once on first access and cached, so later edits to Data are not picked up
                // by this property.
                if (_HiddenControlsByFSMType == null)
                {
                    var el = Data.Root.Element(HiddenControlsByFSMTypeKey);

                    // Every descendant element at any depth becomes an entry, not only direct
                    // children. The "key" attribute is mandatory: an element without it throws
                    // NullReferenceException. Missing "value" and "override-role" attributes
                    // become empty strings.
                    _HiddenControlsByFSMType = el == null ? new List<HideControl>() : el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new HideControl(keyEl.Attribute("key").Value, keyEl.Attributes().Any(p => p.Name == "value") ? keyEl.Attribute("value").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "override-role") ? keyEl.Attribute("override-role").Value : "")).ToList();
                }
                return _HiddenControlsByFSMType;
            }
        }

        /// <summary>
        /// returns dictionary of profiles id by FSM type, which shold be displayed on TO detail
        /// if template has more than one fsmTypes, will the value of profile of the first fsm type found in this set be takne in account
        /// </summary>
        public List<KeyValuePair<string, string>> ProfileToDisplayOnDetailByFSMType
        {
            get
            {
                return GetKeyValuePairValue(ProfileIdToDisplayOnTODetailKey).ToList();
            }
            set
            {
            }
        }

        /// <summary>
        /// how old can parent be when new correction to_is to be created from it
        /// if value is 0 parent can't be older than 1 day
        /// if value is -1 and there is any correction, then no new correction is allowed
        /// </summary>
        public int AgeOfParentWhenCreatingCorrectionTransferInHours
        {
            get
            {
                var value = GetValue(HowOldCanParentBeWhenCorrectingKey);

                // A missing key yields -1, which the summary above treats as forbidding a new
                // correction once any correction exists.
                return value == null ? -1 : int.Parse(value);
            }
            set
            {
                SetValue(HowOldCanParentBeWhenCorrectingKey, value);
            }
        }

        /// <summary>
        /// How much time has to be between transfer order created and its correction, if it would be work-hours or workdays.
        /// For example: 
        /// TO1 is created 1.11.2022 at 22:00:00. 
        /// TO2 is correction of TO1 created 4.11.2022 at 6:00:00. 
        /// 2.11.2022 is weekend (Saturday and Sunday), then TO2 was created after 1 day with only-working-day, and before weekend without only-working-days.
        /// (Also there should be configured Work-time and called CalendarsWB.UpdateWorkingTimes for proper funcionality).
        /// </summary>
        public bool AgeOfParentWhenCreatingCorrectionTransfer_OnlyWorkingDays
        {
            get
            {
                var value = GetValue(HowOldCanParentBeWhenCorrecting_OnlyWorkingDaysKey);

                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(HowOldCanParentBeWhenCorrecting_OnlyWorkingDaysKey, value);
            }
        }

        /// <summary>
        /// returns list of state ids, of which at least one is required to be the current state of parent
        /// </summary>
        public List<TOtemplateInstanceStateTypeVO> ParentStatesForCorrectionTransfer
        {
            get
            {
                // Wraps each stored id in a new state VO on every call, and the result is a fresh
                // list.
                return new List<TOtemplateInstanceStateTypeVO>(GetIdListValue(ParentStateIdsWhenCorrectingKey).Select(p => new TOtemplateInstanceStateTypeVO(p)));
            }
            set
            {
                SetValue(ParentStateIdsWhenCorrectingKey, value);
            }
        }

        /// <summary>
        /// returns list of fsm type ids, of which parent fsmType has to be to enable new correction button
        /// </summary>
        public List<TOtemplateFSMTypeVO> ParentFSMTypesFroCorrectionTransfer
        {
            get
            {
                return new List<TOtemplateFSMTypeVO>(GetIdListValue(ParentFSMTypesIdsWhenCorrectingKey).Select(p => new TOtemplateFSMTypeVO(p)));
            }
            set
            {
                SetValue(ParentFSMTypesIdsWhenCorrectingKey, value);
            }
        }

        /// <summary>
        /// key - FSM type id
        /// value - list of columns with attributes
        ///             visible      - whether the colums should be visible
        ///             sorder       - X position of column,  if specified, is showed later, X 30 means reduce TemplateGuid ID, locked position
        ///             editable     - whether the column should be enabled
        ///             backColor    - how the header should be colored. can be name or hex, like Blue or #0000FF
        ///             formula      - contains multiplication will be applied in grid, for specified column; example: column Pieces calculates the Qty_To_Order column, so the formula will be [Qty_To_Order]*12
        ///             delayFormula - applies formula only when row has been refreshed, formula still in single transacion
        ///             formulaGroup - name of group, where formula will be applied as well to other columns in group; prevents looping, if applies and change value, applies cange first; nested group is not supported
        ///                              !!! not supported yet !!!
        ///             allow-negative - false by default. If set to true, allow column to have negative value. !! only with formula !!
        /// </summary>
        public List<KeyValuePair<string, TODetailColumnSetting>> ColumnsVisibleForFSMType
        {
            get
            {
                return GetKeyDictionaryStringTODetailColumnSetting(ColumnsVisibleForFSMTypeKey);
            }
            set
            {
            }
        }
        /// <summary>
        /// determines whether the export items button is visible
        /// </summary>
        public bool ExportItems
        {
            get
            {
                var value = GetValue(ExportItemsKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ExportItemsKey, value);
            }
        }

        /// <summary>
        /// determines whether the export items button is visible
        /// </summary>
        public bool ExportItemsJDE
        {
            get
            {
                var value = GetValue(ExportItemsJDEKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ExportItemsJDEKey, value);
            }
        }

        public string ExportItemsJDEShiftFrom
        {
            get
            {
                return GetValue(ExportItemsJDEShiftFromKey);
            }
            set
            {
                SetValue(ExportItemsJDEShiftFromKey, value);
            }
        }

        public string ExportItemsJDEShiftTo
        {
            get
            {
                return GetValue(ExportItemsJDEShiftToKey);
            }
            set
            {
                SetValue(ExportItemsJDEShiftToKey, value);
            }
        }

        public string ExportItemsJDEShiftFailed
        {
            get
            {
                return GetValue(ExportItemsJDEShiftFailedKey);
            }
            set
            {
                SetValue(ExportItemsJDEShiftFailedKey, value);
            }
        }

        public string ExporterType
        {
            get
            {
                return GetValue(ExporterTypeKey);
            }
            set
            {
                SetValue(ExporterTypeKey, value);
            }
        }

        /// <summary>
        /// returns list of Payment Term options available for person with key value, if person has more than one of person key specified in the key
        /// perosn with multiple types inherits all the available values in the specified
        /// </summary>
        public List<KeyValuePair<string, string>> AvailablePaymentDueDateByPersonType
        {
            get
            {
                return GetKeyValuePairValue(AvailablePaymentDueDateByPersonTypeKey).ToList();
            }
            set { }
        }

        /// <summary>
        /// returns list of header background color, sorted by fstType
        /// </summary>
        public List<KeyValuePair<string, string>> HeaderColorForFSMType
        {
            get
            {
                return GetKeyValuePairValue(HeaderColorForFSMTypeKey).ToList();
            }
            set { }
        }

        /// <summary>
        /// returns list of row color for TO item, sorted by fstType
        /// </summary>
        public List<KeyValuePair<string, string>> RowColorForFSMType
        {
            get
            {
                return GetKeyValuePairValue(RowColorForFSMTypeKey).ToList();
            }
            set { }
        }

        /// <summary>
        /// returns list of row color for TO item, sorted by BrandType key
        /// </summary>
        public List<KeyValuePair<string, string>> RowColorForBrandType
        {
            get
            {
                return GetKeyValuePairValue(RowColorForBrandTypeKey).ToList();
            }
            set { }
        }

        /// <summary>
        /// determines whether new Products should be highlighted
        /// </summary>
        public bool HighlightNewProducts
        {
            get
            {
                var value = GetValue(HighlightNewProductsKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(HighlightNewProductsKey, value);
            }
        }

        /// <summary>
        /// determines color of new Products background
        /// </summary>
        public string HighlightNewProductsColor
        {
            get
            {
                return GetValue(HighlightNewProductsColorKey);
            }
            set
            {
                SetValue(HighlightNewProductsColorKey, value);
            }
        }

        /// <summary>
        /// determines for what time highlight new Products
        /// </summary>
        public int HighlightNewProductsAgeInDays
        {
            get
            {
                var value = GetValue(HighlightNewProductsAgeInDaysKey);
                return value == null ? -1 : int.Parse(value);
            }
            set
            {
                SetValue(HighlightNewProductsAgeInDaysKey, value);
            }
        }


        /// <summary>
        /// determines whether TOP Products (sorted by TransferedAmout and Ratios of Pieces and FreePieces) should be highlighted
        /// </summary>
        public bool HighlightTopProducts
        {
            get
            {
                var value = GetValue(HighlightTopProductsKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(HighlightTopProductsKey, value);
            }
        }

        /// <summary>
        /// determines color of TOP Products background
        /// </summary>
        public string HighlightTopProductsColor
        {
            get
            {
                return GetValue(HighlightTopProductsColorKey);
            }
            set
            {
                SetValue(HighlightTopProductsColorKey, value);
            }
        }

        /// <summary>
        /// determines how many Top Products to display in Grid
        /// </summary>
        public int HighlightTopProductsCount
        {
            get
            {
                var value = GetValue(HighlightTopProductsCountKey);
                return value == null ? -1 : int.Parse(value);
            }
            set
            {
                SetValue(HighlightTopProductsCountKey, value);
            }
        }

        /// <summary>
        /// returns list of columns which can be used to filter ins rearch
        /// </summary>
        public Dictionary<string, string> SearchFilterAvailableConditionColumns
        {
            get
            {
                // ToDictionary throws ArgumentException if the same key is stored twice.
                return GetKeyValuePairValue(SearchFilterAvailableConditionColumnsKey).ToDictionary(p => p.Key, k => k.Value);
            }
            set
            {
            }
        }

        /// <summary>
        /// returns list of the names of columns which will be hidden in detail grid, and their values will be saved in this column
        /// </summary>
        public List<string> HiddenColumnsInSearch
        {
            get
            {
                // Copies the stored list, so changes to the returned list do not reach the
                // settings.
                return new List<string>(GetKeyListValue(HiddenColumnsInSearchKey));
            }
            set
            {
                SetValue(HiddenColumnsInSearchKey, value);
            }
        }

        /// <summary>
        /// key - motivation type id
        /// value - true/false, whether parent should be retrieved, if motivation is selected
        /// </summary>
        public Dictionary<string, bool> ShowParentForMotivationType
        {
            get
            {
                // A duplicate key throws ArgumentException, and a value other than "true" or
                // "false" throws FormatException, on every read of this property.
                return GetKeyValuePairValue(ShowParentForMotivationTypeKey).ToDictionary(p => p.Key, k => bool.Parse(k.Value));
            }
        }

        /// <summary>
        /// key - motivation type id
        /// value - list of columns with attributes
        ///             visible   - whether the colums should be visible
        ///             sorder    - which position in file the colums will be written, if specified
        ///             editable  - whether the column should be enabled
        ///             backColor - how the header should be colored. can be name or hex, like Blue or #0000FF
        /// </summary>
        public List<KeyValuePair<string, TODetailColumnSetting>> ColumnsVisibleForMotivationType
        {
            get
            {
                return GetKeyDictionaryStringTODetailColumnSetting(ColumnsVisibleForMotivationTypeKey);
            }
        }

        /// <summary>
        /// key - motivation type id
        /// value - true/false, whether Fidelity Discount should be editable
        /// </summary>
        public Dictionary<string, bool> FidelityDiscountEditableForMotivationType
        {
            get
            {
                return GetKeyValuePairValue(FidelityDiscountEditableForMotivationTypeKey).ToDictionary(p => p.Key, k => bool.Parse(k.Value));
            }
        }
        /// <summary>
        /// key - motivation type id
        /// value - true/false, whether Fidelity Discount should be loaded from parent, if motivation is selected
        /// will be loaded only if the discount is not greater than maximal fidelity discount (Maximal discount enabled to profile for FSMType)
        /// </summary>
        public Dictionary<string, bool> LoadFidelityDiscountFromParentForMotivationType
        {
            get
            {
                return GetKeyValuePairValue(LoadFidelityDiscountFromParentForMotivationTypeKey).ToDictionary(p => p.Key, k => bool.Parse(k.Value));
            }
        }

        /// <summary>
        /// key - field number, to which the profile value would be applied
        /// value - the value which is required to be selected
        /// </summary>
        public Dictionary<string, string> EnableFidelDiscountWhenProfileValueIsThis
        {
            get
            {
                return GetDictionaryValue(EnableFidelDiscountWhenProfileValueIsThisKey);
            }
        }

        /// <summary>
        /// default date for payment due date combox
        /// value has to be parseable to DateTime, otherwise will be ignored
        /// </summary>
        public string DefaultPaymentDueDate
        {
            get
            {
                return GetValue(DefaultPaymentDueDateKey);
            }
        }

        /// <summary>
        /// when new transfer is beeing created, load from parent quantity fields when the value of field Motivation equals to value configured
        /// </summary>
        public List<string> LoadPiecesFromParentForMotivationType
        {
            get
            {
                return new List<string>(GetKeyListValue(LoadPiecesFromParentForMotivationTypeKey));
            }
            set
            {
                SetValue(LoadPiecesFromParentForMotivationTypeKey, value);
            }
        }

        /// <summary>
        /// list of what FSMTypes shoud have the subtotal display sum on parent together
        /// </summary>
        public List<string> CalculateSummariesWithParentForFSMType
        {
            get
            {
                return new List<string>(GetKeyListValue(CalculateSummariesWithParentForFSMTypeKey));
            }
            set
            {
                SetValue(CalculateSummariesWithParentForFSMTypeKey, value);
            }
        }
        /// <summary>
        /// hides the field on detail
        /// </summary>
        public bool Summary_Hide_TotalPieces
        {
            get
            {
                var value = GetValue(Summary_Hide_TotalPiecesKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(Summary_Hide_TotalPiecesKey, value);
            }
        }

        /// <summary>
        /// hides the field on detail
        /// </summary>
        public bool Summary_Hide_PresentsValue
        {
            get
            {
                var value = GetValue(Summary_Hide_PresentsValueKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(Summary_Hide_PresentsValueKey, value);
            }
        }

        /// <summary>
        /// On distributor change, regardless motivation type, loads in n grid column Historical Discount_cumith the last n TOs for current profile's profileValueHistory
        /// </summary>
        public int LoadPiecesForLastNTOs
        {
            get
            {
                var value = GetValue(LoadPiecesForLastNTOsKey);
                return value == null ? -1 : int.Parse(value);
            }
            set
            {
                SetValue(LoadPiecesForLastNTOsKey, value);
            }
        }

        /// <summary>
        /// specifies in which states the Discount History will be loaded (from actual transfers)
        /// </summary>
        public List<TOtemplateInstanceStateTypeVO> LoadPiecesForLastNTOStates
        {
            get
            {
                return new List<TOtemplateInstanceStateTypeVO>(GetIdListValue(LoadPiecesForLastNTOStatesKey).Select(p => new TOtemplateInstanceStateTypeVO(p)));
            }
            set
            {
                SetValue(LoadPiecesForLastNTOStatesKey, value);
            }
        }

        /// <summary>
        /// whether prefilled free pieces (by last n works) formula will be considered to the columns grid by FSMType (by all)
        /// </summary>
        public List<string> ShowPiecesForLastNTO_ForFSMType
        {
            get
            {
                return new List<string>(GetKeyListValue(ShowPiecesForLastNTO_ForFSMTypeKey));
            }
            set
            {
                SetValue(ShowPiecesForLastNTO_ForFSMTypeKey, value);
            }
        }
        
        /// <summary>
        /// true -> formula for free pieces will be removed and will be added controls for maximal fidelity discount (Fidelity_Result) and activated or not (Conditions_Fulfilled)
        /// if false or not specified, the application will work and show formulas as usual
        /// </summary>
        public bool RemoveFreePiecesFormulaAndAddActivation
        {
            get
            {
                var value = GetValue(RemoveFreePiecesFormulaAndAddActivationKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(RemoveFreePiecesFormulaAndAddActivationKey, value);
            }
        }

        /// <summary>
        /// by which profileId the PayDay is to be loaded according to the FSMType
        /// </summary>
        public Dictionary<string, string> PreloadPayDayForFSMtypeFromProfileId
        {
            get
            {
                return GetKeyValuePairValue(PreloadPayDayForFSMtypeFromProfileIdKey).ToDictionary(p => p.Key, k => k.Value);
            }
        }

        /// <summary>
        /// Reads the element named by name and turns each descendant element into a
        /// key/column-setting pair, caching the result per name. Duplicate keys are kept as
        /// separate pairs, which is why a list of pairs is returned rather than a dictionary. An
        /// element without a "key" attribute throws NullReferenceException.
        /// </summary>
        private List<KeyValuePair<string, TODetailColumnSetting>> GetKeyDictionaryStringTODetailColumnSetting(string name)
        {
            // Only the first call for a name parses. The check also keeps Add from throwing on a
            // second call with the same name.
            if (!_keyDictionaryStringTODetailColumnSetting.ContainsKey(name))
            {
                var el = Data.Root.Element(name);
                // Defaults for absent attributes: value "", editable and tabStop null (not set,
                // which is distinct from false), sorder int.MinValue, backColor "Transparent",
                // formula "-1", delayFormula false, visible true, allow-negative and negative-only
                // false, and "" for the rest. Boolean attributes are true only when their
                // lower-cased text is "true", so a misspelt value reads as false instead of
                // throwing. sorder goes through int.Parse and throws on a non-integer.
                var list = el == null ? new List<KeyValuePair<string, TODetailColumnSetting>>() : el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new KeyValuePair<string, TODetailColumnSetting>(keyEl.Attribute("key").Value,
                    new TODetailColumnSetting(
                        keyEl.Attributes().Any(p => p.Name == "value") ? keyEl.Attribute("value").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "editable") ? keyEl.Attribute("editable").Value.ToLower() == "true" : default(bool?),
                        keyEl.Attributes().Any(p => p.Name == "sorder") ? int.Parse(keyEl.Attribute("sorder").Value) : int.MinValue,
                        keyEl.Attributes().Any(p => p.Name == "backColor") ? keyEl.Attribute("backColor").Value : "Transparent",
                        keyEl.Attributes().Any(p => p.Name == "tabStop") ? keyEl.Attribute("tabStop").Value.ToLower() == "true" : default(bool?),
                        keyEl.Attributes().Any(p => p.Name == "formula") ? keyEl.Attribute("formula").Value : "-1",
                        keyEl.Attributes().Any(p => p.Name == "delayFormula") ? keyEl.Attribute("delayFormula").Value.ToLower() == "true" : false,
                        keyEl.Attributes().Any(p => p.Name == "formulaGroup") ? keyEl.Attribute("formulaGroup").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "setFormulaGroup") ? keyEl.Attribute("setFormulaGroup").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "visible") ? keyEl.Attribute("visible").Value.ToLower() == "true" : true,
                        keyEl.Attributes().Any(p => p.Name == "columnLabel") ? keyEl.Attribute("columnLabel").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "allow-negative") ? keyEl.Attribute("allow-negative").Value.ToLower() == "true" : false,
                        keyEl.Attributes().Any(p => p.Name == "negative-only") ? keyEl.Attribute("negative-only").Value.ToLower() == "true" : false,
                        keyEl.Attributes().Any(p => p.Name == "required-role") ? keyEl.Attribute("required-role").Value : ""
                        )
                    )).ToList();

                _keyDictionaryStringTODetailColumnSetting.Add(name, list);
            }
            return _keyDictionaryStringTODetailColumnSetting[name];
        }

        /// <summary>
        /// determines whether user can save TO without any product entered
        /// </summary>
        public bool AllowTOSaveWithNoProductValues
        {
            get
            {
                var value = GetValue(AllowTOSaveWithNoProductValuesKey);
                // A missing key means saving is allowed; only an explicit "false" forbids it.
                return value == null ? true : bool.Parse(value);
            }
            set
            {
                SetValue(AllowTOSaveWithNoProductValuesKey, value);
            }
        }

        /// <summary>
        /// determines whether summaries will be visible (displays in footer) by FSM type
        /// </summary>
        public List<TODetailSummarySetting> SummariesVisibleListByFSMType
        {
            get
            {
                if (_summariesVisibleListByFSMType == null)
                {
                    var el = Data.Root.Element(SummariesVisibleListByFSMTypeKey);
                    // Every attribute is optional. Text attributes default to "", and hidden,
                    // defines-color and write-to-property are true only when their lower-cased
                    // text equals "true". An entry without FSMType gets "" as its FSM type.
                    _summariesVisibleListByFSMType = el == null ? new List<TODetailSummarySetting>() : el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new TODetailSummarySetting(keyEl.Attributes().Any(p => p.Name == "FSMType") ? keyEl.Attribute("FSMType").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "label") ? keyEl.Attribute("label").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "property") ? keyEl.Attribute("property").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "text") ? keyEl.Attribute("text").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "grid-formula") ? keyEl.Attribute("grid-formula").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "hidden") ? keyEl.Attribute("hidden").Value.ToLower() == "true" : false,
                        keyEl.Attributes().Any(p => p.Name == "defines-color") ? keyEl.Attribute("defines-color").Value.ToLower() == "true" : false,
                        keyEl.Attributes().Any(p => p.Name == "write-to-property") ? keyEl.Attribute("write-to-property").Value.ToLower() == "true" : false
                        )).ToList();
                }
                return _summariesVisibleListByFSMType;
            }
        }

        /// <summary>
        /// returns list of maximal fidelity discount, sorted by product type id
        /// </summary>
        public List<KeyValuePair<string, string>> MaximalItemFidelityDiscountForProductType
        {
            get
            {
                return GetKeyValuePairValue(MaximalItemFidelityDiscountForProductTypeKey).ToList();
            }
            set
            {
            }
        }

        /// <summary>
        /// key - distributor id
        /// value - profile id
        /// </summary>
        public Dictionary<System.Guid, System.Guid> DistributorProfilePairs
        {
            get
            {
                // Entries with an empty key or value are skipped. Any remaining entry that is not
                // a valid GUID makes new Guid throw FormatException. Two stored keys that differ
                // only in letter case, such as the same GUID written upper- and lower-case, become
                // one Guid and make ToDictionary throw ArgumentException.
                return GetDictionaryValue(DistributorProfilePairsKey)
                    .Where(p => !string.IsNullOrEmpty(p.Key) && !string.IsNullOrEmpty(p.Value))
                    .ToDictionary(
                    p => new System.Guid(p.Key), 
                    p => new System.Guid(p.Value));
            }
        }

        public bool ShowSwitchStateOnList
        {
            get
            {
                var value = GetValue(ShowSwitchStateOnListKey);
                // Same rule as the other bool getters: a missing key means false, but a malformed
                // value throws.
                return value != null && bool.Parse(value);
            }
            set
            {
                SetValue(ShowSwitchStateOnListKey, value);
            }
        }
        public string NamePartOfTemplateForWhichTheNetProfitIsCalculatedInDifferentWay
        {
            get
            {
                return GetValue(NamePartOfTemplateForWhichTheNetProfitIsCalculatedInDifferentWayKey);
            }
            set
            {
                SetValue(NamePartOfTemplateForWhichTheNetProfitIsCalculatedInDifferentWayKey, value);
            }
        }

        public bool ExportItemsToDistributor
        {
            get
            {
                var value = GetValue(ExportItemsToDistributorKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ExportItemsToDistributorKey, value);
            }
        }

        public List<string> DistributorExportStates
        {
            get
            {
                return new List<string>(GetKeyListValue(DistributorExportStatesKey));
            }
            set
            {
                SetValue(DistributorExportStatesKey, value);
            }
        }

        public List<string> DistributorExportTypes
        {
            get
            {
                return new List<string>(GetKeyListValue(DistributorExportTypesKey));
            }
            set
            {
                SetValue(DistributorExportTypesKey, value);
            }
        }

        public string DistributorExportTemplateName
        {
            get
            {
                return GetValue(DistributorExportTemplateNameKey);
            }
            set
            {
                SetValue(DistributorExportTemplateNameKey, value);
            }
        }

        public string DistributorExportEmailSubject
        {
            get
            {
                return GetValue(DistributorExportEmailSubjectKey);
            }
            set
            {
                SetValue(DistributorExportEmailSubjectKey, value);
            }
        }

        /// <summary>
        /// key - profile value
        /// value - transformed profile value to be entered, after saving, or specify ~=file:{file-name}
        ///         when ~ is specified, then the value won't be changed and will be used as the file path 
        /// </summary>
        public Dictionary<string, string> TransformProfileValueTable
        {
            get
            {
                return GetKeyValuePairValue(TransformProfileValueTableKey).ToDictionary(p => p.Key, k => k.Value);
            }
        }

        /// <summary>
        /// true, when detail (third-level-frame)is to be opened in fullscreen
        /// </summary>
        public bool ShowDetailInFullScreen
        {
            get
            {
                return GetBoolValue(ShowDetailInFullScreenKey);
            }
        }

        /// <summary>
        /// when Activity Context's institution is changed
        /// </summary>
        public bool RefreshAfterInstitutionChanged
        {
            get
            {
                return GetBoolValue(RefreshAfterInstitutionChangedKey);
            }
        }


        /// <summary>
        /// look into the TOCAlc config called after content was set (grid was filled)
        /// </summary>
        public bool WaitUntilRecalcIsDoneWhenSaving
        {
            get
            {
                var value = GetValue(WaitUntilRecalcIsDoneWhenSavingKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(WaitUntilRecalcIsDoneWhenSavingKey, value);
            }
        }

        /// <summary>
        /// Whether is the discount saved, or only calculated and shown
        /// </summary>
        public bool SaveCalculatedDiscount
        {
            get
            {
                var value = GetValue(SaveCalculatedDiscountKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(SaveCalculatedDiscountKey, value);
            }
        }
        
        public bool ShowOnlyActiveTemplatesCheckboxOnTOList
        {
            get
            {
                var value = GetValue(ShowOnlyActiveTemplatesCheckboxOnTOListKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ShowOnlyActiveTemplatesCheckboxOnTOListKey, value);
            }
        }

        public bool CheckedOnlyActivetemplatesCheckboxOnTOList
        {
            get
            {
                var value = GetValue(CheckedOnlyActivetemplatesCheckboxOnTOListKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(CheckedOnlyActivetemplatesCheckboxOnTOListKey, value);
            }
        }

        public bool FilterTemplatesComboBySelectedTO
        {
            get
            {
                var value = GetValue(FilterTemplatesComboBySelectedTOKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(FilterTemplatesComboBySelectedTOKey, value);
            }
        }

        /// <summary>
        /// determines that free pieces will be cleared and disabled when discount 2 is set
        /// </summary>
        public bool ClearAndDisableFreePiecesIfDiscount2Set
        {
            get
            {
                var value = GetValue(ClearFreePiecesIfDiscount2SetKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ClearFreePiecesIfDiscount2SetKey, value);
            }
        }

        /// <summary>
        /// determines that discount 2 set will be cleared when free pieces is entered
        /// </summary>
        public bool DisableDiscount2IfFreePiecesSet
        {
            get
            {
                var value = GetValue(DisableDiscount2IfFreePiecesSetKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(DisableDiscount2IfFreePiecesSetKey, value);
            }
        }

        /// <summary>
        /// when Activity Context's distributor is changed
        /// </summary>
        public bool RefreshAfterDistributorChanged
        {
            get
            {
                var value = GetValue(RefreshAfterDistributorChangedKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(RefreshAfterDistributorChangedKey, value);
            }
        }

        /// <summary>
        /// Determines whether the maximal discount should be prefiled into Discount column
        /// </summary>
        public bool CopyMaximalDiscountToDiscount
        {
            get
            {
                var value = GetValue(CopyMaximalDiscountToDiscountKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(CopyMaximalDiscountToDiscountKey, value);
            }
        }

        /// <summary>
        /// Determines whether the checkboxes for multiple order is visible
        /// </summary>
        public bool ShowMultiProfiles
        {
            get
            {
                var value = GetValue(ShowMultiProfilesKey);
                // Defaults to true, so the checkboxes are shown unless explicitly turned off.
                return value == null ? true : bool.Parse(value);
            }
            set
            {
                SetValue(ShowMultiProfilesKey, value);
            }
        }

        /// <summary>
        /// Determines whether the shipDate can be smaller than current day
        /// </summary>
        public bool DisablePastDatesOfShipDate
        {
            get
            {
                var value = GetValue(DisablePastDatesOfShipDateKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(DisablePastDatesOfShipDateKey, value);
            }
        }
        /// <summary>
        /// List of productTypes, for which the Free pieces editing will be disabled
        /// </summary>
        public string DisableFreePiecesForProductType
        {
            get
            {
                return GetValue(DisableFreePiecesForProductTypeKey);
            }
            set
            {
                SetValue(DisableFreePiecesForProductTypeKey, value);
            }
        }

        /// <summary>
        /// List of productTypes, for which the Fidelity Discount editing will be disabled
        /// </summary>
        public string DisableFidelityDiscountForProductType
        {
            get
            {
                return GetValue(DisableFidelityDiscountForProductTypeKey);
            }
            set
            {
                SetValue(DisableFidelityDiscountForProductTypeKey, value);
            }
        }
        
        /// <summary>
        /// defines profileId, to whitch profileValue will be set, after the user is able to edit Quantityy, if discounts cannot be edited
        /// </summary>
        public System.Guid EditDisabledFidelityDiscountForProductType_ProfileId
        {
            get
            {
                var value = GetValue(EditDisabledFidelityDiscountForProductType_ProfileIdKey);
                // A missing or empty value gives Guid.Empty. A malformed value throws
                // FormatException from Guid.Parse, unlike the nullable Guid properties below,
                // which use TryParse.
                return !string.IsNullOrEmpty(value) ? System.Guid.Parse(value) : System.Guid.Empty;
            }
            set
            {
                SetValue(EditDisabledFidelityDiscountForProductType_ProfileIdKey, value);
            }
        }

        public string EditDisabledFidelityDiscountForProductType_ProfileValue
        {
            get
            {
                return GetValue(EditDisabledFidelityDiscountForProductType_ProfileValueKey);
            }
            set
            {
                SetValue(EditDisabledFidelityDiscountForProductType_ProfileValueKey, value);
            }
        }

        /// <summary>
        /// should be defined sooner the Fidelity or the Best ratio is applied, so that the ratios could be enabled,
        /// whether they shoud be enabled or not is specified in PieceSetting (disableTOItemPiecesBy), who is also defined before others
        /// </summary>
        public bool EnablePiecesAndFreePiecesEvenWhenRatiosSet
        {
            get
            {
                var value = GetValue(EnablePiecesAndFreePiecesEvenWhenRatiosSetKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(EnablePiecesAndFreePiecesEvenWhenRatiosSetKey, value);
            }
        }

        /// <summary>
        /// email template name which will be used to create the email, which will be sent to distributor
        /// </summary>
        public string DistributorEmailTemplateName
        {
            get
            {
                return GetValue(DistributorEmailTemplateNameKey);
            }
            set
            {
                SetValue(DistributorEmailTemplateNameKey, value);
            }
        }

        /// <summary>
        /// email adress of the value
        /// </summary>
        public string EmailSendingOnStateShift_FromAddress
        {
            get
            {
                return GetValue(EmailSendingOnStateShift_FromAddressKey);
            }
            set
            {
                SetValue(EmailSendingOnStateShift_FromAddressKey, value);
            }
        }

        public List<string> EmailSendingOnStateShift_ReplyToAddresses
        {
            get
            {
                return new List<string>(GetKeyListValue(EmailSendingOnStateShift_ReplyToAddressesKey));
            }
            set
            {
                SetValue(EmailSendingOnStateShift_ReplyToAddressesKey, value);
            }
        }

        public bool EmailSendingOnStateShift_ReplyToUseRepsEmail
        {
            get
            {
                var value = GetValue(EmailSendingOnStateShift_ReplyToUseRepsEmailKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(EmailSendingOnStateShift_ReplyToUseRepsEmailKey, value);
            }
        }

        /// <summary>
        /// returns list of what color is to be showed on TO detail according to actual profitability, sorted by fsm type
        /// </summary>
        public List<TODetailProfitabilityColorSetting> ProfitabilityColorsByFSMType
        {
            get
            {
                if (_ProfitabilityColorsByFSMType == null)
                {
                    var el = Data.Root.Element(ProfitabilityColorsKey);
                    // Levels are parsed with the invariant culture, so "0.15" reads as 0.15 on any
                    // machine. An absent or empty level-from becomes decimal.MinValue and an
                    // absent or empty level-to becomes decimal.MaxValue, which leaves that side of
                    // the band open. valid-from and valid-to fall back to DateTime.MinValue and
                    // MaxValue only when the attribute is absent; an empty attribute still goes to
                    // DateTime.Parse and throws FormatException.
                    _ProfitabilityColorsByFSMType = el == null ? new List<TODetailProfitabilityColorSetting>() : el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new TODetailProfitabilityColorSetting(
                        keyEl.Attributes().Any(p => p.Name == "fsm-type") ? keyEl.Attribute("fsm-type").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? decimal.Parse(keyEl.Attribute("level-from").Value, System.Globalization.CultureInfo.InvariantCulture) : decimal.MinValue,
                        keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? decimal.Parse(keyEl.Attribute("level-to").Value, System.Globalization.CultureInfo.InvariantCulture) : decimal.MaxValue,
                        keyEl.Attributes().Any(p => p.Name == "rgb") ? keyEl.Attribute("rgb").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "text") ? keyEl.Attribute("text").Value : "",
                        keyEl.Attributes().Any(p => p.Name == "valid-from") ? System.DateTime.Parse(keyEl.Attribute("valid-from").Value, System.Globalization.CultureInfo.InvariantCulture) : System.DateTime.MinValue,
                        keyEl.Attributes().Any(p => p.Name == "valid-to") ? System.DateTime.Parse(keyEl.Attribute("valid-to").Value, System.Globalization.CultureInfo.InvariantCulture) : System.DateTime.MaxValue
                        )).ToList();
                }
                return _ProfitabilityColorsByFSMType;
            }
        }

        public bool ProfitabilityHideNumberInSearch
        {
            get
            {
                var value = GetValue(ProfitabilityHideNumberInSearchKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ProfitabilityHideNumberInSearchKey, value);
            }
        }
        /// <summary>
        /// determines which color is for actual profitability
        /// </summary>
        public bool ProfitabilityDisplayColorInSearch
        {
            get
            {
                var value = GetValue(ProfitabilityDisplayColorInSearchKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ProfitabilityDisplayColorInSearchKey, value);
            }
        }

        public bool ApplyBestRatioAutomaticaly
        {
            get
            {
                var value = GetValue(ApplyBestRatioAutomaticalyKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ApplyBestRatioAutomaticalyKey, value);
            }
        }

        /// <summary>
        /// determinew whether will discount be cleared, if exceeds, or simply validated 
        /// </summary>
        public bool ValidateDiscountByMaximalDiscount
        {
            get
            {
                var value = GetValue(ValidateDiscountByMaximalDiscountKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ValidateDiscountByMaximalDiscountKey, value);
            }
        }

        public bool EnablePayDayChangeAfterLoadingFromProfile
        {
            get
            {
                var value = GetValue(EnablePayDayChangeAfterLoadingFromProfileKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(EnablePayDayChangeAfterLoadingFromProfileKey, value);
            }
        }
        
        public Dictionary<string, string> ProfilesForExporList
        {
            get
            {
                return GetDictionaryValue(ProfilesForExporListKey);
            }
        }

        public bool SuspendRefresingAfterMotivationChange
        {
            get
            {
                var value = GetValue(SuspendRefresingAfterMotivationChangeKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(SuspendRefresingAfterMotivationChangeKey, value);
            }
        }

        public bool UseTONumberAsFileNameForTemplateExport
        {
            get
            {
                var value = GetValue(UseTONumberAsFileNameForTemplateExportKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(UseTONumberAsFileNameForTemplateExportKey, value);
            }
        }

        public int LastNProductPricesOnDetail
        {
            get
            {
                var value = GetValue(LastNProductPricesOnDetailKey);
                // Defaults to 5 when the key is missing.
                return value == null ? 5 : int.Parse(value);
            }
            set
            {
                SetValue(LastNProductPricesOnDetailKey, value);
            }
        }
        /// <summary>
        /// whether should be last n grs prices loaded for products in TO
        /// </summary>
        public bool LoadLastNProductPricesOnDetail
        {
            get
            {
                var value = GetValue(LoadLastNProductPricesOnDetailKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(LoadLastNProductPricesOnDetailKey, value);
            }
        }

        public bool CopyPrefilledPiecesToPieces2
        {
            get
            {
                var value = GetValue(CopyPrefilledPiecesToPieces2Key);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(CopyPrefilledPiecesToPieces2Key, value);
            }
        }

        public int ExportExcelRowNumberWithSummaries
        {
            get
            {
                return GetIntValue(ExportExcelRowNumberWithSummariesKey);
            }
            set
            {
                SetValue(ExportExcelRowNumberWithSummariesKey, value);
            }
        }

        public bool Config_DuplicateToStatesForDaysOnly
        {
            get
            {
                return GetBoolValue(Config_DuplicateToStatesForDaysOnlyKey);
            }
            set
            {
                SetValue(Config_DuplicateToStatesForDaysOnlyKey, value);
            }
        }

        public string ExportButtonAliasInTODetail
        {
            get
            {
                return GetValue(ExportButtonAliasInTODetailKey);
            }
            set
            {
                SetValue(ExportButtonAliasInTODetailKey, value);
            }
        }

        public bool PivotEnabled
        {
            get
            {
                return GetBoolValue(PivotEnabledKey);
            }
        }

        public bool ShowWpfFormForDetail
        {
            get
            {
                return GetBoolValue(ShowWpfFormForDetailKey);
            }
            set
            {
                SetValue(ShowWpfFormForDetailKey, value);
            }
        }

        public List<string> WpfFormForbiddenForFSMTypes
        {
            get
            {
                return new List<string>(GetKeyListValue(WpfForForbiddenForFSMTypesKey));
            }
        }

        public List<SearchColumnTranslation> SearchColumnTranslations
        {
            get
            {
                if (_searchColumnTranslations == null)
                {
                    var el = Data.Root.Element(SearchColumnTranslationsKey);
                    // All three attributes are optional and default to "". The entries are parsed
                    // once and cached.
                    _searchColumnTranslations = el == null ? new List<SearchColumnTranslation>() : el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new SearchColumnTranslation(keyEl.Attributes().Any(p => p.Name == "key") ? keyEl.Attribute("key").Value : "", keyEl.Attributes().Any(p => p.Name == "value") ? keyEl.Attribute("value").Value : "", keyEl.Attributes().Any(p => p.Name == "language") ? keyEl.Attribute("language").Value : "")).ToList();
                }
                return _searchColumnTranslations;
            }
        }

        public bool BestRatio_DontClearDiscount
        {
            get
            {
                return GetBoolValue(BestRatio_DontClearDiscountKey);
            }
            set
            {
                SetValue(BestRatio_DontClearDiscountKey, value);
            }
        }

        public List<System.Guid> NotificationStateIds
        {
            get
            {
                return new List<System.Guid>(GetIdListValue(NotificationStateIdsKey));
            }
        }

        public System.Guid? ProfileForCanvasPromoGroupsExclusivity
        {
            get
            {
                var value = System.Guid.Empty;
                var valueStr = GetValue(ProfileForCanvasPromoGroupsExclusivityKey);
                // Missing, empty or unparsable text all give null rather than an exception, so
                // null means there is no usable profile id.
                return !string.IsNullOrEmpty(valueStr) && System.Guid.TryParse(valueStr, out value) ? value : default(System.Guid?);
            }
        }

        public string WPF_TemplatePrefix
        {
            get
            {
                return GetValue(WPF_TemplatePrefixKey);
            }
            set
            {
                SetValue(WPF_TemplatePrefixKey, value);
            }
        }

        /// <summary>
        /// stock info should be displayed if the TOcontext has selected state of id specified or let display in all (default)
        /// </summary>
        public List<System.Guid> StockInfo_DisplayInStates
        {
            get
            {
                return new List<System.Guid>(GetIdListValue(StockInfo_DisplayInStatesKey));
            }
        }

        /// <summary>
        /// for which templates and for disctributor should stock info  displayes
        /// </summary>
        public List<KeyValuePair<System.Guid, System.Guid?>> StockInfo_DisplayForTemplatesAndDistibutor
        {
            get
            {
                // Literal key, not declared among the constants. Each key must be a GUID or
                // Guid.Parse throws. An empty value gives a null distributor for that template.
                return GetKeyValuePairValue("stock-info-display-for-templates")
                    .Select(x => new KeyValuePair<System.Guid, System.Guid?>(System.Guid.Parse(x.Key), !string.IsNullOrEmpty(x.Value) ? System.Guid.Parse(x.Value) : default(System.Guid?))).ToList();
            }
        }

        /// <summary>
        /// whether should the stock info downloaded locally also when no distributor is specified (all stocks)
        /// </summary>
        public bool StockInfo_LoadWithoudDistributor
        {
            get
            {
                return GetBoolValue(StockInfo_LoadWithoudDistributorKey);
            }
        }

        public List<string> UseDefaultDiscountAsMaxForFSMTypes
        {
            get
            {
                return new List<string>(GetKeyListValue(UseDefaultDiscountAsMaxForFSMTypesKey));
            }
        }

        public bool CheckStocksOnServer
        {
            get
            {
                return GetBoolValue(CheckStocksOnServerKey);
            }
        }

        public bool CheckStocksAlsoLocaly
        {
            get
            {
                return GetBoolValue(CheckStocksAlsoLocalyKey);
            }
        }

        public bool ValidateDiscount2ByMaximalDiscount2
        {
            get
            {
                var value = GetValue(ValidateDiscount2ByMaximalDiscount2Key);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(ValidateDiscount2ByMaximalDiscount2Key, value);
            }
        }

        public System.Guid? Priority_BoundedProfile
        {
            get
            {
                var value = System.Guid.Empty;
                var valueStr = GetValue(Priority_BoundedProfileKey);
                // Same lenient parsing as ProfileForCanvasPromoGroupsExclusivity: invalid text
                // gives null, not an exception.
                return !string.IsNullOrEmpty(valueStr) && System.Guid.TryParse(valueStr, out value) ? value : default(System.Guid?);
            }
            set
            {
                SetValue(Priority_BoundedProfileKey, value);
            }
        }

        public List<string> Priority_ValuesEnablingShippingDate
        {
            get
            {
                return new List<string>(GetKeyListValue(Priority_ValuesEnablingShippingDateKey));
            }
        }

        public bool ValidateDistributorCodeBeforeSave
        {
            get
            {
                return GetBoolValue(ValidateDistributorCodeBeforeSaveKey);
            }
        }

        public bool ValidatePharmacistBeforeSave
        {
            get
            {
                return GetBoolValue(ValidatePharmacistBeforeSaveKey);
            }
        }
        
        public string CutomNumberingKey
        {
            get
            {
                return GetValue(CutomNumberingKey_Key);
            }
        }
        public bool ValidateGridOnTheFly
        {
            get
            {
                return GetBoolValue(ValidateGridOnTheFlyKey);
            }
        }

        public string ClientExportTemplateName
        {
            get
            {
                return GetValue(ClientExportTemplateNameKey);
            }
        }
        public string ClientExportEmailSubject
        {
            get
            {
                return GetValue(ClientExportEmailSubjectKey);
            }
        }
        public System.Guid? ClientExportEmailProfileId
        {
            get
            {
                var value = System.Guid.Empty;
                var valueStr = GetValue(ClientExportEmailProfileIdKey);
                // Same lenient parsing as ProfileForCanvasPromoGroupsExclusivity: invalid text
                // gives null, not an exception.
                return !string.IsNullOrEmpty(valueStr) && System.Guid.TryParse(valueStr, out value) ? value : default(System.Guid?);
            }
        }

        public bool LoadStockAfterInstitutionChanged
        {
            get
            {
                return GetBoolValue(LoadStockAfterInstitutionChangedKey);
            }
        }

        public string HighlightMixProductsColor
        {
            get
            {
                return GetValue(HighlightMixProductsColorKey);
            }
            set
            {
                SetValue(HighlightMixProductsColorKey, value);
            }
        }

        public bool UseNewSearchMethod
        {
            get
            {
                return GetBoolValue(UseNewSearchMethodKey);
            }
        }

        public bool DisableDefaulTodayOnShipDate
        {
            get
            {
                var value = GetValue(DisableDefaulTodayOnShipDateKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(DisableDefaulTodayOnShipDateKey, value);
            }
        }

        public List<string> UseMaxDiscountForDiscountForFSMTypes
        {
            get
            {
                return new List<string>(GetKeyListValue(UseMaxDiscountForDiscountForFSMTypesKey));
            }
        }

        public bool LoadAlsoMinimalStocks
        {
            get
            {
                var value = GetValue(LoadMinimalStocksKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(LoadMinimalStocksKey, value);
            }
        }

        public bool DisableProductBasedOnMinimalStock
        {
            get
            {
                var value = GetValue(DisableProductBasedOnMinimalStockKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(DisableProductBasedOnMinimalStockKey, value);
            }
        }

        public bool UseGlobalDiscountAsGlobalDiscountNonLegEditor
        {
            get
            {
                var value = GetValue(UseGlobalDiscountAsGlobalDiscountNonLegEditorKey);
                return value == null ? false : bool.Parse(value);
            }
            set
            {
                SetValue(UseGlobalDiscountAsGlobalDiscountNonLegEditorKey, value);
            }
        }

        public bool AllowLoadG2NDetailsForItems
        {
            get
            {
                return GetBoolValue(AllowLoadG2NDetailsForItemsKey);
            }
        }
        public bool HideB2BInactiveProducts
        {
            get
            {
                return GetBoolValue(HideB2BInactiveProductsKey);
            }
        }

        public List<byte> AvailableSequenceLengthOptions
        {
            get
            {
                var list = GetKeyListValue(AvailableSequenceLengthOptionsKey).ToList();
                // With no stored entries the options are 1 to 5. Each stored entry goes through
                // byte.Parse, so "300" or "-1" throws OverflowException and a non-number throws
                // FormatException.
                return list.Count <= 0 
                    ? new List<byte>() { 1, 2, 3, 4, 5} 
                    : list.Select(x => byte.Parse(x)).ToList();
            }
        }

        public bool ShowDeliveriesButton
        {
            get
            {
                return GetBoolValue(ShowDeliveriesButtonKey);
            }
        }
        public bool KeepPiecesAfterTemplateChange
        {
            get
            {
                return GetBoolValue(KeepPiecesAfterTemplateChangeKey);
            }
        }

        public List<string> ValidateGridOnTheFly_ExcludePiecesInStates
        {
            get
            {
                return new List<string>(GetKeyListValue(ValidateGridOnTheFly_ExcludePiecesInStatesKey));
            }
        }

        public bool ReloadStocksAfterTemplateChange
        {
            get
            {
                return GetBoolValue(ReloadStocksAfterTemplateChangeKey);
            }
        }

        public bool ReloadStocksOnInitialLoad
        {
            get
            {
                return GetBoolValue(ReloadStocksOnInitialLoadKey);
            }
        }

        public string PharmacistPersonTypeKey
        {
            get
            {
                var value = GetValue(PharmacistPersonTypeKeyKey);
                // A missing or empty value falls back to "PHARMACIST".
                return string.IsNullOrEmpty(value) ? "PHARMACIST" : value;
            }
        }

        public System.Guid VoucherEdit_ProductGroupFilter
        {
            get
            {
                return GetGuidValue(VoucherEdit_ProductGroupFilterKey);
            }
        }

        public bool UseVirtualWarehouse
        {
            get
            {
                return GetBoolValue(UseVirtualWarehouseKey);
            }
        }

        
        /// <summary>
        /// which import (ipmort items -> import order) to use for this setting
        /// </summary>
        public string ImportItemsProvider
        {
            get
            {
                // Literal key, not declared among the constants.
                return GetValue("import-items-provider");
            }
        }
        
        /// <summary>
        /// when template has one of these fsm types, will the import order be used
        /// </summary>
        public List<System.Guid> ImportItemsFsmTypes
        {
            get
            {
                return new List<System.Guid>(GetIdListValue("import-items-fsm-types"));
            }
        }

        
        /// <summary>
        /// when imnporing order, which importer(s) to use (import order)
        /// </summary>
        public string ImportOrdersProvider
        {
            get
            {
                return GetValue("import-orders-provider");
            }
        }
        
        public bool HideRatingsOnDetail
        {
            get
            {
                return GetBoolValue("hide-ratings-on-detail");
            }
        }


        public bool RestrictNote2ByVoucherEditRole
        {
            get
            {
                return GetBoolValue(RestrictNote2ByVoucherEditRoleKey);
            }
        }

        public bool RestrictIncidentComboByVoucherEditRole
        {
            get
            {
                return GetBoolValue(RestrictIncidentComboByVoucherEditRoleKey);
            }
        }

        public string IncidentEmail_TemplateName
        {
            get
            {
                return GetValue(IncidentEmail_TemplateNameKey);
            }
        }

        public string IncidentEmail_FROM
        {
            get
            {
                return GetValue(IncidentEmail_FROM_Key);
            }
        }

        public List<string> IncidentEmail_CC
        {
            get
            {
                return new List<string>(GetKeyListValue(IncidentEmail_CC_Key));
            }
        }

        public List<string> IncidentEmail_BCC
        {
            get
            {
                return new List<string>(GetKeyListValue(IncidentEmail_BCC_Key));
            }
        }

        public string IncidentEmail_TestAddress
        {
            get
            {
                return GetValue(IncidentEmail_TestAddress_Key);
            }
        }

        public bool ShowDetailNonModal
        {
            get
            {
                return GetBoolValue(ShowDetailNonModalKey);
            }
        }
        public bool PreloadLastUsedDistributor
        {
            get
            {
                return GetBoolValue(PreloadLastUsedDistributorKey);
            }
        }

        public List<System.Guid> DefferedCheckboxRestrectedByRoleForTemplates
        {
            get
            {
                return new List<System.Guid>(GetIdListValue(DefferedCheckboxRestrectedByRoleForTemplatesKey));
            }
        }

        public string ExporterContentProducerType
        {
            get
            {
                return GetValue(ExporterContentProducerType_Key);
            }
        }
        #endregion
    }
}
