/*
 * Registers the contract-area data access objects in a Spring application context, each under a
 * fixed name and each given the object registered as "NHibernateSessionFactory" as its
 * SessionFactory. A few of these objects also receive other registered objects by name, and those
 * names are what link them: ContractDao takes CoStateDao, CoGroupBoxDao takes ContractDao, and
 * CoValueDao takes CoValueHistoryDao. Where there is no dedicated DAO class, the generic
 * HibernateDao closed over a domain type is registered instead.
 */
namespace WebClient.Mobile.Config;
using Spring.FluentContext;

public partial class SpringFluentConfig
{
    /// <summary>
    /// ContractDao refers to "CoStateDao" before CoStateDao is registered further down, so each
    /// binding records a registered name rather than taking an instance that has already been
    /// built.
    /// </summary>
    public static void Init_dao_contract(Spring.Context.IConfigurableApplicationContext ctx)
    {
        // "DBSettingsProvider" and "ExtraDataDao" are not registered in this method, so they
        // resolve only if another registration in the same context supplies those names. The
        // compiler does not check any of these strings, so a misspelt name is not caught when the
        // code is built.
        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.ContractDao>(ctx, "ContractDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

             .BindProperty(x => x.DBSettings).ToRegistered("DBSettingsProvider")

             .BindProperty(x => x.ExtraDataDao).ToRegistered("ExtraDataDao")

             .BindProperty(x => x.CoStateDao).ToRegistered("CoStateDao")

             ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.CoFieldDao>(ctx, "CoFieldDao")
             .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")
             ;

        // CoGroupBoxDao depends on the "ContractDao" name registered above, so renaming that
        // registration means changing both strings.
        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.CoGroupBoxDao>(ctx, "CoGroupBoxDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            .BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
            ;

        // Each generic registration is a different closed type, such as
        // HibernateDao<CoFieldValueList>, and callers look it up by the name given here.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Contract.Dao.Contract.Domain.CoFieldValueList>>(ctx, "CoFieldValueListDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Contract.Dao.Contract.Domain.CoEntry>>(ctx, "CoEntryDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        // This is the "CoStateDao" registration that ContractDao's CoStateDao property is bound
        // to.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Contract.Dao.Contract.Domain.CoState>>(ctx, "CoStateDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        // CoValueDao gets the "CoValueHistoryDao" object, which is registered just below.
        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.CoValueDao>(ctx, "CoValueDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            .BindProperty(x => x.CoValueHistoryDao).ToRegistered("CoValueHistoryDao")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.CoValueHistoryDao>(ctx, "CoValueHistoryDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.ContractTemplateDao>(ctx, "ContractTemplateDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.CoAttachmentDao>(ctx, "CoAttachmentDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.ContractCommissionDao>(ctx, "ContractCommissionDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.Hibernate.ContractNoteDao>(ctx, "ContractNoteDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;


        // CoTypeDetailDao, CoTypeInGroupDao and CLMAttachmentDao come from the
        // Dalnetix.Contract.Dao namespace, not its Hibernate sub-namespace, but they are wired
        // with the same session factory.
        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.CoTypeDetailDao>(ctx, "CoTypeDetailDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        // This is a generic registration for group box visibility entries and needs only the
        // session factory.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Contract.Dao.Contract.Domain.CoGroupBoxVisibility>>(ctx, "CoGroupBoxVisibilityDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Contract.Dao.Contract.Domain.CoFieldGroupBox>>(ctx, "CoFieldGroupBoxDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.CoTypeInGroupDao>(ctx, "CoTypeInGroupDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

        ContextRegistrations.RegisterNamed<Dalnetix.Contract.Dao.CLMAttachmentDao>(ctx, "CLMAttachmentDao")

            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")

            ;

    }
}
