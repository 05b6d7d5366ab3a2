/*
 * Maps cycle plan entities and settings to DTOs. A user plan goes through CreateDto for ids, then
 * Populate adds the template dates, period, full status and target group name; a template alone
 * can fill the same plan DTO. A plan item gets CreateDto, then PopulateTarget fills target details
 * from a person or an institution. ExtractPeriod and CreateCPAuditItemDto start from DTOs, turning
 * a plan DTO into a period summary and an item DTO into an audit record.
 */
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Dto.Helper;

namespace Dalnetix.CyclePlan.Dto.Helper;

public static class CreateDtoExt
{
    /// <summary>
    /// Reads CyclePlanTemplate, User, TargetGroup and Status with no null checks, so all four must
    /// be loaded. Status carries only the id here.
    /// </summary>
    public static CyclePlanDto CreateDto(this UserCyclePlan obj)
    {
        var dto = new CyclePlanDto
        {
            Id = obj.Id,
            CyclePlanId = obj.CyclePlanTemplate.Id,
            UserId = obj.User.Id,
            UserName = obj.User.Name,
            TargetGroupId = obj.TargetGroup.Id,
            ApprovedBy = obj.ApprovedBy,
            ApprovedDate = obj.ApprovedDate,
            Status = new(obj.Status.Id)
        };

        return dto;
    }

    /// <summary>
    /// Expects a DTO from CreateDto. It overwrites Status with the full base DTO and adds the
    /// dates, the period and the target group name.
    /// </summary>
    public static CyclePlanDto Populate(this UserCyclePlan obj, CyclePlanDto dto)
    {
        dto.AsmCloseDate = obj.CyclePlanTemplate.AsmCloseDate;
        dto.OpenDate = obj.CyclePlanTemplate.OpenDate;
        dto.RepCloseDate = obj.CyclePlanTemplate.RepCloseDate;
        dto.Period = obj.CyclePlanTemplate.Period.CreateDto();
        dto.Status = obj.Status.CreateBaseDto();
        dto.TargetGroupName = obj.TargetGroup.Name;

        return dto;
    }

    /// <summary>
    /// Fills template fields only and leaves the user, target group and status unset. CyclePlanId
    /// gets the template id.
    /// </summary>
    public static CyclePlanDto Populate(this CyclePlanTemplate obj, CyclePlanDto dto)
    {
        dto.AsmCloseDate = obj.AsmCloseDate;
        dto.OpenDate = obj.OpenDate;
        dto.Period = obj.Period.CreateDto();
        dto.CyclePlanId = obj.Id;
        dto.RepCloseDate = obj.RepCloseDate;

        return dto;
    }

    /// <summary>
    /// Target gets only an id: the person's if Person is set, otherwise the institution's, which
    /// then must be non-null.
    /// </summary>
    public static CyclePlanItemDto CreateDto(this UserCyclePlanItem obj)
    {
        var dto = new CyclePlanItemDto
            {
                Id = obj.Id,
                CurrentFreq = obj.CurrentFreq,
                CurrentRating = obj.CurrentRating,
                ProposedFreq = obj.ProposedFreq,
                ProposedRating = obj.ProposedRating,
                RatingId = obj.Rating.Id,
                Status = obj.Status.CreateBaseDto(),
                Note = obj.Note,
                ChangedBy = obj.Changeuser,
                ChangedDate = obj.Changedate,
                Target = new()
                {
                    Id = obj.Person != null ? obj.Person.Id : obj.Institution.Id
                }
            };

        return dto;
    }

    /// <summary>
    /// Replaces any Target set earlier. If neither person nor institution is set, Target stays
    /// empty and Type is unchanged.
    /// </summary>
    public static CyclePlanItemDto PopulateTarget(this UserCyclePlanItem obj, CyclePlanItemDto dto, List<Guid> usergeo)
    {
        dto.Target = new CyclePlanTargetDto();
        if (obj.Person != null)
        {
            dto.Target.Id = obj.Person.Id;
            dto.Target.PrintName = obj.Person.PrintName;
            dto.Type = PlanType.Person;
            dto.Target.Type = PlanType.Person;
            // Keeps workplaces with flag zero whose address geo unit is in usergeo; a null usergeo
            // rejects all of them. Of the matches, the one with the highest Primary value comes
            // first.
            var pWorkplaces = obj.Person.Workplaces
                .Where(x => x.Flag == 0 && usergeo is { } && usergeo.Contains(x.Address.GeoUnit.Id))
                .OrderByDescending(x => x.Primary)
                .FirstOrDefault();
            // With no matching workplace, Details, Address and Specialization stay null.
            if (pWorkplaces != null) {
                dto.Target.Details = pWorkplaces.Institution.PrintName;
                dto.Target.Address = pWorkplaces.Address.PrintName;
                dto.Target.Specialization = pWorkplaces.Spec1 == null ? null : pWorkplaces.Spec1.Name;
            }
            dto.Target.SortName = obj.Person.SortName;
            dto.Target.TypeName = obj.Person.PersonType.Name;
            dto.Target.Gender = obj.Person.Gender;
        }
        else if (obj.Institution != null)
        {
            dto.Target.Id = obj.Institution.Id;
            dto.Target.PrintName = obj.Institution.PrintName;
            dto.Type = PlanType.Institution;
            dto.Target.Type = PlanType.Institution;
            dto.Target.TypeName = obj.Institution.InstitutionType.Name;
            dto.Target.InstitutionTypeKey = obj.Institution.InstitutionType.Key;
            dto.Target.Address = obj.Institution.Address.PrintName;
            dto.Target.SortName = obj.Institution.SortName;
        }

        return dto;
    }

