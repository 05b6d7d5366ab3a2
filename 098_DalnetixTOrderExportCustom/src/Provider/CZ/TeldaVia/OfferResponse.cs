/*
 * Parses a getOffer reply into Offers, one Offer per offer element under body; the list can be set
 * only by this parse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class OfferResponse : Response
    {
        public List<Offer> Offers { get; private set; }

        protected override void DeserializeInternal(XElement response)
        {
            var offers = response.Element("body").Elements("offer");
            Offers = offers.Select(Offer.Deserialize).ToList();
        }
    }
}
