/*
 * A base for lookup types. Each type has a name, a string key, a sort number and a group, and
 * subclasses fix the group by overriding Group. ConvertFromDto builds any subclass from a
 * DramerexTypeDto. The nested comparers order instances either by SortNo or by TypeName.
 * DisplayName and TypeName read the same backing field, so setting TypeName changes both.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Values;

#endregion

namespace TelsaVio.Core.Values
{
    [Serializable]
    public class TypeVO : BaseVO
    {
        #region Variables

        /// <summary>
        /// _name and _key start empty rather than null, so TypeName, TypeKey and DisplayName return
        /// "" on a new instance.
        /// </summary>
        private string _name = "";
        private string _key = "";
        private int _sortNo;

        #endregion


        #region Constructors

        public TypeVO() { }

        /// <summary>
        /// Assigns Id in the body instead of calling a base constructor with pId, so the base is
        /// built by its parameterless constructor first.
        /// </summary>
        public TypeVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        #region Properties
        
        [IncludeInVOCompare] [DataMember]
        public virtual string TypeName
        {
            get { return _name;}
            set { _name = value; }
        }
        
        [IncludeInVOCompare] [DataMember]
        public virtual string TypeKey
        {
            get { return _key; }
            set { _key = value; }
        }
        
        public virtual  int SortNo
        {
            get { return _sortNo; }
            set { _sortNo = value; }
        }

        /// <summary>
        /// Returns NotSpecified here; subclasses override it to report their own group, as
        /// UpdateRequestTypeVO does. Group is not derived from GroupId, and GroupId is not derived
        /// from Group.
        /// </summary>
        public virtual TypeGroup Group
        {
            get { return TypeGroup.NotSpecified; }
        }

        public Guid GroupId { get; set; }
        
        /// <summary>
        /// A read-only view of _name, the same field as TypeName, so it can only change through
        /// TypeName.
        /// </summary>
        [IncludeInVOCompare]
        public override string DisplayName
        {
            get { return _name; }
        }

        /// <summary>
        /// Always returns 23, and the setter discards anything assigned. Every TypeVO, and every
        /// subclass that does not override this property, reports that same number.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 23; }
            set { }
        }

        #endregion
        #region Enums

        /// <summary>
        /// Byte-backed, so values must stay between 0 and 255; the largest here, Organization, is
        /// 156. A member without a value takes the previous value plus one. Explicit values pin the
        /// rest: Warehouse is 23 and HomePageLink is set to 25, leaving 24 unused;
        /// UserProfileGroupType is 56 and the next member is set to 58, leaving 57 unused.
        /// </summary>
        public enum TypeGroup : byte
        {
            NotSpecified = 0,
            Institutions,
            Addresses,
            InstitutionUnits,
            Persons,
            Activities,
            Plans,
            PlanItems,
            Notes,
            UpdateRequests,
            Products,
            ProductBrands,
            ExpenseDiaryEntries,
            ContractState,
            ContractAttachment,
            ContractType,
            CoEntryAmountForType,
            Rating,
            BinaryData,
            SearchFilter,
            MessageLocation,
            PasswordExpiry,
            SearchConfig,
            Warehouse,
            HomePageLink = 25,
            HomePageLayoutWindowType,
            TaskCategory,
            ProductPrice,
            EDPaymentType,
            PeriodType,
            PeriodAssignmentType,
            ReportType,
            EDFieldType,
            ApplicationType,
            SectionType,
            ActionType,
            AuditStatusType,
            ApplicationInstanceType,
            UserProfileType,
            UserProfileDataType,
            TOtemplateType,
            TOtemplateInstanceStateType,
            TOitemType,
            FuelType,
            StateMachineStates,
            ProductGroupTypes,
            COFieldValidationType,
            COFieldWriteThroughType,
            TrialSectionType,
            TrialQuestionType,
            InventoryState,
            InventoryType,
            GoodsType,
            ImportStatus,
            PhoneTarifType,
            UserProfileGroupType,
            /// <summary>
            /// The sequence from here counts up to AttendeeRequestStateType = 65, and the next
            /// member is set to 67, so 66 is unused.
            /// </summary>
            TOTemplateInstanceMotivationType = 58,
            TOTemplateFSMType,
            TOTemplateInstancePaymentType,
            PrintTemplateType, 
            UserProfilePrintTemplateType,
            EventType,
            EventStateType,
            AttendeeRequestStateType,
            /// <summary>
            /// Although listed in a different order, these take 67, 69 and 68 by explicit value.
            /// SalesDiscountType = 70 then restarts the implicit count, so ActivityState is 71.
            /// </summary>
            DataCheckScheduleType = 67,
            NotificationTemplateType = 69,
            DistributorType = 68,
            SalesDiscountType = 70,
            ActivityState,
            Catchment,
            CommissionType,
            StdQuestionaireType,
            DosageFormType,
            InstitutionUnitSpecializations,
            TitleBeforeName,
            TitleAfterName,
            AtcCode,
            ProductCategory,
            TmConfig,
            WorkingStatus,
            TenderState,
            OfferState,
            ContainerType,
            G2NDiscountStateType,
            G2NDiscountType,
            LegalEntity,
            G2NState,
            UserCyclePlanStatus,
            TOitemGroup,
            Users,
            SalesPlanType,
            TOTemplateInstanceChannelType,
            JobStatus,
            ActivityStateLogType,
            TOTemplateInstancePlatformType,
            /// <summary>
            /// Setting this to 98 gives the same number the implicit count would reach after
            /// TOTemplateInstancePlatformType = 97. A new member inserted above this line would
            /// also get 98, and C# allows the duplicate without a warning. HOME and USER_DEFINED_1
            /// pin 99 and 100, and the rest count up to Organization = 156.
            /// </summary>
            ExpenseIncomeType = 98,
            HOME = 99,
            USER_DEFINED_1 = 100,
            COST_CENTER_COUNTABLE,
            ALTERNATIVE_BANK_ACCOUNT,
            EDUCATION_TYPE,
            ORG_PART_DEPARTMENT_SCHOOL,
            MANAGERIAL_TASK,
            MILITARY_RANK,
            ARMED_SERVICE,
            LAW_ENFORCEMENT_TRAINING,
            CONTRACT_NAME,
            SERVICE_TYPES,
            LANGUAGES,
            EDUCATION_LEVELS,
            EXPENSE_CENTER_GROUPING,
            SAMPLE_TASK,
            COST_CENTER,
            EXPENSE_TYPE,
            CASH_DESKS,
            POSITION_TYPES,
            INCOME_TYPE,
            ORG_TYPES,
            UNIT_TYPES,
            ADMINISTRATOR_POSITION,
            SERVICE_CATEGORY,
            CONTRACT_CATEGORY,
            DUTY_CATEGORY,
            SC_TASK_TYPE,
            CAMP_TYPES,
            SPECIAL_FIELD_REPORT_MODEL,
            VACATION_REASONS,
            NETAMU_SCHOOL_CLASSES,
            JOB_TITLE,
            POSITION_LEVEL,
            ASSISTANCE_TYPE,
            SDDOC_FILE_NAME_FORMAT,
            ORG_UNIT_CUSTOM_FIELDS,
            WORKPLACE_CUSTOM_FIELDS,
            BASE_ACTIVITY_CUSTOM_FIELDS,
            PROCESS_TASK_CUSTOM_FIELDS,
            MILITARY_RECORDS,
            EDUCATIONAL_RECORDS,
            LAW_ENFORCEMENT_TRAINING_RECORDS,
            LABOR_EXPERIENCE_RECORDS,
            OTHER_TRAINING_RECORDS,
            TRAVEL_PARTNER_RECORDS,
            MARRIAGE_RECORDS,
            SC_INITIAL_DOCUMENT_CONTENTS,
            SC_PREPARATION_PHOTO_CONTENTS,
            PERFORMER_STATUS,
            LANGUAGE_EXAM_LEVEL,
            SPECIAL_SERVICES,
            SERVICE_PROFILE_TRAINING,
            DISCIPLINARY_PENALTY,
            LAW_ENFORCEMENT_REASON,
            LAW_ENFORCEMENT_TRAINING_NAME,
            BANK_ACCOUNTS,
            Organization
        }

        #endregion
        #region Static methods

        /// <summary>
        /// Returns null for a null dto. Otherwise it creates T with its parameterless constructor
        /// and copies only Id, Key and Name, so SortNo stays 0 and GroupId stays Guid.Empty.
        /// Because T is the concrete subclass, the result reports that subclass's Group; for
        /// example, ConvertFromDto&lt;UpdateRequestTypeVO&gt; returns an object whose Group is
        /// UpdateRequests.
        /// </summary>
        public static T ConvertFromDto<T>(DramerexTypeDto dto) where T : TypeVO, new()
        {
            if (dto == null)
                return null;

            var vo = new T
            {
                Id = dto.Id,
                TypeKey = dto.Key,
                TypeName = dto.Name
            };

            return vo;
        }

        #endregion
        #region Sort comparers

        /// <summary>
        /// Sorts in ascending SortNo order. Equal numbers compare as 0, and List.Sort is not
        /// stable, so items with the same SortNo come out in no fixed order. The object overload
        /// casts its arguments and throws InvalidCastException for anything that is not a TypeVO.
        /// </summary>
        public class TypeSortComparer : IComparer, IComparer<TypeVO>
        {
            public int Compare(object o1, object o2)
            {
                var tvo1 = (TypeVO) o1;
                var tvo2 = (TypeVO) o2;

                return tvo1.SortNo.CompareTo(tvo2.SortNo);
            }
            public int Compare(TypeVO o1, TypeVO o2)
            {
                return o1.SortNo.CompareTo(o2.SortNo);
            }
        }

        /// <summary>
        /// Compares TypeName with string.CompareTo, which follows the current culture. If either
        /// argument is null or is not a TypeVO, it returns 1.
        /// </summary>
        public class TypeNameComparer : IComparer
        {
            public int Compare(object o1, object o2)
            {
                var tvo1 = o1 as TypeVO;
                var tvo2 = o2 as TypeVO;

                if (tvo1 != null && tvo2 != null)
                    return tvo1.TypeName.CompareTo(tvo2.TypeName);

                return 1;
            }
        }

        #endregion
    }
}
