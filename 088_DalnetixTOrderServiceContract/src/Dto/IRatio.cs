/*
 * Exposes a settable pair of nullable integer counts, Free and Paid.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public interface IRatio
    {
        int? Free { get; set; }
        int? Paid { get; set; }
    }
}
