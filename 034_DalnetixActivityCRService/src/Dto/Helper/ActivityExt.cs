/*
 * Extension methods that turn NHibernate-loaded activity entities, and their targets, states, logs
 * and type settings, into service DTOs. Subject-dependent fields are chosen by the entity's
 * runtime class. NHibernateUtil.GetClass gives the mapped class even for a lazy proxy, and the
 * entity is then unproxied to that subclass before its subject navigation is read. The two
 * CreateSimpleDto overloads copy common fields and then pass the DTO to a private
 * AddSubjectInfoSimple overload that adds subject fields. All members are static and keep no state
 * between calls.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Dto.Helper;

// ReSharper disable once InconsistentNaming
public static class ActivityExt
{
    /// <summary>
    /// Reads only the nested State, so an ActivityState whose State is null throws
    /// NullReferenceException.
    /// </summary>
    public static OrderedKeyNameDto CreateStateDto(this ActivityState obj)
    {
        return new OrderedKeyNameDto {
            Id = obj.State.Id,
            Key = obj.State.Key,
            Name = obj.State.Name,
            Sorder = obj.State.Sorder
        };
    }

    /// <summary>
    /// Events starts as an empty list for the caller to fill. No events are copied from the source
    /// day.
    /// </summary>
    public static DaySummaryDto CreateDaySummaryDto(this ScheduleDaySimpleDto obj)
    {
        return new DaySummaryDto {
            Id = obj.Id,
            Day = obj.Day,
            Owner = obj.Owner,
            IsClosed = obj.IsClosed,
            IsCompleted = obj.IsCompleted,
            Events = new List<ObjectWithIdDto>()
        };
    }

    /// <summary>
    /// Activity has no separate day field, so Date repeats DateFrom. ActivityType and Owner must be
    /// non-null. Geounit is optional and gives a null id and an empty type name when absent. Closed
    /// and Completed are integer flags, where any value above zero means true.
    /// </summary>
    public static ActivitySimpleDto CreateSimpleDto(this Activity obj)
    {
        var result = new ActivitySimpleDto {
            Id = obj.Id,
            ActivityNote = obj.ActivityNote,
            PlanNote = obj.PlanNote,
            ActivityStatus = obj.ActivityRepStatus.ToString(),
            ActivityTypeId = obj.ActivityType.Id,
            ActivityTypeName = obj.ActivityType.Name,
            DateFrom = obj.DateFrom,
            Date = obj.DateFrom,
            DateTo = obj.DateTo,
            GeoUnitId = obj.Geounit?.Id,
            GeoUnitType = obj.Geounit != null ? obj.Geounit.GeoType.Name : string.Empty,
            IsClosed = obj.Closed > 0,
            IsCompleted = obj.Completed > 0,
            OwnerId = obj.Owner.Id,
            OwnerName = obj.Owner.Name,
            TimeEnd = obj.TimeEnd,
            TimeRange = obj.TimeRange.ToString(),
            TimeStart = obj.TimeStart,
            RepId = obj.RelBe2,
            PercentageDuration = obj.PercentageDuration
        };

        // Subject id, name, address, email and Type depend on the concrete activity class, so the
        // helper fills them after the shared fields are set.
        return AddSubjectInfoSimple(obj, result);
    }

    /// <summary>
    /// Unlike the Activity overload, this one accepts a null ActivityType, giving Guid.Empty and an
    /// empty name. It also copies its own Date and sets LastChange. Owner must still be non-null.
    /// </summary>
    public static ActivitySimpleDto CreateSimpleDto(this CalendarActivity obj)
    {
        var result = new ActivitySimpleDto {
            Id = obj.Id,
            ActivityNote = obj.ActivityNote,
            PlanNote = obj.PlanNote,
            ActivityStatus = obj.ActivityRepStatus.ToString(),
            ActivityTypeId = obj.ActivityType != null ? obj.ActivityType.Id : Guid.Empty,
            ActivityTypeName = obj.ActivityType != null ? obj.ActivityType.Name : string.Empty,
            DateFrom = obj.DateFrom,
            DateTo = obj.DateTo,
            Date = obj.Date,
            GeoUnitId = obj.Geounit?.Id,
            GeoUnitType = obj.Geounit != null ? obj.Geounit.GeoType.Name : string.Empty,
            IsClosed = obj.Closed > 0,
            IsCompleted = obj.Completed > 0,
            OwnerId = obj.Owner.Id,
            OwnerName = obj.Owner.Name,
            TimeEnd = obj.TimeEnd,
            TimeRange = obj.TimeRange.ToString(),
            TimeStart = obj.TimeStart,
            RepId = obj.RelBe2,
            PercentageDuration = obj.PercentageDuration,
            LastChange = obj.Changedate
        };

        return AddSubjectInfoSimple(obj, result);
    }

    /// <summary>
    /// Only person and institution targets are recognised. Any other class returns a DTO with the
    /// subject fields left at their defaults.
    /// </summary>
    public static ActivityTargetDto CreateDto(this ActivityTarget obj)
    {
        var result = new ActivityTargetDto();
        // Compared with ==, so only the exact mapped class matches, not a further subclass.
        // obj.GetType() on a lazy proxy would return the proxy type and match neither branch.
        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(PersonActivityTarget)) {
            var target = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<PersonActivityTarget>(obj);
            result.SubjectId = target.Person.Id;
            result.SubjectName = target.Person.PrintName;
            result.SubjectType = ActivityTargetType.Person;
        } else if (type == typeof(InstitutionActivityTarget)) {
            var target = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<InstitutionActivityTarget>(obj);
            result.SubjectId = target.Institution.Id;
            result.SubjectName = target.Institution.PrintName;
            result.SubjectType = ActivityTargetType.Institution;
        }

        return result;
    }

    /// <summary>
    /// This is the fuller counterpart of CreateSimpleDto. It keeps Status and TimeRangeType as
    /// values instead of strings and adds contact-report flags and ContractId.
    /// </summary>
    public static ActivityDto CreateDto(this Activity obj)
    {
        var result = new ActivityDto {
            Id = obj.Id,
            ActivityNote = obj.ActivityNote,
            PlanNote = obj.PlanNote,
            Status = obj.ActivityRepStatus,
            ActivityTypeId = obj.ActivityType.Id,
            ActivityTypeName = obj.ActivityType.Name,
            DateFrom = obj.DateFrom,
            Date = obj.DateFrom,
            DateTo = obj.DateTo,
            IsClosed = obj.Closed > 0,
            IsCompleted = obj.Completed > 0,
            OwnerId = obj.Owner.Id,
            OwnerName = obj.Owner.Name,
            TimeEnd = obj.TimeEnd,
            TimeRangeType = obj.TimeRange,
            TimeStart = obj.TimeStart,
            RepId = obj.RelBe2,
            PercentageDuration = obj.PercentageDuration,
            HasContactReport = obj.Results.AddActiveFlag().Any(),
            IsContactReportClosed = obj.Results.AddActiveFlag().Any(x => x.Closed > 0),
            LastChange = obj.Changedate,
            ContractId = obj.ContractId
        };

        // For UserActivity and MultitargetActivity only Type is set here. Subject id and name stay
        // empty, unlike in AddSubjectInfoSimple.
        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(Common.Domain.PersonActivity)) {
            var pa = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.PersonActivity>(obj);
            result.SubjectId = pa.Person.Id;
            result.SubjectName = pa.Person.PrintName;
            // Workplace is dereferenced without a null check, so a PersonActivity reaching this
            // line needs a workplace. Its address is optional.
            result.WorkplaceId = pa.Workplace.Id;
            if (pa.Workplace.Address != null) {
                result.SubjectAddress = pa.Workplace.Address.PrintName;
                result.SubjectEmail = pa.Workplace.Address.EmailWork;
            }

            result.Type = ActivityType.Person;
        } else if (type == typeof(Common.Domain.InstitutionActivity)) {
            var ia = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.InstitutionActivity>(obj);
            result.SubjectId = ia.Institution.Id;
            result.SubjectName = ia.Institution.PrintName;
            if (ia.Address != null) {
                result.SubjectAddress = ia.Address.PrintName;
                result.SubjectEmail = ia.Address.EmailWork;
            }

            result.Type = ActivityType.Institution;
        } else if (type == typeof(Common.Domain.UserActivity)) {
            result.Type = ActivityType.User;
        } else if (type == typeof(Common.Domain.MultitargetActivity)) {
            result.Type = ActivityType.MultiTarget;
        }

        // SpecifyKind relabels the kind without shifting the clock value. For example, 10:00
        // Unspecified becomes 10:00 Utc, and serializers then write it as UTC. Date is relabelled
        // too because it was copied from DateFrom above.
        result.Date = DateTime.SpecifyKind(result.Date, DateTimeKind.Utc);
        result.DateFrom = DateTime.SpecifyKind(result.DateFrom, DateTimeKind.Utc);
        result.DateTo = DateTime.SpecifyKind(result.DateTo, DateTimeKind.Utc);
        return result;
    }

    /// <summary>
    /// PercentageDurationlist is a semicolon-separated string parsed with the invariant culture, so
    /// "25;50;100" becomes [25, 50, 100]. A null string gives a null list. A segment that is not a
    /// number, such as an empty one from a trailing ";", makes decimal.Parse throw FormatException.
    /// </summary>
    public static ActivityTypeDetailDto CreateDto(this ActivityTypeDetail obj)
    {
        var result = new ActivityTypeDetailDto {
            Id = obj.ActivityType.Id,
            ActivityTypeDetailId = obj.Id,
            CanHaveCr = obj.CanHaveCr,
            CanHaveClm = obj.CanHaveClm,
            AllowMultipleCr = obj.AllowMultipleCr,
            IsVisit = obj.IsVisit,
            ActivityGroupKey = obj.ActivityGroupKey,
            ShortCut = obj.ShortCut,
            UsedInStateMachine = obj.UsedInStateMachine,
            PercentageDurationlist = obj.PercentageDurationlist?.Split(';').Select(x =>
                decimal.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToList(),
            DefaultPercentage = obj.DefaultPercentage,
            ShowPercentageDuration = obj.ShowPercentageDuration,
            AllowMultiday = obj.AllowMultiday,
            AllowVirtualCall = obj.AllowVirtualCall,
            IsSystemActivity = obj.IsSystemActivity
        };

        // The default is forced into the allowed list. With [25, 50, 100], a default of 75 or null
        // becomes 25, and a default of 50 stays. A null or empty list leaves the default
        // untouched.
        if (result.PercentageDurationlist?.Any() ?? false)
            if (!result.DefaultPercentage.HasValue || !result.PercentageDurationlist.Contains(result.DefaultPercentage.Value))
                result.DefaultPercentage = result.PercentageDurationlist.First();

        return result;
    }

    /// <summary>
    /// User must be non-null. State is optional and stays null on the DTO when the log entry has
    /// none.
    /// </summary>
    public static ActivityStateLogDto CreateDto(this ActivityStateLog obj)
    {
        var result = new ActivityStateLogDto {
            Id = obj.Id,
            Owner = obj.User.Id,
            Date = obj.Date
        };

        if (obj.State != null) {
            result.State = new OrderedKeyNameWithExtIdDto {
                Id = obj.State.Id,
                Key = obj.State.Key,
                Name = obj.State.Name
            };
        }

        return result;
    }

    /// <summary>
    /// Name and ordering come from the linked activity type, and the validity window comes from the
    /// role itself.
    /// </summary>
    public static OrderedKeyNameWithValidityDto CreateDtoWithValidity(this ActivityTypeRole obj)
    {
        return new OrderedKeyNameWithValidityDto {
            Id = obj.ActivityType.Id,
            Key = obj.ActivityType.Key,
            Name = obj.ActivityType.Name,
            Sorder = obj.ActivityType.Sorder,
            ValidFrom = obj.ValidFrom,
            ValidTo = obj.ValidTo
        };
    }

    /// <summary>
    /// The four copied fields are all taken from obj itself.
    /// </summary>
    public static ActivityTypeDto CreateActivityTypeDto(this DramerexType obj)
    {
        return new ActivityTypeDto {
            Id = obj.Id,
            Key = obj.Key,
            Name = obj.Name,
            Sorder = obj.Sorder
        };
    }
    
    /// <summary>
    /// Only the identity and ordering fields are filled. Every ActivityTypeDetailDto flag and
    /// percentage setting stays at its default, unlike CreateDto(ActivityTypeDetail).
    /// </summary>
    public static ActivityTypeDetailDto CreateActivityTypeDetailDto(this DramerexType obj)
    {
        return new ActivityTypeDetailDto {
            Id = obj.Id,
            Key = obj.Key,
            Name = obj.Name,
            Sorder = obj.Sorder
        };
    }

    /// <summary>
    /// Sends the call to the builder for the exact mapped class. Any other class, including a plain
    /// Activity, returns null, so callers must handle a null result.
    /// </summary>
    public static ContactInformationDto CreateContactInfo(this Activity obj)
    {
        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(Common.Domain.PersonActivity))
            return CreatePersonContactInfo(Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.PersonActivity>(obj));
        if (type == typeof(Common.Domain.InstitutionActivity))
            return CreateInstitutionContactInfo(Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.InstitutionActivity>(obj));
        if (type == typeof(Common.Domain.UserActivity))
            return CreateUserContactInfo(Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.UserActivity>(obj));
        if (type == typeof(Common.Domain.MultitargetActivity))
            return CreateMultitargetContactInfo(Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.MultitargetActivity>(obj));
        return null;
    }

    /// <summary>
    /// Person must be non-null. Without a workplace, only the person part is filled. With one, the
    /// person's address is replaced by the workplace address, and Id becomes the workplace id.
    /// </summary>
    public static ContactInformationDto CreatePersonContactInfo(this Common.Domain.PersonActivity obj)
    {
        var contactInfo = new ContactInformationDto {
            Person = obj.Person.CreateDto()
        };

        if (obj.Workplace != null) {
            contactInfo.Person.Address = obj.Workplace.Address.CreateDto();
            contactInfo.Specializations = obj.Workplace.CreateSpecializationList();

            if (obj.Workplace.Position != null)
                contactInfo.Position = obj.Workplace.Position.CreateDto();

            contactInfo.Institution = obj.Workplace.Institution.CreateDto();
            if (obj.Workplace.InstUnit != null)
                contactInfo.InstitutionUnit = obj.Workplace.InstUnit.CreateDto();

            contactInfo.Id = obj.Workplace.Id;
            contactInfo.IsPrimary = obj.Workplace.Primary > 0;
            // Active only when the workplace, its person and the workplace address are all active.
            // Any one inactive part makes the whole contact inactive.
            contactInfo.IsActive = obj.Workplace.Flag == Core.Domain.ObjectState.Active && obj.Workplace.Person.Flag == Core.Domain.ObjectState.Active && obj.Workplace.Address.IsActive;
        }

        return contactInfo;
    }

    /// <summary>
    /// Institution and its Address are both dereferenced, so both must be non-null here.
    /// </summary>
    public static ContactInformationDto CreateInstitutionContactInfo(this Common.Domain.InstitutionActivity obj)
    {
        var contactInfo = new ContactInformationDto {
            Institution = obj.Institution.CreateDto()
        };

        contactInfo.Institution.Address = obj.Institution.Address.CreateDto();
        contactInfo.IsActive = obj.Institution.Flag == Core.Domain.ObjectState.Active && obj.Institution.Address.IsActive;
        return contactInfo;
    }

    /// <summary>
    /// Not an extension method. The user is shown as a person: the linked person's data is used
    /// when it exists, otherwise the user's name fills both PrintName and SortName. In both
    /// branches Id is the user's id, not the person's.
    /// </summary>
    public static ContactInformationDto CreateUserContactInfo(Common.Domain.UserActivity obj)
    {
        var contactInfo = new ContactInformationDto();
        contactInfo.Person = new PersonSimpleDto();
        if (obj.User.Person != null) {
            contactInfo.Person = obj.User.Person.CreateDto();
            contactInfo.Person.Id = obj.User.Id;
        } else {
            contactInfo.Person = new PersonSimpleDto {
                PrintName = obj.User.Name,
                SortName = obj.User.Name,
                Id = obj.User.Id
            };
        }

        return contactInfo;
    }

    /// <summary>
    /// Accepts any Activity, not only a MultitargetActivity, and describes the activity's Owner. It
    /// follows the same pattern as CreateUserContactInfo, including putting the owner's user id
    /// into Person.Id.
    /// </summary>
    public static ContactInformationDto CreateMultitargetContactInfo(Common.Domain.Activity obj)
    {
        var contactInfo = new ContactInformationDto();
        contactInfo.Person = new PersonSimpleDto();
        if (obj.Owner.Person != null) {
            contactInfo.Person = obj.Owner.Person.CreateDto();
            contactInfo.Person.Id = obj.Owner.Id;
        } else {
            contactInfo.Person = new PersonSimpleDto {
                PrintName = obj.Owner.Name,
                SortName = obj.Owner.Name,
                Id = obj.Owner.Id
            };
        }

        return contactInfo;
    }

    #region Helpers
    /// <summary>
    /// Mutates and returns the same dto instance it was given. Only one branch can match, because
    /// each one tests for one exact class.
    /// </summary>
    private static ActivitySimpleDto AddSubjectInfoSimple(Activity obj, ActivitySimpleDto dto)
    {

        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(Common.Domain.PersonActivity)) {
            var pa = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.PersonActivity>(obj);
            dto.SubjectId = pa.Person.Id;
            dto.SubjectName = pa.Person.PrintName;
            // Workplace must be non-null for a PersonActivity here. The address is optional.
            dto.WorkplaceId = pa.Workplace.Id;
            if (pa.Workplace.Address != null) {
                dto.SubjectAddress = pa.Workplace.Address.PrintName;
                dto.SubjectEmail = pa.Workplace.Address.EmailWork;
            }
            dto.Type = ActivityType.Person;
        } else if (type == typeof(Common.Domain.InstitutionActivity)) {
            var ia = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.InstitutionActivity>(obj);
            dto.SubjectId = ia.Institution.Id;
            dto.SubjectName = ia.Institution.PrintName;
            // Only the institution branch fills SubjectIco.
            dto.SubjectIco = ia.Institution.Ico;
            if (ia.Address != null) {
                dto.SubjectAddress = ia.Address.PrintName;
                dto.SubjectEmail = ia.Address.EmailWork;
            }
            dto.Type = ActivityType.Institution;
        } else if (type == typeof(Common.Domain.UserActivity)) {
            var ua = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.UserActivity>(obj);
            dto.SubjectId = ua.User.Id;
            dto.SubjectName = ua.User.Name;
            dto.Type = ActivityType.User;
        }

        // This is a separate if rather than another else-if. The outcome is the same because the
        // tested classes are distinct. The owner is used as the subject, since a multitarget
        // activity has no single subject.
        if (type == typeof(Common.Domain.MultitargetActivity)) {
            var ma = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.MultitargetActivity>(obj);
            dto.SubjectId = ma.Owner.Id;
            dto.SubjectName = ma.Owner.Name;
            dto.Type = ActivityType.MultiTarget;
        }

        return dto;
    }
    
    /// <summary>
    /// Mirrors the Activity helper, but tests the Calendar* entity classes. Unmatched classes leave
    /// the dto's subject fields unchanged.
    /// </summary>
    private static ActivitySimpleDto AddSubjectInfoSimple(CalendarActivity obj, ActivitySimpleDto dto)
    {
        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(CalendarPersonActivity)) {
            var pa = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<CalendarPersonActivity>(obj);
            dto.SubjectId = pa.Person.Id;
            dto.SubjectName = pa.Person.PrintName;
            dto.WorkplaceId = pa.Workplace.Id;
            if (pa.Workplace.Address != null) {
                dto.SubjectAddress = pa.Workplace.Address.PrintName;
                dto.SubjectEmail = pa.Workplace.Address.EmailWork;
            }
            dto.Type = ActivityType.Person;
        } else if (type == typeof(CalendarInstitutionActivity)) {
            var ia = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<CalendarInstitutionActivity>(obj);
            dto.SubjectId = ia.Institution.Id;
            dto.SubjectName = ia.Institution.PrintName;
            dto.SubjectIco = ia.Institution.Ico;
            if (ia.Address != null) {
                dto.SubjectAddress = ia.Address.PrintName;
                dto.SubjectEmail = ia.Address.EmailWork;
            }
            dto.Type = ActivityType.Institution;
        } else if (type == typeof(CalendarUserActivity)) {
            var ua = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<CalendarUserActivity>(obj);
            dto.SubjectId = ua.User.Id;
            dto.SubjectName = ua.User.Name;
            dto.Type = ActivityType.User;
        }

        // As in the Activity helper, the owner stands in as the subject for a multitarget calendar
        // activity.
        if (type == typeof(CalendarMultitargetActivity)) {
            var ma = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<CalendarMultitargetActivity>(obj);
            dto.SubjectId = ma.Owner.Id;
            dto.SubjectName = ma.Owner.Name;
            dto.Type = ActivityType.MultiTarget;
        }

        return dto;
    }
    #endregion
    
    /// <summary>
    /// Returns one id for single-subject activities. A multitarget activity returns several ids,
    /// and an unrecognised class returns an empty list.
    /// </summary>
    public static IList<Guid> GetSubjectId(this Activity obj)
    {
        IList<Guid> idList = new List<Guid>();
        Type type = NHibernate.NHibernateUtil.GetClass(obj);
        if (type == typeof(Common.Domain.PersonActivity)) {
            var pa = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.PersonActivity>(obj);
            idList.Add(pa.Person.Id);
        } else if (type == typeof(Common.Domain.InstitutionActivity)) {
            var ia = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.InstitutionActivity>(obj);
            idList.Add(ia.Institution.Id);
        } else if (type == typeof(Common.Domain.UserActivity)) {
            var ia = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.UserActivity>(obj);
            idList.Add(ia.User.Id);
        } else if (type == typeof(Common.Domain.MultitargetActivity)) {
            var ma = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.MultitargetActivity>(obj);

            // Person target ids come first and institution target ids second, each group keeping
            // target order. For example, targets [I1, P1, P2] give [P1, P2, I1]. Targets of other
            // classes add nothing.
            if (ma.Targets.Any(t => t is Common.Domain.PersonActivityTarget))
                idList = idList.Concat(ma.Targets.Where(t => t is Common.Domain.PersonActivityTarget).Select(t => (t as Common.Domain.PersonActivityTarget).Person.Id)).ToList();
            if (ma.Targets.Any(t => t is Common.Domain.InstitutionActivityTarget))
                idList = idList.Concat(ma.Targets.Where(t => t is Common.Domain.InstitutionActivityTarget).Select(t => (t as Common.Domain.InstitutionActivityTarget).Institution.Id)).ToList();
        }

        return idList;
    }
}
