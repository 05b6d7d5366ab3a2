/*
 * Links an issue to a TOrder by id and number; Clone copies only TOrderId.
 */
using System;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueTOrderLinkDto : IssueLinkDto
    {
		public IssueTOrderLinkDto()
		{
		}

		public Guid TOrderId { get; set; }

		public string TOrderNumber { get; set; }

    }
}
