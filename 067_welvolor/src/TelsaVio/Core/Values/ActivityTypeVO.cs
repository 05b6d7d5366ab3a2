/*
 * Classifies an activity type by its string TypeKey or, when an ActivityDetail object is present
 * and loaded, by that object's flags instead. Each derived property first checks ActivityDetail
 * and IsLoaded; if both hold it returns the detail's value, otherwise it falls back to fixed
 * TypeKey comparisons. ActivityType maps keys to the ActivityTypes enum, and ActivityGroup and
 * ActivityDetailControl build on the key checks or the detail. IsVisit and CanHaveContactReport
 * build in turn on ActivityGroup. Keys are compared exactly, so any difference in case or spelling
 * leads to the fallback values.
 */
using System;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class ActivityTypeVO : TypeVO
    {
        #region Contructors

        public ActivityTypeVO() : base()
        {
        }

        public ActivityTypeVO(Guid pId) : base()
        {
            Id = pId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores pCulture and returns TypeName for every culture.
        /// </summary>
        public string DisplayName(string pCulture)
        {
            return TypeName;
        }
        #endregion

        #region Types

        /// <summary>
        /// Members take implicit byte values from 0 in declaration order, so inserting or
        /// reordering members changes the numbers of all later ones.
        /// </summary>
        public enum ActivityTypes : byte
        {
            PersonVisit,
            CarService,
            Congress,
            TimeCompens,
            Seminary,
            Office,
            Administration,
            Training,
            Illness,
            InstitutionVisit,
            DoubleVisit,
            BialaSobota,
            CallContact,
            DoubleVisitWithAssessment,
            DoubleVisitSummary,
            Vacation,
            Other,
            None,
            ServiseVisitPerson,
            ServiceVisitInstitution,
            SeminarySmall,
            EmployeeObstruction,
            MeetingRe,
            MeetingFy,
            PersonVisitAdvertising,
            PersonVisitOther,
            TripleVisit,
            MonthlyReport,
            OperationIndustrialAccident,
            MaternityLeave,
            /// <summary>
            /// Two members share this line; they are still numbered in order after MaternityLeave.
            /// </summary>
            FamilySickDay,OtherReasonsForAbsence

        }

        public enum ActivityGroupType : byte
        {
            Visit,
            Other,
            ABSENCE
        }

        public enum ActivityDetailControlType : byte
        {
            PersonVisit,
            InstitutionVisit,
            DoubleVisitWithAssessment,
            DoubleVisitSummary,
            OtherActivity,
            MultiTarget,
            DoubleVisitNoTarget,
            CallWithAssessment,
            GroupWithAssessment,
            MasterForm,
            MultiSelect,
            OutreachWithAssessment,
            OutreachWithTargetAssessment,
            None,
            PlannedVisit
        }

        #endregion

        #region Properties

        /// <summary>
        /// Optional; when it is set and loaded, it overrides the key-based answers of the derived
        /// properties below.
        /// </summary>
        public ActivityTypeDetailVO ActivityDetail { get; set; }

        public override TypeGroup Group
        {
            get { return TypeGroup.Activities; }
        }

        /// <summary>
        /// Maps TypeKey to an enum member by exact, case-sensitive string match; any other key,
        /// including null, yields None. For example, "DV-ASSESSMENT" gives
        /// DoubleVisitWithAssessment, while "dv-assessment" gives None. This mapping never consults
        /// ActivityDetail.
        /// </summary>
        public ActivityTypes ActivityType
        {
            get
            {
                switch (TypeKey)
                {
                    case "VISITPERS": return ActivityTypes.PersonVisit;
                    case "VISITINST": return ActivityTypes.InstitutionVisit;
                    case "DOUBLEVISIT": return ActivityTypes.DoubleVisit;
                    case "ILLNESS": return ActivityTypes.Illness;
                    case "BIALASOBOTA": return ActivityTypes.BialaSobota;
                    case "CALLCENTERCONTACT": return ActivityTypes.CallContact;
                    case "OTHER": return ActivityTypes.Other;
                    case "TIMECOMPENS": return ActivityTypes.TimeCompens;
                    case "CARSERVICE": return ActivityTypes.CarService;
                    case "SEMINARY": return ActivityTypes.Seminary;
                    case "OFFICE": return ActivityTypes.Office;
                    case "ADMINISTRATION": return ActivityTypes.Administration;
                    case "TRAINING": return ActivityTypes.Training;
                    case "CONGRESS": return ActivityTypes.Congress;
                    case "VACATION": return ActivityTypes.Vacation;
                    case "DV-ASSESSMENT": return ActivityTypes.DoubleVisitWithAssessment;
                    case "DV-SUMMARY": return ActivityTypes.DoubleVisitSummary;
                    case "SERVICEVISITPERSON": return ActivityTypes.ServiseVisitPerson;
                    case "SERVICEVISITINST": return ActivityTypes.ServiceVisitInstitution;
                    case "SEMINARYSM": return ActivityTypes.SeminarySmall;
                    case "EMPLOYEEOBSTRUCTION": return ActivityTypes.EmployeeObstruction;
                    case "MEETINGRE": return ActivityTypes.MeetingRe;
                    case "MEETINGFY": return ActivityTypes.MeetingFy;
                    case "VISITPERSON-ADVER": return ActivityTypes.PersonVisitAdvertising;
                    case "VISITPERSON-OTHER": return ActivityTypes.PersonVisitOther;
                    case "TRIPLVISIT": return ActivityTypes.TripleVisit;
                    case "MONTHLY_REPORT": return ActivityTypes.MonthlyReport;
                    case "OPERATION_ACCIDENT": return ActivityTypes.OperationIndustrialAccident;
                    case "MATERNITY_LEAVE": return ActivityTypes.MaternityLeave;
                    case "FAMILY_SICK_DAY": return ActivityTypes.FamilySickDay;
                    case "OTHER_ABSENCE": return ActivityTypes.OtherReasonsForAbsence;
                }
                return ActivityTypes.None;
            }
        }

        

        /// <summary>
        /// With a loaded detail, the detail's IsVisit decides between Visit and Other. Otherwise
        /// six keys count as visits: VISITPERS, VISITINST, VISITPERSON-ADVER, VISITPERSON-OTHER,
        /// SERVICEVISITPERSON and SERVICEVISITINST. For example, "DOUBLEVISIT" without a loaded
        /// detail gives Other.
        /// </summary>
        public ActivityGroupType ActivityGroup
        {
            get
            {
                if (ActivityDetail != null && ActivityDetail.IsLoaded)
                    return ActivityDetail.IsVisit
                        ? ActivityGroupType.Visit
                        : ActivityGroupType.Other;

                return IsPersonVisit || IsInstitutionVisit || IsPersonVisitAdvertising || IsPersonVisitOther || IsServiceVisitPerson || IsServiceVisitInstitution ? ActivityGroupType.Visit : ActivityGroupType.Other;
            }
        }

        /// <summary>
        /// Picks which detail control applies. A loaded detail is matched by its ActivityGroupKey
        /// against six exact names, and any other key gives OtherActivity; otherwise the
        /// ActivityType enum decides.
        /// </summary>
        public ActivityDetailControlType ActivityDetailControl
        {
            get
            {
                if (ActivityDetail != null && ActivityDetail.IsLoaded)
                    switch (ActivityDetail.ActivityGroupKey)
                    {
                        case "PersonVisit":
                            return ActivityDetailControlType.PersonVisit;
                        case "InstitutionVisit":
                            return ActivityDetailControlType.InstitutionVisit;
                        case "DoubleVisitWithAssessment":
                            return ActivityDetailControlType.DoubleVisitWithAssessment;
                        case "DoubleVisitSummary":
                            return ActivityDetailControlType.DoubleVisitSummary;
                        case "MultiTarget":
                            return ActivityDetailControlType.MultiTarget;
                        case "DoubleVisitNoTarget":
                            return ActivityDetailControlType.DoubleVisitNoTarget;
                        default:
                            return ActivityDetailControlType.OtherActivity;
                    }

                // The service, advertising and other person-visit types share the PersonVisit
                // control, and the service institution visit shares InstitutionVisit. This
                // fallback can only return PersonVisit, InstitutionVisit,
                // DoubleVisitWithAssessment, DoubleVisitSummary or OtherActivity. Example: the key
                // "SERVICEVISITINST" gives ServiceVisitInstitution, which then gives
                // InstitutionVisit.
                switch (ActivityType)
                {
                    case ActivityTypes.PersonVisit: return ActivityDetailControlType.PersonVisit;
                    case ActivityTypes.ServiseVisitPerson: return ActivityDetailControlType.PersonVisit;
                    case ActivityTypes.PersonVisitAdvertising: return ActivityDetailControlType.PersonVisit;
                    case ActivityTypes.PersonVisitOther: return ActivityDetailControlType.PersonVisit;
                    case ActivityTypes.InstitutionVisit: return ActivityDetailControlType.InstitutionVisit;
                    case ActivityTypes.ServiceVisitInstitution: return ActivityDetailControlType.InstitutionVisit;
                    case ActivityTypes.DoubleVisitWithAssessment: return ActivityDetailControlType.DoubleVisitWithAssessment;
                    case ActivityTypes.DoubleVisitSummary: return ActivityDetailControlType.DoubleVisitSummary;
                    default: return ActivityDetailControlType.OtherActivity;
                }
            }
        }


        /// <summary>
        /// Follows ActivityGroup, so a loaded detail's IsVisit takes precedence over the key.
        /// </summary>
        public bool IsVisit
        {
            get { return ActivityGroup.Equals(ActivityGroupType.Visit); }
        }

        /// <summary>
        /// Each of these key checks compares the whole TypeKey exactly with one literal, and each
        /// needs TypeKey to be set because Equals is called on it.
        /// </summary>
        public bool IsPersonVisit
        {
            get { return TypeKey.Equals("VISITPERS"); }
        }

        public bool IsPersonVisitAdvertising
        {
            get { return TypeKey.Equals("VISITPERSON-ADVER"); }
        }

        public bool IsPersonVisitOther
        {
            get { return TypeKey.Equals("VISITPERSON-OTHER"); }
        }


        public bool IsInstitutionVisit
        {
            get { return TypeKey.Equals("VISITINST"); }
        }

        public bool IsDoubleVisit
        {
            get { return TypeKey.Equals("DOUBLEVISIT"); }
        }

        public bool IsBialaSobota
        {
            get { return TypeKey.Equals("BIALASOBOTA"); }
        }

        public bool IsCallCenterContact
        {
            get { return TypeKey.Equals("CALLCENTERCONTACT"); }
        }

        public bool IsDoubleVisitWithAssessment
        {
            get { return TypeKey.Equals("DV-ASSESSMENT"); }
        }

        public bool IsDoubleVisitSummary
        {
            get { return TypeKey.Equals("DV-SUMMARY"); }
        }

        public bool IsServiceVisitPerson
        {
            get { return TypeKey.Equals("SERVICEVISITPERSON"); }
        }

        public bool IsServiceVisitInstitution
        {
            get { return TypeKey.Equals("SERVICEVISITINST"); }
        }

        /// <summary>
        /// Matches the literal "TRIPLVISIT", the same spelling used in the ActivityType mapping, so
        /// both must change together.
        /// </summary>
        public bool IsTripleVisit
        {
            get { return TypeKey.Equals("TRIPLVISIT"); }
        }

        public bool IsSeminary
        {
            get { return TypeKey.Equals("SEMINARY"); }
        }

        public bool IsMonthlyReport
        {
            get { return TypeKey.Equals("MONTHLY_REPORT"); }
        }


        /// <summary>
        /// With a loaded detail, the detail's AllowMultipleContactReport flag decides. Otherwise
        /// only the double-visit, triple-visit and call-center keys allow several contact reports;
        /// for example, "DV-SUMMARY" gives true and "VISITPERS" gives false.
        /// </summary>
        public bool AllowMultipleContactReports
        {
            get
            {
                if (ActivityDetail != null && ActivityDetail.IsLoaded)
                    return ActivityDetail.AllowMultipleContactReport;

                return IsDoubleVisit || IsCallCenterContact || IsDoubleVisitSummary || IsDoubleVisitWithAssessment ||
                       IsTripleVisit;
            }
        }

        /// <summary>
        /// With a loaded detail, its CanHaveContactReport flag decides. Otherwise IsVisit is
        /// evaluated, and since the detail is not loaded on this path it uses the six visit keys;
        /// the remaining keys listed add to that set. For example, "SEMINARY" gives true and
        /// "OFFICE" gives false.
        /// </summary>
        public bool CanHaveContactReport
        {
            get
            {
                if (ActivityDetail != null && ActivityDetail.IsLoaded)
                    return ActivityDetail.CanHaveContactReport;

                // IsServiceVisitPerson, IsServiceVisitInstitution, IsPersonVisitAdvertising and
                // IsPersonVisitOther already make IsVisit true on this path, so they do not change
                // the result on their own.
                return IsVisit || IsDoubleVisit || IsTripleVisit || IsBialaSobota || IsCallCenterContact || IsDoubleVisitSummary ||
                       IsDoubleVisitWithAssessment || IsServiceVisitPerson || IsServiceVisitInstitution || IsPersonVisitAdvertising || IsPersonVisitOther || IsSeminary || IsMonthlyReport;
            }
        }

        /// <summary>
        /// Unlike the other detail-backed properties, this checks only that ActivityDetail is not
        /// null, not IsLoaded; without a detail it is false.
        /// </summary>
        public bool IsUsedInStateMachine { get { return ActivityDetail != null && ActivityDetail.IsUsedInStateMachine; } }

        #endregion
    }
}
