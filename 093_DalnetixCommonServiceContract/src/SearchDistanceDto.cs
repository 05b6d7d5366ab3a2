/*
 * Request items and result items for a distance search. Results carry a type and Id plus an
 * optional distance in meters.
 */
using System;

namespace Dalnetix.Common.Service.Contract
{
	/// <summary>
	/// Vstups
	/// </summary>
	public class SearchDistanceItemDto
	{
		public string Type { get; set; }
		public Guid Id { get; set; }
		public Guid? PersonId { get; set; }
	}

	/// <summary>
	/// Vystup
	/// </summary>
	public class SearchDistanceResultDto
	{
		public string Type { get; set; }
		public Guid Id { get; set; }
		public double? DistanceMeters { get; set; }
	}
}
