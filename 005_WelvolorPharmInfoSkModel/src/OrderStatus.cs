/*
 * Order status codes grouped by hundreds: 0 is new, 1xx–2xx cover sending, 3xx confirmation, 4xx
 * cancellation, 5xx send errors and 6xx supplier outcomes.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum OrderStatus
    {
        /// <summary>
        /// Because Unknown is -1, an uninitialized field holds 0, which is New, not Unknown.
        /// </summary>
        Unknown = -1,

        New = 0,

        ReadyToSent = 100,

        BeingSent = 200,

        ConfirmedAll = 300,

        PartiallyConfirmed = 301,

        Canceled = 400,

        SendError = 500,

        SupplierProcessError = 600,

        SupplierUnknownPharmacy = 601,

        SupplierBlockedPharmacy = 602,

        SupplierTimeout = 603,

        SupplierNothingConfirmed = 604,

        CompanyExceededCreditLimit = 605,

        OrderTooSmallForSupplier = 606
    }
}
