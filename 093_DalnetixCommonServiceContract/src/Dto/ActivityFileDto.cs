/*
 * Describes a file or presentation attached to an activity, with a change status, an optional
 * validity end and access counters.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ActivityFileDto : ObjectWithIdDto
    {
        public Guid ActivityId { get; set; }
        public Guid ClmPresentationId { get; set; }
        public string ResourceId { get; set; }

        /// <summary>
        /// An instance that never sets this keeps Unknown, the enum's first member.
        /// </summary>
        public ActivityFileStatus Status { get; set; }

        public DateTime? ValidUntil { get; set; }
        public DateTime? AccessFirst { get; set; }
        public DateTime? AccessLast { get; set; }
        public int AccessCount { get; set; }
        
        public enum ActivityFileStatus
        {
            Unknown,
            New,
            Updated,
            Removed
        }
    }
}
