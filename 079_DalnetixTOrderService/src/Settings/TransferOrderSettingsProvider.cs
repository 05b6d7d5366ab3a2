/*
 * Builds a TOModuleSettingDto from the XML settings held in a ModuleSetting. ParseSettings wraps
 * the setting in a ToModuleSetting for a few scalar values. It then hands the XDocument to private
 * parsers, and each one reads a single root-level element, or a child of the root ui-settings.
 * When their element is absent, most parsers return null, an empty list or a default object
 * instead of failing. Each fsm-settings/fsm-type element becomes its own FSMConfigDto through
 * ParseFsmType, which reuses the action, price-history and GUID-list parsers at element scope and
 * adds ParseUiSettings for the long list of UI flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Service.Settings
{
	/// <summary>
	/// Supplies the parsing step for BaseSettingsProvider. It declares no fields, so every parse
	/// depends only on the ModuleSetting passed in.
	/// </summary>
	public class TransferOrderSettingsProvider : BaseSettingsProvider<TOModuleSettingDto>
	{
		/// <summary>
		/// CreateDto runs first, and every later assignment writes onto the DTO it returns. Any
		/// exception thrown by a parser propagates out of this method, so no partly filled DTO is
		/// returned.
		/// </summary>
		public override TOModuleSettingDto ParseSettings(ModuleSetting ms)
		{
			// Because ToModuleSetting is passed on where ModuleSetting parameters are declared, it
			// is a ModuleSetting. ParsePriceHistory uses it through GetIntValue to read depth.
			ToModuleSetting tms = new ToModuleSetting(ms);
			TOModuleSettingDto dto = tms.CreateDto();
			dto.Recalculate = tms.GetBoolValue("recalculate");
			dto.Revalidate = tms.GetBoolValue("revalidate");
			dto.Initializer = tms.GetValue("initializer");

			// Both default actions are read from the root ui-settings element. Each one is null
			// when either ui-settings or its own action element is missing.
			dto.DefaultFirstAction = ParseDefaultFirstAction(ms.Data, tms);
			dto.DefaultNewAction = ParseDefaultNewAction(ms.Data, tms);
			// At module level this is never null: when price-history is absent, a freshly
			// constructed config is returned instead.
			dto.PriceHistory = ParsePriceHistory(ms.Data, tms);
			// Each of these three lists comes from the "value" children of its element, kept in
			// document order with duplicates. A missing element gives an empty list, and text that
			// is not a GUID makes the Guid constructor throw FormatException.
			dto.AllowedFSMTypes = ParseAllowedFSMTypes(ms.Data, tms);
			dto.AllowedGroups = ParseAllowedGroups(ms.Data, tms);
            dto.AllowedToStateIdsForCustomerCodesSearch = ParseAllowedToStateIdsForCustomerCodesSearch(ms.Data, tms);
            // The three special-offer lists share one parser and differ only in the root element
            // name they look up.
            dto.SpecialOfferTypes = ParseValueList(ms.Data, tms, "special-offer-types");
			dto.InfoSpecialOfferTypes = ParseValueList(ms.Data, tms, "info-special-offer-types");
			dto.WarningSpecialOfferTypes = ParseValueList(ms.Data, tms, "warning-special-offer-types");
			dto.FSMtypes = ParseFsmTypes(ms.Data, tms);
			
			// These three parsers take just the XDocument and read their own root elements.
			dto.DueDateUserType = ParseDueDateUserType(ms.Data);
			dto.StateColors = ParseStateColor(ms.Data);
			dto.DefaultItemDiscountForProductType = ParseDefaultItemDiscountForProductType(ms.Data);

			// The property is assigned only when js-custom-calculation exists. Otherwise it keeps
			// whatever CreateDto gave it.
			XElement jsCustomValidationEl = ms.Data.Root.Element("js-custom-calculation");
			if (jsCustomValidationEl != null) { dto.JsCustomCalculation = jsCustomValidationEl.Value; }

            return dto;
		}

		/// <summary>
		/// Guards against a missing root ui-settings, then delegates to the element overload.
		/// ParseFsmType calls that overload directly with the per-FSM ui-settings element.
		/// </summary>
		private ActionDto ParseDefaultFirstAction(XDocument ms, ModuleSetting tms)
		{
			ActionDto action = null;
			XElement uiSettings = ms.Root.Element("ui-settings");
			if (uiSettings != null)
			{
				action = ParseDefaultFirstAction(uiSettings, tms);
			}
			return action;
		}

		/// <summary>
		/// Once default-first-action exists, both its id and desc children are required. If either
		/// is missing, Element returns null and .Value throws NullReferenceException.
		/// </summary>
		private ActionDto ParseDefaultFirstAction(XElement el, ModuleSetting tms)
		{
			ActionDto action = null;
			// The parameter is rebound to the child element, so the ui-settings element is no
			// longer reachable past this point.
			el = el.Element("default-first-action");
			if (el != null)
			{
				action = new ActionDto();
				action.Id = el.Element("id").Value;
				action.Description = el.Element("desc").Value;
			}
			return action;
		}

		/// <summary>
		/// Same pattern as ParseDefaultFirstAction: a missing root ui-settings yields null without
		/// calling the element overload.
		/// </summary>
		private ActionDto ParseDefaultNewAction(XDocument ms, ModuleSetting tms)
		{
			ActionDto action = null;
			XElement uiSettings = ms.Root.Element("ui-settings");
			if (uiSettings != null)
			{
				action = ParseDefaultNewAction(uiSettings, tms);
			}
			return action;
		}

		/// <summary>
		/// Requires id and desc children under default-new-action, exactly as the first-action
		/// parser does.
		/// </summary>
		private ActionDto ParseDefaultNewAction(XElement el, ModuleSetting tms)
		{
			ActionDto action = null;
			el = el.Element("default-new-action");
			if (el != null)
			{
				action = new ActionDto();
				action.Id = el.Element("id").Value;
				action.Description = el.Element("desc").Value;
			}
			return action;
		}

		/// <summary>
		/// The GUID text is parsed by the Guid constructor, which accepts the standard formats, for
		/// example with or without braces and hyphens.
		/// </summary>
		private List<Guid> ParseAllowedFSMTypes(XDocument ms, ModuleSetting tms)
		{
			XElement el = ms.Root.Element("allowed-fsm-types");
			if (el != null)
			{
				List<Guid> l = new List<Guid>();
				foreach (XElement v in el.Elements("value").ToList())
				{
					l.Add(new Guid(v.Value));
				}
				return l;
			}
			else
			{
				return new List<Guid>(); //empty list
			}
		}

        private List<Guid> ParseAllowedGroups(XDocument ms, ModuleSetting tms)
        {
            XElement el = ms.Root.Element("allowed-groups");
            if (el != null)
            {
                List<Guid> l = new List<Guid>();
                foreach (XElement v in el.Elements("value").ToList())
                {
                    l.Add(new Guid(v.Value));
                }
                return l;
            }
            else
            {
                return new List<Guid>(); //empty list
            }
        }
        private List<Guid> ParseAllowedToStateIdsForCustomerCodesSearch(XDocument ms, ModuleSetting tms)
        {
            XElement el = ms.Root.Element("allowed-to-state-ids-for-customer-codes-search");
            if (el != null)
            {
                List<Guid> l = new List<Guid>();
                foreach (XElement v in el.Elements("value").ToList())
                {
                    l.Add(new Guid(v.Value));
                }
                return l;
            }
            else
            {
                return new List<Guid>(); //empty list
            }
        }
        /// <summary>
        /// The key is the name of the root element to read. Each value's text is taken verbatim, so
        /// an empty &lt;value/&gt; adds an empty string.
        /// </summary>
        private List<string> ParseValueList(XDocument ms, ModuleSetting tms, string key)
		{
			XElement el = ms.Root.Element(key);
			if (el != null)
			{
				List<string> l = new List<string>();
				foreach (XElement v in el.Elements("value").ToList())
				{
					l.Add(v.Value);
				}
				return l;
			}
			else
			{
				return new List<string>(); //empty list
			}
		}

		/// <summary>
		/// Makes sure the module-level PriceHistory is never null. Without price-history, the
		/// default-constructed object is returned as is; with it, the element overload fills in
		/// Allowed, Depth and PriceType.
		/// </summary>
		private ProductPriceHistoryConfig ParsePriceHistory(XDocument ms, ModuleSetting tms)
		{
			ProductPriceHistoryConfig pphc = new ProductPriceHistoryConfig();
			if (ms.Root.Element("price-history") != null)
			{
				// Passes the root rather than the found element, because the element overload
				// looks up price-history itself.
				pphc = ParsePriceHistory(ms.Root, tms);
			}
			return pphc;
		}

		/// <summary>
		/// Returns null when price-history is absent, so the per-FSM UsePriceHistory set from this
		/// overload can be null, unlike the module-level value.
		/// </summary>
		private ProductPriceHistoryConfig ParsePriceHistory(XElement el, ModuleSetting tms)
		{
			ProductPriceHistoryConfig pphc = null;
			el = el.Element("price-history");
			if (el != null)
			{
				pphc = new ProductPriceHistoryConfig();
				pphc.Allowed = true;
				// Presence of the element alone sets Allowed to true. Depth is read through the
				// ModuleSetting helper with 0 as its third argument.
				pphc.Depth = tms.GetIntValue(el, "depth", 0);
				// A pricetype child is required whenever price-history exists.
				pphc.PriceType = el.Element("pricetype").Value;
			}
			return pphc;
		}

		/// <summary>
		/// One FSMConfigDto is produced per fsm-type child, in document order. Other children of
		/// fsm-settings are not read.
		/// </summary>
		private List<FSMConfigDto> ParseFsmTypes(XDocument ms, ModuleSetting tms)
		{
			XElement el = ms.Root.Element("fsm-settings");
			if (el != null)
			{
				return el.Elements("fsm-type").ToList().Select(x => ParseFsmType(x, tms)).ToList();
			}
			return new List<FSMConfigDto>();
		}

		/// <summary>
		/// Combines the type's own attributes and elements with its ui-settings child into one
		/// config.
		/// </summary>
		private FSMConfigDto ParseFsmType(XElement el, ModuleSetting tms)
		{
			XElement uiSettings = el.Element("ui-settings");
			FSMConfigDto config = new FSMConfigDto();
			// ParseUiSettings creates the UiSettingsDto, so the next four assignments must come
			// after it or they would have no object to write to.
			config.UiSettings = ParseUiSettings(uiSettings, tms);
			config.UiSettings.DefaultNewAction = ParseDefaultNewAction(uiSettings, tms);
			config.UiSettings.DefaultFirstAction = ParseDefaultFirstAction(uiSettings, tms);
			// The profile IDs are read from ui-settings, while the bill-to list on the next line
			// is read from the fsm-type element itself.
			config.UiSettings.ProfileIdToShowOnTODetail = ParseGuidList(uiSettings, tms, "profile-id-to-display-on-TO-detail");
			config.UiSettings.ExplicitListOfBillToInstitutions = ParseGuidList(el, tms, "explicit-list-of-bill-to-institutions");

			config.UsePriceHistory = ParsePriceHistory(el, tms);
			// The id attribute is required: when it is missing, the cast yields null and the Guid
			// constructor throws ArgumentNullException. A missing name attribute only leaves Name
			// null.
			config.Id = new Guid((string)el.Attribute("id"));
			config.Name = (string)el.Attribute("name");
			// With no element, the max discount defaults to 100. Decimal.Parse uses the invariant
			// culture, so "12.5" is read the same regardless of the server locale.
			config.MaxItemDiscount = el.Element("max-item-discount") != null ? Decimal.Parse(el.Element("max-item-discount").Value, CultureInfo.InvariantCulture) : 100;
			// One variable is reused for both scripts, and each is assigned only when its element
			// exists.
			XElement jsCustomValidationel = el.Element("js-custom-validation");
			if (jsCustomValidationel != null) { config.JsCustomValidation = jsCustomValidationel.Value; }
			jsCustomValidationel = el.Element("js-custom-calculation");
			if (jsCustomValidationel != null) { config.JsCustomCalculation = jsCustomValidationel.Value; }

			// These three flags default to false. When an element is present, its first child
			// node's text goes through Boolean.Parse, which accepts "true" or "false" in any
			// letter case and throws FormatException on anything else.
			config.CalculateBestRatio = el.Element("calculate-best-ratio") != null && Boolean.Parse(el.Element("calculate-best-ratio").FirstNode.ToString());
			config.SaveCalculatedDiscount = el.Element("save-calculated-discount") != null && Boolean.Parse(el.Element("save-calculated-discount").FirstNode.ToString());
            config.KeepB2BInactiveProducts = el.Element("keep-b2b-inactive-products") != null && Boolean.Parse(el.Element("keep-b2b-inactive-products").FirstNode.ToString());

            return config;
		}

		/// <summary>
		/// Flags follow one of two defaults. The "== null ||" form yields true when the element is
		/// absent, and the "!= null &amp;&amp;" form yields false. For example, a missing
		/// show-product-price gives true, while
		/// &lt;show-product-price&gt;false&lt;/show-product-price&gt; gives false. An empty element
		/// has no FirstNode, so reading it throws NullReferenceException.
		/// </summary>
		private UiSettingsDto ParseUiSettings(XElement el, ModuleSetting tms)
		{
			UiSettingsDto uiSettings = new UiSettingsDto();
			uiSettings.ShowProductPrice = el.Element("show-product-price") == null || Boolean.Parse(el.Element("show-product-price").FirstNode.ToString());
			uiSettings.AllowPriceEdit = el.Element("allow-price-edit") != null && Boolean.Parse(el.Element("allow-price-edit").FirstNode.ToString());
			uiSettings.AllowAmount = el.Element("allow-amount") == null || Boolean.Parse(el.Element("allow-amount").FirstNode.ToString());
			uiSettings.AllowProductEan = el.Element("allow-product-ean") != null && Boolean.Parse(el.Element("allow-product-ean").FirstNode.ToString());
			uiSettings.AllowCashDiscount = el.Element("allow-cash-discount") != null && Boolean.Parse(el.Element("allow-cash-discount").FirstNode.ToString());
			uiSettings.ShowSummaryCashDiscount = el.Element("show-summary-cash-discount") != null && Boolean.Parse(el.Element("show-summary-cash-discount").FirstNode.ToString());
			uiSettings.ShowItemCashDiscount = el.Element("show-item-cash-discount") != null && Boolean.Parse(el.Element("show-item-cash-discount").FirstNode.ToString());
			uiSettings.AllowDiscount = el.Element("allow-discount") != null && Boolean.Parse(el.Element("allow-discount").FirstNode.ToString());
			// Worked values: "2" gives 2, and "5" gives Math.Min(5, 3) = 3.
			uiSettings.DiscountDecimalPlaces = el.Element("discount-decimal-places") == null ? 0 : Math.Min(int.Parse(el.Element("discount-decimal-places").FirstNode.ToString()), 3);  // decimal places are not required and are defaulting to 0, max value is capped to 3
			uiSettings.Distributor = el.Element("allow-distributor") != null && Boolean.Parse(el.Element("allow-distributor").FirstNode.ToString());
			uiSettings.SecondDistributor = el.Element("allow-second-distributor") != null && Boolean.Parse(el.Element("allow-second-distributor").FirstNode.ToString());
			uiSettings.DistribNumber = el.Element("allow-distributor-code") != null && Boolean.Parse(el.Element("allow-distributor-code").FirstNode.ToString());
			uiSettings.Email = el.Element("allow-distributor-email") != null && Boolean.Parse(el.Element("allow-distributor-email").FirstNode.ToString());
			uiSettings.Pharmacist = el.Element("allow-pharmacist") != null && Boolean.Parse(el.Element("allow-pharmacist").FirstNode.ToString());
			uiSettings.AllowPharmacistEmail = el.Element("allow-pharmacist-email") != null && Boolean.Parse(el.Element("allow-pharmacist-email").FirstNode.ToString());

			uiSettings.AllowTotalPriceDiscount = el.Element("allow-totalprice-discount") != null && Boolean.Parse(el.Element("allow-totalprice-discount").FirstNode.ToString());
            uiSettings.AllowOrderDeliverySplit = el.Element("allow-order-delivery-split") != null && Boolean.Parse(el.Element("allow-order-delivery-split").FirstNode.ToString());
            // The total-price slider, discount editing and ratios default to shown or allowed when
            // their elements are missing.
            uiSettings.ShowTotalPriceSlider = el.Element("show-totalprice-slider") == null || Boolean.Parse(el.Element("show-totalprice-slider").FirstNode.ToString());
			uiSettings.AllowDiscountEdit = el.Element("allow-discount-edit") == null || Boolean.Parse(el.Element("allow-discount-edit").FirstNode.ToString());
			uiSettings.ShowDiscountCalculator = el.Element("show-discount-calculator") != null && Boolean.Parse(el.Element("show-discount-calculator").FirstNode.ToString());
			uiSettings.ShowRatios = el.Element("show-ratios") == null || Boolean.Parse(el.Element("show-ratios").FirstNode.ToString());
			uiSettings.AllowFreePcsSlider = el.Element("allow-free-pcs-slider") != null && Boolean.Parse(el.Element("allow-free-pcs-slider").FirstNode.ToString());
			uiSettings.AllowStockInfo = el.Element("allow-stock-info") != null && Boolean.Parse(el.Element("allow-stock-info").FirstNode.ToString());
			uiSettings.ShowAvailableProductsSwitch = el.Element("show-available-products-switch") != null && Boolean.Parse(el.Element("show-available-products-switch").FirstNode.ToString());
			uiSettings.UseProductSelector = el.Element("use-product-selector") != null && Boolean.Parse(el.Element("use-product-selector").FirstNode.ToString());
			// Brutto and net totals default to true, while the total-pieces and average-discount
			// flags between and after them default to false.
			uiSettings.ShowBruttoValue = el.Element("show-brutto-value") == null || Boolean.Parse(el.Element("show-brutto-value").FirstNode.ToString());
			uiSettings.ShowTotalPieces = el.Element("show-total-pieces") != null && Boolean.Parse(el.Element("show-total-pieces").FirstNode.ToString());
			uiSettings.ShowNetValue = el.Element("show-net-value") == null || Boolean.Parse(el.Element("show-net-value").FirstNode.ToString());
			uiSettings.ShowAvgDiscount = el.Element("show-average-discount") != null && Boolean.Parse(el.Element("show-average-discount").FirstNode.ToString());		
			uiSettings.ShowProfit = el.Element("show-profit") != null && Boolean.Parse(el.Element("show-profit").FirstNode.ToString());
			uiSettings.ShowDiscountValue = el.Element("show-discount-value") == null || Boolean.Parse(el.Element("show-discount-value").FirstNode.ToString());
			uiSettings.ShowSecondNote = el.Element("show-second-note") != null && Boolean.Parse(el.Element("show-second-note").FirstNode.ToString());
			uiSettings.ShowItemBruttoPrice = el.Element("show-item-brutto-price") == null || Boolean.Parse(el.Element("show-item-brutto-price").FirstNode.ToString());
			uiSettings.ShowItemNetPrice = el.Element("show-item-net-price") != null && Boolean.Parse(el.Element("show-item-net-price").FirstNode.ToString());
			uiSettings.ShowItemDiscountPrice = el.Element("show-item-discount-price") != null && Boolean.Parse(el.Element("show-item-discount-price").FirstNode.ToString());
			uiSettings.ShowItemDiscountValue = el.Element("show-item-discount-value") != null && Boolean.Parse(el.Element("show-item-discount-value").FirstNode.ToString());
			uiSettings.ShowItemTotalDiscount2 = el.Element("show-item-totaldiscount2") != null && Boolean.Parse(el.Element("show-item-totaldiscount2").FirstNode.ToString());
			uiSettings.ShowItemTotalAmount = el.Element("show-item-total-amount") != null && Boolean.Parse(el.Element("show-item-total-amount").FirstNode.ToString());
			uiSettings.ShowItemFreeAmount = el.Element("show-item-free-amount") != null && Boolean.Parse(el.Element("show-item-free-amount").FirstNode.ToString());
			// Item amount and item brand default to true, unlike the surrounding item flags.
			uiSettings.ShowItemAmount = el.Element("show-item-amount") == null || Boolean.Parse(el.Element("show-item-amount").FirstNode.ToString());
			uiSettings.ShowItemSpecialOffer = el.Element("show-item-special-offer") != null && Boolean.Parse(el.Element("show-item-special-offer").FirstNode.ToString());
			uiSettings.ShowItemBrand = el.Element("show-item-brand") == null || Boolean.Parse(el.Element("show-item-brand").FirstNode.ToString());
			uiSettings.ShowItemBrandInSummary = el.Element("show-item-brand-in-summary") != null && Boolean.Parse(el.Element("show-item-brand-in-summary").FirstNode.ToString());
			uiSettings.EditBestRatios = el.Element("edit-best-ratios") != null && Boolean.Parse(el.Element("edit-best-ratios").FirstNode.ToString());
			uiSettings.ShowMotivations = el.Element("show-motivations") != null && Boolean.Parse(el.Element("show-motivations").FirstNode.ToString());
			uiSettings.ShowDueDateUserType = el.Element("show-duedate-usertype") != null && Boolean.Parse(el.Element("show-duedate-usertype").FirstNode.ToString());
			uiSettings.ShowShippingDate = el.Element("show-shipping-date") != null && Boolean.Parse(el.Element("show-shipping-date").FirstNode.ToString());
			uiSettings.ShowBillToAddress = el.Element("show-bill-to-address") != null && Boolean.Parse(el.Element("show-bill-to-address").FirstNode.ToString());
			uiSettings.ShowItemDiscountNoLeg = el.Element("show-item-discount-noleg") != null && Boolean.Parse(el.Element("show-item-discount-noleg").FirstNode.ToString());
			uiSettings.AllowDiscountNoLeg = el.Element("allow-discount-noleg") != null && Boolean.Parse(el.Element("allow-discount-noleg").FirstNode.ToString());
			uiSettings.TrackDiscountNoLegChanges = el.Element("track-discount-noleg-changes") != null && Boolean.Parse(el.Element("track-discount-noleg-changes").FirstNode.ToString());
			uiSettings.ShowItemTotalNetProfit = el.Element("show-item-total-netprofit") != null && Boolean.Parse(el.Element("show-item-total-netprofit").FirstNode.ToString());
			// The due date is kept as raw text with no parsing, and is null when the element is
			// absent.
			uiSettings.DefaultPaymentDueDate = el.Element("default-payment-duedate") == null ? null : el.Element("default-payment-duedate").FirstNode.ToString();
			// Both profile IDs fall back to Guid.Empty when their element is missing. When
			// present, Guid.Parse throws FormatException on text that is not a GUID.
			uiSettings.PreloadPaymentDueDateFromProfile = el.Element("preload-payment-duedate-from-profile-id") == null ? Guid.Empty : Guid.Parse(el.Element("preload-payment-duedate-from-profile-id").FirstNode.ToString());
			uiSettings.PreloadPaymentTypeFromProfile = el.Element("preload-payment-type-from-profile-id") == null ? Guid.Empty : Guid.Parse(el.Element("preload-payment-type-from-profile-id").FirstNode.ToString());
			uiSettings.ShowItemType = el.Element("show-item-type") != null && Boolean.Parse(el.Element("show-item-type").FirstNode.ToString());
			uiSettings.AllowPromotedProducts = el.Element("allow-promoted-products") != null && Boolean.Parse(el.Element("allow-promoted-products").FirstNode.ToString());
			uiSettings.ShowActualTotalDiscount = el.Element("show-actual-total-discount") != null && Boolean.Parse(el.Element("show-actual-total-discount").FirstNode.ToString());
			uiSettings.ShowActualTotalValue = el.Element("show-actual-total-value") != null && Boolean.Parse(el.Element("show-actual-total-value").FirstNode.ToString());
            uiSettings.ShowCalculatorMessage = el.Element("show-calculator-message") != null && Boolean.Parse(el.Element("show-calculator-message").FirstNode.ToString());
			uiSettings.ShowOrderNumber = el.Element("show-order-number") != null && Boolean.Parse(el.Element("show-order-number").FirstNode.ToString());
			uiSettings.ShowCustomerHeader = el.Element("show-customer-header") != null && Boolean.Parse(el.Element("show-customer-header").FirstNode.ToString());
			uiSettings.ShowCustomerPhone = el.Element("show-customer-phone") != null && Boolean.Parse(el.Element("show-customer-phone").FirstNode.ToString());
			uiSettings.ShowCustomerEmail = el.Element("show-customer-email") != null && Boolean.Parse(el.Element("show-customer-email").FirstNode.ToString());
			uiSettings.ShowSummaryTotalLeveled = el.Element("show-summary-totalleveled") != null && Boolean.Parse(el.Element("show-summary-totalleveled").FirstNode.ToString());
			uiSettings.ShowSummaryDiscountParcial1 = el.Element("show-summary-discountparcial1") != null && Boolean.Parse(el.Element("show-summary-discountparcial1").FirstNode.ToString());
			uiSettings.ShowSummaryDiscountParcial2 = el.Element("show-summary-discountparcial2") != null && Boolean.Parse(el.Element("show-summary-discountparcial2").FirstNode.ToString());
			uiSettings.IgnoreMaximalDiscountRestriction = el.Element("ignore-maximaldiscount-restriction") != null && Boolean.Parse(el.Element("ignore-maximaldiscount-restriction").FirstNode.ToString());
			uiSettings.ShowSummaryAppliedDiscount = el.Element("show-summary-applieddiscount") != null && Boolean.Parse(el.Element("show-summary-applieddiscount").FirstNode.ToString());
			uiSettings.ShowSummaryAppliedDiscount2 = el.Element("show-summary-applieddiscount2") != null && Boolean.Parse(el.Element("show-summary-applieddiscount2").FirstNode.ToString());
			uiSettings.ShowSummaryTotalDiscount2 = el.Element("show-summary-totaldiscount2") != null && Boolean.Parse(el.Element("show-summary-totaldiscount2").FirstNode.ToString());
			uiSettings.RunPreCalculateOnProductList = el.Element("run-precalculate-on-product-list") != null && Boolean.Parse(el.Element("run-precalculate-on-product-list").FirstNode.ToString());
            uiSettings.AllowItemProductInfo = el.Element("allow-item-product-info") != null && Boolean.Parse(el.Element("allow-item-product-info").FirstNode.ToString());
            uiSettings.AllowItemInfo = el.Element("allow-item-info") != null && Boolean.Parse(el.Element("allow-item-info").FirstNode.ToString());
            // Item totals default to true when absent; the special-offer and bill-to flags below
            // default to false.
            uiSettings.ShowItemTotals = el.Element("show-item-totals") == null || Boolean.Parse(el.Element("show-item-totals").FirstNode.ToString());
            uiSettings.ShowInfoSpecialOffer = el.Element("show-info-special-offer") != null && Boolean.Parse(el.Element("show-info-special-offer").FirstNode.ToString());
            uiSettings.ShowWarningSpecialOffer = el.Element("show-warning-special-offer") != null && Boolean.Parse(el.Element("show-warning-special-offer").FirstNode.ToString());
            uiSettings.ShowBillToInstutionProfiles = el.Element("show-bill-to-institution-profiles") != null && Boolean.Parse(el.Element("show-bill-to-institution-profiles").FirstNode.ToString());
            uiSettings.PreloadPaymentDueDateFromProfile_UseBillToInstitution = el.Element("preload-payment-duedate-from-profile-use-bill-to-institution") != null && Boolean.Parse(el.Element("preload-payment-duedate-from-profile-use-bill-to-institution").FirstNode.ToString());

            return uiSettings;
		}
        /// <summary>
        /// Returns key/value pairs in document order in a list, so a repeated key appears once per
        /// occurrence rather than overwriting the earlier one.
        /// </summary>
        private List<KeyValuePair<Guid,string>> ParseDueDateUserType(XDocument tms)
        {
            List<KeyValuePair<Guid, string>> toffic = new List<KeyValuePair<Guid, string>>();
            var payment_due_date = tms.Root.Element("payment-due-date-available-value-for-user-type");
            if (payment_due_date != null)
            {
                // Every descendant node is cast to XElement and treated as an entry that carries
                // key and value attributes.
                foreach (var item in payment_due_date.DescendantNodes())
                {
                    Guid key;
                    // An absent or empty key attribute maps to Guid.Empty. For example, key=""
                    // value="30" adds (Guid.Empty, "30").
                    if (string.IsNullOrEmpty((string)((XElement)item).Attribute("key")))
                    {
                        key = Guid.Empty;

                    }
                    else if (!Guid.TryParse((string)((XElement)item).Attribute("key"), out key))
                    {

                        // A key that is present but not a GUID fails the whole settings parse.
                        throw new NotSupportedException();
                    }

                    // The explicit string cast yields null when the value attribute is missing, so
                    // such an entry is stored with a null value.
                    string value = (string)((XElement)item).Attribute("value");
                    toffic.Add(new KeyValuePair< Guid,string>( key, value));
                }
            }
            return toffic;
        }
        /// <summary>
        /// Uses the same key rules as ParseDueDateUserType, reading entries from
        /// ui-settings/state-color.
        /// </summary>
        private List<KeyValuePair<Guid, string>> ParseStateColor(XDocument ms)
        {
            List<KeyValuePair<Guid, string>> sc = new List<KeyValuePair<Guid, string>>();
            // The null-conditional chain returns null when ui-settings is missing, which produces
            // an empty list rather than an exception.
            var uis = ms.Root.Element("ui-settings")?.Element("state-color");
            if (uis != null)
            {
                foreach (var item in uis.DescendantNodes())
                {
                    Guid key;
                    if (string.IsNullOrEmpty((string)((XElement)item).Attribute("key")))
                    {
                        key = Guid.Empty;

                    }
                    else if (!Guid.TryParse((string)((XElement)item).Attribute("key"), out key))
                    {

                        throw new NotSupportedException();
                    }

                    string value = (string)((XElement)item).Attribute("value");
                    sc.Add(new KeyValuePair<Guid, string>(key, value));
                }
            }
            return sc;
        }
		/// <summary>
		/// Unlike the root-level GUID lists, this reads "item" children and takes each GUID from a
		/// value attribute, looked up under the element passed in.
		/// </summary>
		private List<Guid> ParseGuidList(XElement e, ModuleSetting tms, string key)
		{
			XElement el = e.Element(key);
			if (el != null)
			{
				List<Guid> l = new List<Guid>();
				foreach (XElement v in el.Elements("item").ToList())
				{
					// The value attribute is required: if it is missing, Attribute returns null
					// and .Value throws NullReferenceException.
					l.Add(new Guid(v.Attribute("value").Value));
				}
				return l;
			}
			else
			{
				return new List<Guid>(); //empty list
			}
		}

		/// <summary>
		/// Keys and values stay as plain strings with no GUID check, so missing attributes simply
		/// become null entries.
		/// </summary>
		private List<KeyValuePair<string, string>> ParseDefaultItemDiscountForProductType(XDocument tms)
		{
			List<KeyValuePair<string, string>> toffic = new List<KeyValuePair<string, string>>();
			var defjs = tms.Root.Element("default-item-discount-for-product-type");

			if (defjs != null)
			{
				// As with the other key/value parsers, every descendant is cast to XElement and
				// contributes one pair.
				foreach (var item in defjs.DescendantNodes())
				{
					string key = (string)((XElement)item).Attribute("key");
					string value = (string)((XElement)item).Attribute("value");
					toffic.Add(new KeyValuePair<string, string>(key, value));
				}
			}
			return toffic;
		}

	}
}
