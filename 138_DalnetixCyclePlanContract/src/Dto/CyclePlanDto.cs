/*
 * One cycle plan as passed to and from ICyclePlanService. It holds its period, open and close
 * dates, target group, owning user, status, approval details, items and the actions available now.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanDto : ObjectWithIdDto
    {
        public CyclePlanDto()
        {
            // Items starts empty, so a plan with no items still has a list to enumerate.
            // AvailableActions is not created here and stays null until set.
            Items = new List<CyclePlanItemDto>();
        }

        public virtual PeriodDto Period { get; set; }

        public virtual DateTime OpenDate { get; set; }

        public virtual DateTime RepCloseDate { get; set; }

        public virtual DateTime AsmCloseDate { get; set; }

        public virtual Guid CyclePlanId { get; set; }

        public virtual Guid TargetGroupId { get; set; }

        public virtual string TargetGroupName { get; set; }

        public virtual Guid UserId { get; set; }

        public virtual string UserName { get; set; }

        public virtual OrderedKeyNameDto Status { get; set; }

        public virtual string ApprovedBy { get; set; }

        public virtual DateTime? ApprovedDate { get; set; }

        public virtual IList<CyclePlanItemDto> Items { get; set; }

        public virtual int ItemsForApprovalCount { get; set; }

        public virtual IList<ActionDto> AvailableActions { get; set; }
    }
}
