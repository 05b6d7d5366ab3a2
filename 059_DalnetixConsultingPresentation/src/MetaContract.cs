/*
 * A virtual contract that stands for a product group and aggregates a list of member contracts.
 * After the base Contract is built, the constructor copies the given contracts, takes the group
 * name as PortfolioName, stores countAlways, and then runs CalculateFormulasHorizontally. That
 * method writes into this contract's own fields the sums of the matching fields across the
 * members. The private calculation is called only from the constructor, so later changes to member
 * values are not summed again here.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Consulting.Presentation
{
    public class MetaContract : Contract
    {
        /// <summary>
        /// When true, every member's field counts toward the sums; when false, only members whose
        /// IsContractCounted is true are counted.
        /// </summary>
        private readonly bool countAlways;
        private List<Contract> contracts;
        private string portfolioName;
        private bool _isExpanded;

        public MetaContract(
                    IEnumerable<Contract> portfolio,
                    HouseholdMember person,
                    ProductGroup productGroup,
                    Household household,
                    bool countAlways = false)
            : base(string.Empty, ContractMode.Virtual, null, person, productGroup, household)
        {
            Contracts = portfolio.ToList();
            PortfolioName = productGroup.Name;
            // Must be stored before the calculation below, which reads it.
            this.countAlways = countAlways;
            CalculateFormulasHorizontally();
        }

        /// <summary>
        /// True when the lowercased ProductGroup name appears in
        /// OfferedContracts.ProductGroupsWithVariants; ProductGroup must not be null.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return OfferedContracts.ProductGroupsWithVariants.Contains(ProductGroup.Name.ToLower());
            }
        }

        private void CalculateFormulasHorizontally()
        {
            foreach (var target in CofieldList.Where(c => c.UserProfileItemVO != null))
            {
                var formula = target.UserProfileItemVO.Formula;
                // A field without its own formula borrows the formula of the field in this list
                // whose item Id equals its FormulaTarget Id; if no field matches, the field is
                // skipped.
                if (string.IsNullOrEmpty(formula) && (target.UserProfileItemVO.FormulaTarget != null))
                {
                    // Here UserProfileItemVO is dereferenced only for fields in the list that have
                    // one.
                    var tm = CofieldList.Where(c => c.UserProfileItemVO != null && c.UserProfileItemVO.Id == target.UserProfileItemVO.FormulaTarget.Id).FirstOrDefault();
                    if (tm != null)
                    {
                        formula = tm.UserProfileItemVO.Formula;
                    }
                }

                if (!string.IsNullOrEmpty(formula))
                {
                    // Only the Sum formula is handled, compared case-insensitively with the enum
                    // name; any other formula leaves the field unchanged.
                    if (formula.Equals(Formula.Sum.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Null means no eligible member field has been seen yet. It becomes 0 at
                        // the first Double or MissingCoValue field even when that field has no
                        // value, so members holding 100, empty and 50 give 150, and a single empty
                        // field gives 0.
                        double? valueSum = null;
                        List<string> dateValues = new List<string>();
                        foreach (var contract in Contracts)
                        {
                            // reduce to only the field being the same 
                            var cofieldToSum = contract.CofieldList.Where(c => c.UserProfileItemVO != null && c.UserProfileItemVO.Id == target.UserProfileItemVO.Id).FirstOrDefault();
                            if (cofieldToSum != null)
                            {
                                if ((this.countAlways || contract.IsContractCounted) == true)
                                {
                                    if (cofieldToSum.Type == CoField.FieldType.Double || cofieldToSum.Type == CoField.FieldType.MissingCoValue)
                                    {
                                        if (!valueSum.HasValue)
                                        {
                                            valueSum = 0;
                                        }

                                        if (cofieldToSum.DoubleValue.HasValue)
                                        {
                                            valueSum += cofieldToSum.DoubleValue;
                                        }
                                    }
                                }
                            }
                        }

                        if (valueSum.HasValue)
                        {
                            // double.ToString uses the current culture, so the decimal separator
                            // of a fractional sum follows that culture.
                            target.Value = valueSum.ToString();
                        }
                        else
                        {
                            // Reached when no member contributed a field; dateValues is never
                            // filled, so the field ends up as an empty string.
                            target.Value = string.Join(", ", dateValues.ToArray());
                        }
                    }
                }
            }
        }

        protected override bool IsProcessingFormulas => true;

        public List<Contract> Contracts
        {
            get { return contracts; }
            private set
            {
                if (Equals(Contracts, value))
                {
                    return;
                }

                contracts = value;

                RaisePropertyChanged(nameof(ContractsCount));
                RaisePropertyChanged(nameof(Contracts));
            }
        }

        /// <summary>
        /// Contracts changes only through its private setter, which also raises the change for this
        /// count.
        /// </summary>
        public int ContractsCount => Contracts.Count();

        public string PortfolioName
        {
            get { return portfolioName; }
            set
            {
                if (string.Equals(portfolioName, value))
                {
                    return;
                }

                portfolioName = value;

                RaisePropertyChanged(nameof(PortfolioName));
            }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value) return;
                this.RaiseAndSetIfChanged(ref _isExpanded, value);
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }
    }
}
