/*
 * Exposes the sales data module's settings as typed properties over a settings XML document held
 * by the ModuleSettingVO base class. Most properties pass a fixed element key to base helpers such
 * as GetValue, GetBoolValue, GetKeyListValue and GetIdListValue. A few add their own logic:
 * PeriodTypes always includes "Range", DiscountPeriodTypes falls back to PeriodTypes, and
 * InstitutionTypeDenyAccess walks the XML directly into a lookup by user group. Properties with
 * setters write back through SetValue or SetListValue under the same key their getters read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class SalesDataModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey { get { return "SALESDATA_SETTINGS"; } }

        #region data fields

        /// <summary>
        /// Keys kept as constants are shared by a getter and a setter, or by a getter and another
        /// member, so reads and writes use the same element; keys used by a single getter are
        /// written inline further down.
        /// </summary>
        private const string PeriodTypesKey = "period-types";
        private const string PivotEnableKey = "pivot-enable";
        private const string ProductTypesKey = "product-types";
        private const string ConfigEnableKey = "config-enable";
        private const string ShowInstitutionRelatedKey = "show-inst-related";
        private const string PreselectedDistributorKey = "preselected-distributor";
        private const string FilterInstitutionTypesKey = "filter-inst-types";
        private const string DiscountAllwaysOnKey = "discount-always-on";
        private const string DiscountPeriodTypesKey = "discount-period-types";
        private const string DefaultStaticAxisKey = "default-static-axis";
        private const string ShowOnlyPromotedKey = "show-only-promoted";

        /// <summary>
        /// Determines whether the pivot support is enabled
        /// </summary>
        [System.ComponentModel.DisplayName("Pivot enable")]
        [System.ComponentModel.Description("Enable view as pivot table")]
        public bool PivotEnable
        {
            get
            {
                // A missing value reads as false; a present value must parse as a boolean ("true"
                // or "false", case-insensitive), otherwise bool.Parse throws a FormatException.
                var pivEnabled = GetValue(PivotEnableKey);
                return pivEnabled != null && bool.Parse(pivEnabled);
            }
            set
            {
                SetValue(PivotEnableKey, value);
            }
        }

        [System.ComponentModel.DisplayName("User config enable")]
        [System.ComponentModel.Description("Allow user to define visible columns for institution detail")]
        public bool ConfigEnable
        {
            get { return GetBoolValue(ConfigEnableKey); }
            set { SetValue(ConfigEnableKey, value); }
        }

        [System.ComponentModel.DisplayName("Period type list")]
        [System.ComponentModel.Description("List of period types available for selection")]
        public List<string> PeriodTypes
        {
            // Union removes duplicates and appends "Range" only when it is absent, e.g. stored
            // ["Month", "Year"] gives ["Month", "Year", "Range"], while ["Range", "Month",
            // "Month"] gives ["Range", "Month"].
            get { return GetKeyListValue(PeriodTypesKey).Union(new[] {"Range"}).ToList(); }
            set { SetListValue(PeriodTypesKey, value); }
        }

        [System.ComponentModel.DisplayName("Product type list")]
        [System.ComponentModel.Description("List of product types visible in the module")]
        public List<string> ProductTypes
        {
            // ToList hands the caller a new list, so adding to or removing from it changes nothing
            // stored; assign the whole list through the setter instead.
            get { return GetKeyListValue(ProductTypesKey).ToList(); }
            set { SetListValue(ProductTypesKey, value); }
        }

        [System.ComponentModel.DisplayName("Preselected distributors")]
        public List<string> PreselectedDistributor
        {
            get { return GetKeyListValue(PreselectedDistributorKey).ToList(); }
            set { SetListValue(PreselectedDistributorKey, value); }
        }

        [System.ComponentModel.DisplayName("Show institution related controls")]
        public bool ShowInstitutionRelated
        {
            get { return GetBoolValue(ShowInstitutionRelatedKey); }
            set { SetValue(ShowInstitutionRelatedKey, value); }
        }

        [System.ComponentModel.DisplayName("Allow filter on institution types")]
        public bool FilterInstitutionTypes
        {
            get { return GetBoolValue(FilterInstitutionTypesKey); }
            set { SetValue(FilterInstitutionTypesKey, value); }
        }

        [System.ComponentModel.DisplayName("Discounts are always checked")]
        public bool DiscountAllwaysOn
        {
            // No setter, so this flag, like the getter-only properties below, changes only through
            // the stored settings XML.
            get { return GetBoolValue(DiscountAllwaysOnKey); }
        }

        [System.ComponentModel.DisplayName("Period types when discounts are turned on")]
        public List<string> DiscountPeriodTypes
        {
            // Uses the discount-specific list only when it has at least one entry; an empty or
            // missing list returns PeriodTypes, which always contains "Range".
            get { return GetKeyListValue(DiscountPeriodTypesKey).Any() ? GetKeyListValue(DiscountPeriodTypesKey).ToList() : PeriodTypes; }
        }

        public bool DefaultStaticAxis
        {
            get { return GetBoolValue(DefaultStaticAxisKey); }
        }

        public bool CanCreateTransferOrder
        {
            get { return GetBoolValue("can-create-transfer-order"); }
        }

        public bool ShowHistoricalProfiles
        {
            get { return GetBoolValue("show-historical-profiles"); }
        }

        public bool ShowZeroSales
        {
            get { return GetBoolValue("show-zero-sales"); }
        }

        /// <summary>
        /// The OLAP connection values are returned as GetValue gives them, with no parsing or
        /// defaulting.
        /// </summary>
        public string OlapSource
        {
            get { return GetValue("olap-source"); }
        }

        public string OlapUsername
        {
            get { return GetValue("olap-username"); }
        }

        public string OlapPassword
        {
            get { return GetValue("olap-password"); }
        }

        public string OlapDatabaseName
        {
            get { return GetValue("olap-db-name"); }
        }

        public string OlapCubeName
        {
            get { return GetValue("olap-cube-name"); }
        }

        public string OlapMeasureGroup
        {
            get { return GetValue("olap-measure-group"); }
        }

        public bool EnableNegativeSales
        {
            get
            {
                return GetBoolValue("enable-negative-sales");
            }
        }

        public int DefaultSelectedPeriodCount
        {
            get { return GetIntValue("default-selected-period-count"); }
        }

        public bool ShowOnlyPromoted
        {
            get { return GetBoolValue(ShowOnlyPromotedKey); }
        }

        public bool ShowPersonDetail
        {
            get { return GetBoolValue("show-person-detail"); }
        }

        public bool ShowTOStates
        {
            get { return GetBoolValue("show-to-states"); }
        }

        public bool PreselectDateRange
        {
            get { return GetBoolValue("preselect-date-range"); }
        }

        /// <summary>
        /// Returned as the base helper's sequence without ToList, unlike PromoProductGroupTypes,
        /// which is materialised into a list.
        /// </summary>
        public IEnumerable<Guid> ToFilterStates
        {
            get { return GetIdListValue("to-filter-states"); }
        } 


        public Dictionary<Guid,List<Guid>> InstitutionTypeDenyAccess
        {
            get
            {
                // Builds a new dictionary on every get with no caching, so callers that read it
                // repeatedly pay for a full XML walk each time.
                var tdaEl = Data.Root.Element("institution-type-deny-access");
                var d = new Dictionary<Guid, List<Guid>>();

                if (tdaEl != null)
                    foreach (var item in tdaEl.Descendants("item"))
                    {
                        var userGroupId = new Guid(item.Attribute("user-group-id").Value);
                        // Several items for the same user group merge into one list, e.g. two
                        // items for group G listing types A and B yield G → [A, B].
                        if (!d.ContainsKey(userGroupId))
                            d.Add(userGroupId, new List<Guid>());
                        var vals =
                            item.Descendants("type-ids").DescendantNodes().OfType<XElement>().Select(n => new Guid(n.Value))
                                .ToList();
                        d[userGroupId].AddRange(vals);
                    }

                return d;
            }
        }

        public bool IsReplacedPharmaciesConfigured
        {
            // Null, empty or whitespace-only script text all count as not configured.
            get { return !string.IsNullOrWhiteSpace(GetValue("replaced-pharmacy-script")); }
        }

        public List<Guid> PromoProductGroupTypes
        {
            get { return GetIdListValue("promo-productgroup-type").ToList(); }
        }

        #endregion //data fields
    }
}
