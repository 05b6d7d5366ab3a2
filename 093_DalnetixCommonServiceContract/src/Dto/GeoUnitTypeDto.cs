/*
 * A geographic unit type, which is an ordered key-name entry, carrying its list of geographic
 * units.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class GeoUnitTypeDto : OrderedKeyNameDto
    {
        #region PROPERTIES
        public IList<GeoUnitDto> GeoUnits { get; set; }
        #endregion
    }
}
