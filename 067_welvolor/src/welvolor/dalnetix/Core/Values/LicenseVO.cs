/*
 * Holds a user with a decimal Discount and an Exclude flag.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class LicenseVO : BaseVO
    {
         public UserVO User { get; set; }
         public decimal Discount { get; set; }
         public bool Exclude { get; set; }
    }
}
