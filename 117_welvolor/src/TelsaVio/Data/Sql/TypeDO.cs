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
        /// Lazily created shared instance. The null check is not locked, so two threads arriving
        /// together can each build their own TypeDO. The class keeps no state, so either one serves
        /// equally well.
        /// </summary>
        private static TypeDO _instance = null;
        /// <summary>
        /// Instance
        /// </summary>
        /// <returns>TypeDO instance</returns>
        public static TypeDO Instance { get { if (_instance == null) { _instance = new TypeDO(); } return _instance; } }

        /// <summary>
        /// Private so that callers go through Instance. The static mapping helpers need no instance
        /// at all.
        /// </summary>
        private TypeDO() { }

        /// <summary>
        /// mapTypeGroup
        /// </summary>
        /// <param name="pGroupKey"></param>
        /// <returns>TypeGroup</returns>
        public static TypeVO.TypeGroup mapTypeGroup(string pGroupKey)
        {

            TypeVO.TypeGroup typeGroup;
            // ToUpper uses the current culture. Keys are compared against the upper-case ASCII
            // labels below.
            switch (pGroupKey.ToUpper())
            {
                case "INSTITUTION": typeGroup = TypeVO.TypeGroup.INSTITUTION; break;
                case "ADDRESS": typeGroup = TypeVO.TypeGroup.ADDRESS; break;
                case "INSTUNIT": typeGroup = TypeVO.TypeGroup.INSTUNIT; break;
                case "PERSON": typeGroup = TypeVO.TypeGroup.PERSON; break;
                case "ACTIVITY": typeGroup = TypeVO.TypeGroup.ACTIVITY; break;
                case "PLAN": typeGroup = TypeVO.TypeGroup.PLAN; break;
                case "PLANITEM": typeGroup = TypeVO.TypeGroup.PLANITEM; break;
                case "NOTE": typeGroup = TypeVO.TypeGroup.NOTE; break;
                case "UPDATEREQUEST": typeGroup = TypeVO.TypeGroup.UPDATEREQUEST; break;
                case "PRODUCT": typeGroup = TypeVO.TypeGroup.PRODUCT; break;
                case "BRAND": typeGroup = TypeVO.TypeGroup.BRAND; break;
                case "EDENTRY": typeGroup = TypeVO.TypeGroup.EDENTRY; break;
                case "COATTACH": typeGroup = TypeVO.TypeGroup.COATTACH; break;
                case "STATEMACHINE_CONTRACTS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_CONTRACTS; break;
                case "COTYPE": typeGroup = TypeVO.TypeGroup.COTYPE; break;
                case "COENTRYREASONFOR": typeGroup = TypeVO.TypeGroup.COENTRYREASONFOR; break;
                case "RATING": typeGroup = TypeVO.TypeGroup.RATING; break;
                case "BINARYDATA": typeGroup = TypeVO.TypeGroup.RATING; break;
                case "SEARCH_FILTER": typeGroup = TypeVO.TypeGroup.SEARCH_FILTER; break;
                case "HP_SECTION": typeGroup = TypeVO.TypeGroup.HP_SECTION; break;
                case "PASSWORDEXPIRY": typeGroup = TypeVO.TypeGroup.PASSWORDEXPIRY; break;
                case "SEARCH_CONFIG": typeGroup = TypeVO.TypeGroup.SEARCH_CONFIG; break;
                case "WAREHOUSE": typeGroup = TypeVO.TypeGroup.WAREHOUSE; break;
                case "HOMEPAGELINK": typeGroup = TypeVO.TypeGroup.HOMEPAGELINK; break;
                case "HPLAYOUTWINDOWTYPE": typeGroup = TypeVO.TypeGroup.HPLAYOUTWINDOWTYPE; break;
                case "TASK_CATEGORY": typeGroup = TypeVO.TypeGroup.TASK_CATEGORY; break;
                case "PRODUCTPRICE": typeGroup = TypeVO.TypeGroup.PRODUCTPRICE; break;
                case "PAYMENTTYPE": typeGroup = TypeVO.TypeGroup.PAYMENTTYPE; break;
                case "REPORTTYPE": typeGroup = TypeVO.TypeGroup.REPORTTYPE; break;
                case "AUDIT_STATUS": typeGroup = TypeVO.TypeGroup.AUDIT_STATUS; break;
                case "ACTION_TYPE": typeGroup = TypeVO.TypeGroup.ACTION_TYPE; break;
                case "APPLICATION_TYPE": typeGroup = TypeVO.TypeGroup.APPLICATION_TYPE; break;
                case "APPLICATION_INSTANCE": typeGroup = TypeVO.TypeGroup.APPLICATION_INSTANCE; break;
                case "SECTION_TYPE": typeGroup = TypeVO.TypeGroup.SECTION_TYPE; break;
                case "UPITEM_TYPE": typeGroup = TypeVO.TypeGroup.UPITEM_TYPE; break;
                case "STATEMACHINE_TRANSFERORDERS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_TRANSFERORDERS; break;
                case "FUELTYPE": typeGroup = TypeVO.TypeGroup.FUELTYPE; break;
                case "TO_TEMPLATES": typeGroup = TypeVO.TypeGroup.TO_TEMPLATES; break;
                case "TO_ITEM_TYPES": typeGroup = TypeVO.TypeGroup.TO_ITEM_TYPES; break;
                case "PROD_GROUP_TYPE": typeGroup = TypeVO.TypeGroup.PROD_GROUP_TYPE; break;
                case "CO_VALIDATION_TYPE": typeGroup = TypeVO.TypeGroup.CO_VALIDATION_TYPE; break;
                case "CO_WRITETROUGH_TYPE": typeGroup = TypeVO.TypeGroup.CO_WRITETROUGH_TYPE; break;
                case "QUESTSECTION_TYPE": typeGroup = TypeVO.TypeGroup.QUESTSECTION_TYPE; break;
                case "QUESTION_TYPE": typeGroup = TypeVO.TypeGroup.QUESTION_TYPE; break;
                case "UP_GROUP_TYPE": typeGroup = TypeVO.TypeGroup.UP_GROUP_TYPE; break;
                case "TO_MOTIVATIONS": typeGroup = TypeVO.TypeGroup.TO_MOTIVATIONS; break;
                case "TO_FSM_TYPES": typeGroup = TypeVO.TypeGroup.TO_FSM_TYPES; break;
                case "TO_PAYMENT_TYPES": typeGroup = TypeVO.TypeGroup.TO_PAYMENT_TYPES; break;
                case "TO_CHANNEL_TYPES": typeGroup = TypeVO.TypeGroup.TO_CHANNEL_TYPES; break;
                case "PRINT_TEMPLATE": typeGroup = TypeVO.TypeGroup.PRINT_TEMPLATE; break;
                case "PRINT_TEMPLATES": typeGroup = TypeVO.TypeGroup.PRINT_TEMPLATES; break;
                case "EVENTS": typeGroup = TypeVO.TypeGroup.EVENTS; break;
                case "STATEMACHINE_EVENTREQUESTS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_EVENTREQUESTS; break;
                case "STATEMACHINE_EVENTS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_EVENTS; break;
                case "PERIOD_TYPE": typeGroup = TypeVO.TypeGroup.PERIOD_TYPE; break;
                case "DATACHECK_SCHEDULE": typeGroup = TypeVO.TypeGroup.DATACHECK_SCHEDULE; break;
                case "NOTIF_TEMPLATE": typeGroup = TypeVO.TypeGroup.NOTIF_TEMPLATE; break;
                case "DISTRIBUTOR_TYPE": typeGroup = TypeVO.TypeGroup.DISTRIBUTOR_TYPE; break;
                case "SALES_DISCOUNT": typeGroup = TypeVO.TypeGroup.SALES_DISCOUNT; break;
                case "STATEMACHINE_ACTIVITY": typeGroup = TypeVO.TypeGroup.STATEMACHINE_ACTIVITY; break;
                case "CATCHMENT_TYPE": typeGroup = TypeVO.TypeGroup.CATCHMENT_TYPE; break;
                case "COMMISSION_TYPE": typeGroup = TypeVO.TypeGroup.COMMISSION_TYPE; break;
                case "QUESTIONAIRE_TYPES": typeGroup = TypeVO.TypeGroup.QUESTIONAIRE_TYPES; break;
                case "DOSAGE_FORM": typeGroup = TypeVO.TypeGroup.DOSAGE_FORM; break;

                case "TITLE_BEFORE_NAME": typeGroup = TypeVO.TypeGroup.TITLE_BEFORE_NAME; break;
                case "TITLE_AFTER_NAME": typeGroup = TypeVO.TypeGroup.TITLE_AFTER_NAME; break;
                case "ATC_CODE": typeGroup = TypeVO.TypeGroup.ATC_CODE; break;
                case "PRODUCT_CATEGORY": typeGroup = TypeVO.TypeGroup.PRODUCT_CATEGORY; break;
                case "WORKING_STATUS": typeGroup = TypeVO.TypeGroup.WORKING_STATUS; break;
                case "INST_UNIT_SPEC": typeGroup = TypeVO.TypeGroup.INST_UNIT_SPEC; break;
                case "TMCONFIG": typeGroup = TypeVO.TypeGroup.TMCONFIG; break;
                case "STATEMACHINE_TENDERS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_TENDERS; break;
                case "STATEMACHINE_OFFERS": typeGroup = TypeVO.TypeGroup.STATEMACHINE_OFFERS; break;
                case "CONTAINER_TYPES": typeGroup = TypeVO.TypeGroup.CONTAINER_TYPES; break;
                case "STATEMACHINE_G2NDISCOUNT": typeGroup = TypeVO.TypeGroup.STATEMACHINE_G2NDISCOUNT; break;
                case "G2NDISCOUNT_TYPE": typeGroup = TypeVO.TypeGroup.G2NDISCOUNT_TYPE; break;
                case "LEGAL_ENTITY": typeGroup = TypeVO.TypeGroup.LEGAL_ENTITY; break;
                case "STATEMACHINE_G2N_TEMPLATE": typeGroup = TypeVO.TypeGroup.STATEMACHINE_G2N_TEMPLATE; break;
                case "TO_ITEM_GROUPS": typeGroup = TypeVO.TypeGroup.TO_ITEM_GROUPS; break;
                case "SALESPLAN": typeGroup = TypeVO.TypeGroup.SALESPLAN; break;
                case "JOBSTATUS": typeGroup = TypeVO.TypeGroup.JOBSTATUS; break;
                case "ACTIVITYSTATE_TYPE": typeGroup = TypeVO.TypeGroup.ACTIVITYSTATE_TYPE; break;
                case "TO_PLATFORM_TYPES": typeGroup = TypeVO.TypeGroup.TO_PLATFORM_TYPES; break;
                // Unknown keys become OTHER. mapTypeGroupVO has no class for OTHER, so such rows
                // cannot be turned into a typed value object.
                default: typeGroup = TypeVO.TypeGroup.OTHER; break;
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
            string typeGroup;
            switch (pGroupEnum)
            {
                case TypeVO.TypeGroup.INSTITUTION: typeGroup = "INSTITUTION"; break;
                case TypeVO.TypeGroup.ADDRESS: typeGroup = "ADDRESS"; break;
                case TypeVO.TypeGroup.INSTUNIT: typeGroup = "INSTUNIT"; break;
                case TypeVO.TypeGroup.PERSON: typeGroup = "PERSON"; break;
                case TypeVO.TypeGroup.ACTIVITY: typeGroup = "ACTIVITY"; break;
                case TypeVO.TypeGroup.NOTE: typeGroup = "NOTE"; break;
                case TypeVO.TypeGroup.UPDATEREQUEST: typeGroup = "UPDATEREQUEST"; break;
                case TypeVO.TypeGroup.PRODUCT: typeGroup = "PRODUCT"; break;
                case TypeVO.TypeGroup.BRAND: typeGroup = "BRAND"; break;
                case TypeVO.TypeGroup.EDENTRY: typeGroup = "EDENTRY"; break;
                case TypeVO.TypeGroup.COATTACH: typeGroup = "COATTACH"; break;
                case TypeVO.TypeGroup.STATEMACHINE_CONTRACTS: typeGroup = "STATEMACHINE_CONTRACTS"; break;
                case TypeVO.TypeGroup.COTYPE: typeGroup = "COTYPE"; break;
                case TypeVO.TypeGroup.COENTRYREASONFOR: typeGroup = "COENTRYREASONFOR"; break;
                case TypeVO.TypeGroup.RATING: typeGroup = "RATING"; break;
                case TypeVO.TypeGroup.BINARYDATA: typeGroup = "BINARYDATA"; break;
                case TypeVO.TypeGroup.SEARCH_FILTER: typeGroup = "SEARCH_FILTER"; break;
                case TypeVO.TypeGroup.HP_SECTION: typeGroup = "HP_SECTION"; break;
                case TypeVO.TypeGroup.PASSWORDEXPIRY: typeGroup = "PASSWORDEXPIRY"; break;
                case TypeVO.TypeGroup.SEARCH_CONFIG: typeGroup = "SEARCH_CONFIG"; break;
                case TypeVO.TypeGroup.WAREHOUSE: typeGroup = "WAREHOUSE"; break;
                case TypeVO.TypeGroup.HOMEPAGELINK: typeGroup = "HOMEPAGELINK"; break;
                case TypeVO.TypeGroup.HPLAYOUTWINDOWTYPE: typeGroup = "HPLAYOUTWINDOWTYPE"; break;
                case TypeVO.TypeGroup.TASK_CATEGORY: typeGroup = "TASK_CATEGORY"; break;
                case TypeVO.TypeGroup.PRODUCTPRICE: typeGroup = "PRODUCTPRICE"; break;
                case TypeVO.TypeGroup.PAYMENTTYPE: typeGroup = "PAYMENTTYPE"; break;
                case TypeVO.TypeGroup.REPORTTYPE: typeGroup = "REPORTTYPE"; break;
                case TypeVO.TypeGroup.AUDIT_STATUS: typeGroup = "AUDIT_STATUS"; break;
                case TypeVO.TypeGroup.ACTION_TYPE: typeGroup = "ACTION_TYPE"; break;
                case TypeVO.TypeGroup.APPLICATION_TYPE: typeGroup = "APPLICATION_TYPE"; break;
                case TypeVO.TypeGroup.APPLICATION_INSTANCE: typeGroup = "APPLICATION_INSTANCE"; break;
                case TypeVO.TypeGroup.SECTION_TYPE: typeGroup = "SECTION_TYPE"; break;
                case TypeVO.TypeGroup.UPITEM_TYPE: typeGroup = "UPITEM_TYPE"; break;
                case TypeVO.TypeGroup.STATEMACHINE_TRANSFERORDERS: typeGroup = "STATEMACHINE_TRANSFERORDERS"; break;
                case TypeVO.TypeGroup.FUELTYPE: typeGroup = "FUELTYPE"; break;
                case TypeVO.TypeGroup.TO_TEMPLATES: typeGroup = "TO_TEMPLATES"; break;
                case TypeVO.TypeGroup.TO_ITEM_TYPES: typeGroup = "TO_ITEM_TYPES"; break;
                case TypeVO.TypeGroup.TO_ITEM_GROUPS: typeGroup = "TO_ITEM_GROUPS"; break;
                case TypeVO.TypeGroup.PROD_GROUP_TYPE: typeGroup = "PROD_GROUP_TYPE"; break;
                case TypeVO.TypeGroup.CO_VALIDATION_TYPE: typeGroup = "CO_VALIDATION_TYPE"; break;
                case TypeVO.TypeGroup.CO_WRITETROUGH_TYPE: typeGroup = "CO_WRITETROUGH_TYPE"; break;
                case TypeVO.TypeGroup.QUESTSECTION_TYPE: typeGroup = "QUESTSECTION_TYPE"; break;
                case TypeVO.TypeGroup.QUESTION_TYPE: typeGroup = "QUESTION_TYPE"; break;
                case TypeVO.TypeGroup.UP_GROUP_TYPE: typeGroup = "UP_GROUP_TYPE"; break;
                case TypeVO.TypeGroup.TO_MOTIVATIONS: typeGroup = "TO_MOTIVATIONS"; break;
                case TypeVO.TypeGroup.TO_FSM_TYPES: typeGroup = "TO_FSM_TYPES"; break;
                case TypeVO.TypeGroup.TO_PAYMENT_TYPES: typeGroup = "TO_PAYMENT_TYPES"; break;
                case TypeVO.TypeGroup.TO_CHANNEL_TYPES: typeGroup = "TO_CHANNEL_TYPES"; break;
                case TypeVO.TypeGroup.TO_PLATFORM_TYPES: typeGroup = "TO_PLATFORM_TYPES"; break;
                case TypeVO.TypeGroup.PRINT_TEMPLATE: typeGroup = "PRINT_TEMPLATE"; break;
                case TypeVO.TypeGroup.PRINT_TEMPLATES: typeGroup = "PRINT_TEMPLATES"; break;
                case TypeVO.TypeGroup.EVENTS: typeGroup = "EVENTS"; break;
                case TypeVO.TypeGroup.STATEMACHINE_EVENTREQUESTS: typeGroup = "STATEMACHINE_EVENTREQUESTS"; break;
                case TypeVO.TypeGroup.STATEMACHINE_EVENTS: typeGroup = "STATEMACHINE_EVENTS"; break;
                case TypeVO.TypeGroup.PERIOD_TYPE: typeGroup = "PERIOD_TYPE"; break;
                case TypeVO.TypeGroup.DATACHECK_SCHEDULE: typeGroup = "DATACHECK_SCHEDULE"; break;
                case TypeVO.TypeGroup.NOTIF_TEMPLATE: typeGroup = "NOTIF_TEMPLATE"; break;
                case TypeVO.TypeGroup.DISTRIBUTOR_TYPE: typeGroup = "DISTRIBUTOR_TYPE"; break;
                case TypeVO.TypeGroup.SALES_DISCOUNT: typeGroup = "SALES_DISCOUNT"; break;
                case TypeVO.TypeGroup.STATEMACHINE_ACTIVITY: typeGroup = "STATEMACHINE_ACTIVITY"; break;
                case TypeVO.TypeGroup.CATCHMENT_TYPE: typeGroup = "CATCHMENT_TYPE"; break;
                case TypeVO.TypeGroup.COMMISSION_TYPE: typeGroup = "COMMISSION_TYPE"; break;
                case TypeVO.TypeGroup.QUESTIONAIRE_TYPES: typeGroup = "QUESTIONAIRE_TYPES"; break;
                case TypeVO.TypeGroup.DOSAGE_FORM: typeGroup = "DOSAGE_FORM"; break;
                case TypeVO.TypeGroup.TITLE_BEFORE_NAME: typeGroup = "TITLE_BEFORE_NAME"; break;
                case TypeVO.TypeGroup.TITLE_AFTER_NAME: typeGroup = "TITLE_AFTER_NAME"; break;
                case TypeVO.TypeGroup.ATC_CODE: typeGroup = "ATC_CODE"; break;
                case TypeVO.TypeGroup.PRODUCT_CATEGORY: typeGroup = "PRODUCT_CATEGORY"; break;
                case TypeVO.TypeGroup.WORKING_STATUS: typeGroup = "WORKING_STATUS"; break;
                case TypeVO.TypeGroup.INST_UNIT_SPEC: typeGroup = "INST_UNIT_SPEC"; break;
                case TypeVO.TypeGroup.TMCONFIG: typeGroup = "TMCONFIG"; break;
                case TypeVO.TypeGroup.STATEMACHINE_TENDERS: typeGroup = "STATEMACHINE_TENDERS"; break;
                case TypeVO.TypeGroup.STATEMACHINE_OFFERS: typeGroup = "STATEMACHINE_OFFERS"; break;
                case TypeVO.TypeGroup.CONTAINER_TYPES: typeGroup = "CONTAINER_TYPES"; break;
                case TypeVO.TypeGroup.STATEMACHINE_G2NDISCOUNT: typeGroup = "STATEMACHINE_G2NDISCOUNT"; break;
                case TypeVO.TypeGroup.G2NDISCOUNT_TYPE: typeGroup = "G2NDISCOUNT_TYPE"; break;
                case TypeVO.TypeGroup.LEGAL_ENTITY: typeGroup = "LEGAL_ENTITY"; break;
                case TypeVO.TypeGroup.STATEMACHINE_G2N_TEMPLATE: typeGroup = "STATEMACHINE_G2N_TEMPLATE"; break;
                case TypeVO.TypeGroup.CYCLE_PLAN_ITEM_STATES: typeGroup = "CYCLE_PLAN_ITEM_STATES"; break;
                // This key and JobStatus are written in mixed case, unlike the others.
                // mapTypeGroup upper-cases its input, so these strings still map back to SALESPLAN
                // and JOBSTATUS. Save, however, compares against the stored group Key with
                // case-sensitive ==, so the stored key must use this exact casing.
                case TypeVO.TypeGroup.SALESPLAN: typeGroup = "SalesPlan"; break;
                case TypeVO.TypeGroup.JOBSTATUS: typeGroup = "JobStatus"; break;
                case TypeVO.TypeGroup.ACTIVITYSTATE_TYPE: typeGroup = "ACTIVITYSTATE_TYPE"; break;
                // Values without an entry here are sent to the database as "OTHER".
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
            TypeVO typeGroupVO;
            switch (pGroupEnum)
            {
                case TypeVO.TypeGroup.INSTITUTION: typeGroupVO = new InstitutionTypeVO(); break;
                case TypeVO.TypeGroup.ADDRESS: typeGroupVO = new AddressTypeVO(); break;
                case TypeVO.TypeGroup.INSTUNIT: typeGroupVO = new InstitutionUnitTypeVO(); break;
                case TypeVO.TypeGroup.PERSON: typeGroupVO = new PersonTypeVO(); break;
                case TypeVO.TypeGroup.ACTIVITY: typeGroupVO = new ActivityTypeVO(); break;
                case TypeVO.TypeGroup.NOTE: typeGroupVO = new NoteTypeVO(); break;
                case TypeVO.TypeGroup.UPDATEREQUEST: typeGroupVO = new UpdateRequestTypeVO(); break;
                case TypeVO.TypeGroup.PRODUCT: typeGroupVO = new ProductTypeVO(); break;
                case TypeVO.TypeGroup.BRAND: typeGroupVO = new ProductBrandTypeVO(); break;
                case TypeVO.TypeGroup.SEARCH_FILTER: typeGroupVO = new SearchFilterTypeVO(); break;
                case TypeVO.TypeGroup.EDENTRY: typeGroupVO = new EntryTypeVO(); break;
                case TypeVO.TypeGroup.COATTACH: typeGroupVO = new CoAttachTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_CONTRACTS: typeGroupVO = new CoStateTypeVO(); break;
                case TypeVO.TypeGroup.COTYPE: typeGroupVO = new CoTypeVO(); break;
                case TypeVO.TypeGroup.COENTRYREASONFOR: typeGroupVO = new CoEntryAmountForVO(); break;
                case TypeVO.TypeGroup.RATING: typeGroupVO = new RatingTypeVO(); break;
                case TypeVO.TypeGroup.HP_SECTION: typeGroupVO = new HPMessageLocationVO(); break;
                case TypeVO.TypeGroup.PASSWORDEXPIRY: typeGroupVO = new PasswordExpiryTypeVO(); break;
                case TypeVO.TypeGroup.SEARCH_CONFIG: typeGroupVO = new SearchConfigTypeVO(); break;
                case TypeVO.TypeGroup.WAREHOUSE: typeGroupVO = new WarehouseTypeVO(); break;
                case TypeVO.TypeGroup.HOMEPAGELINK: typeGroupVO = new HPLinkTypeVO(); break;
                case TypeVO.TypeGroup.HPLAYOUTWINDOWTYPE: typeGroupVO = new HPLayoutWindowTypeVO(); break;
                case TypeVO.TypeGroup.PRODUCTPRICE: typeGroupVO = new ProductPriceTypeVO(); break;
                case TypeVO.TypeGroup.PAYMENTTYPE: typeGroupVO = new EDPaymentTypeVO(); break;
                case TypeVO.TypeGroup.REPORTTYPE: typeGroupVO = new ReportTypeVO(); break;
                case TypeVO.TypeGroup.APPLICATION_TYPE: typeGroupVO = new ApplicationTypeVO(); break;
                case TypeVO.TypeGroup.APPLICATION_INSTANCE: typeGroupVO = new ApplicationInstanceTypeVO(); break;
                case TypeVO.TypeGroup.ACTION_TYPE: typeGroupVO = new ActionTypeVO(); break;
                case TypeVO.TypeGroup.SECTION_TYPE: typeGroupVO = new SectionTypeVO(); break;
                case TypeVO.TypeGroup.UPITEM_TYPE: typeGroupVO = new UserProfileItemTypeVO(); break;
                case TypeVO.TypeGroup.AUDIT_STATUS: typeGroupVO = new AuditStatusTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_TRANSFERORDERS: typeGroupVO = new TOtemplateInstanceStateTypeVO(); break;
                case TypeVO.TypeGroup.FUELTYPE: typeGroupVO = new FuelTypeVO(); break;
                case TypeVO.TypeGroup.TO_TEMPLATES: typeGroupVO = new TOtemplateTypeVO(); break;
                case TypeVO.TypeGroup.TO_ITEM_TYPES: typeGroupVO = new TOitemTypeVO(); break;
                case TypeVO.TypeGroup.TO_ITEM_GROUPS: typeGroupVO = new TOGroupType(); break;
                case TypeVO.TypeGroup.PROD_GROUP_TYPE: typeGroupVO = new ProductGroupTypeVO(); break;
                case TypeVO.TypeGroup.CO_VALIDATION_TYPE: typeGroupVO = new CoValidationTypeVO(); break;
                case TypeVO.TypeGroup.CO_WRITETROUGH_TYPE: typeGroupVO = new CoWriteThroughTypeVO(); break;
                case TypeVO.TypeGroup.QUESTSECTION_TYPE: typeGroupVO = new TrialSectionTypeVO(); break;
                case TypeVO.TypeGroup.QUESTION_TYPE: typeGroupVO = new TrialQuestionTypeVO(); break;
                case TypeVO.TypeGroup.UP_GROUP_TYPE: typeGroupVO = new UserProfileGroupTypeVO(); break;
                case TypeVO.TypeGroup.TO_MOTIVATIONS: typeGroupVO = new TOTemplateInstanceMotivationTypeVO(); break;
                case TypeVO.TypeGroup.TO_CHANNEL_TYPES: typeGroupVO = new TOTemplateInstanceChannelTypeVO(); break;
                // This group has no class of its own, so it uses the plain base TypeVO.
                case TypeVO.TypeGroup.TO_PLATFORM_TYPES: typeGroupVO = new TypeVO(); break;
                case TypeVO.TypeGroup.TO_FSM_TYPES: typeGroupVO = new TOtemplateFSMTypeVO(); break;
                case TypeVO.TypeGroup.TO_PAYMENT_TYPES: typeGroupVO = new TOTemplateInstancePaymentTypeVO(); break;
                case TypeVO.TypeGroup.PRINT_TEMPLATE: typeGroupVO = new PrintTemplateTypeVO(); break;
                case TypeVO.TypeGroup.PRINT_TEMPLATES: typeGroupVO = new UserProfilePrintTemplateTypeVO(); break;
                case TypeVO.TypeGroup.EVENTS: typeGroupVO = new EventTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_EVENTS: typeGroupVO = new EventStateVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_EVENTREQUESTS: typeGroupVO = new AttendeeRequestStateVO(); break;
                case TypeVO.TypeGroup.NOTIF_TEMPLATE: typeGroupVO = new NotificationTemplateTypeVO(); break;
                case TypeVO.TypeGroup.DATACHECK_SCHEDULE: typeGroupVO = new DataCheckScheduleTypeVO(); break;
                case TypeVO.TypeGroup.DISTRIBUTOR_TYPE: typeGroupVO = new DistributorTypeVO(); break;
                case TypeVO.TypeGroup.PERIOD_TYPE: typeGroupVO = new PeriodTypeVO(); break;
                case TypeVO.TypeGroup.SALES_DISCOUNT: typeGroupVO = new SalesDiscountTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_ACTIVITY: typeGroupVO = new ActivityStateTypeVO(); break;
                case TypeVO.TypeGroup.COMMISSION_TYPE: typeGroupVO = new CommissionTypeVO(); break;
                case TypeVO.TypeGroup.CATCHMENT_TYPE: typeGroupVO = new CatchmentTypeVO(); break;
                case TypeVO.TypeGroup.QUESTIONAIRE_TYPES: typeGroupVO = new StdQuestionaireTypeVO(); break;
                case TypeVO.TypeGroup.DOSAGE_FORM: typeGroupVO = new DosageFormTypeVO(); break;
                case TypeVO.TypeGroup.TITLE_BEFORE_NAME: typeGroupVO = new TitleBeforeNameTypeVO(); break;
                case TypeVO.TypeGroup.TITLE_AFTER_NAME: typeGroupVO = new TitleAfterNameTypeVO(); break;
                case TypeVO.TypeGroup.ATC_CODE: typeGroupVO = new AtcCodeTypeVO(); break;
                case TypeVO.TypeGroup.PRODUCT_CATEGORY: typeGroupVO = new ProductCategoryTypeVO(); break;
                case TypeVO.TypeGroup.WORKING_STATUS: typeGroupVO = new WorkingStatusTypeVO(); break;
                case TypeVO.TypeGroup.INST_UNIT_SPEC: typeGroupVO = new InstitutionUnitSpecializationTypeVO(); break;
                case TypeVO.TypeGroup.TMCONFIG: typeGroupVO = new TMConfigTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_TENDERS: typeGroupVO = new TenderStateVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_OFFERS: typeGroupVO = new OfferStateVO(); break;
                case TypeVO.TypeGroup.CONTAINER_TYPES: typeGroupVO = new ContainerTypeVO(); break;
                case TypeVO.TypeGroup.G2NDISCOUNT_TYPE: typeGroupVO = new G2NDiscountTypeVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_G2NDISCOUNT: typeGroupVO = new G2NDiscountStateTypeVO(); break;
                case TypeVO.TypeGroup.LEGAL_ENTITY: typeGroupVO = new LegalEntityVO(); break;
                case TypeVO.TypeGroup.STATEMACHINE_G2N_TEMPLATE: typeGroupVO = new G2NStateTypeVO(); break;
                case TypeVO.TypeGroup.SALESPLAN: typeGroupVO = new SalesPlanTypeVO(); break;
                // Null here makes PopulateVO throw. In getList it would reach populateVO as a null
                // argument.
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
            foreach (DataColumn col in dr.Table.Columns)
                if (dr[col] != DBNull.Value)
                    switch (col.ColumnName)
                    {
                        case "ID_0023":
                            vo.Id = (Guid)dr[col];
                            break;

                        case "NAME_0023":
                            vo.TypeName = dr[col].ToString();
                            break;

                        case "KEY_0023":
                            vo.TypeKey = dr[col].ToString();
                            break;

                        // Goes through the text form, so any column type whose text is a whole
                        // number works. For example, a stored 5 becomes "5" and then 5. Text that
                        // is not an integer throws FormatException.
                        case "SORDER_0023":
                            vo.SortNo = int.Parse(dr[col].ToString());
                            break;

                        case "ID_0024_BEITYPEGROUP":
                            vo.GroupId = (Guid)dr[col];
                            break;

                    }
        }

        /// <summary>
        /// Fills a TypeGroupVO from a T0024 row with the same rules as populateVO: DBNull and
        /// unknown columns are skipped.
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

                        // Either creator column fills CreatedUser. If a row carries both,
                        // whichever comes later in column order wins.
                        case "ADDUSER_0001":
                        case "ADDUSER_0024":
                            vo.CreatedUser = dr[col].ToString();
                            break;

                    }
                }
        }

        /// <summary>
        /// Builds the correct subclass for a row using the row's own group key. This makes it
        /// usable for result sets that mix several groups. Both failures throw, so callers never
        /// get back an untyped or null object.
        /// </summary>
        public static TypeVO PopulateVO(DataRow row)
        {
            // The concrete class is chosen from KEY_0024, so a row without that column, or with it
            // null, cannot be built.
            if (!row.Table.Columns.Contains("KEY_0024") || row["KEY_0024"] == DBNull.Value)
            {
                throw new KeyNotFoundException("Cannot determine result object type");
            }

            // Two steps: the key string becomes the enum, and the enum becomes a new instance. A
            // key that maps to OTHER, or to a group with no class, gives null.
            TypeVO vo = TypeDO.mapTypeGroupVO(TypeDO.mapTypeGroup(row["KEY_0024"].ToString()));
            if (vo == null)
            {
                throw new NullReferenceException("Cannot determine object type class");
            }

            // Goes through the shared instance because populateVO is an instance method.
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
            List<TypeVO> resList = new List<TypeVO>();
            SqlParameter[] parameters = new SqlParameter[]
            {
                    SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(pTypeGroup))
                    , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, applyOnlyActiveRecords)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, 300);

            if (ds.Tables.Count == 0)
            {
                return resList;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Relies on every returned row having KEY_0024. A missing column throws
                // ArgumentException, and a group without a class gives null here.
                TypeVO vo = (TypeVO)TypeDO.mapTypeGroupVO(TypeDO.mapTypeGroup(dr["KEY_0024"].ToString()));
                populateVO(vo, dr);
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
            List<T> resList = new List<T>();

            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.Char, 500, mapTypeGroupEnum(typeGroup))
                , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, true)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, 300);

            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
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
            List<TypeVO> resList = new List<TypeVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list", null, CommandType.StoredProcedure, 300);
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
        /// List
        /// </summary>
        /// <returns>List(TypeVO)</returns>
        public List<TypeVO> List(string groupKey)
        {
            List<TypeVO> resList = new List<TypeVO>();

            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.Char, 500, groupKey)
                , SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, true)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", parameters
                , CommandType.StoredProcedure, 300);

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
        /// Reads every type group. Save calls this on each save to turn a group key into its id.
        /// </summary>
        public List<TypeGroupVO> ListGroups()
        {
            List<TypeGroupVO> resList = new List<TypeGroupVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0024_BEITYPEGROUP_list", null, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count < 1) { return resList; }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TypeGroupVO vo = new TypeGroupVO();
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
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, pId0023)
            };

            // The object is created before the query, so its concrete class follows pTypeGroup,
            // not the stored row.
            TypeVO vo = TypeDO.mapTypeGroupVO(pTypeGroup);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find", parameters, CommandType.StoredProcedure, 300);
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
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, vo.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find", parameters, CommandType.StoredProcedure, 300);
            if (ds.Tables[0].Rows.Count > 0)
            {
                populateVO(vo, ds.Tables[0].Rows[0]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the enum member's name as the type key. For example, an enum member named ABC
        /// searches KEY_0023 "ABC".
        /// </summary>
        public T FindByKey<T>(Enum en) where T : TypeVO
        {
            return FindByKey<T>(en.ToString());
        }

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
            // An instance is made up front only to read its Group for @KEY_0024. The same object
            // is then filled and returned.
            var res = (T)Activator.CreateInstance(typeof(T));

            var parameters = new List<SqlParameter>();

            // Declared as 20 characters, matching the size Save uses for KEY_0023.
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, key));
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(res.Group)));

            var ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_find_by_Key", parameters.ToArray(), CommandType.StoredProcedure, 300);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return default(T);
            }

            populateVO(res, ds.Tables[0].Rows[0]);
            return res;
        }

        /// <summary>
        /// Async twin of FindByKey with the same rules. It returns null when not found.
        /// ConfigureAwait(false) means the caller's context is not resumed inside this method.
        /// </summary>
        public async Task<T> FindByKeyAsync<T>(string key) where T : TypeVO
        {
            var vo = (T)Activator.CreateInstance(typeof(T));

            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, key));
            parameters.Add(SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, mapTypeGroupEnum(vo.Group)));

            var ds = await SqlHelper.ExecuteDataSetAsync("proc_T0023_BEITYPE_find_by_Key", parameters, CommandType.StoredProcedure, 300).ConfigureAwait(false);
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
            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, vo.Id));

            var groupKey = mapTypeGroupEnum(vo.Group);

            // First throws InvalidOperationException when no group has this exact key. The ==
            // comparison is case-sensitive and ordinal. This runs before any write, so a missing
            // group stops the save without changing data.
            var group = ListGroups().First(g => g.Key == groupKey);

            parameters.Add(SqlHelper.createSqlParameter("@ID_0024_BEITYPEGROUP", SqlDbType.UniqueIdentifier, group.Id));

            parameters.Add(SqlHelper.createSqlParameter("@NAME_0023", SqlDbType.NVarChar, 250, vo.TypeName));

            parameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 20, vo.TypeKey));

            parameters.Add(SqlHelper.createSqlParameter("@SORDER_0023", SqlDbType.Int, vo.SortNo));

            // Recorded as the change user. The field is declared as 50 characters.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0023_BEITYPE_save", parameters.ToArray(), CommandType.StoredProcedure, 300);
        }
    }
}
