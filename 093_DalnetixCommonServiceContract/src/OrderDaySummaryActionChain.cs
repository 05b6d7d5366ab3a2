/*
 * A second chain over DaySummaryContextDto, built from the same DaySummaryAction type as
 * DaySummaryActionChain and differing from it only by type.
 */
using System.Collections.Generic;
using Welvolor.FilterChain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract
{
	/// <summary>
	/// Rozna akci tvori action chain
	/// </summary>
	public class OrderDaySummaryActionChain : FilterChain<DaySummaryContextDto>
	{
		public OrderDaySummaryActionChain(IEnumerable<DaySummaryAction> actions)
		{
			AddRange(actions);
		}
	}
}
