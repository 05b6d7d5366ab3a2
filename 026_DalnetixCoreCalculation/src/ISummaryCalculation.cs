/*
 * Marks a calculation that aggregates over items, such as category totals.
 */
namespace Dalnetix.Core.Calculation
{
    /// <summary>
    /// 汇总性质的计算，如计算某个分类的总数
    /// </summary>
    public interface ISummaryCalculation
    {
        bool IsSummary { get; set; }
    }
}
