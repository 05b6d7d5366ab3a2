/*
 * Adds nullable creation and last-change dates and user names to the external-id object.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class ObjectWithIdAndBaseDto : ObjectWithExtIdDto
    {
        public virtual DateTime? Adddate { get; set; }
        public virtual string Adduser { get; set; }
        public virtual DateTime? Changedate { get; set; }
        public virtual string Changeuser { get; set; }
    }
}
