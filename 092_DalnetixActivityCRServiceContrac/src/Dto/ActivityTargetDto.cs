/*
 * One target subject of an activity, with name, numeric subject type, Sorder position and
 * announcements count.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityTargetDto
    {
        public virtual Guid SubjectId { get; set; }
        public virtual string SubjectName { get; set; }
        public virtual int SubjectType { get; set; }
        public virtual int Sorder { get; set; }
        public virtual int AnnouncementsCount { get; set; }
    }
}
