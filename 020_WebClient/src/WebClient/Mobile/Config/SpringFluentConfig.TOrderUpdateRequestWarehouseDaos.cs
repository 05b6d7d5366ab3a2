/*
 * Registers the NHibernate-backed data access objects for the order, update-request and warehouse
 * areas in a Spring application context, each under a fixed object name. The three static methods
 * each take the context to fill in and only add registrations. Every registration binds the
 * object's SessionFactory property to the object registered as "NHibernateSessionFactory", so all
 * these DAOs share one session factory. The DAOs do not reference one another, so their order
 * within a method carries no dependency.
 */
using Welvolor.Dalnetix.Common;
using Dalnetix.Common.Business;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Values;
using Dalnetix.Notification;
using Dalnetix.StateMachine.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Hibernate;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.UpdateRequest.Dao.Hibernate;
using Dalnetix.Common.Service.Contract;

using Dalnetix.TOrder.Dao.Hibernate;
using Spring.FluentContext;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Adds the order-area DAOs, plus distributor, stock, sales discount and print template
        /// DAOs, to the given context. Each call returns a fluent registration whose
        /// BindProperty/ToRegistered pair injects the session factory by name instead of by a
        /// direct object.
        /// </summary>
        public static void Init_dao_torder(Spring.Context.IConfigurableApplicationContext ctx)
        {
            // The string passed to RegisterNamed is the name other code uses to look the object
            // up, so changing it also changes what those lookups must ask for.
            ContextRegistrations.RegisterNamed<ToTemplateDao>(ctx, "ToTemplateDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<ToTemplatePrivilegeDao>(ctx, "ToTemplatePrivilegeDao")
                 .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<ToInstanceDao>(ctx, "ToInstanceDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<ToItemDao>(ctx, "ToItemDao")
                 .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // Where no dedicated DAO class is used, the generic HibernateDao is closed over the
            // entity type, here ToValue, and registered under its own name, so one DAO class can
            // serve several entities.
            ContextRegistrations.RegisterNamed<HibernateDao<Dalnetix.TOrder.Dao.Contract.Domain.ToValue>>(ctx, "ToValueDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<HibernateDao<Dalnetix.TOrder.Dao.Contract.Domain.ToInstanceState>>(ctx, "ToInstanceStateDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // The distributor, stock and sales discount DAOs follow the same pattern: a named
            // registration whose session factory is the shared "NHibernateSessionFactory" object.
            ContextRegistrations.RegisterNamed<DistributorDao>(ctx, "DistributorDao")
                 .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<StockInfoDao>(ctx, "StockInfoDao")
                 .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<StockInfoMinimumDao>(ctx, "StockInfoMinimumDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<DistributorInstitutionCodeDao>(ctx, "DistributorInstitutionCodeDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<SalesDiscountTorelDao>(ctx, "SalesDiscountTorelDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<SalesDiscountDao>(ctx, "SalesDiscountDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // Generic HibernateDao again, closed over ToPrintTemplate, following the same pattern
            // as the ToValue and ToInstanceState registrations.
            ContextRegistrations.RegisterNamed<HibernateDao<Dalnetix.TOrder.Dao.Contract.Domain.ToPrintTemplate>>(ctx, "ToPrintTemplateDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<DistributorInstitutionCodeChainDao>(ctx, "DistributorInstitutionCodeChainDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<ToTemplateDistributorDao>(ctx, "ToTemplateDistributorDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<ToValueDeliveryDao>(ctx, "ToValueDeliveryDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // The reference name "NHibernateSessionFactory" must exactly match the session
            // factory's own registration; every binding in this file uses the same string.
            ContextRegistrations.RegisterNamed<ToAttachmentDao>(ctx, "ToAttachmentDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        }

        /// <summary>
        /// Registers the single DAO used for update requests, following the same session factory
        /// binding.
        /// </summary>
        public static void Init_dao_updateRequest(Spring.Context.IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<UpdateRequestDao>(ctx, "UpdateRequestDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        }

        /// <summary>
        /// Adds the warehouse-area DAOs, covering warehouses, operations, transactions, their
        /// items, targets and attachments.
        /// </summary>
        public static void Init_dao_warehouse(Spring.Context.IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<WarehouseDao>(ctx, "WarehouseDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // WarehouseOperation and, further down, WarehouseTransactionTarget have no dedicated
            // DAO class here, so each uses the generic HibernateDao closed over its entity type.
            ContextRegistrations.RegisterNamed<HibernateDao<Dalnetix.Warehouse.Dao.Contract.Domain.WarehouseOperation>>(ctx, "WarehouseOperationDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<WarehouseTransactionItemDao>(ctx, "WarehouseTransactionItemDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<WarehouseTransactionDao>(ctx, "WarehouseTransactionDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ContextRegistrations.RegisterNamed<HibernateDao<Dalnetix.Warehouse.Dao.Contract.Domain.WarehouseTransactionTarget>>(ctx, "WarehouseTransactionTargetDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            // The attachment DAO is registered last, but order within the method does not matter
            // because none of these objects depends on another DAO.
            ContextRegistrations.RegisterNamed<WarehouseTransactionAttachmentDao>(ctx, "WarehouseTransactionAttachmentDao")
                .BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        }
    }
}
