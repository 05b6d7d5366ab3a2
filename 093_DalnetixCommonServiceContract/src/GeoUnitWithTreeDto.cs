/*
 * Geo unit DTO extended with parent and child Guid lists, which default to null rather than to
 * empty lists.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract
{
	/// <summary>
	/// Dto pre globalnu strukturu
	/// </summary>
	public class GeoUnitWithTreeDto : GeoUnitDto
	{
		public virtual List<Guid> Parents { get; set; } = null;
		public virtual List<Guid> Children { get; set; } = null;
	}
}
