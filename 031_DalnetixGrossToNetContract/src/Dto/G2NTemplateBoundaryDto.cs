/*
 * A template-level boundary with a minimum percentage, a minimum amount and a bonus, all as plain
 * non-notifying properties, plus an optional validity window.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplateBoundaryDto : ObjectWithIdDto
    {
        public decimal MinPercentage { get; set; }
        public decimal MinAmount { get; set; }
        public decimal Bonus { get; set; }

        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
