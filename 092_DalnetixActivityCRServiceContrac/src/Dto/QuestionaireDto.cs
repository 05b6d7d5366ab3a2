/*
 * Holds one questionnaire with its questions, attachments and result links, optionally tied to an
 * activity. Closed and Completed each pair with a nullable date. DateCreated is non-nullable, so
 * it always has a value, which is DateTime.MinValue if it was never set.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core.Dto;

    public class QuestionaireDto : ObjectWithIdDto
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Key { get; set; }

        public IList<QuestionDto> Questions { get; set; }

        /// <summary>
        /// This flag applies to the whole questionnaire. Each QuestionDto also carries its own
        /// IsAnswerRequired.
        /// </summary>
        public bool AllowNonAnsweredQuestions { get; set; }

        public bool AllowAttachments { get; set; }

        public Guid? ActivityId { get; set; }

        public string NoteText { get; set; }

        public IList<AttachmentDto> Attachments { get; set; }

        public IList<ResultLinkDto> Links { get; set; }

        public virtual bool Closed { get; set; }

        public virtual bool Completed { get; set; }

        public virtual DateTime? DateClosed { get; set; }

        public virtual DateTime DateCreated { get; set; }

        public virtual DateTime? DateCompleted { get; set; }

        public virtual int Sorder { get; set; }

        public virtual Guid TypeId { get; set; }
    }
}
