/*
 * Links an optional person id to a required geo unit id.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CitizenshipDto : ObjectWithIdDto
    {
        public Guid? PersonId { get; set; }

        public Guid GeoUnitId { get; set; }
    }
}
