/*
 * Treats two ActionDto objects as equal when their Id values match, even if they are different
 * instances.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;

namespace Dalnetix.Client.Win.Issues.Helpers
{
    public class ActionEqualityComparer : EqualityComparer<ActionDto>
    {
        public override bool Equals(ActionDto x, ActionDto y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            return x.Id == y.Id;
        }

        public override int GetHashCode(ActionDto obj)
        {
            // A null action hashes to 0, which matches Equals treating two nulls as equal.
            if (obj == null)
                return 0;

            return obj.Id.GetHashCode();
        }
    }
}
