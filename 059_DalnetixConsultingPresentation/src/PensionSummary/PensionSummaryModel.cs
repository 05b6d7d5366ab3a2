/*
 * Builds a household's monthly payment summary, comparing what is paid today under current
 * contracts with what would be paid under the offered contracts. ContractItem wraps each contract
 * with its person, product group, variant key, parent link and a payment normalised to a monthly
 * amount. The MonthlySummary singleton walks every person in the household profile, sorts each
 * contract by product-group name into per-person or per-group PaymentItems, and adds amounts into
 * the MonthlyPayment totals. A change of a PaymentItem's SelectedVariant is remembered and
 * triggers a full reload, so LoadContracts must zero and unhook the items before accumulating
 * again.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dalnetix.Consulting.Presentation.PensionSummary
{
    /// <summary>
    /// Per-contract snapshot used by the summary calculation; all values are read once in the
    /// constructor from the contract and the portfolio service.
    /// </summary>
    public class ContractItem
    {
        /// <summary>
        /// Variant key to "counted" flag; a key missing from this map is treated as counted by both
        /// lookups below.
        /// </summary>
        private Dictionary<string, bool> counted = new Dictionary<string, bool>();
        internal ContractItem(ContractVO contractVO)
        {
            this.PersonId = contractVO.Person.Id;
            // The product group is resolved through the portfolio service from the product id, not
            // taken from the contract itself.
            this.Group = new ProductGroup(
                PortfolioService.Instance.GetProductGroup(contractVO.Product.Id));
            // The variant key is how offered contracts are grouped into selectable variants and
            // matched against a PaymentItem's SelectedVariant.
            this.VariantKey = contractVO.Description0;
            this.ContractVO = contractVO;

            // A parent id is kept only when it is set and non-empty; offered contracts whose
            // parent id equals a current contract's id stop that current contract from counting in
            // the offered totals.
            if(contractVO.ParentContract != null && contractVO.ParentContract.Id!= Guid.Empty)
            {
                this.ParentContractId = contractVO.ParentContract.Id;
            }

            int value;
            string paymentFrequency;
            // When the service reports no payment, MonthlyPayment keeps its default of 0.
            if (PortfolioService.Instance.GetContractMonthlyPayment(contractVO, AppSession.Instance.DataOwnerUser.Roles, out value, out paymentFrequency))
            {
                // Normalises the reported payment to a monthly amount by the frequency label, with
                // integer truncation: 1200 under the divisor-12 label gives 100, and 1000 under
                // the divisor-3 label gives 333.
                switch (paymentFrequency)
                {
                    case "Měsíční":
                        this.MonthlyPayment = value;
                        break;
                    case "Roční":
                        this.MonthlyPayment = (int)((double)value / 12);
                        break;
                    case "Čtvrtletní":
                        this.MonthlyPayment = (int)((double)value / 3);
                        break;
                    case "Pololetní":
                        this.MonthlyPayment = (int)((double)value / 6);
                        break;
                    // An unrecognised frequency label leaves MonthlyPayment at 0, so the contract
                    // adds nothing to any payment total.
                    default:
                        break;
                }
            }

            if(contractVO != null)
            {
                // Replaces the empty map with the per-variant flags parsed from the contract's
                // Description2 text.
                this.counted = Contract.ParseIsContractCounted(contractVO.Description2);
            }
        }

        /// <summary>
        /// Whether the contract counts in its own variant; contracts with no entry for their key
        /// count by default.
        /// </summary>
        public bool IsContractCounted
        {
            get
            {
                bool val;
                if (this.counted.TryGetValue(this.VariantKey, out val))
                {
                    return val;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Same lookup as IsContractCounted but for an arbitrary variant key, letting a current
        /// contract be checked against the variant selected on its PaymentItem.
        /// </summary>
        bool IsContractCountedInVariant(string variantKey)
        {
            bool val;
            if (this.counted.TryGetValue(variantKey, out val))
            {
                return val;
            }
            else
            {
                return true;
            }
        }

        internal Guid PersonId
        {
            get;
            set;
        }
        internal ProductGroup Group
        {
            get;
            set;
        }
        internal string VariantKey
        {
            get;
            set;
        }
        internal int MonthlyPayment
        {
            get;
            set;
        }
        internal Guid? ParentContractId
        {
            get;
            set;
        }
        internal ContractVO ContractVO
        {
            get;
            private set;
        }

        /// <summary>
        /// A null variant is looked up under an empty key, which counts unless the parsed map holds
        /// that key as false.
        /// </summary>
        internal bool IsContractCountedInVariant(Variant variant)
        {
            string variantKey = "";
            if (variant != null)
            {
                variantKey = variant.Key;
            }
            return this.IsContractCountedInVariant(variantKey);
        }
    }

    /// <summary>
    /// A pair of bound values for one summary row: the amount under current contracts and the
    /// amount under the offered ones.
    /// </summary>
    public class DoubleValueItem:BaseViewModel
    {
        string _displayName;

        public string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
                if (string.Equals(this._displayName, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._displayName = value;
                this.RaisePropertyChanged("DisplayName");
            }
        }
        
        double _currentPayment;
        public double CurrentPayment
        {
            get
            {
                return this._currentPayment;
            }
            set
            {
                // Exact double comparison: only a value that differs in any bit raises a change
                // notification.
                if (this._currentPayment == value)
                {
                    return;
                }
                this._currentPayment = value;
                this.RaisePropertyChanged("CurrentPayment");
            }
        }

        double _offeredPayment;
        public double OfferedPayment
        {
            get
            {
                return _offeredPayment;
            }
            set
            {
                if (_offeredPayment == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref this._offeredPayment, value);
                this.RaisePropertyChanged("OfferedPayment");
            }
        }
    }

    /// <summary>
    /// One bar or slice of a chart, with a label, an absolute value and a whole-number percent.
    /// </summary>
    public class GraphItem:BaseViewModel
    {
        string _label;
        public string Label
        {
            get
            {
                return this._label;
            }
            set
            {
                if (string.Equals(this._label, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._label = value;
                this.RaisePropertyChanged("Label");
            }
        }

        double _value;
        public double Value
        {
            get
            {
                return this._value;
            }
            set
            {
                if (this._value == value)
                {
                    return;
                }
                this._value = value;
                this.RaisePropertyChanged("Value");
            }
        }

        int _percent;
        public int Percent
        {
            get
            {
                return this._percent;
            }
            set
            {
                if (this._percent == value)
                {
                    return;
                }
                this._percent = value;
                // PercentText is computed from Percent, so bound views are told it changed too;
                // Percent 25 shows as "25%".
                this.RaisePropertyChanged("PercentText");
                this.RaisePropertyChanged("Percent");
            }
        }

        public string PercentText
        {
            get
            {
                return string.Format("{0}%", this.Percent);
            }
        }
    }

    /// <summary>
    /// Result container filled by MonthlySummary.LoadContracts; every DoubleValueItem is created
    /// once here and then mutated in place.
    /// </summary>
    public class MonthlyPayment:BaseViewModel
    {
        DoubleValueItem _totalPayments;
        int _optimal20Income;
        DoubleValueItem _loans;
        DoubleValueItem _capital;
        DoubleValueItem _monthlyTotalPaymentsWithLoans;
        /// <summary>
        /// Per-person items serve the named product groups and loans; per-group items serve every
        /// other group. The lists are kept across reloads so items, and their selected variants,
        /// are reused.
        /// </summary>
        IList<PaymentItem> paymentItemsPerPerson = new List<PaymentItem>();
        IList<PaymentItem> paymentItemsPerGroup = new List<PaymentItem>();
        public MonthlyPayment()
        {
            this.TotalPayments = new DoubleValueItem();
            this.Loans = new DoubleValueItem();
            this.Capital = new DoubleValueItem();
            this.MonthlyTotalPaymentsWithLoans = new DoubleValueItem();
        }

        public IList<PaymentItem> PaymentItemsPerPerson
        {
            get
            {
                return this.paymentItemsPerPerson;
            }
        }

        public IList<PaymentItem> PaymentItemsPerGroup
        {
            get
            {
                return this.paymentItemsPerGroup;
            }
        }

        public DoubleValueItem TotalPayments
        {
            get
            {
                return this._totalPayments;
            }
            private set
            {
                if (object.Equals(this._totalPayments, value))
                {
                    return;
                }
                this._totalPayments = value;
                this.RaisePropertyChanged("TotalPayments");
            }
        }

        /// <summary>
        /// Twenty percent of the household's summed main and other income, truncated to an integer.
        /// </summary>
        public int Optimal20Income
        {
            get
            {
                return this._optimal20Income;
            }
            set
            {
                if (this._optimal20Income == value)
                {
                    return;
                }
                this._optimal20Income = value;
                this.RaisePropertyChanged("Optimal20Income");
            }
        }
               
        public DoubleValueItem Loans
        {
            get
            {
                return this._loans;
            }
            private set
            {
                if (object.Equals(this._loans, value))
                {
                    return;
                }
                this._loans = value;
                this.RaisePropertyChanged("Loans");
            }
        }

        public DoubleValueItem Capital
        {
            get
            {
                return this._capital;
            }
            private set
            {
                if (object.Equals(this._capital, value))
                {
                    return;
                }
                this._capital = value;
                this.RaisePropertyChanged("Capital");
            }
        }

        public DoubleValueItem MonthlyTotalPaymentsWithLoans
        {
            get
            {
                return this._monthlyTotalPaymentsWithLoans;
            }
            private set
            {
                if (object.Equals(this._monthlyTotalPaymentsWithLoans, value))
                {
                    return;
                }
                this._monthlyTotalPaymentsWithLoans = value;
                this.RaisePropertyChanged("MonthlyTotalPaymentsWithLoans");
            }
        }

        /// <summary>
        /// Offered total minus current total (both including loans), truncated; a positive value
        /// means the offer costs more per month.
        /// </summary>
        int _difference;
        public int Difference
        {
            get
            {
                return this._difference;
            }
            set
            {
                if (this._difference == value)
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref this._difference, value);
                this.RaisePropertyChanged("Difference");
            }
        }
    }

    /// <summary>
    /// Application-wide summary for the selected household; Household must be set before
    /// LoadContracts is called.
    /// </summary>
    public class MonthlySummary : BaseViewModel
    {
        /// <summary>
        /// Single shared instance; CheckItem reads remembered selections through it, so the whole
        /// summary relies on there being just this one.
        /// </summary>
        private static readonly MonthlySummary instance = new MonthlySummary();

        private MonthlySummary()
        {
        }

        public static MonthlySummary Instance
        {
            get { return MonthlySummary.instance; }
        }

        Household _household;
        public Household Household
        {
            get
            {
                return this._household;
            }
            set
            {
                if (object.Equals(this._household, value))
                {
                    return;
                }
                this._household = value;
                this.RaisePropertyChanged("Household");
            }
        }


        MonthlyPayment monthlyPayment = new MonthlyPayment();
        public MonthlyPayment MonthlyPayment
        {
            get
            {
                return this.monthlyPayment;
            }
        }

        /// <summary>
        /// With bind true, subscribes to every PaymentItem's change events so variant picks reload
        /// the summary; with false, unsubscribes and zeros the amounts. Items must derive from
        /// ReactiveObject or the cast throws.
        /// </summary>
        void BindVariants(bool bind)
        {
            // Union joins both lists and drops repeats, so an item is hooked or unhooked only
            // once.
            foreach (var item in this.MonthlyPayment.PaymentItemsPerPerson.Union(this.MonthlyPayment.PaymentItemsPerGroup))
            {
                if (bind)
                {
                    ((ReactiveUI.ReactiveObject)item).PropertyChanged += this.mp_PropertyChanged;
                }
                else
                {
                    ((ReactiveUI.ReactiveObject)item).PropertyChanged -= this.mp_PropertyChanged;
                    // LoadContracts adds with +=, so amounts must be reset first or every reload
                    // would double them.
                    item.CurrentPayment = 0;
                    item.OfferedPayment = 0;
                }
            }

            // The shared totals are reset for the same reason; MonthlyTotalPaymentsWithLoans,
            // Optimal20Income and Difference are instead overwritten at the end of LoadContracts.
            if (!bind)
            {
                this.monthlyPayment.TotalPayments.CurrentPayment = 0;
                this.monthlyPayment.TotalPayments.OfferedPayment = 0;
                this.monthlyPayment.Loans.CurrentPayment = 0;
                this.monthlyPayment.Loans.OfferedPayment = 0;
                this.monthlyPayment.Capital.CurrentPayment = 0;
                this.monthlyPayment.Capital.OfferedPayment = 0;
            }
        }

        /// <summary>
        /// Unhooks and zeros the existing items, then swaps in a fresh MonthlyPayment with empty
        /// item lists.
        /// </summary>
        public void Clear()
        {
            this.BindVariants(false);

            this.monthlyPayment = new MonthlyPayment();
        }

        /// <summary>
        /// Recomputes the whole summary from the services. First pass: current contracts add to
        /// current amounts and, unless replaced or excluded, to offered amounts too. Second pass:
        /// offered contracts of the selected variants add to offered amounts only.
        /// </summary>
        public void LoadContracts()
        {
            // Unhooking first keeps SelectedVariant assignments made while items are built or
            // reused from re-entering this method.
            this.BindVariants(false);

            // One profile for the whole household, fetched by its institution id; its persons
            // drive the outer loop and the income sum below.
            HouseholdDfProfile profile = RiskAndPensionsService.Instance.GetHouseholdProfile(this.Household.Institution.Id);
            foreach (PersonWithProfile person in profile.Persons)
            {
                
                // Current and offered contracts are fetched per person, so variants and
                // replacements are only matched within one person's contracts.
                List<ContractItem> currentContracts = PortfolioService.Instance.GetPersonPortfolioContracts(person.PersonVO.Id).Select(c => new ContractItem(c)).ToList();
                List<ContractItem> offeredContracts = PortfolioService.Instance.GetPersonOfferedContracts(person.PersonVO.Id, this.Household.Institution.Id).Select(c => new ContractItem(c)).ToList();

                foreach (var contract in currentContracts)
                {
                    // Group names are lower-cased once and then compared with the fixed lower-case
                    // names in the switch cases.
                    var productGroupName = contract.Group.Name.ToLower();
                    switch (productGroupName)
                    {
                        case "investice":
                        case "životní pojištění":
                        case "penze":
                        case "spoření":
                            // These four groups are tracked per person with a variant choice;
                            // CheckItem creates the item and picks its variant on first sight.
                            var paymentItem = this.CheckItem(person, offeredContracts, contract, productGroupName);
                            paymentItem.CurrentPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.CurrentPayment += contract.MonthlyPayment;
                            // Offered contracts of this group, person and selected variant; if any
                            // names this contract as its parent, the contract counts as replaced
                            // in the offer.
                            var addContracts = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName && c.PersonId == person.PersonVO.Id && c.VariantKey == paymentItem.SelectedVariant.Key).ToList();

                            // The capital value always counts toward the current capital, whether
                            // or not the contract survives into the offer.
                            var cv = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Any, person.PersonVO);
                            this.monthlyPayment.Capital.CurrentPayment += cv;

                            // A current contract is carried into the offered totals only if it
                            // counts in the selected variant and no offered contract of that
                            // variant replaces it.
                            if (!contract.IsContractCountedInVariant(paymentItem.SelectedVariant)||
                                addContracts.Any(oc=>oc.ParentContractId == contract.ContractVO.Id) )
                            {
                                // Inside the switch, continue moves on to the next contract,
                                // skipping the offered additions below.
                                continue;
                            }
                            paymentItem.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.Capital.OfferedPayment += cv;
                            break;
                        // Loan contracts also get a per-person item through CheckItem, but their
                        // amounts go only into the Loans totals, not into that item or
                        // TotalPayments.
                        case "úvěr":
                            var paymentItemLoans = this.CheckItem(person, offeredContracts, contract, productGroupName);
                            this.monthlyPayment.Loans.CurrentPayment += contract.MonthlyPayment;
                            // For loans, replacement is checked against offered loans of this
                            // person in any variant, not just the selected one.
                            var addContractsLoans = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName && c.PersonId == person.PersonVO.Id).ToList();
                            if (!contract.IsContractCountedInVariant(paymentItemLoans.SelectedVariant)||
                                addContractsLoans.Any(oc => oc.ParentContractId == contract.ContractVO.Id) )
                            {
                                continue;
                            }
                            this.monthlyPayment.Loans.OfferedPayment += contract.MonthlyPayment;
                            break;
                        // Every other product group gets one item per group, shared by all persons
                        // of the household.
                        default:
                            // The lookup matches on group id only, so a second person's contracts
                            // in the same group add to the first person's item.
                            var paymentGroupItem = this.monthlyPayment.PaymentItemsPerGroup.Where(p => p.ProductGroup.Id == contract.Group.Id).
                                FirstOrDefault();
                            if (paymentGroupItem == null)
                            {
                                // The item takes the display name of the person whose contract
                                // first reached this group.
                                paymentGroupItem = new PaymentItem(person.PersonVO.DisplayName, contract.Group, contract.PersonId);
                                this.monthlyPayment.PaymentItemsPerGroup.Add(paymentGroupItem);
                            }
                            paymentGroupItem.CurrentPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.CurrentPayment += contract.MonthlyPayment;
                            // As with loans, replacement for these groups ignores the variant
                            // choice.
                            var addContractsGroup = offeredContracts.Where(
                                c => c.Group.Name.ToLower() == productGroupName && c.PersonId == person.PersonVO.Id
                                ).ToList();

                            var cvGroup = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Any, person.PersonVO);
                            this.monthlyPayment.Capital.CurrentPayment += cvGroup;

                            if (!contract.IsContractCountedInVariant(paymentGroupItem.SelectedVariant) ||
                                addContractsGroup.Any(oc => oc.ParentContractId == contract.ContractVO.Id))
                            {
                                continue;
                            }
                            paymentGroupItem.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.Capital.OfferedPayment += cvGroup;
                            break;
                    }
                }

                // Second pass: offered contracts add only to offered amounts; current amounts are
                // already final after the first loop.
                foreach (var contract in offeredContracts)
                {
                    var productGroupName = contract.Group.Name.ToLower();

                    switch (productGroupName)
                    {
                        case "investice":
                        case "životní pojištění":
                        case "penze":
                        case "spoření":
                            var paymentItem = this.CheckItem(person, offeredContracts, contract, productGroupName);
                            // An offered contract counts only if its own variant flags it as
                            // counted and its variant key is the one selected on the item; with no
                            // selection, nothing is added.
                            if (!contract.IsContractCounted || paymentItem.SelectedVariant == null || contract.VariantKey != paymentItem.SelectedVariant.Key)
                            {
                                continue;
                            }
                            paymentItem.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.OfferedPayment += contract.MonthlyPayment;
                            var cv = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Any, person.PersonVO);
                            this.monthlyPayment.Capital.OfferedPayment += cv;
                            break;
                        case "úvěr":
                            // Offered loans are added whenever counted, with no variant filter.
                            if (!contract.IsContractCounted)
                            {
                                continue;
                            }
                            this.monthlyPayment.Loans.OfferedPayment += contract.MonthlyPayment;
                            break;
                        default:
                            var paymentGroupItem = this.monthlyPayment.PaymentItemsPerGroup.Where(p => p.ProductGroup.Id == contract.Group.Id).
                                FirstOrDefault();
                            if (paymentGroupItem == null)
                            {
                                paymentGroupItem = new PaymentItem(person.PersonVO.DisplayName, contract.Group, contract.PersonId);
                                this.monthlyPayment.PaymentItemsPerGroup.Add(paymentGroupItem);
                            }
                            // The item is created before this check, so a group row appears even
                            // when none of its offered contracts count.
                            if (!contract.IsContractCounted)
                            {
                                continue;
                            }
                            // Unlike the named groups, a missing selection here lets every counted
                            // offered contract through.
                            if(paymentGroupItem.SelectedVariant!= null && contract.VariantKey != paymentGroupItem.SelectedVariant.Key)
                            {
                                continue;
                            }
                            paymentGroupItem.OfferedPayment += contract.MonthlyPayment;
                            this.monthlyPayment.TotalPayments.OfferedPayment += contract.MonthlyPayment;
                            var cvOffered = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Any, person.PersonVO);
                            this.monthlyPayment.Capital.OfferedPayment += cvOffered;
                            break;
                    }
                }
            }

            // Combined totals are set from scratch after both passes, adding loans to the regular
            // payments.
            this.monthlyPayment.MonthlyTotalPaymentsWithLoans.CurrentPayment = this.monthlyPayment.TotalPayments.CurrentPayment + this.monthlyPayment.Loans.CurrentPayment;
            this.monthlyPayment.MonthlyTotalPaymentsWithLoans.OfferedPayment = this.monthlyPayment.TotalPayments.OfferedPayment + this.monthlyPayment.Loans.OfferedPayment;
            // Example: incomes of 30000 plus 5000 and 20000 give 55000, and 20% of that is 11000.
            this.monthlyPayment.Optimal20Income = (int)(profile.Persons.Sum(person => person.Profile.IncomeMain + person.Profile.IncomeOther) * 0.2);
            // Example: current total 5000 and offered total 6200 give a Difference of 1200.
            this.monthlyPayment.Difference = (int)(this.monthlyPayment.MonthlyTotalPaymentsWithLoans.OfferedPayment - this.monthlyPayment.MonthlyTotalPaymentsWithLoans.CurrentPayment);

            // Handlers are attached only now, after all SelectedVariant values are in place, so
            // loading does not trigger itself.
            this.BindVariants(true);
        }

        /// <summary>
        /// Finds or creates the per-person PaymentItem for a contract's group. A new item gets its
        /// variants from the offered contracts and a selection, either the one remembered for this
        /// person and group or the first variant.
        /// </summary>
        PaymentItem CheckItem(PersonWithProfile person, List<ContractItem> offeredContracts, ContractItem contract, string productGroupName)
        {
            // Items are matched by group id and person id, so each person has at most one item per
            // group.
            var paymentItem = this.monthlyPayment.PaymentItemsPerPerson.Where(p => p.ProductGroup.Id == contract.Group.Id && p.PersonId == contract.PersonId).FirstOrDefault();
            if (paymentItem == null)
            {
                paymentItem = new PaymentItem(person.PersonVO.DisplayName, contract.Group, contract.PersonId);
                this.monthlyPayment.PaymentItemsPerPerson.Add(paymentItem);
                // Variants come only from offered contracts, so a group with no offers gets an
                // empty list and no selected variant.
                var variants = this.GetVariants(offeredContracts, productGroupName);
                // The remembered selection is matched by person id and lower-cased group name,
                // while the list itself is kept by group id and person id.
                var spi = MonthlySummary.Instance.SelectedVariants.Where(
                    pi => 
                    pi.PersonId == person.PersonVO.Id
                    && pi.ProductGroup.Name.ToLower() == productGroupName).FirstOrDefault();
                paymentItem.AvailableVariants = variants;
                if (spi != null)
                {
                    // The remembered variant is matched by key against the fresh list; if that key
                    // is no longer offered, the selection becomes null.
                    paymentItem.SelectedVariant = paymentItem.AvailableVariants.Where(s => s.Key == spi.SelectedVariant.Key).FirstOrDefault();
                }
                else
                {
                    // With no remembered choice, the variant with the lowest key is selected, or
                    // null when there are none.
                    paymentItem.SelectedVariant = variants.FirstOrDefault();
                }
            }
            return paymentItem;
        }

        /// <summary>
        /// Remembered variant picks, at most one item per group and person, kept across reloads and
        /// Clear.
        /// </summary>
        readonly List<PaymentItem> selectedVariants = new List<PaymentItem>();
        public List<PaymentItem> SelectedVariants
        {
            get
            {
                return this.selectedVariants;
            }
        }

        /// <summary>
        /// Reacts only to SelectedVariant changes; other property changes on the items are ignored.
        /// </summary>
        void mp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedVariant")
            {
                var pi = (PaymentItem)sender;
                // Drops any earlier pick for the same group and person before storing this item,
                // keeping one entry per pair.
                this.selectedVariants.RemoveAll(p => p.ProductGroup.Id == pi.ProductGroup.Id && p.PersonId == pi.PersonId);
                this.selectedVariants.Add(pi);

                // A variant change recomputes the entire summary rather than adjusting the
                // affected row.
                this.LoadContracts();
            }
        }

        private void AddContract()
        {
            
        }

        /// <summary>
        /// Lists the distinct variant keys among the offered contracts of one group, sorted by key
        /// and named by position.
        /// </summary>
        private IEnumerable<Variant> GetVariants(IEnumerable<ContractItem> offeredContracts, string productGroupName)
        {
            var variants = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName).
                Select(c => c.VariantKey).Distinct().
                Select(c => new Variant {Key = c}).OrderBy(c=>c.Key).
                ToList();
            // Names follow the sort order: keys "B" and "A" become "A" as "Varianta 1" and "B" as
            // "Varianta 2".
            for (int i = 0; i < variants.Count(); i++)
            {
                variants[i].Name = "Varianta " + (i + 1).ToString();
            }
            return variants;
        }
    }

    /// <summary>
    /// One row of the summary, identified by its product group and person; variants and amounts
    /// come from SummaryItem.
    /// </summary>
    public class PaymentItem : SummaryItem
    {
        public PaymentItem(string name, ProductGroup productGroup, Guid personId)
        {
            this.PersonId = personId;
            this.ProductGroup = productGroup;
            this.DisplayName = name;
        }

        ProductGroup _productGroup;
        public ProductGroup ProductGroup
        {
            get
            {
                return this._productGroup;
            }
            set
            {
                if (object.Equals(this._productGroup, value))
                {
                    return;
                }
                this._productGroup = value;
                this.RaisePropertyChanged(nameof(ProductGroup));
            }
        }

        Guid _personId;
        public Guid PersonId
        {
            get
            {
                return this._personId;
            }
            set
            {
                if (this._personId == value)
                {
                    return;
                }
                this._personId = value;
                this.RaisePropertyChanged(nameof(PersonId));
            }
        }
    }
}
