/*
 * One captured data entry tied to an activity and a presentation version. It is addressed by
 * group, frame and question keys, and its Value is kept as a string next to a DataType name.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using Dalnetix.Core.Dto;

    public class ClmDataDto: ObjectWithIdDto
    {
        public virtual string GroupKey { get; set; }

        public virtual string FrameKey { get; set; }

        public virtual string QuestionKey { get; set; }

        public virtual string ActionType { get; set; }

        public virtual string Name { get; set; }

        public virtual string DataType { get; set; }
        public virtual string DataKey { get; set; }
        public virtual string Value { get; set; }
        public virtual Guid ActivityId { get; set; }
        public virtual int PresentationVersion { get; set; }
    }
}
