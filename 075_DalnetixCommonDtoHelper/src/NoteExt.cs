/*
 * Builds note DTOs from note entities. PopulateBase fills the fields every note shares, and the
 * person and institution overloads create their own DTO type, call it, then add the linked person
 * or institution. Attachments are mapped separately, without their binary content.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using System.IO;

namespace Dalnetix.Common.Dto.Helper
{
    public static class NoteExt
    {
        public static void PopulateBase(Note obj, NoteDto dto)
        {
            dto.Id = obj.Id;
            dto.IsEditable = obj.IsEditable;
            dto.TextPlain = obj.TextPlain;
            dto.Caption = obj.Caption;
            dto.TextRtf = obj.TextRtf;
            dto.flag = obj.Flag;
            dto.OwnerUserId = obj.Owner.Id;
            // Adddate and Changedate are nullable on the entity, and .Value throws
            // InvalidOperationException when either is empty, so every note passed here needs both
            // dates.
            dto.AddDate = obj.Adddate.Value;
            dto.Changedate = obj.Changedate.Value;
            dto.SentDate = obj.SentDate;
            dto.SentTo = obj.SentTo;
            // Owner must be loaded together with its Person, because both Owner.Id and
            // Owner.Person are read.
            dto.Owner = obj.Owner.Person.CreateDto();
            dto.NoteType = obj.NoteType.CreateDto();
        }

        public static PersonNoteDto CreateDto(this PersonNote obj)
        {
            PersonNoteDto dto = new PersonNoteDto();
            PopulateBase(obj, dto);
            dto.Person = obj.Person.CreateDto();
            return dto;
        }

        public static InstitutionNoteDto CreateDto(this InstitutionNote obj)
        {
            InstitutionNoteDto dto = new InstitutionNoteDto();
            PopulateBase(obj, dto);
            dto.Institution = obj.Institution.CreateDto();
            return dto;
        }

        public static NoteAttachmentDto CreateDto( this NoteAttachment domain )
        {
            // Name fills both Name and FileName, and Type is derived from the extension of Name,
            // for example ".pdf" for "report.pdf". Status is Deleted only when the flag is Deleted
            // and Unknown otherwise. Data stays null, so only BinaryDataId points to the content.
            NoteAttachmentDto dto = new NoteAttachmentDto {
                Id = domain.Id,
                BinaryDataId = domain.BinaryDataId,
                NoteId = domain.Note.Id,
                Name = domain.Name,
                FileName = domain.Name,
                Type = AttachmentDto.GetAttachmentType( Path.GetExtension( domain.Name ) ),
                Status = domain.Flag == ObjectState.Deleted ? AttachmentStatus.Deleted : AttachmentStatus.Unknown,
                Added = domain.Adddate,
                Updated = domain.Changedate,
                Adduser = domain.Adduser,
                Changeuser = domain.Changeuser,
                Data = null
            };

            return dto;
        }
    }
}
