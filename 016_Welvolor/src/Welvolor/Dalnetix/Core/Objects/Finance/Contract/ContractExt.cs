/*
 * Extension methods that map eform DTOs onto contract value objects. A field value can be copied
 * into an existing CoFieldValueVO (populateFromDto) or built fresh (CreateVO), and both use the
 * same mapping. That mapping takes the contract Id and type from the FormDto, builds a new
 * CoFieldVO for the field definition, and turns null audit dates into default values. Attachments
 * map to CoAttachmentVO with a one-letter flag that marks deleted versus active.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using TelsaVio.Core.Values;
using Dalnetix.Common.Service.Contract.Dto;
using System;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using PRIVONOR.Eforms.Contract.Dto;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public static class ContractExt
    {
        /// <summary>
        /// Overwrites each mapped property of vo, including its Id, and returns the same instance
        /// so the call can be chained. Properties not set here keep their previous values.
        /// </summary>
        public static CoFieldValueVO populateFromDto(this CoFieldValueVO vo, FormFieldValueDto formFieldValueDto, FormDto formDto)
        {
            vo.Id = formFieldValueDto.ValueId;
            vo.Value = formFieldValueDto.Value;
            vo.Label = formFieldValueDto.Label;

            vo.IdContract = formDto.Id;
            // The type comes from formDto.TypeId here, as it does in CreateVO.
            vo.IdCoType = formDto.TypeId;

            // A new CoFieldVO replaces any existing COField. Its Id is the DTO's Id, while the
            // value object's own Id came from ValueId.
            vo.COField = new CoFieldVO(formFieldValueDto.Id)
            {
                Key = formFieldValueDto.Key,
                DisplayName = formFieldValueDto.DisplayName,
                Type = formFieldValueDto.Type,
                PlaceHolder = formFieldValueDto.PlaceHolder,
                Editable = formFieldValueDto.IsEditable,
                DefaultValue = formFieldValueDto.DefaultValue,
                IsMandatory = formFieldValueDto.IsMandatory
            };
            // Nullable DTO timestamps fall back to default(DateTime) when absent instead of
            // throwing.
            vo.ChangedDate = formFieldValueDto.ValueChangedate ?? default;
            vo.ChangedUser = formFieldValueDto.ValueChangeuser;
            vo.CreatedDate = formFieldValueDto.ValueAdddate ?? default;
            vo.CreatedUser = formFieldValueDto.ValueAdduser;
            return vo;
        }

        /// <summary>
        /// Builds a new value object with the same mapping as populateFromDto. Its Id is the DTO's
        /// ValueId, and its COField carries the DTO's own Id.
        /// </summary>
        public static CoFieldValueVO CreateVO(this FormFieldValueDto formFieldValueDto, FormDto formDto)
        {
            CoFieldValueVO vo = new CoFieldValueVO(formFieldValueDto.ValueId)
            {
                Value = formFieldValueDto.Value,
                Label = formFieldValueDto.Label,
                IdContract = formDto.Id,
                IdCoType = formDto.TypeId,
                COField = new CoFieldVO(formFieldValueDto.Id)
                {
                    Key = formFieldValueDto.Key,
                    DisplayName = formFieldValueDto.DisplayName,
                    Type = formFieldValueDto.Type,
                    PlaceHolder = formFieldValueDto.PlaceHolder,
                    Editable = formFieldValueDto.IsEditable,
                    DefaultValue = formFieldValueDto.DefaultValue,
                    IsMandatory = formFieldValueDto.IsMandatory
                },
                ChangedDate = formFieldValueDto.ValueChangedate ?? default,
                ChangedUser = formFieldValueDto.ValueChangeuser,
                CreatedDate = formFieldValueDto.ValueAdddate ?? default,
                CreatedUser = formFieldValueDto.ValueAdduser,
            };
            return vo;
        }

        /// <summary>
        /// Links the attachment to a new ContractVO that holds only the form's Id. The created and
        /// changed user both come from Changeuser, and a null BinaryDataId falls back to default.
        /// </summary>
        public static CoAttachmentVO CreateVO(this AttachmentDto attachmentDto, FormDto formDto)
        {
            var attachment = new CoAttachmentVO(attachmentDto.Id)
            {
                Name = attachmentDto.Name,
                BinaryDataId = attachmentDto.BinaryDataId ?? default,
                Contract = new ContractVO(formDto.Id),
                ChangedDate = attachmentDto.Updated ?? default,
                ChangedUser = attachmentDto.Changeuser,
                CreatedDate = attachmentDto.Added ?? default,
                CreatedUser = attachmentDto.Changeuser,
                Flag = attachmentDto.Status == Dalnetix.Common.Service.Contract.Dto.AttachmentStatus.Deleted ? "D" : "A"
            };
            return attachment;
        }
    }
}
