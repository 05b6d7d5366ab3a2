/*
 * Overall product availability; Unavailable is negative, and the partial states are positive.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum ProductAvailabilityStatus
    {
        Available = 0,
        AvailableButSomeStocks = 1,
        UnavailableAtSomeSuppliers = 2,
        Unavailable = -1
    }
}
