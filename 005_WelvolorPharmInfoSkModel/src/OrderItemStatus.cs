/*
 * Status codes for a single order line, grouped by hundreds: 1xx are confirmation outcomes and 2xx
 * are refusals or errors.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum OrderItemStatus
    {
        Unknown = 0,
        Confirmed = 100, //OK
        PartiallyConfirmed = 101,
        NotConfirmed = 102,

        UnspecifiedError = 200,
        ItemNotFound = 201,
        SellNotAllowed = 202,
        AlcoholSellNotAllowed = 203,
        DrugSellNotAllowed = 204,
        OpiateSellNotAllowed = 205,
        PharmacySellNotAllowed = 206,
        PrecursorSellNotAllowed = 207,
        RabatNotAllowed = 208,
        /// <summary>
        /// This code sits in its own 3xx group, apart from the 2xx refusals.
        /// </summary>
        NotFoundInResponse = 300
    }
}
