/*
 * Discount kinds; the default value 0 means no discount.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum DiscountType
    {
        None = 0,
        NaturalRabat = 1
    }
}
