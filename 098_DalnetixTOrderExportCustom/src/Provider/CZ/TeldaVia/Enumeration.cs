/*
 * Defines the enums this provider uses for customer, method, order state, product code, response,
 * store and store type. Members without an explicit value count up by one from the previous
 * member.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    public enum CustomerType : byte
    {
        PublicPharmacies = 1,
        HospitalPharmacies = 2,
        /// <summary>
        /// All is 3, the numeric sum of the other two members.
        /// </summary>
        All = 3
    }

    internal enum MethodType
    {
        Unknown = 0,
        getCustomers,
        getProduct,
        getRep,
        getOffer,
        order,
        getDefekt,
        getStateofOrder
    }

    internal enum OrderState
    {
        Accept = 0,
        Defekt,
        Queue,
        SendError,
        CommunicationError,
        Cancel
    }

    internal enum ProductCodeType : byte
    {
        Sukl = 1,
        Ean = 2,
        Pdk = 3,
        /// <summary>
        /// Values 4 to 8 are unused, so Phoenix is 9.
        /// </summary>
        Phoenix = 9
    }

    internal enum ResponseStatus
    {
        /// <summary>
        /// These values match the HTTP status codes of the same names.
        /// </summary>
        Ok = 200,
        BadRequest = 400,
        AuthenticationFailed = 401
    }

    public enum StoreList : byte
    {
        Unknown = 0,
        Praha = 1,
        Brno = 2,
        Plzen = 3,
        Sevetin = 4,
        Ostrava = 5,
        VysokeMyto = 6
    }

    internal enum StoreType
    {
        free = 0,
        back = 1
    }
}
