using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
}
