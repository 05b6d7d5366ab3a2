/*
 * Registers data-access objects by name in a Spring.NET application context for three areas: cycle
 * plans, gross-to-net discounts and issues. Each static method takes the context and adds one
 * named object per DAO through the fluent RegisterNamed API. Every registration binds the object's
 * SessionFactory property to the object registered as "NHibernateSessionFactory", so all these
 * DAOs share one NHibernate session factory. The three methods touch disjoint names and do not
 * depend on each other.
 */
using Dalnetix.Core.Dao.Hibernate;
using Spring.Context;
using Spring.FluentContext;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
		/// <summary>
		/// Registers six cycle-plan DAOs. Three of them are dedicated DAO classes and three are the
		/// generic HibernateDao closed over a domain type.
		/// </summary>
		public static void Init_dao_cycleplan(IConfigurableApplicationContext ctx)
		{
            //Dalnetix.CyclePlan.Dao
			ctx.RegisterNamed<Dalnetix.CyclePlan.Dao.CyclePlanTemplateDao>("CyclePlanTemplateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			// A domain type with no dedicated DAO class gets a HibernateDao<T> closed over that
			// type, and is registered under its own name like the dedicated classes.
			ctx.RegisterNamed<HibernateDao<Dalnetix.CyclePlan.Domain.UserCyclePlanItem>>("UserCyclePlanItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<HibernateDao<Dalnetix.CyclePlan.Domain.UserCyclePlanItemHistory>>("UserCyclePlanItemHistoryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			// This is the only registration in the file with a second dependency: SqlRunnerDao is
			// bound to the object named "SQLRunnerDao". The name string must match that
			// registration exactly as written, and its casing differs from the property name.
			ctx.RegisterNamed<Dalnetix.CyclePlan.Dao.UserCyclePlanDao>("UserCyclePlanDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory").BindProperty(x => x.SqlRunnerDao).ToRegistered("SQLRunnerDao");
			ctx.RegisterNamed<Dalnetix.CyclePlan.Dao.VisitFrequencyPlanDao>("VisitFrequencyPlanDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ctx.RegisterNamed<HibernateDao<Dalnetix.CyclePlan.Domain.CallRate>>("CallRateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
		}  

		/// <summary>
		/// Registers thirteen gross-to-net DAOs, each wired only to the shared session factory. Ten
		/// are dedicated DAO classes; the distribution-instance, state-log and print-template
		/// entities use the generic HibernateDao.
		/// </summary>
		public static void Init_dao_g2n(IConfigurableApplicationContext ctx)
		{
			//Dalnetix.GrossToNet.Dao
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NDiscountDao>("G2NDiscountDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ctx.RegisterNamed<HibernateDao<Dalnetix.GrossToNet.Domain.G2NDiscountDistribInst>>("G2NDiscountDistribInstDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NDiscountItemDao>("G2NDiscountItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NDiscountBoundaryDao>("G2NDiscountBoundaryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<HibernateDao<Dalnetix.GrossToNet.Domain.G2NDiscountStateLog>>("G2NDiscountStateLogDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.GrossToNetResultDao>("GrossToNetResultDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NTemplateDao>("G2NTemplateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NTemplatePrivilegeDao>("G2NTemplatePrivilegeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NTemplateChainDao>("G2NTemplateChainDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NTemplateBoundaryDao>("G2NTemplateBoundaryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<HibernateDao<Dalnetix.GrossToNet.Domain.G2NPrintTemplate>>("G2NPrintTemplateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NDiscountCommentDao>("G2NDiscountCommentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
            ctx.RegisterNamed<Dalnetix.GrossToNet.Dao.G2NDiscountCollisionDao>("G2NDiscountCollisionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        }

		/// <summary>
		/// Registers four issue DAOs, all dedicated classes whose only bound dependency is the
		/// shared session factory.
		/// </summary>
		public static void Init_dao_issues(IConfigurableApplicationContext ctx)
		{
			//Dalnetix.Issues.Dao
			ctx.RegisterNamed<Dalnetix.Issues.Dao.IssueDao>("IssueDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.Issues.Dao.IssueCommentDao>("IssueCommentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.Issues.Dao.IssueLinkDao>("IssueLinkDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
			ctx.RegisterNamed<Dalnetix.Issues.Dao.IssueStateLogDao>("IssueStateLogDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
		}
    }
}
