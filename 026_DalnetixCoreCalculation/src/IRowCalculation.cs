/*
 * Marks a calculation that applies to single items rather than aggregates.
 */
namespace Dalnetix.Core.Calculation
{
    /// <summary>
    /// 非汇总性质的计算，如计算一个人员年龄。
    /// </summary>
    public interface IRowCalculation
    {
        bool IsRow { get; set; }
    }
}
