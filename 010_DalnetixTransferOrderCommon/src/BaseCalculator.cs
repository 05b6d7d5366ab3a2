/*
 * Holds row and summary calculations, plus per-key lists of each, and runs them over a transfer
 * order in place. Calculate evaluates every row calculation against each item and then every
 * summary calculation against the order, passing one shared variables dictionary that carries the
 * order under "order". SpecialCalculation does the same with the keyed lists, picking the list by
 * the template's FSM type id or falling back to "default", and throws unless Initilize has already
 * run. GetSpecialOffers narrows a list of offers by a search filter; most other virtual members
 * return null or their input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PRIVONOR.Core;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Generic implementation of <see cref="ICalculator"/> interface.
    /// It uses list of <see cref="RowCalculation"/> and <see cref="SummaryCalculation"/> to perform
    /// row calculations and summary calculations respectively.
    /// </summary>
    public class BaseCalculator : ICalculator
    {
        /// <summary>
        /// Row calculations run once per item and summary calculations once per order, each list in
        /// insertion order.
        /// </summary>
        protected IList<ICalculation> rowcals = new List<ICalculation>();
        protected IList<ICalculation> sumcals = new List<ICalculation>();
        /// <summary>
        /// Keys are matched by the dictionary's default case-sensitive comparer, and
        /// SpecialCalculation looks up the upper-cased FSM type id or the literal "default", so
        /// keys must be stored in that form to be found.
        /// </summary>
        protected IDictionary<string, List<ICalculation>> specialrowcals = new Dictionary<string, List<ICalculation>>();
        protected IDictionary<string, List<ICalculation>> specialsumcals = new Dictionary<string, List<ICalculation>>();

        /// <summary>
        /// Set only by Initilize and read only by SpecialCalculation; Reset does not clear it.
        /// </summary>
        protected bool m_init;

        public virtual object ExportSettings()
        {
            return null;
        }

        /// <summary>
        /// Gets or sets the list of Calculations
        /// </summary>
        public IList<ICalculation> Calculations
        {
            get
            {
                // Union drops duplicates, so a calculation held in both lists is returned once,
                // with row calculations first.
                return rowcals.Union(sumcals).ToList();
            }
            set
            {
                // The setter sorts by the IsRow and IsSummary flags: a calculation with neither
                // flag is dropped, and one with both lands in both lists. AddCalculation instead
                // sorts by the concrete RowCalculation type.
                rowcals = value.Where(x => x is IRowCalculation && ((IRowCalculation)x).IsRow).ToList();
                sumcals = value.Where(x => x is ISummaryCalculation && ((ISummaryCalculation)x).IsSummary).ToList();
            }
        }

        public IDictionary<string, List<ICalculation>> SpecialCalculations
        {
            get
            {
                // Merges both dictionaries per key, row list before summary list; for example "A"
                // with rows [r1] and summaries [s1] yields "A": [r1, s1]. The result is built from
                // new lists, so editing it does not change the stored calculations.
                return specialrowcals.Concat(specialsumcals).GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.SelectMany(y => y.Value).ToList());
            }
            set
            {
                // Both dictionaries are rebuilt from scratch, and a key gets an entry in a
                // dictionary only if at least one of its calculations carries the matching flag.
                specialrowcals = new Dictionary<string, List<ICalculation>>();
                specialsumcals = new Dictionary<string, List<ICalculation>>();
                foreach (var c in value)
                {
                    var rowc = c.Value.Where(x => x is IRowCalculation && ((IRowCalculation)x).IsRow).ToList();
                    var sumc = c.Value.Where(x => x is ISummaryCalculation && ((ISummaryCalculation)x).IsSummary).ToList();

                    if (rowc.Any())
                    {
                        specialrowcals.Add(new KeyValuePair<string, List<ICalculation>>(c.Key, rowc));
                    }
                    if (sumc.Any())
                    {
                        specialsumcals.Add(new KeyValuePair<string, List<ICalculation>>(c.Key, sumc));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a calculation to list
        /// </summary>
        /// <param name="cal">Calculation to add</param>
        /// <param name="key">Key of the FSM type</param>
        public virtual void AddCalculation(ICalculation cal, string key = null)
        {
            // With no key the calculation goes to the general lists, and anything that is not a
            // RowCalculation is treated as a summary.
            if (key == null)
            {
                if (cal is RowCalculation)
                {
                    rowcals.Add(cal);
                }
                else
                {
                    sumcals.Add(cal);
                }
                return;
            }

            if (cal is RowCalculation)
            {
                if (specialrowcals.ContainsKey(key))
                {
                    specialrowcals[key].Add(cal);
                }
                else
                {
                    // The new list is added to the pair before the pair is stored, so the
                    // dictionary holds the same list that already contains the calculation.
                    var c = new KeyValuePair<string, List<ICalculation>>(key, []);
                    c.Value.Add(cal);
                    specialrowcals.Add(c);
                }
            }
            else
            {
                if (specialsumcals.ContainsKey(key))
                {
                    specialsumcals[key].Add(cal);
                }
                else
                {
                    var c = new KeyValuePair<string, List<ICalculation>>(key, []);
                    c.Value.Add(cal);
                    specialsumcals.Add(c);
                }
            }
        }

        /// <summary>
        /// Removes calculation from the list
        /// </summary>
        /// <param name="id">The id of calculation</param>
        /// <param name="key">Key of the FSM type</param>
        public virtual void RemoveCalculation(string id, string key = null)
        {
            // Only the first calculation with a matching id is removed from each list, so
            // duplicates with the same id stay. An unknown id or key does nothing, and a keyed
            // list left empty keeps its key.
            if (key == null)
            {
                var c = rowcals.FirstOrDefault(x => x.Id == id);
                if (c != null)
                {
                    rowcals.Remove(c);
                }
                c = sumcals.FirstOrDefault(x => x.Id == id);
                if (c != null)
                {
                    sumcals.Remove(c);
                }
            }
            else
            {
                if (specialrowcals.ContainsKey(key))
                {
                    var c = specialrowcals[key].FirstOrDefault(x => x.Id == id);
                    if (c != null)
                    {
                        specialrowcals[key].Remove(c);
                    }
                }
                if (specialsumcals.ContainsKey(key))
                {
                    var c = specialsumcals[key].FirstOrDefault(x => x.Id == id);
                    if (c != null)
                    {
                        specialsumcals[key].Remove(c);
                    }
                }
            }

        }

        /// <summary>
        /// Clear all calculations from the list
        /// </summary>
        public virtual void Reset()
        {
            // Replaces every collection with a new empty one, but m_init stays as it was.
            rowcals = new List<ICalculation>();
            sumcals = new List<ICalculation>();
            specialrowcals = new Dictionary<string, List<ICalculation>>();
            specialsumcals = new Dictionary<string, List<ICalculation>>();
        }

        [LogOptions(Level = Serilog.Events.LogEventLevel.Debug)]
        public virtual void Initilize()
        {
            // Already initialized calculations are skipped, so calling this again only initializes
            // calculations added since. The order is general rows, general summaries, keyed rows,
            // then keyed summaries.
            foreach (var c in rowcals)
            {
                if (!c.IsInitialized)
                {
                    c.Initilize();
                }
            }
            foreach (var c in sumcals)
            {
                if (!c.IsInitialized)
                {
                    c.Initilize();
                }
            }
            foreach (var kw in specialrowcals)
            {
                foreach (var c in kw.Value)
                {
                    if (!c.IsInitialized)
                    {
                        c.Initilize();
                    }
                }
            }
            foreach (var kw in specialsumcals)
            {
                foreach (var c in kw.Value)
                {
                    if (!c.IsInitialized)
                    {
                        c.Initilize();
                    }
                }
            }
            m_init = true;
        }

        /// <summary>
        /// Performs calculations on items and order
        /// </summary>
        /// <param name="order">The order with its items</param>
        /// <returns>Order</returns>
        public virtual TransferOrderDto Calculate(TransferOrderDto order)
        {
            // When BeforeCalculate returns false no calculation runs, but AfterCalculate still
            // runs and the same order instance is returned. This path neither checks m_init nor
            // uses the keyed lists.
            if (BeforeCalculate(order))
            {
                // One dictionary instance is passed to every Eval call in this run, item and
                // summary alike.
                var vars = new Dictionary<string, object>();
                vars["order"] = order;

                //for each item we should calculate the data
                foreach (var item in order.Items)
                {
                    // Calculations run item by item: with items i1, i2 and calculations r1, r2 the
                    // order is r1(i1), r2(i1), r1(i2), r2(i2), and the summaries follow only after
                    // all items.
                    foreach (var c in rowcals)
                    {
                        c.Eval(item, vars);
                    }
                }

                //summary calc the order
                foreach (var c in sumcals)
                {
                    c.Eval(order, vars);
                }
            }

            AfterCalculate(order);

            return order;
        }

        protected virtual void AfterCalculate(TransferOrderDto order)
        { }

        protected virtual bool BeforeCalculate(TransferOrderDto order)
        {
            return true;
        }

        protected virtual void SpecialCalculation(TransferOrderDto order, Dictionary<string, object> vars = null)
        {
            // Throws NotInitializedException until Initilize has been called at least once.
            if (!m_init)
            {
                throw new NotInitializedException();
            }
            if (vars == null)
            {
                vars = new Dictionary<string, object>();
            }
            // A caller's dictionary is reused as is, and an existing "order" entry is not
            // overwritten.
            if (!vars.ContainsKey("order"))
            {
                vars["order"] = order;
            }

            foreach (var item in order.Items)
            {
                // Each item uses the list under the template's FSM type id upper-cased; with no
                // template or no such key it uses "default", and with neither key the item gets no
                // row calculation.
                if (order.Template != null && specialrowcals.ContainsKey(order.Template.FSMType.Id.ToString().ToUpper()))
                {
                    foreach (var c in specialrowcals[order.Template.FSMType.Id.ToString().ToUpper()])
                    {
                        c.Eval(item, vars);
                    }
                }
                else
                {
                    if (specialrowcals.ContainsKey("default"))
                    {
                        foreach (var c in specialrowcals["default"])
                        {
                            c.Eval(item, vars);
                        }
                    }
                }
            }

            //summary calc the order
            if (order.Template != null && specialsumcals.ContainsKey(order.Template.FSMType.Id.ToString().ToUpper()))
            {
                // The summary list is chosen separately from the row list, so a key present only
                // among row calculations gives template rows but "default" summaries.
                foreach (var c in specialsumcals[order.Template.FSMType.Id.ToString().ToUpper()])
                {
                    c.Eval(order, vars);
                }
            }
            else if (specialsumcals.ContainsKey("default"))
            {
                foreach (var c in specialsumcals["default"])
                {
                    c.Eval(order, vars);
                }
            }
        }

        public virtual IEnumerable<SpecialOfferDetailDto> GenerateSalesDiscounts(TransferOrderDto order)
        {
            return null;
        }

        [LogOptions(Level = Serilog.Events.LogEventLevel.Debug)]
        public virtual IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            // Builds a new list in input order and leaves the given list unchanged; each test
            // below can only exclude an offer.
            var res = new List<SpecialOfferDetailDto>();
            foreach (var item in list)
            {
                SpecialOfferDetailDto check = item;
                // For distributor and institution a null on either the filter or the offer means
                // no restriction; for product only a null filter skips the test, so an offer with
                // no product fails a filter that names one.
                if (filter.DistributorId != null && item.DistributorId != null && item.DistributorId != filter.DistributorId)
                {
                    check = null;
                }
                if (filter.InstitutionId != null && item.InstitutionId != null && item.InstitutionId != filter.InstitutionId)
                {
                    check = null;
                }
                if (filter.ProductId != null && item.ProductId != filter.ProductId)
                {
                    check = null;
                }
                // An offer whose ValidFrom is later than the filter date, or today when the filter
                // has none, is excluded.
                if (item.ValidFrom != null && item.ValidFrom > (filter.Date ?? DateTime.Today))
                {
                    check = null;
                }
                if (filter.Profiles != null && item.TargetKeyType != null)
                {
                    // Pairs the offer's TargetKeyType with each target key and keeps the offer if
                    // any pair is among the filter's profiles; an offer with no target keys is
                    // therefore excluded.
                    var tk = item.TargetKeys.Select(x => new DFItemValueDto { ItemId = item.TargetKeyType.Value, Value = x }).ToList();
                    bool isCheck = false;
                    foreach (var ep in tk)
                    {
                        if (filter.Profiles.Contains(ep, SpecialOffersComparer))
                        {
                            isCheck = true;
                            break;
                        }
                    }

                    if (!isCheck)
                    {
                        check = null;
                    }
                }

                if (check != null)
                {
                    res.Add(check);
                }
            }
            return res;
        }

        /// <summary>
        /// Profiles match when the item ids are equal and the values are equal under an ordinal,
        /// case-insensitive comparison.
        /// </summary>
        private static readonly GenericEqualityComparer<DFItemValueDto> SpecialOffersComparer = new((x, y) => x.ItemId == y.ItemId && string.Equals(x.Value, y.Value, StringComparison.OrdinalIgnoreCase));

        public virtual IDictionary<string, object> CalculateItemInfo(SpecialOffersSearchFilterDto filter, TransferOrderItemDto item)
        {
            return null;
        }

        public virtual TransferOrderDto GetG2NDetail(Guid distributor, string code, TransferOrderDto order)
        {
            return null;
        }

        public virtual TransferOrderDto PreCalculate(TransferOrderDto order)
        {
            return order;
        }
    }

    /// <summary>
    /// Thrown by SpecialCalculation when Initilize has not been called first.
    /// </summary>
    public class NotInitializedException : Exception
    {
        public NotInitializedException() { }
    }
}
