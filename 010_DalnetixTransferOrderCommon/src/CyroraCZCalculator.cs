/*
 * Discount calculator for Cyrora CZ transfer orders that exports its brutto-level settings and the
 * distributor special-offer codes through the settings provider. Calculate clears each item's
 * DiscountNoleg. It then picks the price-discount rows from the product price provider that match
 * the order's template type key, date, distributor and institution code. Any exception is logged
 * at Verbose level and rethrown. PreCalculate hands the order back as it came.
 */
using Welvolor.Notification;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Kalkulace DevTo slev pro Cyrora CZ
    /// </summary>
    internal class CyroraCZCalculator : ICalculator, IDiscountSettingsProvider
    {
        /// <summary>
        /// One logger shared by all instances; its entries carry this class as their source
        /// context.
        /// </summary>
        private static readonly ILogger log = Log.ForContext<CyroraCZCalculator>();

        /// <summary>
        /// Kalkulace
        /// </summary>
        public IList<ICalculation> Calculations { get; set; }


        public IDictionary<string, List<ICalculation>> SpecialCalculations { get; set; }

        /// <summary>
        /// Poskytovatel nastaveni kalkulace.
        /// </summary>
        public ISettingsProvider<CyroraCZSettings> SettingsProvider { get; set; }

        public ISettingsProvider<CyroraCZProductPriceSettings> ProductPriceSettingsProvider { get; set; }


        /// <summary>
        /// Inicializuje
        /// </summary>
        public void Initilize()
        {

        }

        /// <summary>
        /// Get settings for client
        /// </summary>
        /// <returns></returns>
        public virtual object ExportSettings()
        {
            // Only the brutto-level list is exported, not the whole settings object; the method is
            // virtual, so a derived class can export more.
            return this.SettingsProvider.Settings.DiscountByBruttoLevels;
        }

        /// <summary>
        /// calculate data
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                // order.Institution and order.Template are read here and below without checks, so
                // both must be non-null.
                log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                        order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName));


                // The reset is made in place before anything else, so the order comes back with
                // DiscountNoleg zeroed even when a later step throws.
                foreach (var item in order.Items)
                {
                    item.DiscountNoleg = 0;
                }

                // The date test is inclusive at both ends, so a row applies on its ValidFrom and
                // ValidTo days. All four conditions must hold, so a row whose dates fit but whose
                // distributor or institution code differs is dropped.
                var discountOnPrices = this.ProductPriceSettingsProvider.Settings.DiscountOnPriceByDistributorProductAndPharmacies
                    .Where(p => p.FSMTypeKey == order.Template.FSMTypeKey && p.ValidFrom <= order.Date && p.ValidTo >= order.Date
                        && p.DistributorId == order.DistributorId
                    && p.InstitutionCode == order.DistribInstCode).ToList();

                throw new NotSupportedException("Nerefaktorovano po odstraneni DataAdapteru");
            }
            catch (Exception ex)
            {
                // The exception is logged at Verbose level and rethrown with `throw;`, which keeps
                // the original stack trace for the caller.
                log.Verbose(ex, ex.Message);
                throw;
            }
        }

        public IDictionary<string, object> CalculateItemInfo(SpecialOffersSearchFilterDto filter, TransferOrderItemDto item)
        {
            // Callers receive null rather than an empty dictionary and must check for it.
            return null;
        }

        public void AddCalculation(ICalculation cal, string key = null)
        {
            throw new NotSupportedException();
        }

        public void RemoveCalculation(string id, string key = null)
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public IList<SpecialOfferCodeForDistributor> GetSpecialOfferCodeForDistributors()
        {
            // Without a provider the method returns a new empty list instead of failing.
            if(this.SettingsProvider == null)
            {
                return new List<SpecialOfferCodeForDistributor>();
            }

            return this.SettingsProvider.Settings.SpecialOfferCodeForDistributors;
        }

        public IEnumerable<SpecialOfferDetailDto> GenerateSalesDiscounts(TransferOrderDto order)
        {
            return null;
        }

        public IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            return null;
        }


        public virtual TransferOrderDto GetG2NDetail(Guid distributor, string code, TransferOrderDto order)
        {
            return null;
        }

        public TransferOrderDto PreCalculate(TransferOrderDto order)
        {
            // The same instance is returned with nothing changed, so pre-calculation has no effect
            // for this calculator.
            return order;
        }
    }

}
