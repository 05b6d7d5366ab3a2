/*
 * Converts persons and workplaces into person and contact DTOs, and a contact DTO back into a
 * complete person DTO. The generic person mapping fills any PersonSimpleDto subtype, and the plain
 * overload uses it with PersonSimpleDto itself. The workplace mapping copies the same person
 * fields plus the address and workplace id. FillAddress is a separate step that sets a DTO's
 * address from the person's workplaces.
 */
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using System;
using Dalnetix.Core;

namespace Dalnetix.Common.Dto.Helper
{
    public static class PersonExt
    {
        public static PersonSimpleDto CreateDto(this Person obj)
        {
            return CreateDto<PersonSimpleDto>(obj);
        }

        /// <summary>
        /// The new() constraint lets derived DTO types receive the shared person fields here and
        /// fill their own fields afterwards. A missing PersonType gives Guid.Empty and empty
        /// strings instead of throwing.
        /// </summary>
        public static T CreateDto<T>(this Person obj) where T : PersonSimpleDto, new()
        {
            return new T
            {
                Id = obj.Id,
                Data = obj.Data,
                FirstName = obj.FirstName,
                Gender = obj.Gender,
                Idno1 = obj.Idno1,
                Idno2 = obj.Idno2,
                Idno3 = obj.Idno3,
                LastName = obj.LastName,
                MiddleName = obj.MiddleName,
                PersonTypeId = obj.PersonType != null ? obj.PersonType.Id : Guid.Empty,
                PersonTypeName = obj.PersonType != null ? obj.PersonType.Name : String.Empty,
                PersonTypeKey = obj.PersonType != null ? obj.PersonType.Key : String.Empty,
                PrintName = obj.PrintName,
                SortName = obj.SortName,
                Title1 = obj.Title1,
                Title2 = obj.Title2,
                BirthDate = obj.BirthDate,
                Ico = obj.Ico,
                BirthNumber = obj.BirthNumber,
                AddDate = obj.Adddate
            };
        }

        public static PersonSimpleDto CreateDto(this Workplace obj)
        {
            // Unlike the generic Person mapping, this reads PersonType without a null check, so
            // the person must have one. Address stays null when the workplace has none, and
            // WorkplaceId ties the DTO to this workplace.
            PersonSimpleDto dto = new PersonSimpleDto {
                Id = obj.Person.Id,
                Data = obj.Person.Data,
                FirstName = obj.Person.FirstName,
                Gender = obj.Person.Gender,
                Idno1 = obj.Person.Idno1,
                Idno2 = obj.Person.Idno2,
                Idno3 = obj.Person.Idno3,
                LastName = obj.Person.LastName,
                MiddleName = obj.Person.MiddleName,
                PersonTypeId = obj.Person.PersonType.Id,
                PersonTypeKey = obj.Person.PersonType.Key,
                PersonTypeName = obj.Person.PersonType.Name,
                PrintName = obj.Person.PrintName,
                SortName = obj.Person.SortName,
                Title1 = obj.Person.Title1,
                Title2 = obj.Person.Title2,
                Address = obj.Address != null ? obj.Address.CreateDto() : null,
                BirthDate = obj.Person.BirthDate,
                Ico = obj.Person.Ico,
                BirthNumber = obj.Person.BirthNumber,
                WorkplaceId = obj.Id
            };
            return dto;
        }

        public static ContactInformationDto CreateContactInfoDto(this Workplace obj)
        {
            // IsPrimary is true only when Primary equals 1; any other value, such as 0 or 2, gives
            // false.
            return new ContactInformationDto
            {
                Primary = obj.Primary,
                IsPrimary = obj.Primary == 1,
                Id = obj.Id
            };
        }

        public static BasicContactInformationDto CreateBaseContactInfoDto(this Workplace obj)
        {
            // The object built is a ContactInformationDto returned as its base type. Unlike
            // CreateContactInfoDto, this does not set IsPrimary.
            return new ContactInformationDto
            {
                Primary = obj.Primary,
                Id = obj.Id
            };
        }

        public static PersonCompleteDto CreatePersonCompleteDto(this ContactInformationDto obj)
        {
            // Person type and position are carried only as ids. Position becomes null when the
            // contact has none.
            var i = new PersonCompleteDto
            {
                Id = obj.Person.Id,
                FirstName = obj.Person.FirstName,
                LastName = obj.Person.LastName,
                PrintName = obj.Person.PrintName,
                Gender = obj.Person.Gender,
                Title1 = obj.Person.Title1,
                Title2 = obj.Person.Title2,
                MiddleName = obj.Person.MiddleName,
                PersonType = new DramerexTypeDto { Id = obj.Person.PersonTypeId },
                Address = obj.Person.Address,
                BirthDate = obj.Person.BirthDate,
                WorkplaceId = obj.Id,
                Workplace = new WorkplaceCompleteDto
                {
                    Id = obj.Id,
                    Institution = obj.Institution,
                    InstitutionUnit = obj.InstitutionUnit,
                    Position = obj.Position != null ? new DramerexTypeDto { Id = obj.Position.Id } : null
                }
            };

            // Up to three specializations fill Spec1 to Spec3 in list order. With two entries,
            // only Spec1 and Spec2 are set and Spec3 keeps its default; entries past the third are
            // ignored. Specializations itself must not be null.
            if (obj.Specializations.Count > 0)
            {
                i.Workplace.Spec1 = new DramerexTypeDto { Id = obj.Specializations[0].Id };
            }
            if (obj.Specializations.Count > 1)
            {
                i.Workplace.Spec2 = new DramerexTypeDto { Id = obj.Specializations[1].Id };
            }
            if (obj.Specializations.Count > 2)
            {
                i.Workplace.Spec3 = new DramerexTypeDto { Id = obj.Specializations[2].Id };
            }
            return i;
        }

        public static void FillAddress(this PersonSimpleDto dto, Person obj)
        {
            // No workplaces, whether null or empty, gives a null address. Otherwise the first
            // workplace whose address type key matches the mapped Company key is used. If none
            // matches, the first workplace's address is used, whatever its type.
            dto.Address = obj.Workplaces != null && obj.Workplaces.Count > 0 ?
                obj.Workplaces.Any(x => x.Address != null && x.Address.AddressType != null
                                            && x.Address.AddressType.Key == AddressTypes.MapEnum(AddressTypes.AddressTypeEnum.Company))
                                            ? obj.Workplaces.First(x => x.Address != null && x.Address.AddressType != null
                                            && x.Address.AddressType.Key == AddressTypes.MapEnum(AddressTypes.AddressTypeEnum.Company)).Address.CreateDto()
                                            : obj.Workplaces[0].Address.CreateDto()
                : null;
        }
    }
}
