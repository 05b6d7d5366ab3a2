/*
 * Serves as a composite dictionary key of a user Guid and a target Guid. Two keys are equal only
 * when both Guids match, whatever the instances are.
 */
using System;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ContactSpecialProfileKey
    {
        public ContactSpecialProfileKey(Guid userid,Guid targetid)
        {
            UserId = userid;
            TargetId = targetid;
        }

        public Guid UserId { get; set; }
        public Guid TargetId { get; set; }

        public override bool Equals(object obj)
        {
            var val = obj as ContactSpecialProfileKey;
            if (val == null)
            {
                return false;
            }
            if (UserId.Equals(val.UserId))
            {
                return TargetId.Equals(val.TargetId);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The hash adds the two Guid hashes, so (A, B) and (B, A) share a bucket while Equals
            // still tells them apart.
            return UserId.GetHashCode() + TargetId.GetHashCode();
        }
    }
}
