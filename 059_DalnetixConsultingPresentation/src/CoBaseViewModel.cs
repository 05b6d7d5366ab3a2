/*
 * Gives view models identity-based equality: two instances are equal when both derive from this
 * class and share the same Id, and the hash comes from that Id.
 */
using dalnetix.Client.Presentation.Shared;
using System;

namespace Dalnetix.Consulting.Presentation
{
    public abstract class CoBaseViewModel : BaseViewModel
    {

        public abstract Guid Id { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is CoBaseViewModel other))
            {
                return false;
            }
            return this.Id == other.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
