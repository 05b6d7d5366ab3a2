/*
 * Checks RiskAndPensionsService's income-protection and pension figures by filling a Risk1 or
 * Pension object in place and then asserting its computed properties. Most risk tests go through
 * the Risk and Calculate helpers. Their default case is a 40-year-old retiring at 65 with 30000
 * work income, 35000 expenses, 200000 loans and one orphan, and each test changes one input at a
 * time. The expected numbers share one chain: the full state pension of 14284 is 2330 + 18112 * 44
 * * 1.5 %, and the monthly, yearly and death gaps are built from it and from the capped income to
 * secure.
 */
using Dalnetix.Consulting.Business.RisksAndPensions;
using TelsaVio.Core.Values;

namespace Dalnetix.Tests.ConsultingBusiness;

/// <summary>
/// The risk and pension rules of RiskAndPensionsService. A net income of 30000 is a gross income of
/// (30000 - 2070) / 0.689 = 40537 and a calculation base of 11061 + 18134 * 0.27 + 11342 * 0.19 = 18112.
/// </summary>
public class RiskAndPensionsCalculationTests
{
    private static RiskAndPensionsService Service => RiskAndPensionsService.Instance;

    /// <summary>
    /// Degree 3 and five years of death gap are the values behind the figures in the first test, so
    /// callers pass only the value under study.
    /// </summary>
    private static Risk1 Risk(int? degree = 3, int? yearsOfLack = 5, bool rentConsidered = false) =>
        new(new UserVO()) { DisabilityDegree = degree, YearsOfLackInCaseOfDeath = yearsOfLack, IsRentIncomeConsidered = rentConsidered };

    /// <summary>
    /// CalculateRisk1 writes its results into the Risk1 it is given, so the same instance is
    /// returned. Age 40 and pension age 65 are fixed for every call.
    /// </summary>
    private static Risk1 Calculate(Risk1 risk, double work = 30000, double rent = 0, double expenses = 35000, double partnerIncome = 0,
        double loans = 200000, int orphans = 1, bool hasDependants = true, bool employee = true, bool sicknessInsured = true)
    {
        Service.CalculateRisk1(risk, new PersonVO(Guid.NewGuid()), 40, 65, work, rent, expenses, partnerIncome, loans, orphans,
            hasDependants, employee, sicknessInsured);
        return risk;
    }

    [Fact]
    public void Risk1_FillsDeathDisabilityAndIncapacityFigures()
    {
        var person = new PersonVO(Guid.NewGuid());
        var risk = Risk();
        Service.CalculateRisk1(risk, person, 40, 65, 30000, 0, 35000, 0, 200000, 1, true, true, true);

        Assert.Same(person, risk.Person);
        Assert.Equal(30000, risk.IncomeToSecure);
        Assert.Equal(7112, risk.OrphanPensionByState);
        // (30000 - 7112) * 12 * 5 + 200000 loans + 100000
        Assert.Equal(1673280, risk.LacksInCaseOfDeath);
        Assert.Equal(14284, risk.DisabilityPensionByState);
        // The monthly disability gap is income minus the state disability pension: 30000 - 14284 =
        // 15716, and 15716 * 12 = 188592 per year.
        Assert.Equal(15716, risk.LacksMonthly);
        Assert.Equal(188592, risk.LacksYearly2);
        // 25 is the span from age 40 to the pension age of 65.
        Assert.Equal(188592 * 25, risk.LacksYearlyTillPension);
        Assert.Equal(18740, risk.IncapacityByState);
        // This value and the 1000 of the uninsured case both fit the monthly gap left after state
        // incapacity benefit, divided by 30: (30000 - 18740) / 30 = 375.3 and 30000 / 30 = 1000.
        Assert.Equal(375, risk.LacksDaily);
        Assert.Equal(375, risk.LacksIncludingHospitalization);
    }

    [Fact]
    public void Risk1_WithNobodyToProvideFor_SecuresNoIncomeButLoansAndBias()
    {
        var risk = Calculate(Risk(), work: 25000, expenses: 15000, loans: 50000, orphans: 0, hasDependants: false);

        // Without dependants no monthly income has to be secured, so the death gap is only the
        // 50000 loans plus the fixed 100000.
        Assert.Equal(0, risk.IncomeToSecure);
        Assert.Equal(0, risk.OrphanPensionByState);
        Assert.Equal(150000, risk.LacksInCaseOfDeath);
    }

