/*
 * Pairs a token hash with an optional new ValidTo date.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;

    public class ExtendTokenDto
    {
        public string Hash { get; set; }

        public DateTime? ValidTo { get; set; }
    }
}
