/*
 * Reads and writes lookup type records and their groups through stored procedures, turning each
 * returned DataRow into a TypeVO or one of its subclasses. Three static maps link a group's
 * database key string, the TypeVO.TypeGroup enum and the concrete VO class. The list and find
 * methods pass the enum through mapTypeGroupEnum to build the @KEY_0024 parameter. Where the class
 * is chosen per row, the row's KEY_0024 goes back through mapTypeGroup and then mapTypeGroupVO.
 * Every type reader hands its rows to populateVO, which copies only the columns it recognises, and
 * Save lists all groups to resolve a group Id before writing. One lazily created instance is
 * shared through Instance, while the mappers and PopulateVO are static.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using Serilog;
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using Dalnetix.WinClient.DataCheck.Value;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Report;
using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Values.Report;
using dalnetix.Core.Values.EventManagement;
using System.Threading.Tasks;
using System.Linq;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// TypeDO
    /// </summary>
    public class TypeDO
    {
        /// <summary>
        /// Holds the shared instance. It stays null until Instance is first read; that read creates
        /// it, and every later read returns the same object.
        /// </summary>
        private static TypeDO _instance = null;
        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>TypeDO instance</returns>
        public static TypeDO Instance { get { if (_instance == null) { _instance = new TypeDO(); } return _instance; } }

        /// <summary>
        /// With a private constructor, code outside the class can reach the instance methods only
        /// through Instance.
        /// </summary>
        private TypeDO() { }

        /// <summary>
        /// mapTypeGroup
        /// </summary>
        /// <param name="pGroupKey"></param>
        /// <returns>TypeGroup</returns>
        public static TypeVO.TypeGroup mapTypeGroup(string pGroupKey)
        {

            // Turns a group key string, as stored in KEY_0024, into the TypeGroup enum. PopulateVO
            // and getList feed the result straight into mapTypeGroupVO to choose a VO class, so
            // the two maps work as a pair.
            TypeVO.TypeGroup typeGroup;
            // Upper-casing first makes the match case-insensitive. For example, "SalesPlan", the
            // string mapTypeGroupEnum produces for SalesPlanType, becomes "SALESPLAN" here and
            // maps back to SalesPlanType. A null key throws NullReferenceException at this call.
            switch (pGroupKey.ToUpper())
            {
                case "INSTITUTION": typeGroup = TypeVO.TypeGroup.Institutions; break;
                case "ADDRESS": typeGroup = TypeVO.TypeGroup.Addresses; break;
                case "INSTUNIT": typeGroup = TypeVO.TypeGroup.InstitutionUnits; break;
                case "PERSON": typeGroup = TypeVO.TypeGroup.Persons; break;
                case "ACTIVITY": typeGroup = TypeVO.TypeGroup.Activities; break;
                case "PLAN": typeGroup = TypeVO.TypeGroup.Plans; break;
                case "PLANITEM": typeGroup = TypeVO.TypeGroup.PlanItems; break;
                case "NOTE": typeGroup = TypeVO.TypeGroup.Notes; break;
                case "UPDATEREQUEST": typeGroup = TypeVO.TypeGroup.UpdateRequests; break;
                case "PRODUCT": typeGroup = TypeVO.TypeGroup.Products; break;
                case "BRAND": typeGroup = TypeVO.TypeGroup.ProductBrands; break;
                case "EDENTRY": typeGroup = TypeVO.TypeGroup.ExpenseDiaryEntries; break;
                case "COATTACH": typeGroup = TypeVO.TypeGroup.ContractAttachment; break;
                case "STATEMACHINE_CONTRACTS": typeGroup = TypeVO.TypeGroup.ContractState; break;
                case "COTYPE": typeGroup = TypeVO.TypeGroup.ContractType; break;
                case "COENTRYREASONFOR": typeGroup = TypeVO.TypeGroup.CoEntryAmountForType; break;
                case "RATING": typeGroup = TypeVO.TypeGroup.Rating; break;
                case "BINARYDATA": typeGroup = TypeVO.TypeGroup.Rating; break;
                case "SEARCH_FILTER": typeGroup = TypeVO.TypeGroup.SearchFilter; break;
                case "HP_SECTION": typeGroup = TypeVO.TypeGroup.MessageLocation; break;
                case "PASSWORDEXPIRY": typeGroup = TypeVO.TypeGroup.PasswordExpiry; break;
                case "SEARCH_CONFIG": typeGroup = TypeVO.TypeGroup.SearchConfig; break;
                case "WAREHOUSE": typeGroup = TypeVO.TypeGroup.Warehouse; break;
                case "HOMEPAGELINK": typeGroup = TypeVO.TypeGroup.HomePageLink; break;
                case "HPLAYOUTWINDOWTYPE": typeGroup = TypeVO.TypeGroup.HomePageLayoutWindowType; break;
                case "TASK_CATEGORY": typeGroup = TypeVO.TypeGroup.TaskCategory; break;
                case "PRODUCTPRICE": typeGroup = TypeVO.TypeGroup.ProductPrice; break;
                case "PAYMENTTYPE": typeGroup = TypeVO.TypeGroup.EDPaymentType; break;
                case "REPORTTYPE": typeGroup = TypeVO.TypeGroup.ReportType; break;
                case "AUDIT_STATUS": typeGroup = TypeVO.TypeGroup.AuditStatusType; break;
                case "ACTION_TYPE": typeGroup = TypeVO.TypeGroup.ActionType; break;
                case "APPLICATION_TYPE": typeGroup = TypeVO.TypeGroup.ApplicationType; break;
                case "APPLICATION_INSTANCE": typeGroup = TypeVO.TypeGroup.ApplicationInstanceType; break;
                case "SECTION_TYPE": typeGroup = TypeVO.TypeGroup.SectionType; break;
                case "UPITEM_TYPE": typeGroup = TypeVO.TypeGroup.UserProfileType; break;
                case "STATEMACHINE_TRANSFERORDERS": typeGroup = TypeVO.TypeGroup.TOtemplateInstanceStateType; break;
                case "FUELTYPE": typeGroup = TypeVO.TypeGroup.FuelType; break;
                case "TO_TEMPLATES": typeGroup = TypeVO.TypeGroup.TOtemplateType; break;
                case "TO_ITEM_TYPES": typeGroup = TypeVO.TypeGroup.TOitemType; break;
                case "PROD_GROUP_TYPE": typeGroup = TypeVO.TypeGroup.ProductGroupTypes; break;
                case "CO_VALIDATION_TYPE": typeGroup = TypeVO.TypeGroup.COFieldValidationType; break;
                case "CO_WRITETROUGH_TYPE": typeGroup = TypeVO.TypeGroup.COFieldWriteThroughType; break;
                case "QUESTSECTION_TYPE": typeGroup = TypeVO.TypeGroup.TrialSectionType; break;
                case "QUESTION_TYPE": typeGroup = TypeVO.TypeGroup.TrialQuestionType; break;
                case "UP_GROUP_TYPE": typeGroup = TypeVO.TypeGroup.UserProfileGroupType; break;
                case "TO_MOTIVATIONS": typeGroup = TypeVO.TypeGroup.TOTemplateInstanceMotivationType; break;
                case "TO_FSM_TYPES": typeGroup = TypeVO.TypeGroup.TOTemplateFSMType; break;
                case "TO_PAYMENT_TYPES": typeGroup = TypeVO.TypeGroup.TOTemplateInstancePaymentType; break;
                case "TO_CHANNEL_TYPES": typeGroup = TypeVO.TypeGroup.TOTemplateInstanceChannelType; break;
                case "PRINT_TEMPLATE": typeGroup = TypeVO.TypeGroup.PrintTemplateType; break;
                case "PRINT_TEMPLATES": typeGroup = TypeVO.TypeGroup.UserProfilePrintTemplateType; break;
                case "EVENTS": typeGroup = TypeVO.TypeGroup.EventType; break;
                case "STATEMACHINE_EVENTREQUESTS": typeGroup = TypeVO.TypeGroup.AttendeeRequestStateType; break;
                case "STATEMACHINE_EVENTS": typeGroup = TypeVO.TypeGroup.EventStateType; break;
                case "PERIOD_TYPE": typeGroup = TypeVO.TypeGroup.PeriodType; break;
                case "DATACHECK_SCHEDULE": typeGroup = TypeVO.TypeGroup.DataCheckScheduleType; break;
                case "NOTIF_TEMPLATE": typeGroup = TypeVO.TypeGroup.NotificationTemplateType; break;
                case "DISTRIBUTOR_TYPE": typeGroup = TypeVO.TypeGroup.DistributorType; break;
                case "SALES_DISCOUNT": typeGroup = TypeVO.TypeGroup.SalesDiscountType; break;
                case "STATEMACHINE_ACTIVITY": typeGroup = TypeVO.TypeGroup.ActivityState; break;
                case "CATCHMENT_TYPE": typeGroup = TypeVO.TypeGroup.Catchment; break;
                case "COMMISSION_TYPE": typeGroup = TypeVO.TypeGroup.CommissionType; break;
                case "QUESTIONAIRE_TYPES": typeGroup = TypeVO.TypeGroup.StdQuestionaireType; break;
                case "DOSAGE_FORM": typeGroup = TypeVO.TypeGroup.DosageFormType; break;

                case "TITLE_BEFORE_NAME": typeGroup = TypeVO.TypeGroup.TitleBeforeName; break;
                case "TITLE_AFTER_NAME": typeGroup = TypeVO.TypeGroup.TitleAfterName; break;
                case "ATC_CODE": typeGroup = TypeVO.TypeGroup.AtcCode; break;
                case "PRODUCT_CATEGORY": typeGroup = TypeVO.TypeGroup.ProductCategory; break;
                case "WORKING_STATUS": typeGroup = TypeVO.TypeGroup.WorkingStatus; break;
                case "INST_UNIT_SPEC": typeGroup = TypeVO.TypeGroup.InstitutionUnitSpecializations; break;
                case "TMCONFIG": typeGroup = TypeVO.TypeGroup.TmConfig; break;
                case "STATEMACHINE_TENDERS": typeGroup = TypeVO.TypeGroup.TenderState; break;
                case "STATEMACHINE_OFFERS": typeGroup = TypeVO.TypeGroup.OfferState; break;
                case "CONTAINER_TYPES": typeGroup = TypeVO.TypeGroup.ContainerType; break;
                case "STATEMACHINE_G2NDISCOUNT": typeGroup = TypeVO.TypeGroup.G2NDiscountStateType; break;
                case "G2NDISCOUNT_TYPE": typeGroup = TypeVO.TypeGroup.G2NDiscountType; break;
                case "LEGAL_ENTITY": typeGroup = TypeVO.TypeGroup.LegalEntity; break;
                case "STATEMACHINE_G2N_TEMPLATE": typeGroup = TypeVO.TypeGroup.G2NState; break;
                case "TO_ITEM_GROUPS": typeGroup = TypeVO.TypeGroup.TOitemGroup; break;
                case "SALESPLAN": typeGroup = TypeVO.TypeGroup.SalesPlanType; break;
                case "JOBSTATUS": typeGroup = TypeVO.TypeGroup.JobStatus; break;
                case "ACTIVITYSTATE_TYPE": typeGroup = TypeVO.TypeGroup.ActivityStateLogType; break;
                case "TO_PLATFORM_TYPES": typeGroup = TypeVO.TypeGroup.TOTemplateInstancePlatformType; break;
                // Any key not listed falls back to NotSpecified instead of throwing.
                // mapTypeGroupVO has no class for NotSpecified, so such a key ends with no VO
                // object.
                default: typeGroup = TypeVO.TypeGroup.NotSpecified; break;
            }

            return typeGroup;
        }

        /// <summary>
        /// mapTypeGroupEnum
        /// </summary>
        /// <param name="pGroupEnum"></param>
        /// <returns>String, cnobine to TypeVO.Group</returns>
        public static String mapTypeGroupEnum(TypeVO.TypeGroup pGroupEnum)
        {
            // Turns the enum into the key string that the list and find methods send as @KEY_0024
            // and that Save compares against the stored group keys.
            string typeGroup;
            // Most results are upper-case with underscores. SalesPlanType and JobStatus instead
            // give the mixed-case "SalesPlan" and "JobStatus", and that exact spelling is what
            // gets sent or compared.
            switch (pGroupEnum)
            {
                case TypeVO.TypeGroup.Institutions: typeGroup = "INSTITUTION"; break;
                case TypeVO.TypeGroup.Addresses: typeGroup = "ADDRESS"; break;
                case TypeVO.TypeGroup.InstitutionUnits: typeGroup = "INSTUNIT"; break;
                case TypeVO.TypeGroup.Persons: typeGroup = "PERSON"; break;
                case TypeVO.TypeGroup.Activities: typeGroup = "ACTIVITY"; break;
                case TypeVO.TypeGroup.Notes: typeGroup = "NOTE"; break;
                case TypeVO.TypeGroup.UpdateRequests: typeGroup = "UPDATEREQUEST"; break;
                case TypeVO.TypeGroup.Products: typeGroup = "PRODUCT"; break;
                case TypeVO.TypeGroup.ProductBrands: typeGroup = "BRAND"; break;
                case TypeVO.TypeGroup.ExpenseDiaryEntries: typeGroup = "EDENTRY"; break;
                case TypeVO.TypeGroup.ContractAttachment: typeGroup = "COATTACH"; break;
                case TypeVO.TypeGroup.ContractState: typeGroup = "STATEMACHINE_CONTRACTS"; break;
                case TypeVO.TypeGroup.ContractType: typeGroup = "COTYPE"; break;
                case TypeVO.TypeGroup.CoEntryAmountForType: typeGroup = "COENTRYREASONFOR"; break;
                case TypeVO.TypeGroup.Rating: typeGroup = "RATING"; break;
                case TypeVO.TypeGroup.BinaryData: typeGroup = "BINARYDATA"; break;
                case TypeVO.TypeGroup.SearchFilter: typeGroup = "SEARCH_FILTER"; break;
                case TypeVO.TypeGroup.MessageLocation: typeGroup = "HP_SECTION"; break;
                case TypeVO.TypeGroup.PasswordExpiry: typeGroup = "PASSWORDEXPIRY"; break;
                case TypeVO.TypeGroup.SearchConfig: typeGroup = "SEARCH_CONFIG"; break;
                case TypeVO.TypeGroup.Warehouse: typeGroup = "WAREHOUSE"; break;
                case TypeVO.TypeGroup.HomePageLink: typeGroup = "HOMEPAGELINK"; break;
                case TypeVO.TypeGroup.HomePageLayoutWindowType: typeGroup = "HPLAYOUTWINDOWTYPE"; break;
                case TypeVO.TypeGroup.TaskCategory: typeGroup = "TASK_CATEGORY"; break;
                case TypeVO.TypeGroup.ProductPrice: typeGroup = "PRODUCTPRICE"; break;
                case TypeVO.TypeGroup.EDPaymentType: typeGroup = "PAYMENTTYPE"; break;
                case TypeVO.TypeGroup.ReportType: typeGroup = "REPORTTYPE"; break;
                case TypeVO.TypeGroup.AuditStatusType: typeGroup = "AUDIT_STATUS"; break;
                case TypeVO.TypeGroup.ActionType: typeGroup = "ACTION_TYPE"; break;
                case TypeVO.TypeGroup.ApplicationType: typeGroup = "APPLICATION_TYPE"; break;
                case TypeVO.TypeGroup.ApplicationInstanceType: typeGroup = "APPLICATION_INSTANCE"; break;
                case TypeVO.TypeGroup.SectionType: typeGroup = "SECTION_TYPE"; break;
                case TypeVO.TypeGroup.UserProfileType: typeGroup = "UPITEM_TYPE"; break;
                case TypeVO.TypeGroup.TOtemplateInstanceStateType: typeGroup = "STATEMACHINE_TRANSFERORDERS"; break;
                case TypeVO.TypeGroup.FuelType: typeGroup = "FUELTYPE"; break;
                case TypeVO.TypeGroup.TOtemplateType: typeGroup = "TO_TEMPLATES"; break;
                case TypeVO.TypeGroup.TOitemType: typeGroup = "TO_ITEM_TYPES"; break;
                case TypeVO.TypeGroup.TOitemGroup: typeGroup = "TO_ITEM_GROUPS"; break;
                case TypeVO.TypeGroup.ProductGroupTypes: typeGroup = "PROD_GROUP_TYPE"; break;
                case TypeVO.TypeGroup.COFieldValidationType: typeGroup = "CO_VALIDATION_TYPE"; break;
                case TypeVO.TypeGroup.COFieldWriteThroughType: typeGroup = "CO_WRITETROUGH_TYPE"; break;
                case TypeVO.TypeGroup.TrialSectionType: typeGroup = "QUESTSECTION_TYPE"; break;
                case TypeVO.TypeGroup.TrialQuestionType: typeGroup = "QUESTION_TYPE"; break;
                case TypeVO.TypeGroup.UserProfileGroupType: typeGroup = "UP_GROUP_TYPE"; break;
                case TypeVO.TypeGroup.TOTemplateInstanceMotivationType: typeGroup = "TO_MOTIVATIONS"; break;
                case TypeVO.TypeGroup.TOTemplateFSMType: typeGroup = "TO_FSM_TYPES"; break;
                case TypeVO.TypeGroup.TOTemplateInstancePaymentType: typeGroup = "TO_PAYMENT_TYPES"; break;
                case TypeVO.TypeGroup.TOTemplateInstanceChannelType: typeGroup = "TO_CHANNEL_TYPES"; break;
                case TypeVO.TypeGroup.TOTemplateInstancePlatformType: typeGroup = "TO_PLATFORM_TYPES"; break;
                case TypeVO.TypeGroup.PrintTemplateType: typeGroup = "PRINT_TEMPLATE"; break;
                case TypeVO.TypeGroup.UserProfilePrintTemplateType: typeGroup = "PRINT_TEMPLATES"; break;
                case TypeVO.TypeGroup.EventType: typeGroup = "EVENTS"; break;
                case TypeVO.TypeGroup.AttendeeRequestStateType: typeGroup = "STATEMACHINE_EVENTREQUESTS"; break;
                case TypeVO.TypeGroup.EventStateType: typeGroup = "STATEMACHINE_EVENTS"; break;
                case TypeVO.TypeGroup.PeriodType: typeGroup = "PERIOD_TYPE"; break;
                case TypeVO.TypeGroup.DataCheckScheduleType: typeGroup = "DATACHECK_SCHEDULE"; break;
                case TypeVO.TypeGroup.NotificationTemplateType: typeGroup = "NOTIF_TEMPLATE"; break;
                case TypeVO.TypeGroup.DistributorType: typeGroup = "DISTRIBUTOR_TYPE"; break;
                case TypeVO.TypeGroup.SalesDiscountType: typeGroup = "SALES_DISCOUNT"; break;
                case TypeVO.TypeGroup.ActivityState: typeGroup = "STATEMACHINE_ACTIVITY"; break;
                case TypeVO.TypeGroup.Catchment: typeGroup = "CATCHMENT_TYPE"; break;
                case TypeVO.TypeGroup.CommissionType: typeGroup = "COMMISSION_TYPE"; break;
                case TypeVO.TypeGroup.StdQuestionaireType: typeGroup = "QUESTIONAIRE_TYPES"; break;
                case TypeVO.TypeGroup.DosageFormType: typeGroup = "DOSAGE_FORM"; break;
                case TypeVO.TypeGroup.TitleBeforeName: typeGroup = "TITLE_BEFORE_NAME"; break;
                case TypeVO.TypeGroup.TitleAfterName: typeGroup = "TITLE_AFTER_NAME"; break;
                case TypeVO.TypeGroup.AtcCode: typeGroup = "ATC_CODE"; break;
                case TypeVO.TypeGroup.ProductCategory: typeGroup = "PRODUCT_CATEGORY"; break;
                case TypeVO.TypeGroup.WorkingStatus: typeGroup = "WORKING_STATUS"; break;
                case TypeVO.TypeGroup.InstitutionUnitSpecializations: typeGroup = "INST_UNIT_SPEC"; break;
                case TypeVO.TypeGroup.TmConfig: typeGroup = "TMCONFIG"; break;
                case TypeVO.TypeGroup.TenderState: typeGroup = "STATEMACHINE_TENDERS"; break;
                case TypeVO.TypeGroup.OfferState: typeGroup = "STATEMACHINE_OFFERS"; break;
                case TypeVO.TypeGroup.ContainerType: typeGroup = "CONTAINER_TYPES"; break;
                case TypeVO.TypeGroup.G2NDiscountStateType: typeGroup = "STATEMACHINE_G2NDISCOUNT"; break;
                case TypeVO.TypeGroup.G2NDiscountType: typeGroup = "G2NDISCOUNT_TYPE"; break;
                case TypeVO.TypeGroup.LegalEntity: typeGroup = "LEGAL_ENTITY"; break;
                case TypeVO.TypeGroup.G2NState: typeGroup = "STATEMACHINE_G2N_TEMPLATE"; break;
                case TypeVO.TypeGroup.UserCyclePlanStatus: typeGroup = "CYCLE_PLAN_ITEM_STATES"; break;
                case TypeVO.TypeGroup.SalesPlanType: typeGroup = "SalesPlan"; break;
                case TypeVO.TypeGroup.JobStatus: typeGroup = "JobStatus"; break;
                case TypeVO.TypeGroup.ActivityStateLogType: typeGroup = "ACTIVITYSTATE_TYPE"; break;
                // Any group without a case here, NotSpecified included, becomes "OTHER", and that
                // string is then sent to the database as the group key.
                default: typeGroup = "OTHER"; break;
            }

            return typeGroup;
        }


        /// <summary>
        /// mapTypeGroupVO
        /// </summary>
        /// <param name="pGroupEnum"></param>
        /// <returns>TypeVO</returns>
        public static TypeVO mapTypeGroupVO(TypeVO.TypeGroup pGroupEnum)
        {
            // Picks the concrete TypeVO subclass for a group, so callers get a typed object before
            // populateVO fills its shared base fields. A new object is built on every call, so
            // results never share state.
            TypeVO typeGroupVO;
            switch (pGroupEnum)
            {
                case TypeVO.TypeGroup.Institutions: typeGroupVO = new InstitutionTypeVO(); break;
                case TypeVO.TypeGroup.Addresses: typeGroupVO = new AddressTypeVO(); break;
                case TypeVO.TypeGroup.InstitutionUnits: typeGroupVO = new InstitutionUnitTypeVO(); break;
                case TypeVO.TypeGroup.Persons: typeGroupVO = new PersonTypeVO(); break;
                case TypeVO.TypeGroup.Activities: typeGroupVO = new ActivityTypeVO(); break;
                case TypeVO.TypeGroup.Notes: typeGroupVO = new NoteTypeVO(); break;
                case TypeVO.TypeGroup.UpdateRequests: typeGroupVO = new UpdateRequestTypeVO(); break;
                case TypeVO.TypeGroup.Products: typeGroupVO = new ProductTypeVO(); break;
                case TypeVO.TypeGroup.ProductBrands: typeGroupVO = new ProductBrandTypeVO(); break;
                case TypeVO.TypeGroup.SearchFilter: typeGroupVO = new SearchFilterTypeVO(); break;
                case TypeVO.TypeGroup.ExpenseDiaryEntries: typeGroupVO = new EntryTypeVO(); break;
                case TypeVO.TypeGroup.ContractAttachment: typeGroupVO = new CoAttachTypeVO(); break;
                case TypeVO.TypeGroup.ContractState: typeGroupVO = new CoStateTypeVO(); break;
                case TypeVO.TypeGroup.ContractType: typeGroupVO = new CoTypeVO(); break;
                case TypeVO.TypeGroup.CoEntryAmountForType: typeGroupVO = new CoEntryAmountForVO(); break;
                case TypeVO.TypeGroup.Rating: typeGroupVO = new RatingTypeVO(); break;
                case TypeVO.TypeGroup.MessageLocation: typeGroupVO = new HPMessageLocationVO(); break;
                case TypeVO.TypeGroup.PasswordExpiry: typeGroupVO = new PasswordExpiryTypeVO(); break;
                case TypeVO.TypeGroup.SearchConfig: typeGroupVO = new SearchConfigTypeVO(); break;
                case TypeVO.TypeGroup.Warehouse: typeGroupVO = new WarehouseTypeVO(); break;
                case TypeVO.TypeGroup.HomePageLink: typeGroupVO = new HPLinkTypeVO(); break;
                case TypeVO.TypeGroup.HomePageLayoutWindowType: typeGroupVO = new HPLayoutWindowTypeVO(); break;
                case TypeVO.TypeGroup.ProductPrice: typeGroupVO = new ProductPriceTypeVO(); break;
                case TypeVO.TypeGroup.EDPaymentType: typeGroupVO = new EDPaymentTypeVO(); break;
                case TypeVO.TypeGroup.ReportType: typeGroupVO = new ReportTypeVO(); break;
                case TypeVO.TypeGroup.ApplicationType: typeGroupVO = new ApplicationTypeVO(); break;
                case TypeVO.TypeGroup.ApplicationInstanceType: typeGroupVO = new ApplicationInstanceTypeVO(); break;
                case TypeVO.TypeGroup.ActionType: typeGroupVO = new ActionTypeVO(); break;
                case TypeVO.TypeGroup.SectionType: typeGroupVO = new SectionTypeVO(); break;
                case TypeVO.TypeGroup.UserProfileType: typeGroupVO = new UserProfileItemTypeVO(); break;
                case TypeVO.TypeGroup.AuditStatusType: typeGroupVO = new AuditStatusTypeVO(); break;
                case TypeVO.TypeGroup.TOtemplateInstanceStateType: typeGroupVO = new TOtemplateInstanceStateTypeVO(); break;
                case TypeVO.TypeGroup.FuelType: typeGroupVO = new FuelTypeVO(); break;
                case TypeVO.TypeGroup.TOtemplateType: typeGroupVO = new TOtemplateTypeVO(); break;
                case TypeVO.TypeGroup.TOitemType: typeGroupVO = new TOitemTypeVO(); break;
                case TypeVO.TypeGroup.TOitemGroup: typeGroupVO = new TOGroupType(); break;
                case TypeVO.TypeGroup.ProductGroupTypes: typeGroupVO = new ProductGroupTypeVO(); break;
                case TypeVO.TypeGroup.COFieldValidationType: typeGroupVO = new CoValidationTypeVO(); break;
                case TypeVO.TypeGroup.COFieldWriteThroughType: typeGroupVO = new CoWriteThroughTypeVO(); break;
                case TypeVO.TypeGroup.TrialSectionType: typeGroupVO = new TrialSectionTypeVO(); break;
                case TypeVO.TypeGroup.TrialQuestionType: typeGroupVO = new TrialQuestionTypeVO(); break;
                case TypeVO.TypeGroup.UserProfileGroupType: typeGroupVO = new UserProfileGroupTypeVO(); break;
                case TypeVO.TypeGroup.TOTemplateInstanceMotivationType: typeGroupVO = new TOTemplateInstanceMotivationTypeVO(); break;
                case TypeVO.TypeGroup.TOTemplateInstanceChannelType: typeGroupVO = new TOTemplateInstanceChannelTypeVO(); break;
                // This group gets the base TypeVO rather than a subclass, so callers receive no
                // more specific type for it.
                case TypeVO.TypeGroup.TOTemplateInstancePlatformType: typeGroupVO = new TypeVO(); break;
                case TypeVO.TypeGroup.TOTemplateFSMType: typeGroupVO = new TOtemplateFSMTypeVO(); break;
                case TypeVO.TypeGroup.TOTemplateInstancePaymentType: typeGroupVO = new TOTemplateInstancePaymentTypeVO(); break;
                case TypeVO.TypeGroup.PrintTemplateType: typeGroupVO = new PrintTemplateTypeVO(); break;
                case TypeVO.TypeGroup.UserProfilePrintTemplateType: typeGroupVO = new UserProfilePrintTemplateTypeVO(); break;
                case TypeVO.TypeGroup.EventType: typeGroupVO = new EventTypeVO(); break;
                case TypeVO.TypeGroup.EventStateType: typeGroupVO = new EventStateVO(); break;
                case TypeVO.TypeGroup.AttendeeRequestStateType: typeGroupVO = new AttendeeRequestStateVO(); break;
                case TypeVO.TypeGroup.NotificationTemplateType: typeGroupVO = new NotificationTemplateTypeVO(); break;
                case TypeVO.TypeGroup.DataCheckScheduleType: typeGroupVO = new DataCheckScheduleTypeVO(); break;
                case TypeVO.TypeGroup.DistributorType: typeGroupVO = new DistributorTypeVO(); break;
                case TypeVO.TypeGroup.PeriodType: typeGroupVO = new PeriodTypeVO(); break;
                case TypeVO.TypeGroup.SalesDiscountType: typeGroupVO = new SalesDiscountTypeVO(); break;
                case TypeVO.TypeGroup.ActivityState: typeGroupVO = new ActivityStateTypeVO(); break;
                case TypeVO.TypeGroup.CommissionType: typeGroupVO = new CommissionTypeVO(); break;
                case TypeVO.TypeGroup.Catchment: typeGroupVO = new CatchmentTypeVO(); break;
                case TypeVO.TypeGroup.StdQuestionaireType: typeGroupVO = new StdQuestionaireTypeVO(); break;
                case TypeVO.TypeGroup.DosageFormType: typeGroupVO = new DosageFormTypeVO(); break;
                case TypeVO.TypeGroup.TitleBeforeName: typeGroupVO = new TitleBeforeNameTypeVO(); break;
                case TypeVO.TypeGroup.TitleAfterName: typeGroupVO = new TitleAfterNameTypeVO(); break;
                case TypeVO.TypeGroup.AtcCode: typeGroupVO = new AtcCodeTypeVO(); break;
                case TypeVO.TypeGroup.ProductCategory: typeGroupVO = new ProductCategoryTypeVO(); break;
                case TypeVO.TypeGroup.WorkingStatus: typeGroupVO = new WorkingStatusTypeVO(); break;
                case TypeVO.TypeGroup.InstitutionUnitSpecializations: typeGroupVO = new InstitutionUnitSpecializationTypeVO(); break;
                case TypeVO.TypeGroup.TmConfig: typeGroupVO = new TMConfigTypeVO(); break;
                case TypeVO.TypeGroup.TenderState: typeGroupVO = new TenderStateVO(); break;
                case TypeVO.TypeGroup.OfferState: typeGroupVO = new OfferStateVO(); break;
                case TypeVO.TypeGroup.ContainerType: typeGroupVO = new ContainerTypeVO(); break;
                case TypeVO.TypeGroup.G2NDiscountType: typeGroupVO = new G2NDiscountTypeVO(); break;
                case TypeVO.TypeGroup.G2NDiscountStateType: typeGroupVO = new G2NDiscountStateTypeVO(); break;
                case TypeVO.TypeGroup.LegalEntity: typeGroupVO = new LegalEntityVO(); break;
                case TypeVO.TypeGroup.G2NState: typeGroupVO = new G2NStateTypeVO(); break;
                case TypeVO.TypeGroup.SalesPlanType: typeGroupVO = new SalesPlanTypeVO(); break;
                // Groups without a class, NotSpecified among them, return null, so callers must
                // handle null. PopulateVO turns that null into an exception, and find(Guid,
                // TypeGroup) may hand it back to its caller.
                default: typeGroupVO = null; break;
            }

            return typeGroupVO;
        }

        /// <summary>
        /// populateVO
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(TypeVO vo, DataRow dr)
        {
            // Copies recognised columns from one row into vo by exact column name, and ignores
            // columns it does not know. DBNull values are skipped, so the matching properties keep
            // whatever vo already held. The same method serves the base TypeVO and every subclass
            // but fills only the base fields, which is why callers can choose the class first and
            // populate afterwards.
            foreach (DataColumn col in dr.Table.Columns)
                if (dr[col] != DBNull.Value)
                    switch (col.ColumnName)
                    {
                        // The cast requires the column to hold a Guid, which is what a SQL
                        // uniqueidentifier arrives as. Any other stored type throws
                        // InvalidCastException.
                        case "ID_0023":
                            vo.Id = (Guid)dr[col];
                            break;

                        case "NAME_0023":
                            vo.TypeName = dr[col].ToString();
                            break;

                        case "KEY_0023":
                            vo.TypeKey = dr[col].ToString();
                            break;

                        // The value is parsed from its string form, so a stored 3 becomes SortNo
                        // 3. Text that is not a plain integer throws FormatException, and a number
                        // outside the int range throws OverflowException.
                        case "SORDER_0023":
                            vo.SortNo = int.Parse(dr[col].ToString());
                            break;

                        // Only the group's Id is copied onto vo. The group key in the same row is
                        // read by callers to choose the class, but it is not stored here.
                        case "ID_0024_BEITYPEGROUP":
                            vo.GroupId = (Guid)dr[col];
                            break;

                    }
        }

        /// <summary>
        /// Fills a TypeGroupVO from a group row using the same approach as populateVO: exact column
        /// names, DBNull skipped, unknown columns ignored. Only ListGroups calls it.
        /// </summary>
        private void populateGroupVO(TypeGroupVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_0024":
                            vo.Id = (Guid)dr[col];
                            break;

                        case "NAME_0024":
                            vo.Name = dr[col].ToString();
                            break;

                        case "KEY_0024":
                            vo.Key = dr[col].ToString();
                            break;

                        // Both add-user columns feed CreatedUser. If a row carries both as
                        // non-null, the one later in the column order overwrites the earlier one.
                        case "ADDUSER_0001":
                        case "ADDUSER_0024":
                            vo.CreatedUser = dr[col].ToString();
                            break;

                    }
                }
        }

        /// <summary>
        /// Builds a fully typed VO from any row that carries the group key, for callers outside
        /// this class. The row's KEY_0024 chooses the class, and populateVO on the shared instance
        /// fills it. For example, KEY_0024 "warehouse" is upper-cased to "WAREHOUSE", maps to
        /// TypeGroup.Warehouse and yields a WarehouseTypeVO.
        /// </summary>
        public static TypeVO PopulateVO(DataRow row)
        {
            // Without a non-null group key there is nothing to choose the class from, so the row
            // is refused with KeyNotFoundException before any mapping takes place.
            if (!row.Table.Columns.Contains("KEY_0024") || row["KEY_0024"] == DBNull.Value)
            {
                throw new KeyNotFoundException("Cannot determine result object type");
            }

            // The two maps run in order: key string to enum, then enum to a new object of the
            // matching class.
            TypeVO vo = TypeDO.mapTypeGroupVO(TypeDO.mapTypeGroup(row["KEY_0024"].ToString()));
            // A key that maps to NotSpecified, or to a group with no class, yields null here. It
            // is reported as an exception rather than returned, so a successful call never returns
            // null.
            if (vo == null)
            {
                throw new NullReferenceException("Cannot determine object type class");
            }

            // The static method borrows the singleton because populateVO is an instance method. It
            // touches no instance state, so the result does not depend on earlier calls.
            TypeDO.Instance.populateVO(vo, row);

            return vo;
        }

        /// <summary>
        /// getList
        /// </summary>
        /// <param name="pTypeGroup"></param>
        /// <param name="applyOnlyActiveRecords"></param>
        /// <returns>List(TypeVO)</returns>
        public List<TypeVO> getList(TypeVO.TypeGroup pTypeGroup, bool applyOnlyActiveRecords = true)
        {
            // Returns the types of one group, with each row's class chosen from that row's own
            // KEY_0024. Callers therefore receive subclasses such as WarehouseTypeVO, even though
            // the list is declared as TypeVO.
            List<TypeVO> resList = new List<TypeVO>();
            // The group is sent as its key string from mapTypeGroupEnum, and
            // applyOnlyActiveRecords is sent as a bit. Which rows count as active is decided by
            // the procedure.
            SqlParameter[] parameters = new SqlParameter[]
            {
                    SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(pTypeGroup))
                    , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, applyOnlyActiveRecords)
            };

            // Uses the shared command timeout from SqlHelper, like every other query in this
            // class.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, SqlHelper.CommandTimeout);

            // A result with no tables gives an empty list instead of an exception. A table with no
            // rows also yields an empty list, because the loop never runs.
            if (ds.Tables.Count == 0)
            {
                return resList;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Relies on the procedure returning a KEY_0024 column in each row. If the column
                // is absent, the DataRow indexer throws ArgumentException.
                TypeVO vo = TypeDO.mapTypeGroupVO(TypeDO.mapTypeGroup(dr["KEY_0024"].ToString()));
                populateVO(vo, dr);
                // Rows are added in the order the procedure returns them. This method does not
                // sort by SortNo.
                resList.Add(vo);
            }

            return resList;
        }

        /// <summary>
        /// GetList
        /// </summary>
        /// <returns>List(TypeVO)</returns>
        public List<T> GetList<T>(TypeVO.TypeGroup typeGroup) where T : TypeVO, new()
        {
            // Here the caller picks the class T, so every row becomes a T whatever its own group
            // key says. The new() constraint ensures T has a public parameterless constructor.
            List<T> resList = new List<T>();

            // Unlike getList, this overload always asks for active records only; there is no
            // parameter to include inactive ones.
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.Char, 500, mapTypeGroupEnum(typeGroup))
                , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, true)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, SqlHelper.CommandTimeout);

            // A result without tables returns the empty list instead of failing on Tables[0].
            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A new T per row keeps the list entries independent. populateVO fills only the
                // base TypeVO fields, so members specific to T keep their constructor defaults.
                T vo = new T();
                populateVO(vo, dr);
                resList.Add(vo);
            }

            return resList;
        }
        /// <summary>
        /// List
        /// </summary>
        /// <returns>List(TypeVO)</returns>
        public List<TypeVO> List()
        {
            // Returns every type of every group, each as a plain TypeVO, so members of the
            // specific subclasses are not available on the results.
            List<TypeVO> resList = new List<TypeVO>();

            // No parameters are sent to this procedure, so the call passes null for the parameter
            // array.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list", null, CommandType.StoredProcedure, SqlHelper.CommandTimeout);
            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row becomes a base TypeVO. GroupId from the row is the only record of which
                // group the type belongs to.
                TypeVO vo = new TypeVO();
                populateVO(vo, dr);
                resList.Add(vo);
            }

            return resList;
        }

        /// <summary>
        /// List
        /// </summary>
        /// <returns>List(TypeVO)</returns>
        public List<TypeVO> List(string groupKey)
        {
            // Works like GetList but takes the raw group key string, bypassing mapTypeGroupEnum,
            // and returns plain TypeVO objects. The key is sent exactly as given, without the
            // upper-casing that mapTypeGroup applies.
            List<TypeVO> resList = new List<TypeVO>();

            // Active records only, as in GetList.
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.Char, 500, groupKey)
                , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, true)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, SqlHelper.CommandTimeout);

            // A result without tables returns the empty list.
            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TypeVO vo = new TypeVO();
                populateVO(vo, dr);
                resList.Add(vo);
            }

            return resList;
        }


        /// <summary>
        /// Reads every type group. Save calls this to turn a group key into the group's Id.
        /// </summary>
        public List<TypeGroupVO> ListGroups()
        {
            List<TypeGroupVO> resList = new List<TypeGroupVO>();

            // No parameters are sent, so all groups come back in one result.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0024_BEITYPEGROUP_list", null, CommandType.StoredProcedure, SqlHelper.CommandTimeout);
            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TypeGroupVO vo = new TypeGroupVO();
                // Group rows use the 0024 columns, so they need populateGroupVO rather than
                // populateVO.
                populateGroupVO(vo, dr);
                resList.Add(vo);
            }

            return resList;
        }

        /// <summary>
        /// find
        /// </summary>
        /// <param name="pId0023"></param>
        /// <param name="pTypeGroup"></param>
        /// <returns>TypeVO</returns>
        public TypeVO find(Guid pId0023, TypeVO.TypeGroup pTypeGroup)
        {
            // Looks up one type by its Id. The class comes from the caller's group argument rather
            // than from the row.
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, pId0023)
            };

            // The object is created before the query runs, so its class follows pTypeGroup even if
            // the stored row belongs to another group.
            TypeVO vo = TypeDO.mapTypeGroupVO(pTypeGroup);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find", parameters, CommandType.StoredProcedure, SqlHelper.CommandTimeout);
            // With no matching row, the method still returns the unpopulated object from
            // mapTypeGroupVO, holding default property values. A miss therefore shows up as null
            // only when the group has no class.
            if (ds.Tables[0].Rows.Count > 0)
                populateVO(vo, ds.Tables[0].Rows[0]);

            return vo;
        }

        /// <summary>
        /// find
        /// </summary>
        /// <param name="vo"></param>
        /// <returns>bool</returns>
        public bool find(TypeVO vo)
        {
            // Fills a caller-supplied vo in place, using vo.Id as the lookup key, and reports
            // whether a row was found.
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, vo.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find", parameters, CommandType.StoredProcedure, SqlHelper.CommandTimeout);
            // Only the first row is used. When the result is false, vo is left exactly as it was
            // passed in.
            if (ds.Tables[0].Rows.Count > 0)
            {
                populateVO(vo, ds.Tables[0].Rows[0]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the enum member's name as the type key: a member named Active is looked up as
        /// "Active". The enum type itself plays no part, and the group still comes from T.
        /// </summary>
        public T FindByKey<T>(Enum en) where T : TypeVO
        {
            return FindByKey<T>(en.ToString());
        }

        /// <summary>
        /// Async form of the enum overload. ConfigureAwait(false) lets the continuation run without
        /// returning to the caller's synchronization context.
        /// </summary>
        public async Task<T> FindByKeyAsync<T>(Enum en) where T : TypeVO
        {
            return await FindByKeyAsync<T>(en.ToString())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// find by KEY_0023
        /// 
        /// NOTE! The type also cotians GROUP (table T0024_BEITYPEGROUP), KEY_0024. 
        /// Thus, the result is guaranteed to represent the asked object (no conflict on key with another type)
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Record found, or null</returns>
        public T FindByKey<T>(string key) where T : TypeVO
        {
            // The instance is built first because its Group property supplies the group key. T
            // therefore needs a public parameterless constructor. Without a new() constraint this
            // is checked only at run time, where a missing constructor makes Activator throw
            // MissingMethodException.
            var res = (T)Activator.CreateInstance(typeof(T));

            var parameters = new List<SqlParameter>();

            // The key is sent as NVarChar of length 20, the same size that Save uses when writing
            // KEY_0023.
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, key));
            // Sending the group key together with the type key limits the search to T's group, so
            // an identical type key in another group is not returned.
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(res.Group)));

            var ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find_by_Key", parameters.ToArray(), CommandType.StoredProcedure, SqlHelper.CommandTimeout);
            // A null data set, no tables or no rows all return null, the default for a reference
            // type. This differs from find(Guid, TypeGroup), which returns an unpopulated object
            // on a miss.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return default(T);
            }

            // Only the first row is used, and it fills the instance created above, so the result
            // is always of the exact type T.
            populateVO(res, ds.Tables[0].Rows[0]);
            return res;
        }

        /// <summary>
        /// Async twin of FindByKey&lt;T&gt;(string), with the same parameters, the same
        /// null-on-miss rule and the same population step. Only the procedure call is awaited.
        /// </summary>
        public async Task<T> FindByKeyAsync<T>(string key) where T : TypeVO
        {
            var vo = (T)Activator.CreateInstance(typeof(T));

            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, key));
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(vo.Group)));

            // ConfigureAwait(false) means the rest of the method may run on a thread-pool thread,
            // which is harmless here because nothing after this line depends on the caller's
            // context.
            var ds = await SqlHelper.ExecuteDataSetAsync("proc_T0023_BEITYPE_find_by_Key", parameters, CommandType.StoredProcedure, SqlHelper.CommandTimeout).ConfigureAwait(false);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return default(T);
            }

            populateVO(vo, ds.Tables[0].Rows[0]);

            return vo;
        }

        /// <summary>
        /// save
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="changeUser"></param>
        public void Save(TypeVO vo, UserVO changeUser)
        {
            // Writes vo through the save procedure, keyed by vo.Id, and returns nothing.
            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, vo.Id));

            // vo.Group decides which group the type is saved under. It is turned into its key
            // string so that it can be matched against the stored groups.
            var groupKey = mapTypeGroupEnum(vo.Group);

            // The group Id is found by loading all groups and matching the key with case-sensitive
            // string equality. If no group matches, First throws InvalidOperationException before
            // anything is written. For example, for SalesPlanType the string compared is
            // "SalesPlan".
            var group = ListGroups().First(g => g.Key == groupKey);

            // The resolved group Id is sent rather than vo.GroupId, so the saved group always
            // follows vo.Group.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0024_BEITYPEGROUP", SqlDbType.UniqueIdentifier, group.Id));

            parameters.Add(SqlHelper.createSqlParameter("@NAME_0023", SqlDbType.NVarChar, 250, vo.TypeName));

            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, vo.TypeKey));

            // SortNo is sent as an int, matching how populateVO parses SORDER_0023 on the way
            // back.
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_0023", SqlDbType.Int, vo.SortNo));

            // The change is recorded under the user's login name, so changeUser must not be null.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName));

            // Nothing is read back after the call, so any value the procedure sets on the row is
            // not copied onto vo.
            SqlHelper.ExecuteNonQuery("proc_T0023_BEITYPE_save", parameters.ToArray(), CommandType.StoredProcedure, SqlHelper.CommandTimeout);
        }
    }
}