    [Fact]
    public void Risk1_IncomeToSecureIsTheExpenseGapLeftByPartnerAndConsideredRent()
    {
        var ignored = Calculate(Risk(), rent: 5000, expenses: 20000, partnerIncome: 12000, loans: 0, orphans: 0);
        // 20000 expenses less 12000 partner income leaves 8000; the 5000 rent is left out because
        // IsRentIncomeConsidered is false.
        Assert.Equal(8000, ignored.IncomeToSecure);
        Assert.Equal(8000 * 12 * 5 + 100000, ignored.LacksInCaseOfDeath);

        var considered = Calculate(Risk(rentConsidered: true), rent: 5000, expenses: 20000, partnerIncome: 12000, loans: 0, orphans: 0);
        // With rent considered it is deducted as well: 20000 - 12000 - 5000 = 3000.
        Assert.Equal(3000, considered.IncomeToSecure);

        // the gap is never more than the person's own work income
        var capped = Calculate(Risk(), work: 10000, expenses: 50000, loans: 0, orphans: 0);
        Assert.Equal(10000, capped.IncomeToSecure);
    }

    [Fact]
    public void Risk1_DeathGapRunsForTheChosenYears()
    {
        var risk = Calculate(Risk(yearsOfLack: 10), orphans: 0, loans: 0);
        // With no orphans and no loans the whole 30000 is lacking for 10 years: 30000 * 120 +
        // 100000 = 3700000.
        Assert.Equal(30000 * 12 * 10 + 100000, risk.LacksInCaseOfDeath);

        var twoOrphans = Calculate(Risk(), orphans: 2, loans: 0);
        // The state orphan pension grows per orphan, 7112 each.
        Assert.Equal(2 * 7112, twoOrphans.OrphanPensionByState);
    }

    [Fact]
    public void Risk1_DisabilityPensionFollowsTheDegreeRateAndUnknownDegreeCountsAsHighest()
    {
        var first = Calculate(Risk(degree: 1));
        // 2330 + 18112 * 44 years * 0.5 %
        Assert.Equal(6315, first.DisabilityPensionByState);
        // 3984.6 is rounded to give 6315, and the monthly gap is 30000 - 6315.
        Assert.Equal(23685, first.LacksMonthly);

        // Degree 7 and a missing degree both give the same 14284 as degree 3, that is 2330 + 18112
        // * 44 * 1.5 %.
        Assert.Equal(14284, Calculate(Risk(degree: 7)).DisabilityPensionByState);
        Assert.Equal(14284, Calculate(Risk(degree: null)).DisabilityPensionByState);
    }

    [Fact]
    public void IncapacityCompensation_DependsOnEmploymentAndInsuranceAndStopsAtTheLastLimit()
    {
        // Employed and insured gives the sum of the two single cases, 7394 + 3196 = 10590, and
        // with neither condition nothing is paid.
        Assert.Equal(10590, Service.CalculateIncapacityCompensation(20000, true, true));
        Assert.Equal(7394, Service.CalculateIncapacityCompensation(20000, true, false));
        Assert.Equal(3196, Service.CalculateIncapacityCompensation(20000, false, true));
        Assert.Equal(0, Service.CalculateIncapacityCompensation(20000, false, false));
        // above the last limits of both tables nothing more is paid
        Assert.Equal(Service.CalculateIncapacityCompensation(200000, true, true), Service.CalculateIncapacityCompensation(400000, true, true));

        var uninsured = Calculate(Risk(), employee: false, sicknessInsured: false);
        Assert.Equal(0, uninsured.IncapacityByState);
        Assert.Equal(1000, uninsured.LacksDaily);
    }

    [Fact]
    public void Risk1_WithNoIncomeHasNoGrossIncomeAndOnlyTheBasicAssessment()
    {
        var risk = Calculate(Risk(), work: 0, expenses: 10000);

        // Zero income leaves the 2330 basic assessment as the whole disability pension, and the
        // monthly gap stays 0 rather than going negative.
        Assert.Equal(0, risk.GrossIncome);
        Assert.Equal(0, risk.CalculationBase);
        Assert.Equal(2330, risk.DisabilityPensionByState);
        Assert.Equal(0, risk.LacksMonthly);
        Assert.Equal(0, risk.IncomeToSecure);
    }

