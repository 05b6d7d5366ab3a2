/*
 * Item kinds with implicit values: Product 0 (the default), Discount 1, Present 2.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public enum TransferOrderItemType
    {
        Product,
        Discount,
        Present
    }
}
