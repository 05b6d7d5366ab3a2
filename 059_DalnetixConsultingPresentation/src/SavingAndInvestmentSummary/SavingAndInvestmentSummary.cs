/*
 * Builds a savings and investment summary for one household member. LoadContracts reads the
 * member's current and offered contracts through PortfolioService and adds their capital values
 * into four SummaryItem totals: life insurance, pension, saving and investment. It then works out
 * the optimal capital from the household profile and turns the totals into a three-bar pension
 * series and two pie charts. One shared instance holds all this state, so Household and
 * HouseholdMember must be set before LoadContracts, and Clear must zero the totals before a reload
 * because LoadContracts only adds to them. For life and pension it also picks the offered variant,
 * reusing the choice stored in MonthlySummary for the same person and group.
 */
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Consulting.Presentation.PensionSummary;
using TelsaVio.Client.Win.Base.Services;
using ReactiveUI;

namespace Dalnetix.Consulting.Presentation.SavingAndInvestmentSummary;

public class SavingAndInvestmentSummary : BaseViewModel
{
    #region singleton
    /// <summary>
    /// Created once by the static initializer; with the constructor private, every caller shares
    /// this instance and therefore one household, one member and one set of totals.
    /// </summary>
    static readonly SavingAndInvestmentSummary instance = new SavingAndInvestmentSummary();

    public static SavingAndInvestmentSummary Instance => instance;
    #endregion

    private Household _household;

    /// <summary>
    /// The four totals objects are created in the constructor and never replaced in this class;
    /// only their payments and variants change afterwards.
    /// </summary>
    private SummaryItem _life;

    private SummaryItem _pension;

    private SummaryItem _saving;

    private SummaryItem _investment;

    /// <summary>
    /// Held as an int, so the per-adult division in LoadContracts truncates.
    /// </summary>
    private int _optimalCapital;

    private HouseholdMember _householdMember;
    
    /// <summary>
    /// Four entries each, always in the order life, pension, saving, investment, and rebuilt as new
    /// lists on every LoadContracts.
    /// </summary>
    List<GraphItem> _pieChartOfferedValues;

    List<GraphItem> _pieChartCurrentValues;

    List<GraphItem> _pensionLabels;

    List<PensionSerie> _pensionGraphValues;

    private SavingAndInvestmentSummary()
    {
        Life = new SummaryItem();
        Pension = new SummaryItem();
        Saving = new SummaryItem();
        Investment = new SummaryItem();
        // These labels match by index the current, optimal and offered series that LoadContracts
        // puts into PensionGraphValues; reordering one list without the other mislabels the bars.
        PensionLabels = [];
        PensionLabels.Add(new GraphItem { Label = "Aktuální stav" });
        PensionLabels.Add(new GraphItem{Label = "Potřebný kapitál"});
        PensionLabels.Add(new GraphItem {Label = "Návrh"});
    }

    /// <summary>
    /// LoadContracts reads Household.Institution.Id for both the household profile and the offered
    /// contracts, so this must be set first.
    /// </summary>
    public Household Household
    {
        get => _household;
        set
        {
            if(Equals(_household, value)) return;

            _household = value;

            RaisePropertyChanged();
        }
    }

    public SummaryItem Life
    {
        get => _life;
        private set
        {
            if (Equals(_life, value)) return;
            _life = value;
            RaisePropertyChanged();
        }
    }

    public SummaryItem Pension
    {
        get => _pension;
        private set
        {
            if (Equals(_pension, value)) return;
            _pension = value;
            RaisePropertyChanged();
        }
    }

    public SummaryItem Saving
    {
        get => _saving;
        private set
        {
            if (Equals(_saving, value)) return;
            _saving = value;
            RaisePropertyChanged();
        }
    }

    public SummaryItem Investment
    {
        get => _investment;
        private set
        {
            if (Equals(_investment, value)) return;
            _investment = value;
            RaisePropertyChanged();
        }
    }

    public int OptimalCapital
    {
        get => _optimalCapital;
        private set
        {
            if (_optimalCapital != value)
            {
                _optimalCapital = value;
                RaisePropertyChanged();
            }
        }
    }

