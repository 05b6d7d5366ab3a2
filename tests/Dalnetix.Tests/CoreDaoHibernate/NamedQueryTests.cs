using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Cfg;

namespace Dalnetix.Tests.CoreDaoHibernate;

public class NamedQueryTests
{
    // PostProcessConfiguration is what the session factory object runs on its configuration.
    private sealed class SessionFactoryObject : FluentHibernateLocalSessionFactoryObject
    {
        public Configuration Configure(Configuration config)
        {
            PostProcessConfiguration(config);
            return config;
        }
    }

    [Fact]
    public void Client_mappings_define_every_named_query_the_daos_call()
    {
        // Mapping assemblies and settings of the client's Spring configuration (SpringFluentConfig,
        // Init_dao); the dialect's keywords are not read from a database.
        var config = new SessionFactoryObject
        {
            FluentNhibernateMappingAssemblies = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
                "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate",
                "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues", "Dalnetix.Resources", "Dalnetix.Social.Service"]
        }.Configure(new Configuration().AddProperties(new Dictionary<string, string>
        {
            {"dialect", "NHibernate.Spatial.Dialect.MsSql2012GeographyDialect,NHibernate.Spatial.MsSql"},
            {"connection.driver_class", "NHibernate.Driver.MicrosoftDataSqlClientDriver"},
            {"proxyfactory.factory_class", typeof(Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory).AssemblyQualifiedName},
            {"hbm2ddl.keywords", "none"}
        }));

        // Building the factory compiles the HQL queries against the mappings.
        using var factory = config.BuildSessionFactory();

        // The names the DAOs and event listeners call (GetNamedQuery); README names those no mapping defines yet.
        string[] called = ["RefreshForSync", "RolesForUser", "UsersForRole", "GroupsForUser", "UsersInGroup", "DataOwners",
            "DataOwnersByRoleInstance", "DataOwnersListUsersForRole", "ChainProvider", "ListContractTemplatesByRolesAndStates",
            "ListAllCoFieldsForContractList", "ListCoGroupBoxForStateAndRights", "MergePersons", "MergeInstitutions", "proc_rep_ope_StockInfo"];
        Assert.Empty(called.Where(n => !config.NamedQueries.ContainsKey(n) && !config.NamedSQLQueries.ContainsKey(n)));
    }
}
