using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;

namespace Dalnetix.Social.Service.Contract.Dto
{
    public class MessageDto : ObjectWithIdDto
    {
        public virtual string Title { get; set; }
        public virtual string Description { get; set; }
        public virtual string Content { get; set; }
        public virtual string Author { get; set; }
        public virtual string Submitter { get; set; }

        public virtual bool Published { get; set; }
        public virtual int Priority { get; set; }

        public virtual int Delay { get; set; }

        public virtual DateTime Date { get; set; }

        /// <summary>
        /// Answers bound to the message
        /// </summary>
        public virtual IList<MessageButtonDto> Buttons { get; set; }

        /// <summary>
        /// Returns false for a null Results list instead of throwing. Otherwise it is true as soon
        /// as any answer exists.
        /// </summary>
        public virtual bool Confirmed
        {
            get
            {
                var results = Results;
                if (results == null)
                {
                    return false;
                }
                return results.Any();
            }
        }

        /// <summary>
        /// Answers given for this message
        /// </summary>
        public virtual IList<MessageResultDto> Results { get; set; }

        /// <summary>
        /// Both Buttons and Results must be non-null, or this throws. It is true only when at least
        /// one non-virtual button exists and nothing has been answered yet.
        /// </summary>
        public virtual bool MustNotify => Buttons.Any(x => !x.IsVirtual) && !Results.Any();

        /// <summary>
        /// Mesage Unread for this user - either Confirmationbutton pressed and not read or not
        /// </summary>
        public virtual bool UnRead => !Results.Any();

        /// <summary>
        /// These are the displayed limits
        /// </summary>
        public virtual DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Together with ValidFrom this bounds the display window. Either end may be null.
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }

        public string LocationKey { get; set; }
    }
}
