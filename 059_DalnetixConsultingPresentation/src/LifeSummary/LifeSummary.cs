/*
 * Builds the life-insurance coverage comparison for one household member as a single shared view
 * model. LoadContracts reads the member's offered contracts and picks a variant, either rebuilding
 * the variant list or keeping the previous selection. It then has the shared OfferedContracts
 * compute the offered contract for that variant. Set compares the current and offered contracts
 * with an optimal contract, key by key, and writes percentages into the rows of the LifeModel.
 * Household and HouseholdMember must both be assigned before LoadContracts runs, because it reads
 * their ids.
 */
using System.Diagnostics.CodeAnalysis;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Consulting.Presentation.PensionSummary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using PortfolioService = Dalnetix.Consulting.Business.PortfolioService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Consulting.Presentation.LifeSummary;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public class LifeSummary : BaseViewModel
{
    Household my;
    LifeModel mz;
    HouseholdMember householdMember;

    /// <summary>
    /// Only instance: the constructor is private and runs once, when the static field is
    /// initialised.
    /// </summary>
    public static LifeSummary Instance => instance;

    /// <summary>
    /// Looked up by name when the singleton is built. It is used both to scope OfferedContracts and
    /// to build the OptimalContract in Set.
    /// </summary>
    private readonly ProductGroup LifeProductGroup = new ProductGroup(PortfolioService.Instance.GetProductGroupByName("životní pojištění"));


    /// <summary>
    /// Singleton instance
    /// </summary>
    private static readonly LifeSummary instance = new LifeSummary();


    /// <summary>
    /// The LifeModel is created here once. Life has a private setter, so the chart binds to the
    /// same model object for the whole life of the singleton.
    /// </summary>
    private LifeSummary()
    {
        Life = new LifeModel();
    }

    public Household Household
    {
        get { return my; }
        set
        {
            if (Equals(my, value))
                return;
            my = value;
            RaisePropertyChanged("Household");
        }
    }

    public LifeModel Life
    {
        get { return mz; }
        private set
        {
            if (Equals(mz, value))
                return;
            mz = value;
            RaisePropertyChanged("Life");
        }
    }

    public HouseholdMember HouseholdMember
    {
        get { return householdMember; }
        set
        {
            if (householdMember != value)
            {
                householdMember = value;
                RaisePropertyChanged("HouseholdMember");
            }
        }
    }

    /// <summary>
    /// With keepVariants true, the previously built AvailableVariants and SelectedVariant are
    /// reused, and only the offered contract and the percentages are recomputed.
    /// </summary>
    public void LoadContracts(bool keepVariants = false)
    {
        RiskAndPensionsService.Instance.GetHouseholdProfile(Household.Institution.Id);

        var person = this.HouseholdMember;

        var allOfferedContracts = PortfolioService.Instance
            .GetPersonOfferedContracts(person.Person.Id, Household.Institution.Id).Select(c => new ContractItem(c))
            .ToList();

        // The life group is set on the shared OfferedContracts before Refresh. The OfferedVariants
        // and MetaContract read below come from that same instance.
        OfferedContracts.Instance.ProductGroup = LifeProductGroup;
        OfferedContracts.Instance.Refresh();

        if (!keepVariants)
        {
            Life.SummaryItem.AvailableVariants = GetVariants(allOfferedContracts, "životní pojištění");

            // Keeps this person's choice made elsewhere by finding the monthly-summary entry with
            // the same person id and product group name (compared in lower case). Its variant key
            // is then matched against the rebuilt list.
            var metaPaymentItem = MonthlySummary.Instance.SelectedVariants.FirstOrDefault(pi => pi.PersonId == person.Person.Id && pi.ProductGroup.Name.ToLower() == "životní pojištění");

            if (metaPaymentItem != null)
            {
                Life.SummaryItem.SelectedVariant = Life.SummaryItem.AvailableVariants.FirstOrDefault(s =>
                    s.Key == metaPaymentItem.SelectedVariant.Key);
                    
            }
            else
            {
                // With no earlier choice, the first variant is taken, which is the lowest key
                // because GetVariants sorts by key. It is null when the list is empty.
                Life.SummaryItem.SelectedVariant = Life.SummaryItem.AvailableVariants.FirstOrDefault();
            }
        }

        // When no variant is selected, the filter passes every entry, so the first offered variant
        // is used. First throws InvalidOperationException if nothing passes the filter.
        var offeredPaymentItem = OfferedContracts.Instance.OfferedVariants.Where(v =>
            Life.SummaryItem.SelectedVariant == null ||
            v.Key == Life.SummaryItem.SelectedVariant.Key).First();

        offeredPaymentItem.CalculateOfferedContract(true);

        // The MetaContract of OfferedContracts is the current side of the comparison, and the
        // freshly calculated result contract is the offered side.
        Set(OfferedContracts.Instance.MetaContract, offeredPaymentItem.OfferedResultContract);
    }

    /// <summary>
    /// Fills every row of Life with percentages of the optimal value, then derives the three totals
    /// from the rows.
    /// </summary>
    private void Set(Contract currentContract, Contract offeredContract)
    {
        OptimalContract optimalContract = new OptimalContract(HouseholdMember, LifeProductGroup, Household);

        SetLifeItem(Life.DeathIllness, optimalContract, currentContract, offeredContract, ["DE_NEMOC"]);
        SetLifeItem(Life.DeathInjury, optimalContract, currentContract, offeredContract, ["DE_URAZ"]);
        SetLifeItem(Life.DeathAccident, optimalContract, currentContract, offeredContract, ["DE_DOP_NEH"]);

        SetLifeItem(Life.DisabilityIllness, optimalContract, currentContract, offeredContract, ["DE_NEMOC_ID"]);
        SetLifeItem(Life.DisabilityInjury, optimalContract, currentContract, offeredContract, ["DE_URAZ_ID"]);

        SetLifeItem(Life.InabilityUpTo15d, optimalContract, currentContract, offeredContract, ["DE_PN15"]);
        SetLifeItem(Life.InabilityUpTo1m, optimalContract, currentContract, offeredContract, ["DE_PN1M"]);
        SetLifeItem(Life.InabilityUpTo2m, optimalContract, currentContract, offeredContract, ["DE_PN2M"]);
        SetLifeItem(Life.InabilityRiskPreg, optimalContract, currentContract, offeredContract, ["DE_PNRT"]);

        // Both keys are summed on each side before dividing, so this row compares the combined
        // amounts.
        SetLifeItem(Life.InjuryPermanent, optimalContract, currentContract, offeredContract, ["DE_TN1", "DE_TN2"]);
        SetLifeItem(Life.InjuryDailyCompensation, optimalContract, currentContract, offeredContract, ["DE_DO"]);
        SetLifeItem(Life.InjuryBodyDamage, optimalContract, currentContract, offeredContract, ["DE_TP"]);

        SetLifeItem(Life.SeriousDisease, optimalContract, currentContract, offeredContract, ["DE_VO"]);
        SetLifeItem(Life.Hospitalization, optimalContract, currentContract, offeredContract, ["DE_PBN"]);

        // This row is not computed from summed amounts. It is 100 when some contract carries the
        // same DE_STUPEN_ID string as the optimal contract, and 0 otherwise. If either contract is
        // not a MetaContract, the current and offered values stay as they were before.
        Life.DisabilityDegree.OptimalPayment = 100;
        
        if (currentContract is MetaContract current && offeredContract is MetaContract offered)
        {
            Life.DisabilityDegree.CurrentPayment = current.Contracts.Any(c =>
                c.GetCofieldString("DE_STUPEN_ID") == optimalContract.GetCofieldString("DE_STUPEN_ID")) ? 100 : 0;
            Life.DisabilityDegree.OfferedPayment = offered.Contracts.Any(o =>
                o.GetCofieldString("DE_STUPEN_ID") == optimalContract.GetCofieldString("DE_STUPEN_ID")) ? 100 : 0;
        }
        
        // Each row's optimal is 100 here, so with the fifteen constructor rows the sum is 1500,
        // and each total is the truncated mean of the row percentages. For example, current values
        // summing to 750 give 750 / 1500 * 100 = 50.
        var optimalSum = Life.GraphItems.Sum(i => i.OptimalPayment);
        if (optimalSum > 0)
        {
            Life.TotalOptimal.OptimalPayment = 100;
            Life.TotalCurrent.CurrentPayment = (int)((double)Life.GraphItems.Sum(i => i.CurrentPayment) / optimalSum * 100);
            Life.TotalOffered.OfferedPayment = (int)((double)Life.GraphItems.Sum(i => i.OfferedPayment) / optimalSum * 100);    
        }
        else
        {
            Life.TotalOptimal.OptimalPayment = 100;
            Life.TotalCurrent.CurrentPayment = 0;
            Life.TotalOffered.OfferedPayment = 0;
        }
    }

    /// <summary>
    /// Sums every key on each side and scales current and offered to percentages of the optimal
    /// sum, truncated to whole numbers. For example, an optimal of 200000 + 100000 and a current of
    /// 150000 give 50; an offered of 330000 gives 110, since values above 100 are not capped.
    /// </summary>
    private void SetLifeItem(LifeItem lifeItem, OptimalContract optimalContract, Contract currentContract, Contract offeredContract, params string[] keys)
    {
        double optimalSum = 0;
        double currentSum = 0;
        double offeredSum = 0;

        foreach (var key in keys)
        {
            optimalSum += optimalContract.GetValue(key);
            currentSum += currentContract.GetCofieldValue(key);
            offeredSum += offeredContract.GetCofieldValue(key);
        }

        // When the optimal sum is 0 or negative, the row shows an optimal of 100 with a current
        // and an offered of 0, whatever the contracts hold.
        if (optimalSum > 0)
        {
            lifeItem.OptimalPayment = 100;
            lifeItem.CurrentPayment = (int)(currentSum / optimalSum * 100);
            lifeItem.OfferedPayment = (int)(offeredSum / optimalSum * 100);
        }
        else
        {
            lifeItem.OptimalPayment = 100;
            lifeItem.CurrentPayment = 0;
            lifeItem.OfferedPayment = 0;
        }
    }

    /// <summary>
    /// Keeps contracts whose lower-cased group name equals productGroupName, takes their distinct
    /// variant keys sorted by key, and numbers the names from 1. For example, keys B, A, B become A
    /// "Varianta 1" and B "Varianta 2".
    /// </summary>
    private IEnumerable<Variant> GetVariants(IEnumerable<ContractItem> offeredContracts, string productGroupName)
    {
        var variants = offeredContracts.Where(c => c.Group.Name.ToLower() == productGroupName).Select(c => c.VariantKey)
            .Distinct().Select(c => new Variant { Key = c }).OrderBy(c => c.Key).ToList();

        for (int i = 0; i < variants.Count(); i++)
        {
            variants[i].Name = $"Varianta {i + 1}";
        }

        return variants;
    }
}