    /// <summary>
    /// Period must already be set, for example by Populate. With detail false, only the ids are
    /// copied.
    /// </summary>
    public static CyclePlanPeriodDto ExtractPeriod(this CyclePlanDto obj, bool detail = false)
    {
        var dto = new CyclePlanPeriodDto
        {
            PeriodId = obj.Period.Id,
            PlanId = obj.Id,
            UserId = obj.UserId,
            TargetGrpId = obj.TargetGroupId
        };
        if (detail)
        {
            dto.PeriodName = obj.Period.Name;
            dto.PeriodStartDate = obj.Period.DateFrom;
        }

        return dto;
    }

    /// <summary>
    /// FinalStates is copied into a new list.
    /// </summary>
    public static CpModuleSettingDto CreateDto(this CpModuleSetting obj)
    {
        return new()
        {
            FinalStates = obj.FinalStates.ToList(),
            PeriodHistoryCount = obj.PeriodHistoryCount,
            UseGeneralDefault = obj.UseGeneralDefault,
            UseHistoryForce = obj.UseHistoryForce
        };
    }

    /// <summary>
    /// A missing org unit or specialization becomes Guid.Empty, and missing validity dates become
    /// default DateTime. Rating is left for Populate.
    /// </summary>
    public static VisitFrequencyPlanDto CreateDto(this VisitFrequencyPlan obj, bool detail = false)
    {
        return new()
        {
            Id = obj.Id,
            OrgUnitId = obj.OrgUnitId.GetValueOrDefault(),
            SpecializationId = obj.Specialization != null ? obj.Specialization.Id : Guid.Empty,
            CustomerType = obj.CustomerType,
            TargetRating = obj.Rating,
            TargetFrequency = obj.TargetFreq,
            ValidFrom = obj.ValidFrom.GetValueOrDefault(),
            ValidTo = obj.ValidTo.GetValueOrDefault()
        };
    }

    /// <summary>
    /// DfItem must be non-null, and detail is passed through to its DTO.
    /// </summary>
    public static VisitFrequencyPlanDto Populate(this VisitFrequencyPlanDto dto, VisitFrequencyPlan obj,
        bool detail = false)

    {
        dto.Rating = obj.DfItem.CreateDto(detail);
        return dto;
    }

    /// <summary>
    /// TemplateId and PlanId both carry the template id.
    /// </summary>
    public static CyclePlanPeriodDto CreateDto(this CyclePlanTemplate tmp)
    {
        return new()
        {
            TemplateId = tmp.Id,
            PlanId = tmp.Id,
            PeriodId = tmp.Period.Id,
            PeriodName = tmp.Period.Name,
            AsmCloseDate = tmp.AsmCloseDate,
            OpenDate = tmp.OpenDate,
            RepCloseDate = tmp.RepCloseDate
        };
    }

    /// <summary>
    /// A null activity type or org unit gives a null id.
    /// </summary>
    public static CallRateDto CreateDto(this CallRate callRate)
    {
        return new()
        {
            Id = callRate.Id,
            ActivityTypeId = callRate.ActivityType?.Id,
            OrgUnitId = callRate.OrgUnit?.Id,
            Rate = callRate.Rate
        };
    }

    /// <summary>
    /// What is copied depends on ItemStatus. New copies the target, status, note and current
    /// values, with no Id. Updated also copies the Id and proposed values. Removed copies only the
    /// Id. Any other status yields just the PlanId.
    /// </summary>
    public static CyclePlanItemAuditDto CreateCPAuditItemDto(this CyclePlanItemDto dto, Guid planId)
    {
        var item = new CyclePlanItemAuditDto {PlanId = planId};
        if (dto.ItemStatus == PlanItemStatus.New || dto.ItemStatus == PlanItemStatus.Updated)
        {
            item.CurrentFreq = dto.CurrentFreq;
            item.CurrentRating = dto.CurrentRating;
            item.Type = dto.Type;
            item.TargetId = dto.Target.Id;
            item.StatusId = dto.Status.Id;
            item.Note = dto.Note;
            if (dto.ItemStatus == PlanItemStatus.Updated)
            {
                item.Id = dto.Id;
                item.ProposedFreq = dto.ProposedFreq;
                item.ProposedRating = dto.ProposedRating;
            }
        }
        else if (dto.ItemStatus == PlanItemStatus.Removed)
        {
            item.Id = dto.Id;
        }

        return item;
    }
}
