/*
 * One target within a cycle plan, with its current and proposed rating and visit frequency,
 * status, note and who changed it last. ItemStatus tracks the item's change state. CloneValues
 * builds a fresh item from the planning values only.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanItemDto : ObjectWithIdDto
    {
        public CyclePlanItemDto()
        {
            ItemStatus = PlanItemStatus.Unknown;
        }

        public virtual PlanType Type { get; set; }

        public virtual CyclePlanTargetDto Target { get; set; }

        public virtual Guid RatingId { get; set; }

        public virtual DFItemValueDto Rating { get; set; }

        public virtual string CurrentRating { get; set; }

        public virtual string ProposedRating { get; set; }

        public virtual decimal CurrentFreq { get; set; }

        /// <summary>
        /// Nullable, unlike CurrentFreq, so an item can exist with no proposed frequency.
        /// </summary>
        public virtual decimal? ProposedFreq { get; set; }

        public virtual OrderedKeyNameDto Status { get; set; }

        public virtual string Note { get; set; }

        public virtual PlanItemStatus ItemStatus { get; set; }

        public virtual string ChangedBy { get; set; }

        public virtual DateTime? ChangedDate { get; set; }

        /// <summary>
        /// Copies Id, Type, Target, RatingId and the current and proposed values. Rating, Status,
        /// Note and the change fields are left unset, and ItemStatus goes back to Unknown through
        /// the constructor. Target is copied as the same reference, so both items share one target
        /// object.
        /// </summary>
        public CyclePlanItemDto CloneValues()
        {
            return new CyclePlanItemDto
                       {
                           Id = Id,
                           CurrentFreq = CurrentFreq,
                           CurrentRating = CurrentRating,
                           ProposedFreq = ProposedFreq,
                           ProposedRating = ProposedRating,
                           RatingId = RatingId,
                           Target = Target,
                           Type = Type
                       };
        }
    }
}