    public List<GraphItem> PieChartOfferedValues
    {
        get => _pieChartOfferedValues;
        set
        {
            // List<T> does not override Equals, so this is a reference check: refilling the same
            // list instance raises no notification, which is why LoadContracts always assigns a
            // freshly built list.
            if (Equals(PieChartOfferedValues, value))
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _pieChartOfferedValues, value);
            RaisePropertyChanged();
        }
    }

    public List<GraphItem> PieChartCurrentValues
    {
        get => _pieChartCurrentValues;
        set
        {
            if (Equals(PieChartCurrentValues, value))
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _pieChartCurrentValues, value);
            RaisePropertyChanged();
        }
    }

    public List<GraphItem> PensionLabels
    {
        get => _pensionLabels;
        set
        {
            if (Equals(PensionLabels, value))
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _pensionLabels, value);
            RaisePropertyChanged();
        }
    }

    public List<PensionSerie> PensionGraphValues
    {
        get => _pensionGraphValues;
        set
        {
            if (Equals(PensionGraphValues, value))
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _pensionGraphValues, value);
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// LoadContracts reads HouseholdMember.Person.Id, so this must be set before that call.
    /// </summary>
    public HouseholdMember HouseholdMember
    {
        get => _householdMember;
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
    /// Only the false branch does anything: it zeroes the current and offered payment of all four
    /// items, while passing true leaves every total untouched.
    /// </summary>
    private void BindVariants(bool bind)
    {
        if (!bind)
        {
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
    /// Zeroes all eight totals. LoadContracts accumulates with +=, so without this call before a
    /// reload the new values are added on top of the old ones.
    /// </summary>
    public void Clear()
    {
        this.BindVariants(false);
    }
    /// <summary>
    /// With keepVariants true the life and pension variants are neither rebuilt nor reselected, so
    /// whatever is already selected on Life and Pension stays in force while the totals are
    /// recomputed.
    /// </summary>
    public void LoadContracts(bool keepVariants = false)
    {
        // A null Household, Institution, HouseholdMember or Person throws here or on the following
        // lines; nothing is checked first.
        var householdDfProfile = RiskAndPensionsService.Instance.GetHouseholdProfile(Household.Institution.Id);
        var person = HouseholdMember;
        List<ContractItem> currentContracts = PortfolioService.Instance
            .GetPersonPortfolioContracts(person.Person.Id).Select(c => new ContractItem(c)).ToList();
        List<ContractItem> offeredContracts =
            PortfolioService.Instance.GetPersonOfferedContracts(person.Person.Id, Household.Institution.Id)
                .Select(c => new ContractItem(c)).ToList();

        if (!keepVariants)
        {
            // Pension choices are rebuilt from the offered contracts. The variant stored in
            // MonthlySummary for this person and group is preferred, matched by Key; with no
            // stored choice the first, lowest-key variant is taken. A stored key missing from the
            // rebuilt list, or no offered pension contracts at all, leaves the selection null,
            // which the loops below treat as "any variant".
            var penzeVariants = GetVariants(offeredContracts, "penze");
            Pension.AvailableVariants = penzeVariants;
            var pvariant = MonthlySummary.Instance.SelectedVariants.FirstOrDefault(pi =>
                pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "penze");
            Pension.SelectedVariant = pvariant != null
                ? Pension.AvailableVariants.FirstOrDefault(s => s.Key == pvariant.SelectedVariant.Key)
                : Pension.AvailableVariants.FirstOrDefault();

            // Same selection for life insurance; Investment and Saving variants are not set
            // anywhere in this method.
            var liceVariants = GetVariants(offeredContracts, "životní pojištění");
            Life.AvailableVariants = liceVariants;
            var variant = MonthlySummary.Instance.SelectedVariants.FirstOrDefault(pi =>
                pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "životní pojištění");
            if (variant != null)
            {
                Life.SelectedVariant = Life.AvailableVariants.FirstOrDefault(s => s.Key == variant.SelectedVariant.Key);
            }
            else
            {
                Life.SelectedVariant = Life.AvailableVariants.FirstOrDefault();
            }
        }

        // Each existing contract adds its capital value to its group's current total. It also adds
        // to the offered total when an offered contract for this person in the same group names it
        // as ParentContractId under the selected variant, and the contract itself counts in that
        // variant. Groups other than the four listed match no case and are ignored.
        foreach (var contract in currentContracts)
        {
            string productGroupName = contract.Group.Name.ToLower();

            // Only pension contracts are valued as InvestmentType.Pension; every other group,
            // including life insurance and investment, uses Saving.
            PortfolioService.InvestmentType type = productGroupName == "penze"
                ? PortfolioService.InvestmentType.Pension
                : PortfolioService.InvestmentType.Saving;

            var value = PortfolioService.Instance.GetCapitalValue(contract.ContractVO,
                AppSession.Instance.DataOwnerUser.Roles, type, person.Person);

            switch (productGroupName)
            {
                case "investice":
                    Investment.CurrentPayment += value;
                    // Example: a current investment worth 100,000 adds 100,000 to CurrentPayment.
                    // If an offered investment contract has ParentContractId equal to this
                    // contract's Id and a VariantKey equal to the selected key, the same 100,000
                    // also goes to OfferedPayment; without such a child it counts as current only.
                    if (offeredContracts.ToList().Where(c =>
                            c.Group.Name.ToLower() == productGroupName
                            && c.PersonId == person.Person.Id
                            && c.ParentContractId == contract.ContractVO.Id
                            && (Investment.SelectedVariant == null || c.VariantKey == Investment.SelectedVariant.Key)
                        ).Any()
                        && contract.IsContractCountedInVariant(Investment.SelectedVariant)
                       )
                    {
                        Investment.OfferedPayment += value;
                    }

                    break;
                case "životní pojištění":
                    Life.CurrentPayment += value;
                    if (offeredContracts.ToList().Where(c =>
                            c.Group.Name.ToLower() == productGroupName
                            && c.ParentContractId == contract.ContractVO.Id
                            && c.PersonId == person.Person.Id
                            && (Life.SelectedVariant == null || c.VariantKey == Life.SelectedVariant.Key)
                            ).Any()
                        && contract.IsContractCountedInVariant(Life.SelectedVariant)
                       )
                    {
                        Life.OfferedPayment += value;
                    }

                    break;
                case "penze":
                    Pension.CurrentPayment += value;
                    if (offeredContracts.ToList().Where(c =>
                            c.Group.Name.ToLower() == productGroupName
                            && c.ParentContractId == contract.ContractVO.Id
                            && c.PersonId == person.Person.Id
                            && (Pension.SelectedVariant == null || c.VariantKey == Pension.SelectedVariant.Key)
                        ).Any()
                        && contract.IsContractCountedInVariant(Pension.SelectedVariant)
                       )
                    {
                        Pension.OfferedPayment += value;
                    }

                    break;
                case "spoření":
                    Saving.CurrentPayment += value;
                    if (offeredContracts.ToList().Where(c =>
                            c.Group.Name.ToLower() == productGroupName
                            && c.ParentContractId == contract.ContractVO.Id
                            && c.PersonId == person.Person.Id
                            && (Saving.SelectedVariant == null || c.VariantKey == Saving.SelectedVariant.Key)
                        ).Any()
                        && contract.IsContractCountedInVariant(Saving.SelectedVariant)
                        )
                    {
                        Saving.OfferedPayment += value;
                    }

                    break;
            }
        }

        // Offered contracts add only to the offered totals, and all of them are valued as
        // InvestmentType.Saving. A contract counts only if IsContractCountedInVariant accepts its
        // group's selected variant and its VariantKey equals that variant's key, or no variant is
        // selected. So with variants A and B and A selected, B's contracts are left out.
        foreach (var contract in offeredContracts)
        {
            var productGroupName = contract.Group.Name.ToLower();
            var value = PortfolioService.Instance.GetCapitalValue(contract.ContractVO,
                AppSession.Instance.DataOwnerUser.Roles, PortfolioService.InvestmentType.Saving, person.Person);
            // A group outside the four is checked against Saving.SelectedVariant but then matches
            // no case, so it still adds nothing.
            if(contract.IsContractCountedInVariant(productGroupName == "investice" ? Investment.SelectedVariant
                   : productGroupName == "životní pojištění" ? Life.SelectedVariant
                   : productGroupName == "penze" ? Pension.SelectedVariant
                   : Saving.SelectedVariant))
                switch (productGroupName)
                {
                    case "investice":
                        if (Investment.SelectedVariant == null || Investment.SelectedVariant.Key == contract.VariantKey)
                            Investment.OfferedPayment += value;
                        break;
                    case "životní pojištění":
                        if (Life.SelectedVariant == null || Life.SelectedVariant.Key == contract.VariantKey)
                            Life.OfferedPayment += value;
                        break;
                    case "penze":
                        if (Pension.SelectedVariant == null || Pension.SelectedVariant.Key == contract.VariantKey)
                            Pension.OfferedPayment += value;
                        break;
                    case "spoření":
                        if (Saving.SelectedVariant == null || Saving.SelectedVariant.Key == contract.VariantKey)
                            Saving.OfferedPayment += value;
                        break;
                }
        }

        
        // A member listed among the profile's children gets the child target capital from their
        // own UserDfProfile. Everyone else gets an equal share of the household target.
        if (householdDfProfile.Children.Any(c => c.PersonVO.Id == person.Person.Id))
        {
            var p = new UserDfProfile(person.Person.Id, householdDfProfile.InstitutionId);

            OptimalCapital = p.TargetCapitalChild;
        }
        else
        {
            // Example: targets of 600,000, 300,000 and 0, plus a required power reserve of
            // 100,000, give 1,000,000. With two adults OptimalCapital is 500,000; with three it is
            // 333,333, because integer division drops the remainder. With no adults the division
            // throws DivideByZeroException.
            var target = householdDfProfile.SavingsTarget1 +
                         householdDfProfile.SavingsTarget2 +
                         householdDfProfile.SavingsTarget3;

            if (householdDfProfile.IsPowerReserveRequired)
            {
                target += householdDfProfile.PowerReserve;
            }

            OptimalCapital = target / householdDfProfile.Adults.Count;
        }


        // Each series shows only its own value. The order must follow PensionLabels: current
        // total, optimal capital, offered total.
        List<PensionSerie> values = new List<PensionSerie>();
        values.Add(new PensionSerie
        {
            CurrentValue = Life.CurrentPayment + Saving.CurrentPayment + Investment.CurrentPayment + Pension.CurrentPayment,
            IsCurrentValueVisible = true,
        });
        values.Add(new PensionSerie
        {
            OptimalValue = OptimalCapital,
            IsOptimalValueVisible = true,
        });
        values.Add(new PensionSerie
        {
            OfferedValue = Life.OfferedPayment + Saving.OfferedPayment + Investment.OfferedPayment + Pension.OfferedPayment,
            IsOfferedValueVisible = true,
        });

        PensionGraphValues = values;
        var currentValues = new List<GraphItem>();
        // Each slice's Percent is its share of the sum cast to int, so fractions are dropped. With
        // fractional payments, three equal parts give 33 each, totalling 99. A zero sum gives 0
        // for every slice instead of dividing by zero.
        var sumCurrentValues =
            Life.CurrentPayment + Pension.CurrentPayment + Saving.CurrentPayment + Investment.CurrentPayment;
        currentValues.Add(new GraphItem
        {
            Label = "životní pojištění", Value = Life.CurrentPayment,
            Percent = sumCurrentValues == 0 ? 0 : (int)(Life.CurrentPayment / sumCurrentValues * 100)
        });
        currentValues.Add(new GraphItem
        {
            Label = "penze", Value = Pension.CurrentPayment,
            Percent = sumCurrentValues == 0 ? 0 : (int)(Pension.CurrentPayment / sumCurrentValues * 100)
        });
        currentValues.Add(new GraphItem
        {
            Label = "spoření", Value = Saving.CurrentPayment,
            Percent = sumCurrentValues == 0 ? 0 : (int)(Saving.CurrentPayment / sumCurrentValues * 100)
        });
        currentValues.Add(new GraphItem
        {
            Label = "investice", Value = Investment.CurrentPayment,
            Percent = sumCurrentValues == 0 ? 0 : (int)(Investment.CurrentPayment / sumCurrentValues * 100)
        });
        PieChartCurrentValues = currentValues;
        // The offered chart is built the same way from the offered totals, with the same slice
        // order as the current chart.
        var offeredValues = new List<GraphItem>();
        var sumOfferedValues =
            Life.OfferedPayment + Pension.OfferedPayment + Saving.OfferedPayment + Investment.OfferedPayment;
        offeredValues.Add(new GraphItem
        {
            Label = "životní pojištění", Value = Life.OfferedPayment,
            Percent = sumOfferedValues == 0 ? 0 : (int)(Life.OfferedPayment / sumOfferedValues * 100)
        });
        offeredValues.Add(new GraphItem
        {
            Label = "penze", Value = Pension.OfferedPayment,
            Percent = sumOfferedValues == 0 ? 0 : (int)(Pension.OfferedPayment / sumOfferedValues * 100)
        });
        offeredValues.Add(new GraphItem
        {
            Label = "spoření", Value = Saving.OfferedPayment,
            Percent = sumOfferedValues == 0 ? 0 : (int)(Saving.OfferedPayment / sumOfferedValues * 100)
        });
        offeredValues.Add(new GraphItem
        {
            Label = "investice", Value = Investment.OfferedPayment,
            Percent = sumOfferedValues == 0 ? 0 : (int)(Investment.OfferedPayment / sumOfferedValues * 100)
        });
        PieChartOfferedValues = offeredValues;
    }

    /// <summary>
    /// Returns one Variant per distinct VariantKey among the offered contracts of the given group,
    /// ordered by key. productGroupName must be lower case, since it is compared with the lowered
    /// group name. Example: keys X, Y, X, where X sorts before Y, give X named "Varianta 1" and Y
    /// named "Varianta 2". No matching contracts give an empty list.
    /// </summary>
    private IEnumerable<Variant> GetVariants(IEnumerable<ContractItem> offeredContracts, string productGroupName)
    {
        var variants = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName).Select(c => c.VariantKey)
            .Distinct().Select(c => new Variant { Key = c })
            .OrderBy(c => c.Key)
            .ToList();

        // Names are assigned after sorting, so the numbering follows key order and not the order
        // in which the contracts arrive.
        for (int i = 0; i < variants.Count(); i++)
        {
            variants[i].Name = "Varianta " + (i + 1).ToString();
        }

        return variants;
    }
}
