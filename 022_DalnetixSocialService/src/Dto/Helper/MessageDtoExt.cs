/*
 * Maps Message and MessageResult entities to their contract DTOs. CreateDto copies the scalar
 * message fields, and PopulateButtons is a separate step that fills the button list. Callers that
 * need buttons chain it after CreateDto, while results are mapped on their own.
 */
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Social.Service.Domain;
using System.Linq;

namespace Dalnetix.Social.Service.Dto.Helper
{
    public static class MessageDtoExt
    {
        public static MessageDto CreateDto(this Message msg)
        {
            MessageDto dto = new MessageDto();
            dto.Id = msg.Id;
            dto.Author = msg.Author;
            dto.Content = msg.Content;
            dto.Description = msg.Description;
            dto.Priority = msg.Priority;
            dto.Published = msg.Published;
            dto.Submitter = msg.Submitter;
            dto.Title = msg.Title;
            // Value throws when Changedate is null, so a message needs a change date before it can
            // be mapped.
            dto.Date = msg.Changedate.Value;
            dto.ValidFrom = msg.ValidFrom;
            dto.ValidTo = msg.ValidTo;
            dto.Delay = msg.Delay;
            // A null Location gives a null LocationKey rather than an exception.
            dto.LocationKey = msg.Location?.Key;
            return dto;
        }

        public static MessageDto PopulateButtons(this MessageDto dto, Message msg)
        {
            // Only buttons with Flag 0 are mapped, and each is tagged with the parent message's id
            // and description. A null Buttons list would throw here.
            var lst = msg.Buttons.Where(x => x.Flag == 0).Select(x =>
            {
                MessageButtonDto btn = new MessageButtonDto();
                btn.Id = x.Id;
                btn.Key = x.Key;
                btn.Text = x.Text;
                btn.MessageId = msg.Id;
                btn.MessageDescription = msg.Description;
                return btn;
            }).ToList();
            dto.Buttons = lst;
            return dto;
        }

        public static MessageResultDto CreateDto(this MessageResult x)
        {
            MessageResultDto result = new MessageResultDto();
            result.Id = x.Id;
            result.Key = x.Key;
            result.Text = x.Text;
            result.UserId = x.UserId;
            result.InstitutionId = x.InstitutionId;
            result.PersonId = x.PersonId;
            // Unlike the message mapping, a missing change date becomes default(DateTime) here
            // instead of throwing.
            result.ChangeDate = x.Changedate ?? default;
            return result;
        }
    }
}
