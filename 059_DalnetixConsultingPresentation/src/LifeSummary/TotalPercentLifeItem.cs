/*
 * Total row whose marker shows the sum of all three values.
 */
namespace Dalnetix.Consulting.Presentation.LifeSummary;

public class TotalPercentLifeItem : LifeItem
{
    public override string MarkerText => $"{OptimalPayment + CurrentPayment + OfferedPayment}%";
}