    /// <summary>
    /// Builds a Pension that wants 20000 a month for 15 years by default. The person given here is
    /// replaced by the one passed to CalculatePension, as the first pension test checks with
    /// Assert.Same.
    /// </summary>
    private static Pension Pension(int required = 20000, bool early = false, int earlyYears = 0, bool rentConsidered = false, int years = 15)
    {
        var pension = new Pension(new PersonVO(Guid.NewGuid()))
        {
            RequiredPensionValue = required,
            IsEarlyPensionRequired = early,
            EarlyPensionYears = earlyYears,
            IsRentIncomeConsidered = rentConsidered,
            PensionYears = years,
        };
        return pension;
    }

    [Fact]
    public void Pension_LacksTheRequiredPensionOverTheStateOneForTheYearsInPension()
    {
        var person = new PersonVO(Guid.NewGuid());
        var pension = Pension();
        Service.CalculatePension(pension, person, 65, 30000, 0, 12000);

        Assert.Same(person, pension.Person);
        Assert.Equal(65, pension.PensionAge);
        // The state old-age pension comes out at the same 14284 as the full disability pension, so
        // the gap is 5716 a month over 12 * 15 months.
        Assert.Equal(14284, pension.PensionValue);
        Assert.Equal((20000 - 14284) * 12 * 15, pension.LacksPension);
        // RequiredPensionMin is the state pension and RequiredPensionMax the 30000 work income;
        // considered rent raises both, as the rent test shows.
        Assert.Equal(14284, pension.RequiredPensionMin);
        Assert.Equal(30000, pension.RequiredPensionMax);
    }

    [Fact]
    public void Pension_EarlyPensionLowersTheStatePensionAndIsPaidFromSavings()
    {
        var pension = Pension(early: true, earlyYears: 3);
        Service.CalculatePension(pension, new PersonVO(), 65, 30000, 0, 0);

        // 41 insured years instead of 44
        Assert.Equal(13469, pension.EarlyPensionValue);
        // The reduced pension 2330 + 18112 * 41 * 1.5 % = 13469 covers the 15 pension years, and
        // the full 20000 has to come from savings for each of the 3 early years.
        Assert.Equal((20000 - 13469) * 12 * 15 + 20000 * 12 * 3, pension.LacksPension);

        // years chosen without asking for pre-pension only show the reduced pension
        var notRequired = Pension(earlyYears: 3);
        Service.CalculatePension(notRequired, new PersonVO(), 65, 30000, 0, 0);
        // The reduced value is still filled in, but the gap uses the regular 14284 pension and
        // adds nothing for early years.
        Assert.Equal(13469, notRequired.EarlyPensionValue);
        Assert.Equal((20000 - 14284) * 12 * 15, notRequired.LacksPension);
    }

    [Fact]
    public void Pension_ConsideredRentCountsAsIncomeInRetirement()
    {
        var pension = Pension(rentConsidered: true);
        Service.CalculatePension(pension, new PersonVO(), 65, 30000, 4000, 0);

        Assert.Equal(4000, pension.Income1Pension);
        // The 4000 rent lowers the monthly gap to 20000 - 14284 - 4000 = 1716 and raises both
        // bounds by 4000.
        Assert.Equal((20000 - 14284 - 4000) * 12 * 15, pension.LacksPension);
        Assert.Equal(18284, pension.RequiredPensionMin);
        Assert.Equal(34000, pension.RequiredPensionMax);
    }

    [Fact]
    public void Pension_RequiredBelowTheStatePensionLacksNothing()
    {
        var pension = Pension(required: 10000);
        Service.CalculatePension(pension, new PersonVO(), 65, 30000, 0, 0);

        // A required 10000 is below the 14284 state pension, and the gap is 0 rather than
        // negative.
        Assert.Equal(0, pension.LacksPension);
    }

    [Fact]
    public void GetYears_CountsCalendarYearsOnly()
    {
        // The last day of the previous year counts as one year even if it was only a day ago, so
        // the count follows calendar years, not elapsed time; a null date gives 0.
        Assert.Equal(1, Service.GetYears(new DateTime(DateTime.Now.Year - 1, 12, 31)));
        Assert.Equal(0, Service.GetYears(null));
    }
}
