/*
 * Checks a transfer order against the promotional package (campaign) named by its
 * PromotionalPackageId and reports whether the order meets the package's rules. Validate gets the
 * order through EvaluateTest and loads the campaign and transfer-order module settings into static
 * fields on first use. It then runs a chain of checks that each only clear a shared valid flag, so
 * every check runs and the failures collapse into one message. For multiplicable packages it can
 * also write free quantities into the order lines. RenraTro_PromoPackage holds the limits each
 * check reads, and a null limit skips its check.
 */
using welvolor.dalnetix.Core.Objects.TransferOrders;
using TelsaVio.Core.Values;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using static TelsaVio.Core.Values.TypeVO;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class RenraTro_CanvasGroupValidator : BaseSimpleValidator
    {
        /// <summary>
        /// Spanish text added for any rule failure once the package is found; it does not say which
        /// rule failed.
        /// </summary>
        private static String UnifiedErrorMessage = "Este pedido no cumple los criterios de la campaña seleccionada. Por favor ajústalo a las condiciones establecidas";
        /// <summary>
        /// Static, so once loaded the settings are shared by all validator instances and are not
        /// read again.
        /// </summary>
        private static RenraTro_CanvasModuleSetting _settings;
        private static TransferOrdersModuleSetting _TOsettings;

        #region Overriden methods

        /// <summary>
        /// Only the context overload below is supported; calling this one throws.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// When true, validation ends after the virtual-warehouse stock check and no campaign rules
        /// are applied.
        /// </summary>
        public bool OnlyVirtualWarehouseValidation { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // Returns true without any check when the When condition does not hold.
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            TOtemplateInstanceBO order = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;

            if (order == null)
            {
                throw new ArgumentNullException("order", "Order was not passed to validator");
            }

            // FindByKey fills the settings object passed to ModuleSettingBO. The field is assigned
            // only when the key is found, so a missing configuration throws on this call and on
            // every later call.
            if (_settings == null)
            {
                var settings = new RenraTro_CanvasModuleSetting();
                var moduleSettings = new ModuleSettingBO(settings);
                var found = moduleSettings.FindByKey(settings.SettingsKey);
                if (!found)
                {
                    throw new Exception("Canvas configuration is missing");
                }
                _settings = settings;
            }

            if (_TOsettings == null)
            {
                var toSettings = new TransferOrdersModuleSetting();
                var moduleSettings = new ModuleSettingBO(toSettings);
                var found = moduleSettings.FindByKey(toSettings.SettingsKey);
                if (!found)
                {
                    throw new Exception("TO configuration is missing");
                }
                _TOsettings = toSettings;
            }

            bool valid = true;
            int amountOfPromo;
            int amountOfFree;

            // With no campaign, an order is accepted only if no line carries free pieces (Pieces2
            // null or 0). An order with no lines passes because All is true on an empty sequence.
            // This accepting return skips ProcessActions.
            if (!order.Values.PromotionalPackageId.HasValue)
            {
                if (order.TOvaluesProducts.All(x => x.Pieces2 == null || x.Pieces2.Value == 0))
                {
                    return true;
                }

                valid = false;
                errors.AddError("validationSummary", new ErrorMessage("Este pedido no lleva ninguna campaña asociada."));
                ProcessActions(valid, validationContext, contextParams, errors);
                return valid;
            }

            // A package id that is not in the settings gets its own error naming the id and stops
            // before any other check.
            RenraTro_PromoPackage package = _settings.Packages.FirstOrDefault(x => x.UniqueId == order.Values.PromotionalPackageId.Value);

            if (package == null)
            {
                valid = false;
                errors.AddError("validationSummary", new ErrorMessage(string.Format("Promotional Package with id {0} does not exist.", order.Values.PromotionalPackageId.Value)));
                ProcessActions(valid, validationContext, contextParams, errors);
                return valid;
            }

            if (package.IsFromVirtualWarehouse)
            {
                // A line fails when its free pieces exceed the magnitude of
                // LeftInVirtualWarehouse; e.g. -3 left with Pieces2 5 gives 3 < 5, invalid. Lines
                // with null Pieces2 compare false and pass.
                if (order.TOvaluesProducts.Where(x => Math.Abs(x.LeftInVirtualWarehouse) < x.Pieces2).Count() > 0)
                { valid = false; }
            }

            // In this mode the result of the stock check is final.
            if (OnlyVirtualWarehouseValidation)
            {
                if (!valid)
                {
                    AddUnifiedError(errors);
                }

                ProcessActions(valid, validationContext, contextParams, errors);
                return valid;
            }


            // Pieces2 > 0 is false for null, so lines without free pieces never trip this.
            if (order.TOvaluesProducts.Any(x => x.Pieces2 > 0 && !package.FreeProducts.ContainsKey(x.Product.Id))) //Free pieces on a product that is not free
            {
                valid = false;
            }

            // amountOfPromo totals the ordered units (Value) of promoted lines. amountOfFree
            // totals the free pieces of free-product lines, counting null as 0. Both are computed
            // before any line is changed below.
            amountOfPromo = order.TOvaluesProducts.Where(x => package.PromotedProducts.ContainsKey(x.Product.Id)).Sum(x => x.Value);
            amountOfFree = order.TOvaluesProducts.Where(x => package.FreeProducts.ContainsKey(x.Product.Id)).Sum(x => x.Pieces2 ?? 0);

            // Each promoted product with a required quantity must appear in the order with at
            // least that many units; products with a null quantity only count toward the totals.
            foreach (var item in package.PromotedProducts)
            {
                if (item.Value.HasValue)
                {
                    var orderProduct = order.TOvaluesProducts.FirstOrDefault(x => x.Product.Id == item.Key);
                    if (orderProduct == null)
                    {
                        valid = false;
                    }
                    else
                    {
                        if (item.Value > orderProduct.Value) //Not enough promoted product
                        {
                            valid = false;
                        }
                    }
                }
            }

            if (package.IsMultiplicable && package.MinAmountOfPromoProducts != null && package.MaxAmountOfFreeProducts != null)
            {
                // Integer division gives the number of complete campaigns earned; e.g. 25 promoted
                // units with a minimum of 10 give 2 campaigns, and the 5 extra units earn nothing.
                var numberOfCampaigns = amountOfPromo / package.MinAmountOfPromoProducts.Value;

                foreach (var freeProd in package.FreeProducts)
                {
                    var orderProduct = order.TOvaluesProducts.FirstOrDefault(x => x.Product.Id == freeProd.Key);
                    if (orderProduct != null) //Free product 
                    {
                        // When the order has no free pieces yet, each free-product line present
                        // gets campaigns times its per-campaign quantity (null counts as 0), is
                        // marked dirty and has DiscountNonLeg zeroed, so this validator changes
                        // the order. With 2 campaigns and a quantity of 3, Pieces2 becomes 6.
                        if (amountOfFree == 0) //No free items present in the order. Fixing them
                        {
                            orderProduct.Pieces2 = numberOfCampaigns * freeProd.Value.GetValueOrDefault();
                            orderProduct.SetDirty();
                            orderProduct.DiscountNonLeg = 0m;
                        }
                        else
                        {
                            // When free pieces were entered, a line may hold at most campaigns
                            // times its quantity; a null Pieces2 compares false and passes.
                            if (orderProduct.Pieces2 > numberOfCampaigns * freeProd.Value.GetValueOrDefault()) //More free items
                            {
                                valid = false;
                            }
                        }
                    }
                }
                // The overall cap scales with campaigns: a maximum of 4 and 2 campaigns allow 8
                // free pieces. After the fill above, amountOfFree is still 0, so this check passes
                // in that case.
                if (package.MaxAmountOfFreeProducts.Value * numberOfCampaigns < amountOfFree) //More free products than allowed
                {
                    valid = false;
                }
            }
            else
            {
                //Check if fullfill min promo products for a valid order status
                if (package.MinAmountOfPromoProducts != null)
                {
                    if (amountOfPromo < package.MinAmountOfPromoProducts.Value) //No minimum promoted product
                    {
                        valid = false;
                    }
                }

                //Check if fullfill max free products for a valid order status
                if (package.MaxAmountOfFreeProducts != null)
                {
                    if (amountOfFree > package.MaxAmountOfFreeProducts.Value) //Max free product not respect
                    {
                        valid = false;
                    }
                }


                //Check if fullfill min free products for a valid order status
                if (package.MinAmountOfFreeProducts != null)
                {
                    if (amountOfFree < package.MinAmountOfFreeProducts.Value) //Min free product not respect
                    {
                        valid = false;
                    }
                }


                // Per-product caps: a line may not hold more free pieces than the package's
                // quantity for that product. Absent lines, null quantities and null Pieces2 are
                // skipped.
                foreach (var item in package.FreeProducts)
                {
                    if (item.Value.HasValue)
                    {
                        var orderProduct = order.TOvaluesProducts.FirstOrDefault(x => x.Product.Id == item.Key);
                        if (orderProduct != null)
                        {
                            if (item.Value < orderProduct.Pieces2) //Exceed Free products
                            {
                                valid = false;
                            }
                        }
                    }
                }
            }



            //Check if fullfill ValorRealNeto for a valid order status
            if (package.MinValorRealNeto.HasValue)
            {
                // Order totals taken from the order's summary properties are compared with the
                // package minima; each comparison runs only when its limit is set.
                if (order.Summary_TotalRealNeto_RenraTro < package.MinValorRealNeto.Value)
                {
                    valid = false;
                }
            }

            //Check if fullfill MinBruto for a valid order status
            if (package.MinBruto.HasValue)
            {
                if (order.Summary_ToPharmacyValue < package.MinBruto.Value)
                {
                    valid = false;
                }
            }

            //Check if fullfill MinBrutoPromoted for a valid order status
            if (package.MinBrutoPromoted.HasValue)
            {
                // Each promoted line is priced at its own Price, else the item's Price, else 0,
                // and multiplied by its ordered units; the sum must reach MinBrutoPromoted.
                var total = order.TOvaluesProducts.Where(x => package.PromotedProducts.ContainsKey(x.Product.Id)).Sum(w => (w.Price ?? w.TOitem.Price.GetValueOrDefault()) * w.Value);
                if (total < package.MinBrutoPromoted.Value)
                {
                    valid = false;
                }
            }


            //Check if fullfill Profitability for a valid order status
            if (!string.IsNullOrEmpty(package.MinProfibility))
            {
                // Picks the first profitability color whose Text equals the package's level name,
                // whose FSM type key matches the order template's FSM type or is empty, and whose
                // validity window covers the order date with the time ignored.
                var profitColor = _TOsettings.ProfitabilityColorsByFSMType.FirstOrDefault(p => (p.FSMTypeKey == order.Values.TOtemplate.TOtemplateFSMType.TypeKey
                                                                                               || string.IsNullOrEmpty(p.FSMTypeKey))
                                                                                               && p.Text == package.MinProfibility
                                                                                               && p.ValidFrom <= order.Values.Date.Date
                                                                                               && p.ValidTo >= order.Values.Date.Date);
                // An unknown level name is a configuration error, so it throws instead of failing
                // the order.
                if (profitColor == null)
                {
                    throw new Exception(string.Format("Color for Profitability in PromoPackage does not exist {0}.", package.MinProfibility));
                }

                // Profitability is rounded to three decimals, midpoint away from zero, before the
                // comparison; e.g. 0.1245 becomes 0.125, which meets a LevelFrom of 0.125.
                if (profitColor.LevelFrom > Decimal.Round(order.Profitability.Value, 3, MidpointRounding.AwayFromZero))
                {
                    valid = false;
                }
            }

            //Check if fullfill MaxPercentageFidelizacion for a valid order status
            if (package.MaxPercentageFidelizacion.HasValue)
            {
                // Discount caps: the total of both discounts, Discount plus DiscountNonLeg on each
                // promoted line, and the total of all discounts. Any value over its cap
                // invalidates the order.
                if (order.Summary_TotalDiscountByBothDiscounts > package.MaxPercentageFidelizacion.Value)
                {
                    valid = false;
                }
            }

            //Check if fullfill MaxPercentageTotalFidelizacionByLine for a valid order status
            if (package.MaxPercentageTotalFidelizacionByLine.HasValue)
            {
                if (order.TOvaluesProducts.Any(x => package.PromotedProducts.ContainsKey(x.Product.Id) && (x.Discount + x.DiscountNonLeg) > package.MaxPercentageTotalFidelizacionByLine.Value))
                {
                    valid = false;
                }
            }

            //Check if fullfill MaxTotalFidelizacion for a valid order status
            if (package.MaxTotalFidelizacion.HasValue)
            {
                if (order.Summary_TotalDiscountByAllDiscounts > package.MaxTotalFidelizacion.Value)
                {
                    valid = false;
                }
            }

            // Only one message is added, however many checks failed.
            if (!valid)
            {
                AddUnifiedError(errors);
            }
            ProcessActions(valid, validationContext, contextParams, errors);
            return valid;
        }

        private void AddUnifiedError(IValidationErrors errors)
        {
            errors.AddError("validationSummary", new ErrorMessage(UnifiedErrorMessage));
        }

        #endregion
    }

    /// <summary>
    /// Campaign definition read by the validator. PromotedProducts and FreeProducts map product ids
    /// to per-product quantities, and a null quantity sets no per-product amount. A null limit
    /// turns its check off. Period, Name, TOTemplates and IsExlusiveForProfileValue are not read by
    /// the validator here.
    /// </summary>
    public class RenraTro_PromoPackage
    {
        public Int32 UniqueId { get; set; }
        public Values.PeriodVO Period { get; set; }
        public String Name { get; set; }
        public List<Guid> TOTemplates { get; set; }
        public Dictionary<Guid, int?> PromotedProducts { get; set; }
        public Dictionary<Guid, int?> FreeProducts { get; set; }

        public Decimal? MinValorRealNeto { get; set; }
        public Decimal? MinBruto { get; set; }
        public Decimal? MinBrutoPromoted { get; set; }
        public String MinProfibility { get; set; }

        public int? MinAmountOfPromoProducts { get; set; }
        public int? MaxAmountOfFreeProducts { get; set; }
        public int? MinAmountOfFreeProducts { get; set; }

        public Decimal? MaxTotalFidelizacion { get; set; }
        public Decimal? MaxPercentageFidelizacion { get; set; }
        public Decimal? MaxPercentageTotalFidelizacionByLine { get; set; }

        /// <summary>
        /// When true, and both MinAmountOfPromoProducts and MaxAmountOfFreeProducts are set,
        /// free-product limits scale with each complete block of promoted units. Otherwise the
        /// fixed limits apply.
        /// </summary>
        public Boolean IsMultiplicable { get; set; }
        public Boolean IsExlusiveForProfileValue { get; set; }

        public Boolean IsFromVirtualWarehouse { get; set; }
    }
}
