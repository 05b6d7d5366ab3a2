/*
 * Request for getOffer, with no fields of its own.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class OfferRequest : Request
    {
        public override MethodType Method => MethodType.getOffer;
    }
}
