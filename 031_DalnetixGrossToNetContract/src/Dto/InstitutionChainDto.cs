/*
 * Flat row pairing a distributor string and a code with a chain string over an optional From–To
 * period.
 */
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class InstitutionChainDto
    {
        public string Distributor { get; set; }

        public string Code { get; set; }

        public string Chain { get; set; }

        public DateTime? From { get; set; }

        public DateTime? To { get; set; }
    }
}
