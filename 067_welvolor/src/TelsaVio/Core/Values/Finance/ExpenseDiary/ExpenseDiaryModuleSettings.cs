/*
 * Exposes the expense diary module's settings as typed properties over one settings store: flags,
 * texts, numbers, dictionaries and lists of expense-type and payment-type rules. Simple values go
 * through the base GetValue and SetValue, and each getter supplies its own fallback when GetValue
 * returns null. Structured lists are read from the XML element that a key names under Data.Root,
 * with every attribute optional and defaulted, and they are rebuilt on each read. Several of these
 * lists have no setter. Key strings, not property names, identify stored values, and both
 * MobileSapExporter and ExpenseDiaryExporterSAP_CSV already read the same key, so sharing a key
 * means sharing one value.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
	public partial class ExpenseDiaryModuleSetting : ModuleSettingVO
	{
        /// <summary>
        /// Each constant is passed to both the getter and the setter of its property, so a value
        /// written through a setter is the one the matching getter reads back.
        /// </summary>
        private const string _ShowSupplierNoControlKey = "show-supplierno-control";
        private const string _MandatorySupplierNoKey = "is-mandatory-supplierno";
        private const string _ExportSupplierNoKey = "export-supplierno";
        private const string _ShowSupplierNoInGridKey = "show-supplierno-in-grid";
        private const string _ShowinvoiceNoInGridKey = "show-invoiceno-in-grid";
        
        private const string _DisableEditDescTextForExpenseTypeAndPaymentTypeKey = "disable-edit-desc-text-for-expensetype-and-paymenttype";
        private const string _DisableAddPersonsForExpenseTypeAndPaymentTypeKey = "disable-add-persons-for-expensetype-and-paymenttype";
        private const string _DisableAddInstitutionsForExpenseTypeAndPaymentTypeKey = "disable-add-institution-text-for-expensetype-and-paymenttype";

        /// <summary>
        /// Both keys name XML elements whose children carry the same expense-type-key,
        /// payment-type-key and budget attributes, parsed the same way by
        /// MaxAmountForExpensePayment and MaxAmountPerPersonForExpensePayment.
        /// </summary>
        private const string _MaxAmountForExpenseTypeKey = "max-amount-for-expense-type-list";
        private const string _MaxAmountPerPersonForExpenseTypeKey = "max-amount-per-person-for-expense-type-list";

        private const string _BudgetsForPersonsPeriodAndExpenseGroupKey = "budgets-for-persons-periods-expense-type-group";

        private const string _ExportAllPaymentTypesKey = "export-all-payment-types";

        /// <summary>
        /// Returns the same constant for every instance, so this key never depends on any stored
        /// setting.
        /// </summary>
        public override string SettingsKey
		{
			get
			{
				return "ED_SETTINGS";
			}
		}

        /// <summary>
        /// Flag pattern used throughout: GetValue returning null is the only case treated as unset
        /// and gives false. Any other text, including an empty string, goes to bool.Parse, which
        /// accepts true or false in any case and throws FormatException otherwise.
        /// </summary>
        public bool ShowSupplierNoControl
        {
            get
            {
                var output = GetValue(_ShowSupplierNoControlKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ShowSupplierNoControlKey, value);
            }
        }

        /// <summary>
        /// Read and written under its own key, separate from ShowSupplierNoControl, so the two
        /// flags can hold different values.
        /// </summary>
        public bool IsMandatorySupplierNo
        {
            get
            {
                var output = GetValue(_MandatorySupplierNoKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_MandatorySupplierNoKey, value);
            }
        }

        public bool ExportSupplierNo
        {
            get
            {
                var output = GetValue(_ExportSupplierNoKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ExportSupplierNoKey, value);
            }
        }

        /// <summary>
        /// ShowSupplierNoInGrid and ShowInvoiceNoInGrid use separate keys and each reads false
        /// until set.
        /// </summary>
        public bool ShowSupplierNoInGrid
        {
            get
            {
                var output = GetValue(_ShowSupplierNoInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ShowSupplierNoInGridKey, value);
            }
        }

        public bool ShowInvoiceNoInGrid
        {
            get
            {
                var output = GetValue(_ShowinvoiceNoInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ShowinvoiceNoInGridKey, value);
            }
        }

        #region setting lists

        /// <summary>
        /// The getter rebuilds the list from XML through GetExpensePaymentList on every call.
        /// Changing the returned list stores nothing until the whole list is assigned back through
        /// this setter.
        /// </summary>
        public List<ExpensePayment> DisableEditDescTextForExpenseTypeAndPaymentType
        {
            get
            {
                return GetExpensePaymentList(_DisableEditDescTextForExpenseTypeAndPaymentTypeKey);
            }
            set
            {
                SetValue(_DisableEditDescTextForExpenseTypeAndPaymentTypeKey, value);
            }
        }

        /// <summary>
        /// Same read path as the description-text list, under the persons key. An absent element
        /// yields an empty list rather than null.
        /// </summary>
        public List<ExpensePayment> DisableAddPersonsForExpenseTypeAndPaymentType
        {
            get
            {
                return GetExpensePaymentList(_DisableAddPersonsForExpenseTypeAndPaymentTypeKey);
            }
            set
            {
                SetValue(_DisableAddPersonsForExpenseTypeAndPaymentTypeKey, value);
            }
        }

        #endregion

        /// <summary>
        /// Third list with the ExpensePayment shape, read from the institutions key. Getter and
        /// setter use that same key.
        /// </summary>
        public List<ExpensePayment> DisableAddInstitutionsForExpenseTypeAndPaymentType
        {
            get
            {
                return GetExpensePaymentList(_DisableAddInstitutionsForExpenseTypeAndPaymentTypeKey);
            }
            set
            {
                SetValue(_DisableAddInstitutionsForExpenseTypeAndPaymentTypeKey, value);
            }
        }

        /// <summary>
        /// Builds one ExpensePayment for each element found below the element that the key names.
        /// It passes the expense-type-key value first and the payment-type-key value second, using
        /// an empty string for a missing attribute. For example, an element carrying only
        /// expense-type-key A gives (A, empty).
        /// </summary>
        public List<ExpensePayment> GetExpensePaymentList(string key)
        {
            // Element matches only a direct child of the root with exactly this name. XML names
            // are case-sensitive, so a key stored in a different letter case is not found.
            var keyElement = Data.Root.Element(key);
            if (keyElement != null)
            {
                // DescendantNodes walks every depth, so an element nested inside another entry
                // becomes its own entry as well. The type test drops text and comment nodes. The
                // Any check before Attribute keeps a missing attribute from reaching .Value on
                // null.
                return keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement).Cast<System.Xml.Linq.XElement>().Select(keyEl => new ExpensePayment(
                    keyEl.Attributes().Any(p => p.Name == "expense-type-key")
                        ? keyEl.Attribute("expense-type-key").Value
                        : "",
                    keyEl.Attributes().Any(p => p.Name == "payment-type-key")
                        ? keyEl.Attribute("payment-type-key").Value
                        : "")).ToList();
            }
            // Missing element gives a new empty list, never null, so callers can enumerate the
            // result without a check.
            return new List<ExpensePayment>();
        }

        /// <summary>
        /// Read-only list with one ExpensePaymentValue per element below the max-amount key,
        /// holding the expense-type key, the payment-type key and the budget as Value. The list is
        /// rebuilt on each read.
        /// </summary>
        public List<ExpensePaymentValue> MaxAmountForExpensePayment
        {
            get
            {
                var keyElement = Data.Root.Element(_MaxAmountForExpenseTypeKey);
                if (keyElement != null)
                {
                    // budget goes through double.Parse under the current culture, so its decimal
                    // separator must match that culture and non-numeric text throws
                    // FormatException. A missing budget becomes 0. For example, budget 150.5 with
                    // expense-type-key A gives (A, empty, 150.5) in a culture that uses a dot.
                    return keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement).Cast<System.Xml.Linq.XElement>().Select(keyEl => new ExpensePaymentValue()
                    {
                        ExpenseTypeKey = keyEl.Attributes().Any(p => p.Name == "expense-type-key")
                        ? keyEl.Attribute("expense-type-key").Value
                                : "",
                        PaymentTypeKey = keyEl.Attributes().Any(p => p.Name == "payment-type-key")
                        ? keyEl.Attribute("payment-type-key").Value
                                : "",
                        Value = keyEl.Attributes().Any(p => p.Name == "budget")
                        ? double.Parse(keyEl.Attribute("budget").Value)
                                : 0
                    }).ToList();
                }
                return new List<ExpensePaymentValue>();
            }
        }

        /// <summary>
        /// Same parsing as MaxAmountForExpensePayment, from the per-person key. The two lists are
        /// read independently, so an expense type may appear in either, both or neither.
        /// </summary>
        public List<ExpensePaymentValue> MaxAmountPerPersonForExpensePayment
        {
            get
            {
                var keyElement = Data.Root.Element(_MaxAmountPerPersonForExpenseTypeKey);
                if (keyElement != null)
                {
                    return keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement).Cast<System.Xml.Linq.XElement>().Select(keyEl => new ExpensePaymentValue()
                    {
                        ExpenseTypeKey = keyEl.Attributes().Any(p => p.Name == "expense-type-key")
                        ? keyEl.Attribute("expense-type-key").Value
                                : "",
                        PaymentTypeKey = keyEl.Attributes().Any(p => p.Name == "payment-type-key")
                        ? keyEl.Attribute("payment-type-key").Value
                                : "",
                        Value = keyEl.Attributes().Any(p => p.Name == "budget")
                        ? double.Parse(keyEl.Attribute("budget").Value)
                                : 0
                    }).ToList();
                }
                return new List<ExpensePaymentValue>();
            }
        }

        /// <summary>
        /// Read-only list of budget groups. Only elements named item count, and they are found at
        /// any depth below the key element. Other elements are skipped.
        /// </summary>
        public List<MaxAmountOnExpenseGroup> BudgetsForPersonsPeriodAndExpenseGroup
        {
            get
            {
                var keyElement = Data.Root.Element(_BudgetsForPersonsPeriodAndExpenseGroupKey);
                if (keyElement != null)
                {
                    // Budget defaults to 0. CalculateWH is true only for the exact text True, so
                    // lower-case true reads false. A missing date-from or date-to widens the range
                    // to DateTime.MinValue or DateTime.MaxValue. Present dates go through
                    // DateTime.Parse under the current culture and throw on unreadable text.
                    // ExpenseTypeKeys collects the attribute named Value, with a capital V, from
                    // every element below the item, using an empty string where it is absent.
                    return keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement && ((System.Xml.Linq.XElement)n).Name == "item").Cast<System.Xml.Linq.XElement>().Select(keyEl => new MaxAmountOnExpenseGroup()
                    {
                        Budget = keyEl.Attributes().Any(p => p.Name == "budget")
                        ? double.Parse(keyEl.Attribute("budget").Value)
                            : 0,
                        CalculateWH= keyEl.Attributes().Any(p => p.Name == "calculate-wh")
                        ? keyEl.Attribute("calculate-wh").Value=="True"
                            : false,
                        DateFrom = keyEl.Attributes().Any(p => p.Name == "date-from")
                        ? DateTime.Parse(keyEl.Attribute("date-from").Value)
                            : DateTime.MinValue,
                        DateTo = keyEl.Attributes().Any(p => p.Name == "date-to")
                        ? DateTime.Parse(keyEl.Attribute("date-to").Value)
                            : DateTime.MaxValue,
                        ExpenseTypeKeys = keyEl.DescendantNodes().Where(n => n is System.Xml.Linq.XElement).Cast<System.Xml.Linq.XElement>().Select(sub =>
                        sub.Attributes().Any(x => x.Name == "Value") ? sub.Attribute("Value").Value : "").ToList()
                    }).ToList();
                }
                return new List<MaxAmountOnExpenseGroup>();
            }
        }


        /// <summary>
        /// Plain flag. Nothing in this class links it to PaymentTypesTakenAsCash or
        /// ExporterExcludeKeys.
        /// </summary>
        public bool ExportAllPaymentTypes
        {
            get
            {
                var output = GetValue(_ExportAllPaymentTypesKey);
                return output==null?false:bool.Parse(output);
            }            
            set
            {
                SetValue(_ExportAllPaymentTypesKey, value);
            }
        }

        private const string _ExpenseDiaryExporterKey = "expense-diary-exporter";
        /// <summary>
        /// Unset returns a default text in type-name, assembly-name form. Any stored text replaces
        /// that default, an empty string included.
        /// </summary>
        public string ExpenseDiaryExporter
        {
            get
            {
                var output = GetValue(_ExpenseDiaryExporterKey);
                return output == null ? "welvolor.dalnetix.Exporter.ExpenseDiaryExporter, dalnetix.Exporter" : output;
            }
            set
            {
                SetValue(_ExpenseDiaryExporterKey, value);
            }
        }

        private const string _ExpenseDiaryExporterFilterByPrefixKey = "export-filter-by-prefix";
        /// <summary>
        /// Unset reads as an empty string rather than null.
        /// </summary>
        public string ExpenseDiaryExporterFilterByPrefix
        {
            get
            {
                var output = GetValue(_ExpenseDiaryExporterFilterByPrefixKey);
                return output == null ? "" : output;
            }
            set
            {
                SetValue(_ExpenseDiaryExporterFilterByPrefixKey, value);
            }
        }
        
        private const string _ExpenseDiaryExporterExcludeKeysKey = "export-exclude-keys";
        /// <summary>
        /// DisplayName and Description come from System.ComponentModel and only describe the
        /// property to tools that read that metadata; they do not change how the keys are read.
        /// There is no setter, and each read returns a fresh list.
        /// </summary>
        [DisplayName("Exporter expense type exclude keys")]
        [Description("List of expense type keys that will be ignored during export of expense diary")]
        public List<string> ExporterExcludeKeys
        {
            get
            {
                return GetKeyListValue(_ExpenseDiaryExporterExcludeKeysKey).ToList();
            }
        }

        private const string _ExpenseDiarySapExportCompanyCode = "sap-export-company-code";
        /// <summary>
        /// Unset reads as an empty string, so this getter never returns null. The tax default
        /// constant below follows the same rule.
        /// </summary>
        public string ExpenseDiarySapExportCompanyCode
        {
            get
            {
                var output= GetValue(_ExpenseDiarySapExportCompanyCode);
                return output == null ? "" : output;
            }
            set
            {
                SetValue(_ExpenseDiarySapExportCompanyCode, value);
            }
        }

        private const string _ExpenseDiarySapExportTaxConstantsKey = "sap-export-tax-dictionary-constants";
        /// <summary>
        /// The dictionary SetValue overload and GetDictionaryValue in the base class decide the
        /// stored form. This property only binds them to the tax-constants key.
        /// </summary>
        public Dictionary<string, string> ExpenseDiarySapExportTaxConstants
        {
            get
            {
                return GetDictionaryValue(_ExpenseDiarySapExportTaxConstantsKey);
            }
            set
            {
                SetValue(_ExpenseDiarySapExportTaxConstantsKey, value);
            }
        }

        private const string _ExpenseDiarySapExportTaxDefaultConstant = "sap-export-tax-default-constant";
        public string ExpenseDiarySapExportTaxDefaultConstant
        {
            get
            {
                var output= GetValue(_ExpenseDiarySapExportTaxDefaultConstant);
                return output == null ? "" : output;
            }
            set
            {
                SetValue(_ExpenseDiarySapExportTaxDefaultConstant, value);
            }
        }
        
        private const string _ExpenseDiarySapExportPersNumberContantsKey = "sap-export-personal-number-dictionary-constants";
        /// <summary>
        /// Separate key from the tax dictionary, so the two mappings are stored and read
        /// independently.
        /// </summary>
        public Dictionary<string, string> ExpenseDiarySapExportPersNumberContants
        {
            get
            {
                return GetDictionaryValue(_ExpenseDiarySapExportPersNumberContantsKey);
            }
            set
            {
                SetValue(_ExpenseDiarySapExportPersNumberContantsKey, value);
            }
        }

        private const string _PaymentTypesTakenAsCash = "payment-types-taken-as-cash";
        /// <summary>
        /// Each read returns a new list. To change the stored keys, assign a whole list through the
        /// setter.
        /// </summary>
        public List<string> PaymentTypesTakenAsCash
        {
            get
            {
                return GetKeyListValue(_PaymentTypesTakenAsCash).ToList();
            }
            set
            {
                SetValue(_PaymentTypesTakenAsCash, value);
            }
        }

        private const string _DefaultExpenseTypeOnContactReportKey = "default-expense-type-key-on-contact-report";
        /// <summary>
        /// Returns GetValue directly, so an unset key gives null, unlike the label properties that
        /// apply ?? to fall back to an empty string.
        /// </summary>
        public string DefaultExpenseTypeOnContactReport
        {
            get
            {
                return GetValue(_DefaultExpenseTypeOnContactReportKey);
            }
            set
            {
                SetValue(_DefaultExpenseTypeOnContactReportKey, value);
            }
        }

        /// <summary>
        /// One key feeds both MobileSapExporter and ExpenseDiaryExporterSAP_CSV. A stored value is
        /// returned by both, and only the fallback used when nothing is stored differs.
        /// </summary>
        private const string _ExpenseDiaryExporterSAP_CSVKey = "expense-diary-exporter_SAP_CSV";

        /// <summary>
        /// Read-only. Writing ExpenseDiaryExporterSAP_CSV also changes what this returns, because
        /// both properties read the same key.
        /// </summary>
        public string MobileSapExporter
        {
            get
            {
                var output = GetValue(_ExpenseDiaryExporterSAP_CSVKey);
                return output == null ? @"welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters.EDExporter_CSV_SAP, dalnetix.Core.Objects" : output;
            }
        }

        /// <summary>
        /// Its default names a different assembly from MobileSapExporter's default, so the two
        /// properties return different strings only while the key is unset.
        /// </summary>
        public string ExpenseDiaryExporterSAP_CSV
        {
            get
            {
                var output = GetValue(_ExpenseDiaryExporterSAP_CSVKey);
                return output == null ? @"welvolor.dalnetix.Exporter.EDExporter_CSV_SAP, dalnetix.Exporter" : output;
            }
            set
            {
                SetValue(_ExpenseDiaryExporterSAP_CSVKey, value);
            }
        }

        private const string ElWeb_EnableNETAmountEditKey = "elweb-enable-net-amount-edit";

        /// <summary>
        /// The NET and VAT edit flags use separate keys and each reads false until set.
        /// </summary>
        public bool ElWeb_EnableNETAmountEdit
        {
            get
            {
                var output = GetValue(ElWeb_EnableNETAmountEditKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_EnableNETAmountEditKey, value);
            }
        }

        private const string ElWeb_EnableVATAmountEditKey = "elweb-enable-vat-amount-edit";

        public bool ElWeb_EnableVATAmountEdit
        {
            get
            {
                var output = GetValue(ElWeb_EnableVATAmountEditKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_EnableVATAmountEditKey, value);
            }
        }

        private const string _ExpenseDiarySapExportExpelledSAPAccounts = "sap-export-expelled-sap-accounts";
        /// <summary>
        /// Same list handling as PaymentTypesTakenAsCash: a fresh list on each read, replaced as a
        /// whole through the setter.
        /// </summary>
        public List<string> ExpenseDiarySapExportExpelledSAPAccounts
        {
            get
            {
                return GetKeyListValue(_ExpenseDiarySapExportExpelledSAPAccounts).ToList();
            }
            set
            {
                SetValue(_ExpenseDiarySapExportExpelledSAPAccounts, value);
            }
        }

        private const string _ExpenseTypeSettingKey = "expense-type-setting";
        /// <summary>
        /// Read-only list of per-expense-type options. Only item elements, at any depth below the
        /// key element, become entries.
        /// </summary>
        public List<ExpenseTypeSetting> ExpenseTypeSetting
        {
            get
            {
                var keyElement = Data.Root.Element(_ExpenseTypeSettingKey);
                if (keyElement != null)
                {
                    // The expense type comes from the expense-type attribute, not expense-type-key
                    // as in the lists above. Each of the four flags compares the lower-cased text
                    // with true, so True or TRUE read true. Any other text, such as yes or 1,
                    // reads false without throwing, unlike the bool.Parse flags.
                    return keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement && ((System.Xml.Linq.XElement)n).Name == "item").Cast<System.Xml.Linq.XElement>().Select(keyEl => new ExpenseTypeSetting()
                    {
                        ExpenseTypeKey = keyEl.Attributes().Any(p => p.Name == "expense-type")
                        ? keyEl.Attribute("expense-type").Value
                            : "",
                        AllowMultipleCC = keyEl.Attributes().Any(p => p.Name == "multiple-cc")
                        ? keyEl.Attribute("multiple-cc").Value.ToLower()=="true"
                            : false,
                        AllowMultipleBR = keyEl.Attributes().Any(p => p.Name == "multiple-br")
                        ? keyEl.Attribute("multiple-br").Value.ToLower() == "true"
                            : false,
                        AllowBothCCAndBR = keyEl.Attributes().Any(p => p.Name == "both-cc-br")
                        ? keyEl.Attribute("both-cc-br").Value.ToLower() == "true"
                            : false,
                        DenyVisa = keyEl.Attributes().Any(p => p.Name == "deny-visa")
                        ? keyEl.Attribute("deny-visa").Value.ToLower() == "true"
                            : false
                    }).ToList();
                }
                return new List<ExpenseTypeSetting>();
            }
        }

        private const string CopyValuesFromtrackingDiarySettingKey = "copy-values-from-td-to-ed";

        /// <summary>
        /// Each item element below the key becomes one CopyValuesFromTrackingDiarySetting, filled
        /// from the period-id, td-value-key, positive-value-type-key, negative-value-type-key,
        /// expense-description and decimal-places attributes. Missing texts become string.Empty,
        /// and a missing PeriodId or DecimalPlaces becomes null.
        /// </summary>
        public List<CopyValuesFromTrackingDiarySetting> CopyValuesFromTrackingDiarySetting
        {
            get
            {
                // Starts empty so that a missing key element returns an empty list, not null.
                List<CopyValuesFromTrackingDiarySetting> output = new List<CopyValuesFromTrackingDiarySetting>();
                var keyElement = Data.Root.Element(CopyValuesFromtrackingDiarySettingKey);
                if (keyElement != null)
                {
                    // One out variable is shared by every item's int.TryParse. Reusing it works
                    // because ToList runs the Select one item at a time, and each item reads the
                    // variable right after its own TryParse writes it.
                    int decimalplaces = 0;
                    // PeriodId is null when period-id is missing or empty. Any other text goes to
                    // Guid.Parse, which throws FormatException if it is not a GUID. DecimalPlaces
                    // is 2 for text 2 and null for text two or a missing attribute. The && keeps
                    // TryParse from running when the attribute is absent.
                    output = keyElement.DescendantNodes().Where(n => n is System.Xml.Linq.XElement && ((System.Xml.Linq.XElement)n).Name == "item").Cast<System.Xml.Linq.XElement>().Select(keyEl => new CopyValuesFromTrackingDiarySetting()
                    {
                        PeriodId = keyEl.Attributes().Any(p => p.Name == "period-id") && !string.IsNullOrEmpty(keyEl.Attribute("period-id").Value)
                        ? Guid.Parse(keyEl.Attribute("period-id").Value)
                            : null,

                        TrackingDiaryValueKey = keyEl.Attributes().Any(p => p.Name == "td-value-key")
                        ? keyEl.Attribute("td-value-key").Value
                            :  string.Empty,

                        PositiveValueTypeKey = keyEl.Attributes().Any(p => p.Name == "positive-value-type-key")
                        ? keyEl.Attribute("positive-value-type-key").Value
                            : string.Empty,

                        NegativeValueTypeKey = keyEl.Attributes().Any(p => p.Name == "negative-value-type-key")
                        ? keyEl.Attribute("negative-value-type-key").Value
                            : string.Empty,

                        EntryDescription = keyEl.Attributes().Any(p => p.Name == "expense-description")
                        ? keyEl.Attribute("expense-description").Value
                            : string.Empty,

                        DecimalPlaces = keyEl.Attributes().Any(p => p.Name == "decimal-places") && int.TryParse (keyEl.Attribute("decimal-places").Value, out decimalplaces)
                        ? decimalplaces
                            : null
                    }).ToList();
                }

                return output;
            }
        }

        private const string UserDetail_ShowFinanceTabKey = "show-finance-tab-in-user-detail";
        public bool UserDetail_ShowFinanceTab
        {
            get
            {
                var output = GetValue(UserDetail_ShowFinanceTabKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(UserDetail_ShowFinanceTabKey, value);
            }
        }

        private const string Show_SupplierNameKey = "show-supplier-name";
        /// <summary>
        /// Show_SupplierName has no link in this class to Show_SupplierNameForExpenseTypes or
        /// IsMandatorySupplierName. Each reads only its own key.
        /// </summary>
        public bool Show_SupplierName
        {
            get
            {
                var output = GetValue(Show_SupplierNameKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(Show_SupplierNameKey, value);
            }
        }

        private const string Show_SupplierNameForExpenseTypesKey = "show-supplier-name-for-exp-type";
        /// <summary>
        /// Read-only list under a different key from Show_SupplierNameTeSupplierForExpenseTypes.
        /// Each read returns a new list, so nothing can be edited through it.
        /// </summary>
        public List<string> Show_SupplierNameForExpenseTypes
        {
            get
            {
                return GetKeyListValue(Show_SupplierNameForExpenseTypesKey).ToList();
            }
        }

        private const string Show_ActivityTypeKey = "show-activity-type";
        public bool Show_ActivityType
        {
            get
            {
                var output = GetValue(Show_ActivityTypeKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(Show_ActivityTypeKey, value);
            }
        }

        private const string ActivityTypeLabelKey = "activity-type-label-text";
        /// <summary>
        /// Returns GetValue directly, so the label is null when unset.
        /// </summary>
        public string ActivityTypeLabel
        {
            get
            {
                return GetValue(ActivityTypeLabelKey);
            }
            set
            {
                SetValue(ActivityTypeLabelKey, value);
            }
        }

        private const string ShowAdvancedAmountsKey = "show-advanced-amounts";
        public bool ShowAdvancedAmounts
        {
            get
            {
                var output = GetValue(ShowAdvancedAmountsKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ShowAdvancedAmountsKey, value);
            }
        }

        private const string ShowInvoiceDateControlKey = "show-invoice-date-control";
        public bool ShowInvoiceDateControl
        {
            get
            {
                var output = GetValue(ShowInvoiceDateControlKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ShowInvoiceDateControlKey, value);
            }
        }

        private const string ExpenseTypeAdditionalKeyForExportKey = "exp-type-additional-key-for-export";
        /// <summary>
        /// Read-only dictionary taken from GetDictionaryValue. This class offers no setter for it.
        /// </summary>
        public Dictionary<string, string> ExpenseTypeAdditionalKeyForExport
        {
            get
            {
                return GetDictionaryValue(ExpenseTypeAdditionalKeyForExportKey);
            }
        }

        private const string PreselectPersonalCostCenterKey = "preselect-personal-cc";
        public bool PreselectPersonalCostCenter
        {
            get
            {
                var output = GetValue(PreselectPersonalCostCenterKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(PreselectPersonalCostCenterKey, value);
            }
        }

        private const string ElWeb_DisplayMultiNewSAPExportButtonKey = "elweb-display-new-SAP-multi-export-button";

        public bool ElWeb_DisplayMultiNewSAPExportButton
        {
            get
            {
                var output = GetValue(ElWeb_DisplayMultiNewSAPExportButtonKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayMultiNewSAPExportButtonKey, value);
            }
        }

        /// <summary>
        /// Each label property reads the constant whose name matches its own, not the constant
        /// placed next to it. ElWeb_NewSAPMultiButtonLabel uses this constant, and
        /// ElWeb_NewSAPButtonLabel uses the one declared after it.
        /// </summary>
        private const string ElWeb_NewSAPMultiButtonLabelKey = "elweb-new-SAP-export-multi-button-label";

        /// <summary>
        /// The ?? turns an unset key into an empty string, so the label is never null.
        /// </summary>
        public string ElWeb_NewSAPButtonLabel
        {
            get
            {
                return GetValue(ElWeb_NewSAPButtonLabelKey) ?? "";
            }
            set
            {
                SetValue(ElWeb_NewSAPButtonLabelKey, value);
            }
        }

        private const string ElWeb_NewSAPButtonLabelKey = "elweb-new-SAP-export-button-label";

        public string ElWeb_NewSAPMultiButtonLabel
        {
            get
            {
                return GetValue(ElWeb_NewSAPMultiButtonLabelKey) ?? "";
            }
            set
            {
                SetValue(ElWeb_NewSAPMultiButtonLabelKey, value);
            }
        }

        private const string ElWeb_DisplayAlsoLoggedUserCostCentersKey = "elweb-display-also-logged-user-cost-centers";
         
        public bool ElWeb_DisplayAlsoLoggedUserCostCenters
        {
            get
            {
                var output = GetValue(ElWeb_DisplayAlsoLoggedUserCostCentersKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayAlsoLoggedUserCostCentersKey, value);
            }
        }

        private const string ShowZIPCodeControlKey = "show-zip-code-control";
        public bool ShowZIPCodeControl
        {
            get
            {
                var output = GetValue(ShowZIPCodeControlKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ShowZIPCodeControlKey, value);
            }
        }

        private const string ElWeb_DisplayApprovedByInGridKey = "elweb-display-approved-by-in-grid";
        public bool ElWeb_DisplayApprovedByInGrid
        {
            get
            {
                var output = GetValue(ElWeb_DisplayApprovedByInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayApprovedByInGridKey, value);
            }
        }

        private const string ElWeb_DisplayApproveDateInGridKey = "elweb-display-approved-date-in-grid";
        public bool ElWeb_DisplayApproveDateInGrid
        {
            get
            {
                var output = GetValue(ElWeb_DisplayApproveDateInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayApproveDateInGridKey, value);
            }
        }

        private const string ElWeb_DisplayStatusGridKey = "elweb-display-status-in-grid";
        public bool ElWeb_DisplayStatusGrid
        {
            get
            {
                var output = GetValue(ElWeb_DisplayStatusGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayStatusGridKey, value);
            }
        }

        private const string ElWeb_DisplayHoldButtonInDetailKey = "elweb-display-hold-button-in-detail";
        /// <summary>
        /// Reads and writes the key named DisplayHoldButtonInDetail. The property name and the key
        /// name differ, but both accessors use the same constant.
        /// </summary>
        public bool Elweb_ShowHoldButtonInDetail
        {
            get
            {
                var output = GetValue(ElWeb_DisplayHoldButtonInDetailKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_DisplayHoldButtonInDetailKey, value);
            }
        }

        private const string ElWeb_LockDiaryBehaviorIfHoldStatusPresentKey = "elweb-lock-diary-behavior-if-hold-status-present";
        /// <summary>
        /// Empty string when unset. The text is returned as stored, without parsing.
        /// </summary>
        public string Elweb_LockDiaryBehaviorIfHoldStatusPresent
        {
            get
            {
                return GetValue(ElWeb_LockDiaryBehaviorIfHoldStatusPresentKey) ?? "";
            }
            set
            {
                SetValue(ElWeb_LockDiaryBehaviorIfHoldStatusPresentKey, value);
            }
        }

        private const string ShowZIPCodeInGridKey = "show-zip-in-grid";
        public bool ShowZIPCodeInGrid
        {
            get
            {
                var output = GetValue(ShowZIPCodeInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ShowZIPCodeInGridKey, value);
            }
        }

        private const string ElWeb_AddDummyFirstProductCostcenterKey = "elweb-add-dummy-product-costcenter";

        public bool ElWeb_AddDummyFirstProductCostcenter
        {
            get
            {
                var output = GetValue(ElWeb_AddDummyFirstProductCostcenterKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_AddDummyFirstProductCostcenterKey, value);
            }
        }

        private const string ElWeb_CallBalanceKey = "elweb-call-the-balance";
        /// <summary>
        /// This flag is read on its own key. The level and type settings below do not depend on it
        /// in this class.
        /// </summary>
        public bool ElWeb_CallBalance
        {
            get
            {
                var output = GetValue(ElWeb_CallBalanceKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ElWeb_CallBalanceKey, value);
            }
        }

        private const string ElWeb_CallingBalanceLevelKey = "elweb-calling-balance-level";
        /// <summary>
        /// Parsed with decimal.Parse under the current culture. A missing key gives 0, and
        /// unreadable text throws FormatException. For example, stored 100.25 reads as 100.25 in a
        /// culture with a dot separator.
        /// </summary>
        public decimal ElWeb_CallingBalanceLevel
        {
            get
            {
                var output = GetValue(ElWeb_CallingBalanceLevelKey);
                return output == null ? decimal.Zero : decimal.Parse(output);
            }
            set
            {
                SetValue(ElWeb_CallingBalanceLevelKey, value);
            }
        }

        private const string ElWeb_CallingExpenseTypeKey = "elweb-calling-expense-type-key";
        /// <summary>
        /// The expense and income type keys below both return GetValue directly, so each is null
        /// when unset.
        /// </summary>
        public string ElWeb_CallingExpenseType
        {
            get
            {
                return GetValue(ElWeb_CallingExpenseTypeKey);
            }
            set
            {
                SetValue(ElWeb_CallingExpenseTypeKey, value);
            }
        }

        private const string ElWeb_CallingIncomeTypeKey = "elweb-calling-income-type-key";
        public string ElWeb_CallingIncomeType
        {
            get
            {
                return GetValue(ElWeb_CallingIncomeTypeKey);
            }
            set
            {
                SetValue(ElWeb_CallingIncomeTypeKey, value);
            }
        }

        private const string GetPreviousPeriodsAverageFuelPriceKey = "use-previous-period-fuel-price";
        public bool GetPreviousPeriodForAvgFuelPrice
        {
            get
            {
                var output = GetValue(GetPreviousPeriodsAverageFuelPriceKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(GetPreviousPeriodsAverageFuelPriceKey, value);
            }
        }

        private const string _ExpandBudgetTabWinKey = "expand-Bugdet-tab-win";
        public bool ExpandBudgetTabWin
        {
            get
            {
                var output = GetValue(_ExpandBudgetTabWinKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ExpandBudgetTabWinKey, value);
            }
        }

        private const string _ValidateNIPKey = "validate-NIP";
        public bool ValidateNip
        {
            get
            {
                var output = GetValue(_ValidateNIPKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(_ValidateNIPKey, value);
            }
        }
        private const String _ExpenseList_LitresTrackingColumnKey = "expense-list-show-litres-tracking-diary-key";

        /// <summary>
        /// Unlike the other lists, this one reads only direct children named item and takes each
        /// element's text, not an attribute. The list is never empty: with no items, or no key
        /// element at all, it holds a single fallback entry.
        /// </summary>
        public List<string> ExpenseList_LitresTrackingColumnKey
        {
            get
            {
                List<string> output = new List<string>();
                var keyElement = Data.Root.Element(_ExpenseList_LitresTrackingColumnKey);
                if (keyElement != null)
                {
                    foreach (System.Xml.Linq.XElement item in keyElement.Elements("item"))
                    {
                        // item.Value joins all text inside the element, so text in nested elements
                        // is included too.
                        output.Add(item.Value);
                    }
                }
                // Fallback applies whenever no item was found, including when the key element
                // exists but is empty.
                if(output.Count == 0)
                {
                    output.Add("TF_TANKVOLUME");
                }
                return output;
            }
        }

        private const string SendEmailAfterManualCloseKey = "send-email-after-manual-close";
        /// <summary>
        /// Read through the base GetBoolValue instead of the bool.Parse pattern, and has no setter.
        /// How missing or unreadable text is treated is decided there.
        /// </summary>
        public bool SendEmailAfterManualClose
        {
            get
            {
                return GetBoolValue(SendEmailAfterManualCloseKey);
            }            
        }

        private const string SendEmailAfterManualClose_AdditionalEmailsKey = "send-email-after-manual-close-additional-emails";
        /// <summary>
        /// These texts, and the test and template texts below, return GetValue directly, so each
        /// may be null when unset. None of them has a setter.
        /// </summary>
        public string SendEmailAfterManualClose_AdditionalEmails
        {
            get
            {
                return GetValue(SendEmailAfterManualClose_AdditionalEmailsKey);
            }            
        }

        private const string SendEmailAfterManualClose_AdditionalEmailsTestKey = "send-email-after-manual-close-additional-emails-test";
        /// <summary>
        /// Stored under its own key, separate from SendEmailAfterManualClose_AdditionalEmails. Each
        /// is read independently.
        /// </summary>
        public string SendEmailAfterManualClose_AdditionalEmails_Test
        {
            get
            {
                return GetValue(SendEmailAfterManualClose_AdditionalEmailsTestKey);
            }
        }

        private const string SendEmailAfterManualClose_TemplateNameKey = "send-email-after-manual-close-template-name";
        public string SendEmailAfterManualClose_TemplateName
        {
            get
            {
                return GetValue(SendEmailAfterManualClose_TemplateNameKey);
            }            
        }

        private const string Show_UseGrossCheckboxKey = "show-use-gross-checkbox";
        /// <summary>
        /// Final flag, using the same pattern: false when the key is unset, bool.Parse on the
        /// stored text otherwise.
        /// </summary>
        public bool ShowUseGrossCheckBox
        {
            get
            {
                var output = GetValue(Show_UseGrossCheckboxKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(Show_UseGrossCheckboxKey, value);
            }
        }
    }
}
