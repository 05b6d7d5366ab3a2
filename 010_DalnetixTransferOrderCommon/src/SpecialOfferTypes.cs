/*
 * Holds three lists of strings, for special offers, informations and warnings, each null until
 * assigned.
 */
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public class SpecialOfferTypes
    {
        public List<string> SpecialOffers { get; set; }
        public List<string> Informations { get; set; }
        public List<string> Warnings { get; set; }

        
    }
}
