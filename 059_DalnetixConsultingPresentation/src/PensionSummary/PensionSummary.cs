/*
 * Builds a per-person pension summary from the household member's current and offered contracts.
 * It adds their capital values into four summary items: life insurance, pension, saving and
 * investment. LoadContracts drives everything. It detaches the change handlers and zeros all sums,
 * fills each group's variant choices, accumulates current and offered totals, reads the needed
 * capital, and then publishes a three-bar series and two pie charts. Household and HouseholdMember
 * are dereferenced without checks, so both must be set before LoadContracts runs. After a load, a
 * change of SelectedVariant on any item triggers a reload that keeps the chosen variants.
 */
using System;
using Dalnetix.Consulting.Business;
using TelsaVio.Client.Win.Base.Services;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Consulting.Presentation.PensionSummary;
using System.Windows.Input;
using System.Windows;
using Dalnetix.Consulting.Business.RisksAndPensions;
using dalnetix.Client.Presentation.Shared;
using System.Reactive.Linq;

namespace Dalnetix.Consulting.Presentation.PensionSummary
{
    public class PensionSummary : BaseViewModel
    {
        /// <summary>
        /// Shared instance created at type initialization; the public constructor still allows
        /// further independent instances.
        /// </summary>
        private static readonly PensionSummary instance = new PensionSummary();

        public static PensionSummary Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Its Institution.Id selects the household profile and scopes the offered contracts in
        /// LoadContracts.
        /// </summary>
        Household _household;
        public Household Household
        {
            get
            {
                return _household;
            }
            set
            {
                if (object.Equals(_household, value)) return;
                _household = value;
                RaisePropertyChanged(nameof(Household));
            }
        }

        /// <summary>
        /// The four items are created once in the constructor and can only be replaced through the
        /// private setters. BindVariants and LoadContracts dereference them without null checks.
        /// </summary>
        SummaryItem _life;
        public SummaryItem Life
        {
            get
            {
                return _life;
            }
            private set
            {
                if (object.Equals(_life, value)) return;
                _life = value;
                RaisePropertyChanged(nameof(Life));
            }
        }

        SummaryItem _pension;
        public SummaryItem Pension
        {
            get
            {
                return _pension;
            }
            private set
            {
                if (object.Equals(_pension, value)) return;
                _pension = value;
                RaisePropertyChanged(nameof(Pension));
            }
        }

        SummaryItem _saving;
        public SummaryItem Saving
        {
            get
            {
                return _saving;
            }
            private set
            {
                if (object.Equals(_saving, value)) return;
                _saving = value;
                RaisePropertyChanged(nameof(Saving));
            }
        }

        SummaryItem _investment;
        public SummaryItem Investment
        {
            get
            {
                return _investment;
            }
            private set
            {
                if (object.Equals(_investment, value)) return;
                _investment = value;
                RaisePropertyChanged(nameof(Investment));
            }
        }

        int _optimalCapital;
        /// <summary>
        /// Doporuceny kapital pro pripad dochodu.
        /// </summary>
        public int OptimalCapital
        {
            get
            {
                return _optimalCapital;
            }
            // Set only by LoadContracts, from the LacksPension of the pension record whose person
            // matches the current member, or 0 when neither record matches.
            private set
            {
                if (_optimalCapital != value)
                {
                    _optimalCapital = value;
                    RaisePropertyChanged();
                }
            }
        }

        List<GraphItem> _pieChartOfferedValues;
        /// <summary>
        /// LoadContracts assigns a newly built list on each load rather than editing the existing
        /// one.
        /// </summary>
        public List<GraphItem> PieChartOfferedValues
        {
            get
            {
                return _pieChartOfferedValues;
            }
            set
            {
                if (object.Equals(PieChartOfferedValues, value)) return;
                _pieChartOfferedValues = this.RaiseAndSetIfChanged(ref _pieChartOfferedValues, value);
                RaisePropertyChanged(nameof(PieChartOfferedValues));
            }
        }

        List<GraphItem> _pieChartCurrentValues;
        public List<GraphItem> PieChartCurrentValues
        {
            get
            {
                return _pieChartCurrentValues;
            }
            set
            {
                if (object.Equals(PieChartCurrentValues, value)) return;
                _pieChartCurrentValues = this.RaiseAndSetIfChanged(ref _pieChartCurrentValues, value);
                RaisePropertyChanged(nameof(PieChartCurrentValues));
            }
        }

