/*
 * A named date range with a type key. ToString returns the inherited Name, so string formatting
 * shows the period's name.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PeriodDto : OrderedKeyNameDto
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string TypeKey { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
