/*
 * Adds nothing of its own and behaves exactly like DifferentProductBonusCalculator.
 */
namespace Dalnetix.TransferOrder.Common
{
    public class CyroraSkCalculator : DifferentProductBonusCalculator
    {
    }
}
