/*
 * Availability of a product at one supplier; Unavailable is -1.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum ProductSupplierAvailabilityStatus
    {
        Available = 0,
        PartiallyAvailable = 1,
        Unavailable = -1
    }
}
