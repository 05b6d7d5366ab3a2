/*
 * Builds DTOs from the update request and module setting domain objects by copying fields one by
 * one. It also prepends formatted text to a DTO note, so the newest entry comes first.
 */
using System;
using System.Linq;

using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dto;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;

namespace Dalnetix.UpdateRequest.Service.Dto.Helper
{
    /// <summary>
    /// Holds only extension methods, so callers write domainObject.CreateDto() or
    /// dto.AppendNote(...).
    /// </summary>
    public static class UpdateRequestExt
    {
        /// <summary>
        /// Convert a Domain UpdateRequest instance to a UpdateRequest DTO instance
        /// </summary>
        /// <param name="obj">Domain UpdateRequest instance</param>
        /// <returns>UpdateRequest DTO instance</returns>
        public static UpdateRequestDto CreateDto(this Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest obj)
        {
            // Only the listed fields are carried over; Data, ServerTime, RefBe and RefBeType from
            // the domain object are not copied here.
            UpdateRequestDto dto = new UpdateRequestDto();

            dto.Id = obj.Id;
            dto.DateCreated = obj.DateCreated;
            dto.DateClosed = obj.DateClosed;
            dto.Note = obj.Note;
            dto.OpNote = obj.OpNote;
            dto.Owner = obj.Owner;
            dto.Closed = obj.Closed;

            // The referenced type is converted through its own CreateDto extension rather than
            // being placed on the DTO as an entity.
            dto.UpdReqType = obj.UpdReqType.CreateDto();
            dto.ReqActKey = obj.ReqActKey;
            dto.ReqStatus = obj.ReqStatus;

            return dto;
        }
        
        /// <summary>
        /// Append note to the beginning of Dto note (plus newline)
        /// </summary>
        /// <param name="dto">UpdateRequestDto</param>
        /// <param name="noteFormat">String</param>
        /// <param name="args">Optional args of the string format</param>
        public static void AppendNote(this UpdateRequestDto dto, string noteFormat, params Object[] args) 
        {
           // For example, with Note "old", format "Closed by {0}" and arg "X", the result is
           // "Closed by X", a newline, then "old". If Note is null or empty, only the formatted
           // text is kept, with no trailing newline.
           dto.Note = string.Format(noteFormat, args) + (string.IsNullOrEmpty(dto.Note) ? string.Empty : System.Environment.NewLine + dto.Note);
        }

        /// <summary>
        /// Convert a Domain UrModuleSetting instance to an UrModuleSetting DTO instance
        /// </summary>
        /// <param name="obj">Domain UrModuleSetting instance</param>
        /// <returns>UrModuleSetting DTO instance</returns>
        public static UrModuleSettingDto CreateDto(this Dalnetix.UpdateRequest.Dao.Contract.Domain.UrModuleSetting obj)
        {
            // The setting flags are copied directly, one property to one property.
            var dto = new UrModuleSettingDto();

            dto.PhoneWork1Visible = obj.PhoneWork1Visible;
            dto.PhoneWork1Required = obj.PhoneWork1Required;
            dto.PhoneCellWorkplaceVisible = obj.PhoneCellWorkplaceVisible;
            dto.PhoneCellWorkplaceRequired = obj.PhoneCellWorkplaceRequired;
            dto.EmailInstitutionRequired = obj.EmailInstitutionRequired;
            dto.InstitutionIcoRequired = obj.InstitutionIcoRequired;
            dto.EmailWorkplaceRequired = obj.EmailWorkplaceRequired;
            dto.PositionRequired = obj.PositionRequired;
            dto.AllowTitleBeforeEdit = obj.AllowTitleBeforeEdit;
            dto.AllowTitleAfterEdit = obj.AllowTitleAfterEdit;
            // ToList fills a new list, so the DTO keeps its own copy of the IDs instead of a
            // sequence still tied to the domain object.
            dto.AllowedSpecializationIds = obj.GetAllowedSpecializationIds.ToList();
            dto.LoadStreetsFromTable = obj.LoadStreetsFromTable;
            dto.LoadCitiesFromTable = obj.LoadCitiesFromTable;
            dto.ValidateSelectedCity = obj.ValidateSelectedCity;
            dto.ValidateSelectedStreet = obj.ValidateSelectedStreet;
            dto.ValidateSelectedZip = obj.ValidateSelectedZip;
            dto.OptionalUserNote = obj.OptionalUserNote;
            dto.ProfilesOnUrs = obj.ProfilesOnUrs;
            dto.PublicRegistryObject = obj.PublicRegistryObject;

            return dto;
        }

    }
}
