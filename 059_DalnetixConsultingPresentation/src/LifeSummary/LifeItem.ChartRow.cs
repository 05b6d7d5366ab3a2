/*
 * Holds one chart row's current, offered and optimal values, its display name, and a marker label
 * showing the optimal value with a percent sign.
 */
namespace Dalnetix.Consulting.Presentation.LifeSummary;

public class LifeItem
{
    public double CurrentPayment { get; set; }
    public double OfferedPayment { get; set; }
    public double OptimalPayment { get; set; }

    public virtual string DisplayName { get; set; }

    public virtual string MarkerText => $"{OptimalPayment}%";
}
