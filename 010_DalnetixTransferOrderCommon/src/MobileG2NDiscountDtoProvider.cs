/*
 * Answers discount searches by passing the search object to the injected G2N service and returning
 * its list of discount DTOs unchanged.
 */
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract;
using System.Collections.Generic;
using Dalnetix.GrossToNet.Contract.Dto;
using System.Diagnostics.CodeAnalysis;

namespace Dalnetix.TransferOrder.Common
{
	[ExcludeFromCodeCoverage]
	public class MobileG2NDiscountDtoProvider : IG2NDiscountDtoProvider
	{
		public virtual IG2NService G2NService { get; set; }

		public List<G2NDiscountDto> Search(DiscountSearchDto searchObject)
		{
			return G2NService.SearchObject(searchObject);
		}
	}
}
