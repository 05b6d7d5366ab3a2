using Dalnetix.BrandPromoter.Common;
using Dalnetix.BrandPromoter.Service.Contract.Dto;

namespace Dalnetix.Tests.BrandPromoter;

public class BrandSummaryDtoTests
{
    [Fact]
    public void Totals_follow_the_current_items()
    {
        var items = new List<IPromoItemDto>
        {
            new BrandSummaryItemDto { AgreementBonus = 10m, ActualBonus = 4m, AgreementUnit = 3, ActualUnit = 2, PreviousActualValue = 1.5m },
            new BrandSummaryItemDto { AgreementBonus = 5m, ActualBonus = 6m, AgreementUnit = 1, ActualUnit = 7, PreviousActualValue = 2m },
        };
        var summary = new BrandSummaryDto { Items = items };

        Assert.Equal(15m, summary.AgreementBonusTotal);
        Assert.Equal(10m, summary.ActualBonusTotal);
        Assert.Equal(4, summary.AgreementUnitTotal);
        Assert.Equal(9, summary.ActualUnitTotal);
        Assert.Equal(3.5m, summary.PreviousActualValueTotal);

        items.RemoveAt(0);
        Assert.Equal(5m, summary.AgreementBonusTotal);
        Assert.Equal(0m, new BrandSummaryDto { Items = [] }.ActualValueTotal);
    }
}
