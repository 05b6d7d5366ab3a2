/*
 * Flags telling what may be done with an activity: whether a CR can be created or held, whether it
 * can be edited, and the state of its result.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityStateDto
    {
        public virtual bool CanCreateCR { get; set; }

        public virtual bool CanHaveCR { get; set; }

        public virtual bool CanEdit { get; set; }

        public virtual bool HasResult { get; set; }

        public virtual bool IsResultCompleted { get; set; }
    }
}
