/*
 * Contract exposing one settable boolean IsRow flag for implementing types to carry.
 */
namespace Dalnetix.TransferOrder.Common
{
    public interface IRowCalculation
    {
        bool IsRow { get; set; }
    }

}
