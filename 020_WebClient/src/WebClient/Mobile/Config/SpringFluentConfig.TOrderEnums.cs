/*
 * Registers, in the Spring.NET application context passed in, a set of lookup tables and the data
 * adapters that fill them with rows. Most table objects get an adapter as DataAdapter and the
 * shared "IEnumerationTableCache" as Cache. Each adapter in turn gets the DAOs, services or helper
 * it reads from. Data thus moves from a DAO or service through an adapter into a table. Every link
 * is made by object name, and the method only adds named registrations to the context.
 */
using Spring.Context;
using Spring.FluentContext;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Helper;
using Dalnetix.TOrder.Service.ET;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        
        /// <summary>
        /// Registers the transfer-order lookup tables and the adapters that fill them. Each table
        /// names its adapter by string, so a renamed adapter must be renamed at both ends or the
        /// binding will not resolve. The order of registration does not matter here, because the
        /// bindings refer to objects by name. "IEnumerationTableCache", "DramerexTypeDao",
        /// "SecurityService" and the other DAOs and services are registered outside this method.
        /// </summary>
        public static void Init_enums_torder(IConfigurableApplicationContext ctx)
        {
            // The adapter named here is the DramerexTypeEnumDataAdapter registered further down
            // with GroupKey "TO_TEMPLATES", so this table holds the rows of that group.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<TransferOrderTypes>(ctx, "TransferOrderTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("TransferOrderTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Filled by the DramerexTypeEnumDataAdapter instance whose GroupKey is
            // "STATEMACHINE_TRANSFERORDERS".
            Spring.FluentContext.ContextRegistrations.RegisterNamed<TransferOrderStates>(ctx, "TransferOrderStates")
                .BindProperty(x => x.DataAdapter).ToRegistered("TransferOrderStatesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Its adapter is registered directly below and reads through "DistributorDao" rather
            // than the shared Dramerex type DAO.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Distributors>(ctx, "Distributors")
                .BindProperty(x => x.DataAdapter).ToRegistered("DistributorsAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Unlike most adapters in this method, this one is given no Cache binding, only its
            // DAO.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DistributorsEnumDataAdapter>(ctx, "DistributorsAdapter")
                            .BindProperty(x => x.DistributorDao).ToRegistered("DistributorDao");

            // "DistributorTypesAdapter" is not registered in this method, so the context must hold
            // an object of exactly that name for this binding to resolve.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DistributorTypes>(ctx, "DistributorTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("DistributorTypesAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Filled by SalesDiscountProfileDataAdapter, which reads through the same
            // "SalesDiscountTorelDao" as the special-offers adapter.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SalesDiscountProfiles>(ctx, "SalesDiscountProfiles")
                .BindProperty(x => x.DataAdapter).ToRegistered("SalesDiscountProfileDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Its adapter draws on the dynamic-values and security services, not on a DAO.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<InstitutionSalesDiscountProfiles>(ctx, "InstitutionSalesDiscountProfiles")
                .BindProperty(x => x.DataAdapter).ToRegistered("InstitutionSalesDiscountProfilesDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Paired with ToTemplateDistributorDataAdapter, which is registered last in this
            // method.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<ToTemplateDistributors>(ctx, "ToTemplateDistributors")
                .BindProperty(x => x.DataAdapter).ToRegistered("ToTemplateDistributorDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Filled by SpecialOffersDataAdapter, which also needs "SpecialOffersHelper" to be
            // registered.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SpecialOffers>(ctx, "SpecialOffers")
                .BindProperty(x => x.DataAdapter).ToRegistered("SpecialOffersDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // "MotivationsDataAdapter" is not registered in this method, so an object of that
            // exact name has to exist in the context.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Motivations>(ctx, "Motivations")
                .BindProperty(x => x.DataAdapter).ToRegistered("MotivationsDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // As with the motivations table, "OrderPaymentTypesDataAdapter" has to be registered
            // under this exact name elsewhere in the context.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<OrderPaymentTypes>(ctx, "OrderPaymentTypes")
                .BindProperty(x => x.DataAdapter).ToRegistered("OrderPaymentTypesDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // The adapter named here is the DramerexTypeEnumDataAdapter with GroupKey
            // "TO_DELIVERY_STATE" registered just below.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DeliveryStates>(ctx, "DeliveryStates")
                .BindProperty(x => x.DataAdapter).ToRegistered("DeliveryStatesDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // Three tables share DramerexTypeEnumDataAdapter and differ only in GroupKey. Each one
            // needs its own named instance, because a shared one would hand every table the same
            // group. The GroupKey string must match the group stored in the data, or the table
            // loads with no rows.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "DeliveryStatesDataAdapter")
                .BindProperty(x => x.GroupKey).ToValue("TO_DELIVERY_STATE")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // The name given here is the one the TransferOrderTypes table binds as its
            // DataAdapter.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "TransferOrderTypesAdapter")
                .BindProperty(x => x.GroupKey).ToValue("TO_TEMPLATES")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // The name given here is the one the TransferOrderStates table binds as its
            // DataAdapter.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DramerexTypeEnumDataAdapter>(ctx, "TransferOrderStatesAdapter")
                .BindProperty(x => x.GroupKey).ToValue("STATEMACHINE_TRANSFERORDERS")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // The helper is registered with no properties bound, and only SpecialOffersDataAdapter
            // refers to it by this name.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SpecialOffersHelper>(ctx, "SpecialOffersHelper");

            // This adapter and SalesDiscountProfileDataAdapter both bind "SalesDiscountTorelDao",
            // so the two adapters use the same DAO object.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SpecialOffersDataAdapter>(ctx, "SpecialOffersDataAdapter")
                                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                                .BindProperty(x => x.SalesDiscountTorelDao).ToRegistered("SalesDiscountTorelDao")
                                .BindProperty(x => x.SpecialOffersHelper).ToRegistered("SpecialOffersHelper");


            // Only the DAO is bound here, with no Cache, so any cache use inside the adapter
            // cannot come from this registration.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SalesDiscountProfileDataAdapter>(ctx, "SalesDiscountProfileDataAdapter")
                            .BindProperty(x => x.SalesDiscountTorelDao).ToRegistered("SalesDiscountTorelDao");

            // The property is named DFService but is bound to the object
            // "MaintainDynamicValuesService", so a rename of that service must change this string
            // rather than the property name.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<InstitutionSalesDiscountProfilesDataAdapter>(ctx, "InstitutionSalesDiscountProfilesDataAdapter")
                                                            .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                                                            .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
                                                            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // Table for print templates; its adapter is registered immediately below.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<ToPrintTemplates>(ctx, "ToPrintTemplates")
                                .BindProperty(x => x.DataAdapter).ToRegistered("ToPrintTemplatesDataAdapter")
                                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            // This adapter binds "CacheService" instead of the "IEnumerationTableCache" given to
            // the other adapters. It reads from two DAOs, one for templates and one for print
            // templates.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<ToPrintTemplatesDataAdapter>(ctx, "ToPrintTemplatesDataAdapter")
                                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                                .BindProperty(x => x.ToTemplateDao).ToRegistered("ToTemplateDao")
                                .BindProperty(x => x.ToPrintTemplateDao).ToRegistered("ToPrintTemplateDao");

            // Gets the shared enumeration cache plus its own DAO, and serves the
            // ToTemplateDistributors table registered earlier.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<ToTemplateDistributorDataAdapter>(ctx, "ToTemplateDistributorDataAdapter")
                                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
                                .BindProperty(x => x.ToTemplateDistributorDao).ToRegistered("ToTemplateDistributorDao");
        }
        
    }
}
