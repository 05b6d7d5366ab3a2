using welvolor.dalnetix.Core.Values.G2NDiscount;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    /// <summary>
    /// Cached list of the gross-to-net discount state types (the states of the discount state machine).
    /// </summary>
    public class G2NDiscountStateTypeSL : DramerexTypeSL<G2NDiscountStateTypeVO, G2NDiscountStateTypeSL>
    {
        protected G2NDiscountStateTypeSL()
        {
        }
    }
}
