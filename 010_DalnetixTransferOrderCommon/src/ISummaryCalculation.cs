/*
 * Contract exposing one settable boolean IsSummary flag for implementing types to carry.
 */
namespace Dalnetix.TransferOrder.Common
{
    public interface ISummaryCalculation
    {
        bool IsSummary { get; set; }
    }
}
