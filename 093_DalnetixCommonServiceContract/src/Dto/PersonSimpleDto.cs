/*
 * Person summary: name parts, titles and sort name, person type id, name and key, and workplace
 * id. It also holds address, specialization, birth data, position, institution, custom profile
 * values, citizenship and an announcement count. Most members are virtual; BirthNumber, Position
 * and Institution are not, so derived types cannot override those three.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonSimpleDto : Dalnetix.Core.Dto.NamedObjectWithExtIdDto
    {
        public virtual bool IsFromTargetGroup { get; set; }
        public virtual string Data { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string Gender { get; set; }
        public virtual string LastName { get; set; }
        public virtual string MiddleName { get; set; }
        public virtual string SortName { get; set; }
        public virtual string Title1 { get; set; }
        public virtual string Title2 { get; set; }

        public virtual Guid PersonTypeId { get; set; }
        public virtual string PersonTypeName { get; set; }
        public virtual string PersonTypeKey { get; set; }
        public virtual Guid? WorkplaceId { get; set; }

        public virtual AddressDto Address { get; set; }


        public virtual Dalnetix.Core.Dto.OrderedKeyNameWithExtIdDto Specialization { get; set; }
        public virtual DateTime? BirthDate { get; set; }
        public string BirthNumber { get; set; }
        public Dalnetix.Core.Dto.OrderedKeyNameDto Position { get; set; }
        public InstitutionDto Institution { get; set; }
        public virtual string Ico { get; set; }
        public virtual DFValueDto CustomProfile { get; set; }
        public virtual DateTime? AddDate { get; set; }

        public virtual IList<CitizenshipDto> Citizenship { get; set; }

        public virtual IList<DFValueDto> CustomProfileList { get; set; }

        /// <summary>
        /// The only collection initialized inline. Profiles starts as an empty list, while
        /// Citizenship and CustomProfileList start null.
        /// </summary>
        public virtual IList<DFValueDto> Profiles { get; set; } = new List<DFValueDto>();


        /// <summary>
        /// A plain int, so it reads 0 both when there are none and when it was never set.
        /// </summary>
        public virtual int AnnouncementsCount { get; set; }
    }
}
