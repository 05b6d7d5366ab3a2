/*
 * Plain holder that ties a distributor and a code to a chain name over an optional from-to date
 * range.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    public class InstitutionChainVO
    {
        public string Distributor { get; set; }
        public string Code { get; set; }
        public string Chain { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
    }
}
