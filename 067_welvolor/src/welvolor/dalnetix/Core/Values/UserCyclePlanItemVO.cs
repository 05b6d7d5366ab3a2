using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// One target (a person or an institution) of a user's cycle plan with its current and proposed
    /// visit frequency and rating; related objects are held by Id.
    /// </summary>
    public class UserCyclePlanItemVO : BaseVO
    {
        public Guid UserCyclePlanId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? InstitutionId { get; set; }
        public Guid? RatingId { get; set; }
        public Guid? StatusId { get; set; }
        public decimal? CurrentFreq { get; set; }
        public decimal? ProposedFreq { get; set; }
        public string CurrentRating { get; set; }
        public string ProposedRating { get; set; }
        public string Note { get; set; }

        public UserCyclePlanItemVO() : base() { }
        public UserCyclePlanItemVO(Guid pId) : base(pId) { }
    }
}
