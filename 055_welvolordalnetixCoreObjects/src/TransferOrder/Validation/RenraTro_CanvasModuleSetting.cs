namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using welvolor.dalnetix.Core.Values;
    using Serilog;

    /// <summary>
    /// Parses the packages element of the setting into promo packages; attributes read without a
    /// null check are required and throw when absent.
    /// </summary>
    public class RenraTro_CanvasModuleSetting : ModuleSettingVO {
        private static readonly ILogger Log = Serilog.Log.ForContext<RenraTro_CanvasModuleSetting>();

        private List<RenraTro_PromoPackage> _packages;

        public override string SettingsKey => "TO_CANVAS_RENRATRO";

        /// <summary>
        /// Loaded lazily on first access; a failed or empty load leaves an empty list, never null.
        /// </summary>
        public List<RenraTro_PromoPackage> Packages {
            get {
                // The check is not locked, so concurrent first reads can each run LoadGroups.
                if (_packages == null) {
                    LoadGroups();
                }
                return _packages;
            }
        }

        private void LoadGroups() {
            // Periods are listed before the packages element is checked, so this call runs even
            // when there are no packages.
            var periods = PeriodBO.listPeriods();

            _packages = new List<RenraTro_PromoPackage>();
            // With no packages element the list stays empty.
            if (this.Data.Root.Element("packages") == null) {
                return;
            }
            // DescendantNodes walks every level, so an element nested inside a package element is
            // also treated as a package and usually fails and is logged.
            foreach (var elpack in this.Data.Root.Element("packages").DescendantNodes().OfType<XElement>()) {
                try {
                    var package = new RenraTro_PromoPackage {
                        TOTemplates = new List<Guid>(), PromotedProducts = new Dictionary<Guid, int?>(), FreeProducts = new Dictionary<Guid, int?>() // WE need the initialization for the lists and Hashtables, to avoid a warning later.
                    };
                    package.Name = elpack.Attribute("name").Value;

                    // Period ids are compared as lower-cased strings, so the attribute's case does
                    // not matter, but its format must match Id.ToString().
                    var p = periods.FirstOrDefault(x => x.Id.ToString().ToLower() == elpack.Attribute("period-id").Value.ToLower());
                    if (p == null) {
                        throw new ArgumentOutOfRangeException("period-id", $"PromoPackage {package.Name} has invalid period '{elpack.Attribute("period-id").Value}'");
                    }
                    package.Period = p;

                    // Ids are parsed with the current culture, unlike the decimal thresholds,
                    // which use the invariant culture.
                    if (!int.TryParse(elpack.Attribute("id").Value, out int tempUniqueId)) {
                        throw new ArgumentOutOfRangeException("id", $"PromoPackage {package.Name} has invalid id '{elpack.Attribute("id").Value}'");
                    }
                    package.UniqueId = tempUniqueId;
                    // Uniqueness is checked only against packages that parsed fully, so a
                    // duplicate of a skipped package is accepted.
                    if (_packages.Any(x => x.UniqueId == package.UniqueId)) {
                        throw new ArgumentOutOfRangeException("id", $"PromoPackage {package.Name} has NON unique id '{elpack.Attribute("id").Value}'");
                    }

                    // An empty value leaves the property unset; a missing attribute throws, so it
                    // must be present.
                    if (elpack.Attribute("min-valor-real-neto").Value != String.Empty) {
                        decimal tempVr;
                        if (!decimal.TryParse(elpack.Attribute("min-valor-real-neto").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVr)) {
                            throw new ArgumentOutOfRangeException("min-valor-real-neto", $"PromoPackage {package.Name} has invalid Minimal Valor Real Neto '{elpack.Attribute("min-valor-real-neto").Value}'");
                        }
                        package.MinValorRealNeto = tempVr;
                    }

                    // Optional attribute: absent or empty both leave MinBruto unset.
                    if (elpack.Attribute("min-bruto") != null && elpack.Attribute("min-bruto").Value != String.Empty) {
                        decimal tempVb;
                        if (!decimal.TryParse(elpack.Attribute("min-bruto").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVb)) {
                            throw new ArgumentOutOfRangeException("min-bruto", $"PromoPackage {package.Name} has invalid Minimal Bruto '{elpack.Attribute("min-bruto").Value}'");
                        }
                        package.MinBruto = tempVb;
                    }
                    // Optional, like min-bruto.
                    if (elpack.Attribute("min-bruto-promo-products") != null && elpack.Attribute("min-bruto-promo-products").Value != String.Empty) {
                        decimal tempVb;
                        if (!decimal.TryParse(elpack.Attribute("min-bruto-promo-products").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVb)) {
                            throw new ArgumentOutOfRangeException("min-bruto-promo-products", $"PromoPackage {package.Name} has invalid Minimal Bruto of Promoted Products '{elpack.Attribute("min-bruto-promo-products").Value}'");
                        }
                        package.MinBrutoPromoted = tempVb;
                    }
                    // Kept as the raw string; no format is checked here.
                    if (elpack.Attribute("min-profitability").Value != String.Empty) {
                        package.MinProfibility = elpack.Attribute("min-profitability").Value;
                    }
                    // Required attribute; an empty value leaves the minimum unset.
                    if (elpack.Attribute("min-amount-of-promoted").Value != String.Empty) {
                        if (!int.TryParse(elpack.Attribute("min-amount-of-promoted").Value, out int tempVi)) {
                            throw new ArgumentOutOfRangeException("min-amount-of-promoted", $"PromoPackage {package.Name} has invalid Minimal Amount of Promoted products '{elpack.Attribute("min-amount-of-promoted").Value}'");
                        }
                        package.MinAmountOfPromoProducts = tempVi;
                    }

                    // Required attribute; an empty value leaves the maximum unset.
                    if (elpack.Attribute("max-amount-of-free").Value != String.Empty) {
                        if (!int.TryParse(elpack.Attribute("max-amount-of-free").Value, out int tempVi)) {
                            throw new ArgumentOutOfRangeException("max-amount-of-free", $"PromoPackage {package.Name} has invalid Maximal Amount of Free products '{elpack.Attribute("max-amount-of-free").Value}'");
                        }
                        package.MaxAmountOfFreeProducts = tempVi;
                    }
                    // Optional attribute: absent or empty both leave the minimum unset.
                    if (elpack.Attribute("min-amount-of-free") != null && elpack.Attribute("min-amount-of-free").Value != String.Empty) {
                        if (!int.TryParse(elpack.Attribute("min-amount-of-free").Value, out int tempVi)) {
                            throw new ArgumentOutOfRangeException("min-amount-of-free", $"PromoPackage {package.Name} has invalid Minimal Amount of Free products '{elpack.Attribute("min-amount-of-free").Value}'");
                        }
                        package.MinAmountOfFreeProducts = tempVi;
                    }
                    // Required attribute; parsed with the invariant culture, so "1.5" is read as
                    // one and a half.
                    if (elpack.Attribute("max-total-fidel").Value != String.Empty) {
                        decimal tempVd;
                        if (!decimal.TryParse(elpack.Attribute("max-total-fidel").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVd)) {
                            throw new ArgumentOutOfRangeException("max-total-fidel", $"PromoPackage {package.Name} has invalid Maximal Total Fidelization '{elpack.Attribute("max-total-fidel").Value}'");
                        }
                        package.MaxTotalFidelizacion = tempVd;
                    }
                    // Optional attribute: absent or empty both leave the percentage unset.
                    if (elpack.Attribute("max-percentage-fidel") != null && elpack.Attribute("max-percentage-fidel").Value != String.Empty) {
                        decimal tempVd;
                        if (!decimal.TryParse(elpack.Attribute("max-percentage-fidel").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVd)) {
                            throw new ArgumentOutOfRangeException("max-percentage-fidel", $"PromoPackage {package.Name} has invalid Maximal Percentage Fidelization '{elpack.Attribute("max-percentage-fidel").Value}'");
                        }
                        package.MaxPercentageFidelizacion = tempVd;
                    }

                    // Optional attribute: absent or empty both leave the percentage unset.
                    if (elpack.Attribute("max-percentage-by-line") != null && elpack.Attribute("max-percentage-by-line").Value != String.Empty) {
                        decimal tempVd;
                        if (!decimal.TryParse(elpack.Attribute("max-percentage-by-line").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempVd)) {
                            throw new ArgumentOutOfRangeException("max-percentage-by-line", $"PromoPackage {package.Name} has invalid Maximal % Fidelization + % O  '{elpack.Attribute("max-percentage-by-line").Value}'");
                        }
                        package.MaxPercentageTotalFidelizacionByLine = tempVd;
                    }

                    // Boolean.TryParse accepts only "true" or "false" in any case, with
                    // surrounding spaces; "1" or "yes" throws.
                    if (elpack.Attribute("is-multi") != null && elpack.Attribute("is-multi").Value != String.Empty) {
                        bool tempF;
                        if (!Boolean.TryParse(elpack.Attribute("is-multi").Value, out tempF)) {
                            throw new ArgumentOutOfRangeException("is-multi", $"PromoPackage {package.Name} has invalid Is Multiplicable boolean '{elpack.Attribute("is-multi").Value}'");
                        }
                        package.IsMultiplicable = tempF;
                    }
                    // Optional attribute: absent or empty both leave the flag unset.
                    if (elpack.Attribute("is-exclusive") != null && elpack.Attribute("is-exclusive").Value != String.Empty) {
                        bool tempF;
                        if (!Boolean.TryParse(elpack.Attribute("is-exclusive").Value, out tempF)) {
                            throw new ArgumentOutOfRangeException("is-exclusive", $"PromoPackage {package.Name} has invalid Is Exclusive boolean '{elpack.Attribute("is-exclusive").Value}'");
                        }
                        package.IsExlusiveForProfileValue = tempF;
                    }
                    // Optional attribute: absent or empty both leave the flag unset.
                    if (elpack.Attribute("is-from-virtual-warehouse") != null && elpack.Attribute("is-from-virtual-warehouse").Value != String.Empty) {
                        bool tempF;
                        if (!Boolean.TryParse(elpack.Attribute("is-from-virtual-warehouse").Value, out tempF)) {
                            throw new ArgumentOutOfRangeException("is-from-virtual-warehouse", $"PromoPackage {package.Name} has invalid Is Exclusive boolean '{elpack.Attribute("is-from-virtual-warehouse").Value}'");
                        }
                        package.IsFromVirtualWarehouse = tempF;
                    }

                    // Promo Prodcuts ... up to 19
                    for (int i = 1; i < 20; i++) {
                        // Numbering must be contiguous: the first missing index ends the scan, so
                        // with 1, 2 and 4 present, 4 is ignored. Indexes 1 to 19 are read.
                        var productAttribute = elpack.Attribute("promo-product-" + i);
                        if (productAttribute == null) {
                            break;
                        }
                        // Empty or all-zero Guid values are placeholders; they are skipped but do
                        // not end the scan.
                        if (!String.IsNullOrEmpty(productAttribute.Value) && productAttribute.Value != Guid.Empty.ToString()) {
                            Guid tempGuid;
                            if (!Guid.TryParse(productAttribute.Value, out tempGuid)) {
                                throw new ArgumentOutOfRangeException("promo-product-" + i, $"PromoPackage {package.Name} has invalid promo product specified '{productAttribute.Value}'");
                            }
                            int? tempMinExactAmount = null;
                            var rightAmountAttr = elpack.Attribute("promo-product-" + i + "-min-amount");
                            if (rightAmountAttr != null) {
                                int tempInt = 0;
                                // An unparsable amount is ignored and the product gets a null
                                // amount rather than failing the package.
                                if (Int32.TryParse(rightAmountAttr.Value, out tempInt)) {
                                    tempMinExactAmount = tempInt;
                                }
                            }
                            package.PromotedProducts.Add(tempGuid, tempMinExactAmount);
                        }
                    }

                    // Free Prodcuts ... up to 30
                    for (int i = 1; i <= 30; i++) {
                        // Same contiguous numbering as promoted products, but indexes 1 to 30 are
                        // read.
                        var productAttribute = elpack.Attribute("free-product-" + i);
                        if (productAttribute == null) {
                            break;
                        }
                        if (!String.IsNullOrEmpty(productAttribute.Value) && productAttribute.Value != Guid.Empty.ToString()) {
                            Guid tempGuid;
                            if (!Guid.TryParse(productAttribute.Value, out tempGuid)) {
                                throw new ArgumentOutOfRangeException("free-product-" + i, $"PromoPackage {package.Name} has invalid free product specified '{productAttribute.Value}'");
                            }
                            int? tempMaxExactAmount = null;
                            var rightAmountAttr = elpack.Attribute("free-product-" + i + "-exact-amount");
                            if (rightAmountAttr != null) {
                                int tempInt = 0;
                                // An unparsable exact amount is ignored and leaves a null amount.
                                if (Int32.TryParse(rightAmountAttr.Value, out tempInt)) {
                                    tempMaxExactAmount = tempInt;
                                }
                            }
                            package.FreeProducts.Add(tempGuid, tempMaxExactAmount);
                        }
                    }

                    // TO Template IDs ... up to 19
                    for (int i = 1; i < 20; i++) {
                        // Templates use contiguous numbering from 1 to 19; the first gap ends the
                        // scan.
                        var productAttribute = elpack.Attribute("to-template-" + i);
                        if (productAttribute == null) {
                            break;
                        }
                        if (!String.IsNullOrEmpty(productAttribute.Value) && productAttribute.Value != Guid.Empty.ToString()) {
                            Guid tempGuid;
                            if (!Guid.TryParse(productAttribute.Value, out tempGuid)) {
                                throw new ArgumentOutOfRangeException("to-template-" + i, $"PromoPackage {package.Name} has invalid free product specified '{productAttribute.Value}'");
                            }
                            package.TOTemplates.Add(tempGuid);
                        }
                    }

                    // Added only after every attribute parsed, so a package is never half loaded.
                    _packages.Add(package);
                } catch (Exception Ex) {
                    Log.Warning(Ex, "Unable to parse row in TO_CANVAS_RENRATRO: " + elpack.ToString());
                }

            }
        }
    }
}
