/*
 * Approves or declines the current month's open branch discounts by comparing requested product
 * amounts with sold amounts. Requested amounts are summed per distributor, institution code and
 * product over the month's matching discounts. Sold amounts come from the discount DAO. Both are
 * keyed by MakeKey so they can be matched item by item. Each discount whose state is the start
 * state of its type's automat transition is then moved through the service with the approve or
 * decline transition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.Custom
{
    public class CyroraCzAutomat : IAutomat
    {
        protected ISalesDataDao SalesDataDao { get; set; }
        protected IG2NDiscountDao DiscountDao { get; set; }
        protected IG2NService Service { get; set; }

        private static readonly ILogger Log = Serilog.Log.ForContext<CyroraCzAutomat>();

        /// <summary>
        /// Runs inside a Spring-managed transaction. It returns false only when the first sales
        /// search finds nothing, and true otherwise, even if no discount was moved.
        /// </summary>
        [Transaction]
        public bool ProcessData()
        {
            var now = DateTime.Today;
            var firstDayOfMonth = new DateTime(now.Year, now.Month, 1);
            // Month end is the first of the next month minus one minute, so a 31-day month ends at
            // 23:59 on the 31st. Adding seven days gives 23:59 on the 7th of the following month,
            // the only bound passed to the sales search.
            var lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddMinutes(-1);
            var lastDayFiliatePlusTwoWeeks = lastDayOfMonth.AddDays(7);

            // The search result is only checked for being non-empty and is not used further.
            var notProcessedSales = SalesDataDao.Search(null, null, null, null, lastDayFiliatePlusTwoWeeks, null, null);

            if (!notProcessedSales.Any())
            {
                return false;
            }

            var sfbFilialeTypes = new[] {"E_FB_TO_APPROVE", "F_FB_TO_AUTOMAT" };
            var excludedStates = new[] {
                "G2N_GM_APPROVE",  
                "G2N_PAID",       
                "G2N_FOR_AM",         
                "G2N_SENT",            
                "G2N_AM_APPROVE",
                "G2N_MT_APPROVE",
                "G2N_MG_APPROVE"
            };

            // Keys are turned into ids through the enumeration tables, and a key absent from a
            // table simply adds no id.
            var typeIds = G2NDiscountTypes.ET.Where(dt => sfbFilialeTypes.Contains(dt.Key)).Select(dt => dt.Id).ToList();
            var stateIds = G2NDiscountStates.ET.Where(dt => excludedStates.Contains(dt.Key)).Select(dt => dt.Id).ToList();

            var notClosedFilialeSaled = DiscountDao.Search(firstDayOfMonth, lastDayOfMonth, stateIds, typeIds);
            // Grouping uses only the first distributor-and-institution entry of each discount, and
            // First throws if a discount has none.
            var requiredAmounts = notClosedFilialeSaled.
                GroupBy(d => new { distributorId = d.DistributorsAndInstitutions.First().Distributor.Id, distributorInstitutionCode = d.DistributorsAndInstitutions.First().DistributorInstitutionCode}).
                    ToDictionary(d => d.Key, d => d.SelectMany(i => i.Items).GroupBy(i => i.Product.Id));


            var requiredAmountDictionary = new Dictionary<string, int>();

            //Inner grouping 
            foreach (var groupById in requiredAmounts)
            {
                foreach (var groupediItemsByProductId in groupById.Value)
                {
                    // Sums Amount over every item of that product across all discounts in the
                    // group. For example, two discounts asking 4 and 6 pieces give a required 10.
                    requiredAmountDictionary[MakeKey(groupById.Key.distributorId,groupById.Key.distributorInstitutionCode, groupediItemsByProductId.Key)] = groupediItemsByProductId.Sum(p => p.Amount);
                }
            }

            var soldAmounts = DiscountDao.GetSaleCounts(firstDayOfMonth, lastDayOfMonth);
            
            var soldAmountsDictionary = new Dictionary<string, int>();

            foreach (var sa in soldAmounts)
            {
                // Assigning through the indexer means a repeated key keeps the last sold amount
                // instead of adding to it.
                soldAmountsDictionary[MakeKey(sa.IdDistributor, sa.CustomerCode, sa.IdProduct)] = sa.SoldAmount;
            }

            var validTransitions = Service.GetValidTransitions();

            // Each action takes the first valid transition that lists it, and a missing one stays
            // null.
            var EApprove = validTransitions.Where(t => t.ActionIds.Contains("E_AUTOMAT_OK")).FirstOrDefault();
            var FApprove = validTransitions.Where(t => t.ActionIds.Contains("F_AUTOMAT_OK")).FirstOrDefault();
            var EDecline = validTransitions.Where(t => t.ActionIds.Contains("E_AUTOMAT_KO")).FirstOrDefault();
            var FDecline = validTransitions.Where(t => t.ActionIds.Contains("F_AUTOMAT_KO")).FirstOrDefault();

            // A transition that was not found contributes Guid.Empty in place of its start state.
            var EStartStates = new Guid[] { EDecline?.StateFrom ?? Guid.Empty, EApprove?.StateFrom ?? Guid.Empty };
            var FStartStates = new Guid[] { FDecline?.StateFrom ?? Guid.Empty, FApprove?.StateFrom ?? Guid.Empty };

            // Only discounts of the two automat types that sit in the start state of their type's
            // approve or decline transition are processed.
            foreach (var notClosedSale in notClosedFilialeSaled
                .Where(d => (d.Type.Key == "E_FB_TO_APPROVE" && EStartStates.Contains(d.State.Id)) || (d.Type.Key == "F_FB_TO_AUTOMAT" && FStartStates.Contains(d.State.Id))))
            {
                var allApproved = true;
                foreach (var item in notClosedSale.Items)
                {
                    var key = MakeKey(notClosedSale.DistributorsAndInstitutions.First().Distributor.Id, notClosedSale.DistributorsAndInstitutions.First().DistributorInstitutionCode, item.Product.Id);
                    int requiredAmount;
                    // A key missing from either dictionary leaves the amount at 0, so an item with
                    // no recorded sales fails whenever anything is required.
                    requiredAmountDictionary.TryGetValue(key, out requiredAmount);
                    
                    int soldAmount;
                    soldAmountsDictionary.TryGetValue(key, out soldAmount);
                    
                    Log.Debug("G2N Sale '{0}' of type '{1}', distributor inst code '{2} / {3}' and product '{4}' required {5} pcs and sold {6} pcs", notClosedSale.Id, notClosedSale.Type.Name, notClosedSale.DistributorsAndInstitutions.First().Distributor.Name, notClosedSale.DistributorsAndInstitutions.First().DistributorInstitutionCode, item.Product.Name, requiredAmount, soldAmount);

                    // The first item with a shortfall, such as required 10 and sold 8, declines
                    // the whole discount and stops checking the remaining items.
                    if (soldAmount < requiredAmount)
                    {
                        allApproved = false;
                        break;
                    }
                }

                TransitionDto transition = null;
                
                switch (notClosedSale.Type.Key)
                {
                    case "E_FB_TO_APPROVE":
                        {
                            transition = allApproved ? EApprove : EDecline;
                            break;
                        }
                    case "F_FB_TO_AUTOMAT":
                        {
                            transition = allApproved ? FApprove : FDecline;
                            break;
                        }
                }

                // Null means the chosen approve or decline transition was not found among the
                // valid transitions, so the discount stays where it is.
                if (transition != null)
                {
                    Service.PerformAction(transition.Id, notClosedSale.Id);
                    Log.Debug("G2N Sale '{0}' of type '{1}', automatically shifted to '{2}'", notClosedSale.Id, notClosedSale.Type.Id, transition.Description);
                }
                else
                {
                    Log.Debug("G2N Sale '{0}' of type '{1}', can't find transition", notClosedSale.Id, notClosedSale.Type.Id);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the key shared by both dictionaries by joining distributor id, institution code
        /// and product id with slashes.
        /// </summary>
        private string MakeKey(Guid IdDistributor, string distributorCode, Guid IdProduct)
        {
            return $"{IdDistributor}/{distributorCode}/{IdProduct}";
        }
    }
}
