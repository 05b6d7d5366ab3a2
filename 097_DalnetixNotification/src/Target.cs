/*
 * A reference by Id and type, used as the target when an activity is created.
 */
using System;

namespace Dalnetix.Notification
{
    public class Target
    {
        public enum TargetType
        {
            Person = 0,
            Institution = 1,
            User = 2
        }

        public Guid Id { get; set; }
        public TargetType Type { get; set; }
    }
}
