/*
 * Tests the investment calculations, the banded reduction in RiskAndPensionsServiceBase, and the
 * calculation constants. Investments are calculated either through InvestmentsService.Instance or
 * through Investments.Calculate, after which each investment type holds its monthly amount.
 */
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Tests.ConsultingBusiness;

public class RisksAndPensionsTests
{
    /// <summary>
    /// Subclass that exposes the protected CalculateReduction so it can be called directly.
    /// </summary>
    private class ServiceBase : RiskAndPensionsServiceBase
    {
        public double Reduce(double n, SortedDictionary<double, double> t) => CalculateReduction(n, t);
    }

    /// <summary>
    /// Exactly one investment type of each kind must exist, or Single throws.
    /// </summary>
    private static int Monthly<T>(Investments inv) => inv.InvestmentTypes.OfType<T>().Cast<InvestmentType>().Single().MonthlyAmount;

    [Fact]
    public void Calculate_GivesMonthlyPaymentPerInvestmentType()
    {
        var inv = new Investments { Value = 12000, YearsOfInvestment = 1 };
        InvestmentsService.Instance.Calculate(inv);
        // 12000 over one year with no investment is 12000 / 12 = 1000 a month. The other types
        // give lower monthly amounts.
        Assert.Equal(1000, Monthly<InvestmentTypeNone>(inv));
        Assert.Equal(986, Monthly<InvestmentSavingAccount>(inv));
        Assert.Equal(914, Monthly<InvestmentHousingSaving>(inv));
        Assert.Equal(792, Monthly<InvestmentPensionSaving>(inv));
    }

    [Fact]
    public void HousingAndPensionSaving_ApplyTheirBands()
    {
        var high = new Investments { Value = 24000, YearsOfInvestment = 1 };
        high.Calculate();
        Assert.Equal(1820, Monthly<InvestmentHousingSaving>(high));
        Assert.Equal(1731, Monthly<InvestmentPensionSaving>(high));
        var low = new Investments { Value = 4000, YearsOfInvestment = 1 };
        low.Calculate();
        Assert.Equal(327, Monthly<InvestmentPensionSaving>(low));
    }

    [Fact]
    public void CalculateReduction_AppliesRatePerBandAndStopsAtLastKey()
    {
        // Up to 100 the rate is 1.0, and from 100 to 200 it is 0.5. So 150 gives 100 + 50 * 0.5 =
        // 125, and 300 gives 100 + 100 * 0.5 = 150, because nothing above the last key counts.
        var table = new SortedDictionary<double, double> { [100] = 1.0, [200] = 0.5 };
        var s = new ServiceBase();
        Assert.Equal(125, s.Reduce(150, table));
        Assert.Equal(150, s.Reduce(300, table));
    }

    [Fact]
    public void Constants_FemalePensionAgeFallsBackToLastAndUnknownKeyThrows()
    {
        // Index 1 gives 61, and index 9, past the end, falls back to the last value, 60.
        var age = new CalculationConstants.PensionAge(1960, 63, 62, 61, 60);
        Assert.Equal(61, age.GetFemaleAge(1));
        Assert.Equal(60, age.GetFemaleAge(9));
        Assert.Throws<KeyNotFoundException>(() => CalculationConstants.Instance.GetConstant("NO_SUCH_KEY"));
    }
}
