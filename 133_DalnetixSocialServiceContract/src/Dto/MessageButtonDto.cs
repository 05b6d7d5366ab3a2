/*
 * Describes one answer that MessageId binds to a message. MessageDto.MustNotify counts only the
 * buttons whose IsVirtual is false.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Social.Service.Contract.Dto
{
    /// <summary>
    /// An available answer
    /// </summary>
    public class MessageButtonDto : ObjectWithIdDto
    {
        public virtual string Key { get; set; }
        public virtual string Text { get; set; }

        public virtual bool IsVirtual { get; set; }

        public virtual Guid MessageId { get; set; }

        public virtual string MessageDescription { get; set; }
    }
}
