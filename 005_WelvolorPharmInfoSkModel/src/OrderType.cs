/*
 * Channel an order is placed through; the default value 0 is OnlineOrder.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum OrderType
    {
        Unknown = -1, 

        OnlineOrder = 0, 

        EmailOrder = 1
    }
}
