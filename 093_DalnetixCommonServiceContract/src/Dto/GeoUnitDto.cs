/*
 * A geographic unit with its type id, its parent's name copied as text, an ownership flag and a
 * list of currencies.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class GeoUnitDto : OrderedKeyNameWithExtIdDto
    {
        #region PROPERTIES
        public Guid GeoUnitType { get; set; }

        public string GeoUnitParentName { get; set; }

        public bool IsUserOwn { get; set; }

        public IList<CurrencyDto> Currencies { get; set; }
        #endregion
    }
}
