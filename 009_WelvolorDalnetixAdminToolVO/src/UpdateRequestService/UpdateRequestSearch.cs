/*
 * Filter criteria for finding update requests: an action, an owner, an unprocessed-only flag and a
 * date range whose ends can be left null.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
	public class UpdateRequestSearch
	{
		public UpdateRequestAction Action { get; set; }
		public bool UnprocessedOnly { get; set; }
		public DateTime? DateFrom { get; set; }
		public DateTime? DateTo { get; set; }
		public Guid OwnerId { get; set; }

	}
}