        List<GraphItem> _compareToOptimal;
        /// <summary>
        /// Fixed labels for the three bars, built once in the constructor; their order matches the
        /// order in which LoadContracts adds entries to PensionGraphValues.
        /// </summary>
        public List<GraphItem> PensionLabels
        {
            get
            {
                return _compareToOptimal;
            }
            set
            {
                if (_compareToOptimal != value)
                {
                    _compareToOptimal = value;
                    RaisePropertyChanged(nameof(PensionLabels));
                }
            }
        }

        List<PensionSerie> _pensionSeriesValues;
        /// <summary>
        /// Holds three entries per load: current total, needed capital and offered total. Each
        /// entry has only its own value set and flagged visible.
        /// </summary>
        public List<PensionSerie> PensionGraphValues
        {
            get
            {
                return _pensionSeriesValues;
            }
            set
            {
                if (object.Equals(PensionGraphValues, value)) return;
                _pensionSeriesValues = this.RaiseAndSetIfChanged(ref _pensionSeriesValues, value);
                RaisePropertyChanged(nameof(PensionGraphValues));
            }
        }

        /// <summary>
        /// Creates empty summary items and the bar labels; no SelectedVariant handler is attached
        /// until the first LoadContracts finishes.
        /// </summary>
        public PensionSummary()
        {
            Life = new SummaryItem();
            Pension = new SummaryItem();
            Saving = new SummaryItem();
            Investment = new SummaryItem();

            PensionLabels = new List<GraphItem>();
            PensionLabels.Add(new GraphItem { Label = "Aktuální stav" });
            PensionLabels.Add(new GraphItem { Label = "Potřebný kapitál" });
            PensionLabels.Add(new GraphItem { Label = "Návrh" });
        }

