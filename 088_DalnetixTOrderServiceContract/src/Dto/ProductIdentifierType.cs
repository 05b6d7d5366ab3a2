/*
 * Lists how a product is identified: Unknown as the zero default, Ean, or Code.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public enum ProductIdentifierType
    {
        Unknown = 0,
        Ean = 1,
        Code = 2
    }
}
