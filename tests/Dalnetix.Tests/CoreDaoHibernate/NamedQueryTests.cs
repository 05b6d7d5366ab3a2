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
    public void Client_mappings_define_the_named_queries_the_daos_call_with_their_parameters()
    {
        // Mapping assemblies and settings of the client's Spring configuration (SpringFluentConfig,
        // Init_dao); the dialect's keywords are not read from a database.
        var config = new SessionFactoryObject
        {
            FluentNhibernateMappingAssemblies = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
                "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate",
                "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues", "Dalnetix.Resources", "Dalnetix.Social.Service"]
        }.Configure(new Configuration().SetProperties(new Dictionary<string, string>
        {
            {"dialect", "NHibernate.Spatial.Dialect.MsSql2012GeographyDialect,NHibernate.Spatial.MsSql"},
            {"connection.driver_class", "NHibernate.Driver.MicrosoftDataSqlClientDriver"},
            {"proxyfactory.factory_class", typeof(Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory).AssemblyQualifiedName},
            {"hbm2ddl.keywords", "none"}
        }));

        // Building the factory compiles the HQL queries against the mappings.
        using var factory = config.BuildSessionFactory();

        // Each name the DAOs and event listeners call (GetNamedQuery) with the parameters they set; README names
        // those no mapping defines yet.
        var called = new Dictionary<string, string[]>
        {
            ["RefreshForSync"] = ["id", "idtab", "user", "sync", "flag"],
            ["RolesForUser"] = ["id"],
            ["UsersForRole"] = ["id"],
            ["GroupsForUser"] = ["id"],
            ["UsersInGroup"] = ["id"],
            ["DataOwners"] = ["roledefinitionid", "ownerid", "watcherid", "referencedid"],
            ["DataOwnersByRoleInstance"] = ["roleid", "ownerid", "watcherid", "referencedid"],
            ["DataOwnersListUsersForRole"] = ["rolesIdList", "watcherid"],
            ["ChainProvider"] = ["institutionid"],
            ["ListContractTemplatesByRolesAndStates"] = ["stateId", "typeId", "manufacturerId", "roleList"],
            ["ListAllCoFieldsForContractList"] = ["contractList"],
            ["ListCoGroupBoxForStateAndRights"] = ["contract", "roles", "costate", "cotype"],
            ["MergePersons"] = ["personToLive", "personToDie"],
            ["MergeInstitutions"] = ["institutionToLive", "institutionToDie"],
            ["proc_rep_ope_StockInfo"] = ["institutionId"]
        };
        using var session = factory.OpenSession();
        Assert.All(called, c => Assert.Equal(c.Value.Order(), session.GetNamedQuery(c.Key).NamedParameters.Order()));
    }
}