        HouseholdMember _householdMember;
        /// <summary>
        /// The person whose contracts are loaded. Its Person.Id filters both contract lists, the
        /// remembered variants and the pension record lookup.
        /// </summary>
        public HouseholdMember HouseholdMember
        {
            get
            {
                return _householdMember;
            }
            set
            {
                if (_householdMember != value)
                {
                    _householdMember = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Attaches or detaches one shared SelectedVariant handler on all four items. LoadContracts
        /// always detaches before it attaches, so repeated loads leave a single subscription per
        /// item.
        /// </summary>
        void BindVariants(bool bind)
        {
            if (bind)
            {
                Investment.PropertyChanged += mp_PropertyChanged;
                Pension.PropertyChanged += mp_PropertyChanged;
                Life.PropertyChanged += mp_PropertyChanged;
                Saving.PropertyChanged += mp_PropertyChanged;
            }
            else
            {
                Investment.PropertyChanged -= mp_PropertyChanged;
                Pension.PropertyChanged -= mp_PropertyChanged;
                Life.PropertyChanged -= mp_PropertyChanged;
                Saving.PropertyChanged -= mp_PropertyChanged;

                // Zeroing is required because LoadContracts builds every total with +=; without
                // it, a second load would add onto the previous figures.
                Life.CurrentPayment = 0;
                Life.OfferedPayment = 0;
                Pension.CurrentPayment = 0;
                Pension.OfferedPayment = 0;
                Saving.CurrentPayment = 0;
                Saving.OfferedPayment = 0;
                Investment.CurrentPayment = 0;
                Investment.OfferedPayment = 0;
            }
        }

        /// <summary>
        /// Reacts only to SelectedVariant and reloads with keepVariants true, so the user's choices
        /// stay and only the sums are recomputed.
        /// </summary>
        private void mp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedVariant")
                LoadContracts(true);
        }

        /// <summary>
        /// Only detaches the handlers and zeros the sums; the charts, the series and OptimalCapital
        /// keep their last values.
        /// </summary>
        public void Clear()
        {
            BindVariants(false);
        }

        /// <summary>
        /// With keepVariants false, the variant lists and selections are rebuilt from the offered
        /// contracts. With true, the current selections are reused, which is how the variant-change
        /// handler calls it.
        /// </summary>
        public void LoadContracts(bool keepVariants = false)
        {
            // Must run before any summing: it resets the totals, and it stops the selections made
            // below from re-entering this method through the handler.
            BindVariants(false);
            RiskAndPensionsService.Instance.GetHouseholdProfile(Household.Institution.Id);
            var person = HouseholdMember;
            // Existing contracts of the member, each wrapped in a ContractItem; they feed the
            // current sums and, unless replaced by an offered contract, the offered sums.
            var clientContracts = PortfolioService.Instance.GetPersonPortfolioContracts(person.Person.Id).Select(c => new ContractItem(c)).ToList();
            // Offered contracts for the same person within the household's institution; they
            // define the variants and add only to the offered sums.
            var offeredContracts = PortfolioService.Instance.GetPersonOfferedContracts(person.Person.Id, Household.Institution.Id).Select(c => new ContractItem(c))
                .ToList();

            if (!keepVariants)
            {
                IEnumerable<Variant> variants = GetVariants(offeredContracts, "penze");
                Pension.AvailableVariants = variants;
                // Looks up the variant remembered in MonthlySummary for this person and group. It
                // is matched by Key, so if that key is no longer among the available variants,
                // FirstOrDefault yields null.
                var variant =
                    MonthlySummary.Instance.SelectedVariants.FirstOrDefault(
                        pi => pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "penze");
                if (variant != null)
                {
                    Pension.SelectedVariant =
                        Pension.AvailableVariants.FirstOrDefault(s => s.Key == variant.SelectedVariant.Key);
                }
                else
                {
                    // With nothing remembered, the first variant in key order is chosen, or null
                    // when the group has no offered contracts. A null selection means no variant
                    // filter in the sums below.
                    Pension.SelectedVariant = Pension.AvailableVariants.FirstOrDefault();
                }


                variants = GetVariants(offeredContracts, "životní pojištění");
                Life.AvailableVariants = variants;
                variant =
                  MonthlySummary.Instance.SelectedVariants.FirstOrDefault(
                      pi => pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "životní pojištění");
                if (variant != null)
                {
                    Life.SelectedVariant =
                        Life.AvailableVariants.FirstOrDefault(s => s.Key == variant.SelectedVariant.Key);
                }
                else
                {
                    Life.SelectedVariant = Life.AvailableVariants.FirstOrDefault();
                }

                variants = GetVariants(offeredContracts, "investice");
                Investment.AvailableVariants = variants;
                variant =
                 MonthlySummary.Instance.SelectedVariants.FirstOrDefault(
                     pi => pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "investice");
                if (variant != null)
                {
                    Investment.SelectedVariant =
                        Investment.AvailableVariants.FirstOrDefault(s => s.Key == variant.SelectedVariant.Key);
                }
                else
                {
                    Investment.SelectedVariant = Investment.AvailableVariants.FirstOrDefault();
                }

                variants = GetVariants(offeredContracts, "spoření");
                Saving.AvailableVariants = variants;
                variant =
                 MonthlySummary.Instance.SelectedVariants.FirstOrDefault(
                     pi => pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "spoření");
                if (variant != null)
                {
                    Saving.SelectedVariant =
                        Saving.AvailableVariants.FirstOrDefault(s => s.Key == variant.SelectedVariant.Key);
                }
                else
                {
                    Saving.SelectedVariant = Saving.AvailableVariants.FirstOrDefault();
                }
            }

            // Each existing contract adds its capital value to its group's current sum; a group
            // name that is none of the four matches no case and adds nothing.
            foreach (var contract in clientContracts)
            {
                var productGroupName = contract.Group.Name.ToLower();
                // Only pension contracts request the pension-specific capital value; the
                // offered-contract loop below always uses Any.
                var investmentType = productGroupName == "penze"
                    ? PortfolioService.InvestmentType.Pension
                    : PortfolioService.InvestmentType.Any;

                var capitalValue = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, investmentType, person.Person);
                switch (productGroupName)
                {
                    case "investice":
                        {
                            Investment.CurrentPayment += capitalValue;

                            // The existing contract counts toward the offered sum unless an
                            // offered contract of the same group and person names it as parent and
                            // belongs to the selected variant (any variant when none is selected).
                            // Example: an investment contract worth 1000 with an offered successor
                            // in variant A adds 1000 when variant B is selected, but nothing when
                            // A is selected.
                            if (!offeredContracts.ToList()
                                .Where(c => c.Group.Name.ToLower() == productGroupName && c.PersonId == person.Person.Id
                                                                  && c.ParentContractId == contract.ContractVO.Id).Any(c => Investment.SelectedVariant == null || c.VariantKey == Investment.SelectedVariant.Key))
                            {
                                // Even when not replaced, the contract is added only if
                                // IsContractCountedInVariant accepts the selected variant.
                                if (contract.IsContractCountedInVariant(Investment.SelectedVariant))
                                    Investment.OfferedPayment += capitalValue;
                            }
                        }
                        break;
                    case "životní pojištění":
                        {
                            Life.CurrentPayment += capitalValue; 
                            // Same replacement rule as for investments, applied within the life
                            // insurance group.
                            if (!offeredContracts.ToList()
                                .Where(c => c.Group.Name.ToLower() == productGroupName && c.ParentContractId == contract.ContractVO.Id && c.PersonId == person.Person.Id)
                                .Any(c => Life.SelectedVariant == null || c.VariantKey == Life.SelectedVariant.Key))
                            {
                                if (contract.IsContractCountedInVariant(Life.SelectedVariant))
                                    Life.OfferedPayment += capitalValue;
                            }

                        }
                        break;
                    case "penze":
                        {
                            Pension.CurrentPayment += capitalValue;
                            if (!offeredContracts.ToList()
                                .Where(c => c.Group.Name.ToLower() == productGroupName && c.ParentContractId == contract.ContractVO.Id && c.PersonId == person.Person.Id)
                                .Any(c => Pension.SelectedVariant == null || c.VariantKey == Pension.SelectedVariant.Key))
                            {
                                if (contract.IsContractCountedInVariant(Pension.SelectedVariant))
                                    Pension.OfferedPayment += capitalValue;

                            }
                        }
                        break;
                    case "spoření":
                        {
                            Saving.CurrentPayment += capitalValue;

                            if (!offeredContracts.ToList()
                                .Where(c => c.Group.Name.ToLower() == productGroupName && c.ParentContractId == contract.ContractVO.Id && c.PersonId == person.Person.Id)
                                .Any(c => Saving.SelectedVariant == null || c.VariantKey == Saving.SelectedVariant.Key))
                            {
                                if (contract.IsContractCountedInVariant(Saving.SelectedVariant))
                                    Saving.OfferedPayment += capitalValue;
                            }

                        }
                        break;
                }
            }

            // Offered contracts add only to the offered sums, never to the current ones.
            foreach (var contract in offeredContracts)
            {
                var productGroupName = contract.Group.Name.ToLower();
                var capitalValue = PortfolioService.Instance.GetCapitalValue(contract.ContractVO, AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Any, person.Person);

                // This check uses the selection of the contract's own group.
                var groupVariant = productGroupName == "investice" ? Investment.SelectedVariant
                    : productGroupName == "životní pojištění" ? Life.SelectedVariant
                    : productGroupName == "penze" ? Pension.SelectedVariant
                    : Saving.SelectedVariant;
                // A group name outside the four falls back to the saving selection here, but it
                // then matches no case in the switch and adds nothing.
                if (contract.IsContractCountedInVariant(groupVariant))
                {
                    switch (productGroupName)
                    {
                        case "investice":
                            {
                                // A contract from a variant other than the selected one is
                                // skipped, and continue moves on to the next contract. With no
                                // selection, contracts of every variant are summed.
                                if (Investment.SelectedVariant != null && Investment.SelectedVariant.Key != contract.VariantKey)
                                    continue;
                                Investment.OfferedPayment += capitalValue;
                            }
                            break;
                        case "životní pojištění":
                            {
                                if (Life.SelectedVariant != null && Life.SelectedVariant.Key != contract.VariantKey)
                                    continue;
                                Life.OfferedPayment += capitalValue;
                            }
                            break;
                        case "penze":
                            {
                                if (Pension.SelectedVariant != null && Pension.SelectedVariant.Key != contract.VariantKey)
                                    continue;
                                Pension.OfferedPayment += capitalValue;
                            }
                            break;
                        case "spoření":
                            {
                                // Same test as in the other cases, written in positive form: add
                                // when nothing is selected or when the keys match.
                                if (Saving.SelectedVariant == null || Saving.SelectedVariant.Key == contract.VariantKey)
                                    Saving.OfferedPayment += capitalValue;
                            }
                            break;
                    }
                }
            }


            // The reset ensures that a member without a matching pension record shows 0 rather
            // than the previous person's value; Pension1 is checked before Pension2.
            OptimalCapital = 0;
            if (RisksAndPensions.RiskAndPensions.Instance.Pension1.Person != null && RisksAndPensions.RiskAndPensions.Instance.Pension1.Person.Id == HouseholdMember.Person.Id)
            {
                OptimalCapital = RisksAndPensions.RiskAndPensions.Instance.Pension1.LacksPension;
            }
            else if (RisksAndPensions.RiskAndPensions.Instance.Pension2.Person != null && RisksAndPensions.RiskAndPensions.Instance.Pension2.Person.Id == HouseholdMember.Person.Id)
            {
                OptimalCapital = RisksAndPensions.RiskAndPensions.Instance.Pension2.LacksPension;
            }

            // Example: current sums of 100, 200, 0 and 300 give a first bar of 600. The second bar
            // is OptimalCapital regardless of the totals.
            List<PensionSerie> series = new List<PensionSerie>();
            series.Add(new PensionSerie { CurrentValue = Life.CurrentPayment + Saving.CurrentPayment + Investment.CurrentPayment + Pension.CurrentPayment, IsCurrentValueVisible = true });
            series.Add(new PensionSerie { OptimalValue = OptimalCapital, IsOptimalValueVisible = true });
            series.Add(new PensionSerie { OfferedValue = Life.OfferedPayment + Saving.OfferedPayment + Investment.OfferedPayment + Pension.OfferedPayment, IsOfferedValueVisible = true });

            PensionGraphValues = series;



            var chart = new List<GraphItem>();
            // When all current sums are zero every percentage is 0; percentages are truncated, so
            // they may total below 100, e.g. 1/3
            // each of 3 gives 33.
            var valuesSum = Life.CurrentPayment + Pension.CurrentPayment + Saving.CurrentPayment + Investment.CurrentPayment;
            // Replacing a zero total by 1 only prevents dividing by zero; every numerator is then
            // zero as well.
            if (valuesSum == 0) valuesSum = 1;
            chart.Add(new GraphItem { Label = "životní pojištění", Value = Life.CurrentPayment, Percent = (int)(Life.CurrentPayment / valuesSum * 100) });
            chart.Add(new GraphItem { Label = "penze", Value = Pension.CurrentPayment, Percent = (int)(Pension.CurrentPayment / valuesSum * 100) });
            chart.Add(new GraphItem { Label = "spoření", Value = Saving.CurrentPayment, Percent = (int)(Saving.CurrentPayment / valuesSum * 100) });
            chart.Add(new GraphItem { Label = "investice", Value = Investment.CurrentPayment, Percent = (int)(Investment.CurrentPayment / valuesSum * 100) });

            PieChartCurrentValues = chart;

            // Built the same way from the offered sums. Example: life 200 and pension 300 with
            // nothing else give a total of 500 and percentages of 40, 60, 0 and 0.
            var chart2 = new List<GraphItem>();
            var valuesSum2 = Life.OfferedPayment + Pension.OfferedPayment + Saving.OfferedPayment + Investment.OfferedPayment;
            if (valuesSum2 == 0) valuesSum2 = 1;
            chart2.Add(new GraphItem { Label = "životní pojištění", Value = Life.OfferedPayment, Percent = (int)(Life.OfferedPayment / valuesSum2 * 100) });
            chart2.Add(new GraphItem { Label = "penze", Value = Pension.OfferedPayment, Percent = (int)(Pension.OfferedPayment / valuesSum2 * 100) });
            chart2.Add(new GraphItem { Label = "spoření", Value = Saving.OfferedPayment, Percent = (int)(Saving.OfferedPayment / valuesSum2 * 100) });
            chart2.Add(new GraphItem { Label = "investice", Value = Investment.OfferedPayment, Percent = (int)(Investment.OfferedPayment / valuesSum2 * 100) });

            PieChartOfferedValues = chart2;


            // The handler is reattached only after all selections are set, so only later user
            // changes to SelectedVariant trigger a reload.
            BindVariants(true);
        }

        /// <summary>
        /// Turns the distinct VariantKey values of one group's offered contracts into Variant
        /// objects, sorted by key and named by position. Example: keys B, A, B yield A as Varianta
        /// 1 and B as Varianta 2. No matching contracts give an empty list, which leaves that
        /// group's selection null.
        /// </summary>
        private IEnumerable<Variant> GetVariants(IEnumerable<ContractItem> offeredContracts, string productGroupName)
        {
            List<Variant> variants = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName).Select(c => c.VariantKey).Distinct().Select(c => new Variant() { Key = c })
                .OrderBy(c => c.Key).ToList();
            // Names depend only on position, so the same key can receive a different name after
            // the offered contracts change; selections are matched by Key, never by Name.
            for (int i = 0; i < variants.Count(); i++)
            {
                variants[i].Name = "Varianta " + (i + 1);
            }
            return variants;
        }
    }
}
