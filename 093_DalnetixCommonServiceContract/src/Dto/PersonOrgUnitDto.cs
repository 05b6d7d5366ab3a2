/*
 * Links a person to an OrgUnitId, with optional validity dates and a name. The parameterless
 * constructor leaves both ids at Guid.Empty.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonOrgUnitDto
    {
        public PersonOrgUnitDto()
        {
        }

        /// <summary>
        /// Sets only the two ids. ValidFrom, ValidTo and Name stay null.
        /// </summary>
        public PersonOrgUnitDto(Guid personId, Guid orgUnitId)
        {
            PersonId = personId;
            OrgUnitId = orgUnitId;
        }

        public Guid PersonId { get; set; }
        public Guid OrgUnitId { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public string Name { get; set; }
    }
}
