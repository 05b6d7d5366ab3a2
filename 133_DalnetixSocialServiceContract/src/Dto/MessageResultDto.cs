/*
 * Records one answer a user gave to a message. MessageDto reports a message as confirmed and not
 * unread once its Results list has any entry. UserId is required, but InstitutionId and PersonId
 * may be null.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Social.Service.Contract.Dto
{
    /// <summary>
    /// Undocumented answers of certains messages
    /// </summary>
    public class MessageResultDto : ObjectWithIdDto
    {
        public virtual string Key { get; set; }
        public virtual string Text { get; set; }

        public Guid UserId { get; set; }
        public Guid? InstitutionId { get; set; }
        public Guid? PersonId { get; set; }

        public string UserName { get; set; }

        public DateTime ChangeDate { get; set; }
    }
}
