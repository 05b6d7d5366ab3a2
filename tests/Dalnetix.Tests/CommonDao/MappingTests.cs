/*
 * Builds NHibernate mappings without a database. MappingTests builds a Fluent NHibernate
 * configuration from three mapping assemblies and checks that all mappings bind. DaoQueryTests
 * builds a session factory once, lazily, from the client's mapping assembly list over EmptyDriver,
 * whose commands record their SQL text and read no rows, so DAO methods run for real. Tests then
 * assert on the recorded SQL or on collection key columns. Dao<T>() clears the shared SQL list
 * before creating each DAO, so a test reads only its own statements.
 */
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using FluentNHibernate.Conventions.Helpers;

namespace Dalnetix.Tests.CommonDao;

public class MappingTests
{
    [Fact]
    public void Common_transfer_order_and_warehouse_mappings_build_with_every_association_mapped()
    {
        var assemblies = new[]
        {
            typeof(Dalnetix.Common.Dao.Hibernate.UserDao).Assembly,
            typeof(Dalnetix.TOrder.Dao.Hibernate.ToItemDao).Assembly,
            typeof(Dalnetix.Common.Dao.Hiberante.Mapping.WarehouseTransactionMapping).Assembly
        };
        // The connection string is never used, since only the configuration and mappings are built
        // and no session is opened.
        var config = Fluently.Configure()
            .Database(MsSqlConfiguration.MsSql2012.ConnectionString("Server=none"))
            .Mappings(m =>
            {
                foreach (var asm in assemblies)
                    m.FluentMappings.AddFromAssembly(asm).Conventions.Add(DefaultCascade.None());
            })
            .BuildConfiguration();

        // Binding resolves every association and fails if one points at an entity none of the
        // assemblies maps.
        config.BuildMappings();

        Assert.NotNull(config.GetClassMapping(typeof(Dalnetix.Common.Domain.Product)));
        Assert.NotNull(config.GetClassMapping(typeof(Dalnetix.TOrder.Dao.Contract.Domain.ToValue)));
    }
}

/// <summary>
/// The DAOs run on the client's session factory over a driver whose commands keep their SQL and read no rows.
/// </summary>
public class DaoQueryTests
{
    /// <summary>
    /// Keeps the base driver's SQL Server behaviour but swaps in an in-memory connection and
    /// command.
    /// </summary>
    private sealed class EmptyDriver : NHibernate.Driver.MicrosoftDataSqlClientDriver
    {
        /// <summary>
        /// Static and shared by every command; Dao&lt;T&gt;() clears it, and tests in one xUnit
        /// class run one at a time.
        /// </summary>
        public static readonly List<string> Sql = new();
        public override System.Data.Common.DbConnection CreateConnection() => new Connection();
        public override System.Data.Common.DbCommand CreateCommand() => new Command();

        private sealed class Connection : System.Data.Common.DbConnection
        {
            /// <summary>
            /// Open and Close only flip this state; nothing is contacted.
            /// </summary>
            private System.Data.ConnectionState _state;
            public override string ConnectionString { get; set; } = "";
            public override string Database => "";
            public override string DataSource => "";
            public override string ServerVersion => "16.0";
            public override System.Data.ConnectionState State => _state;
            public override void ChangeDatabase(string databaseName) { }
            public override void Close() => _state = System.Data.ConnectionState.Closed;
            public override void Open() => _state = System.Data.ConnectionState.Open;
            /// <summary>
            /// Beginning a transaction throws, so the tested DAO calls must not start one.
            /// </summary>
            protected override System.Data.Common.DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel) => throw new NotSupportedException();
            protected override System.Data.Common.DbCommand CreateDbCommand() => new Command();
        }

        private sealed class Command : System.Data.Common.DbCommand
        {
            /// <summary>
            /// A real SqlCommand is kept only for its parameter collection, which accepts the
            /// SqlParameter objects that CreateDbParameter makes.
            /// </summary>
            private readonly Microsoft.Data.SqlClient.SqlCommand _parameters = new();
            public override string CommandText { get; set; } = "";
            public override int CommandTimeout { get; set; }
            public override System.Data.CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override System.Data.UpdateRowSource UpdatedRowSource { get; set; }
            protected override System.Data.Common.DbConnection DbConnection { get; set; }
            protected override System.Data.Common.DbParameterCollection DbParameterCollection => _parameters.Parameters;
            protected override System.Data.Common.DbTransaction DbTransaction { get; set; }
            public override void Cancel() { }
            public override void Prepare() { }
            protected override System.Data.Common.DbParameter CreateDbParameter() => new Microsoft.Data.SqlClient.SqlParameter();
            public override int ExecuteNonQuery() { Sql.Add(CommandText); return 0; }
            public override object ExecuteScalar() { Sql.Add(CommandText); return null; }
            /// <summary>
            /// Each execute records its SQL; the reader from an empty DataTable has no rows, so
            /// queries return empty lists and scalars come back null.
            /// </summary>
            protected override System.Data.Common.DbDataReader ExecuteDbDataReader(System.Data.CommandBehavior behavior) { Sql.Add(CommandText); return new System.Data.DataTable().CreateDataReader(); }
        }
    }

    /// <summary>
    /// Exposes the protected PostProcessConfiguration so the listed mapping assemblies can be added
    /// to a hand-made configuration.
    /// </summary>
    private sealed class SessionFactoryObject : Dalnetix.Core.Dao.Hibernate.FluentHibernateLocalSessionFactoryObject
    {
        public NHibernate.Cfg.Configuration Configure(NHibernate.Cfg.Configuration config) { PostProcessConfiguration(config); return config; }
    }

    // Mapping assemblies of the client's Spring configuration (as in NamedQueryTests).
    private static readonly Lazy<NHibernate.ISessionFactory> Factory = new(() => new SessionFactoryObject
    {
        FluentNhibernateMappingAssemblies = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
            "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate",
            "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues", "Dalnetix.Resources", "Dalnetix.Social.Service"]
    }.Configure(new NHibernate.Cfg.Configuration().SetProperties(new Dictionary<string, string>
    {
        {"dialect", "NHibernate.Spatial.Dialect.MsSql2012GeographyDialect,NHibernate.Spatial.MsSql"},
        {"connection.driver_class", typeof(EmptyDriver).AssemblyQualifiedName},
        {"connection.connection_string", "none"},
        {"proxyfactory.factory_class", typeof(Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory).AssemblyQualifiedName},
        {"hbm2ddl.keywords", "none"}
    })).BuildSessionFactory());

    private static T Dao<T>() where T : Spring.Data.NHibernate.Support.HibernateDaoSupport, new()
    {
        // Clears SQL left over from earlier tests before the DAO under test runs.
        EmptyDriver.Sql.Clear();
        return new T { SessionFactory = Factory.Value };
    }

    [Fact]
    public void Accounts_searched_by_geo_unit_code_are_those_linked_to_it()
    {
        var dao = Dao<Dalnetix.Common.Dao.Hibernate.AccountDao>();

        // Page 1 of size 10 with the code "SK010"; the test expects two statements.
        dao.SearchWithPaging("SK010", new Dalnetix.Core.Dto.PagingInfoDto { PageIndex = 1, PageSize = 10 }, null);

        Assert.Equal(2, EmptyDriver.Sql.Count);
        // Every statement must join the geo-unit link to the account by its account column.
        Assert.All(EmptyDriver.Sql, sql => Assert.Contains(".ID_3200_ACCOUNT = this_.ID_3200", sql));
    }

    [Fact]
    public void Org_unit_memberships_of_a_person_are_those_valid_today_by_default()
    {
        var dao = Dao<Dalnetix.Common.Dao.Hibernate.PersonOrgUnitDao>();

        Assert.Empty(dao.GetPersonOUAssociations(Guid.NewGuid()));
        // One query, limited by a VALIDTO_0001 > comparison so only memberships valid on the date
        // are kept.
        Assert.Contains("VALIDTO_0001 >", Assert.Single(EmptyDriver.Sql));
    }

    [Fact]
    public void Product_in_no_single_item_group_has_no_separated_group()
    {
        // The empty reader finds no group, so the result is null.
        Assert.Null(Dao<Dalnetix.Common.Dao.Hibernate.ProductGroupDao>().GetSeparatedGroupIdForProduct(Guid.NewGuid()));
    }

    [Fact]
    public void Note_attachments_under_a_data_owner_filter_are_those_whose_note_owner_the_watcher_may_see()
    {
        var dao = Dao<Dalnetix.Common.Dao.Hibernate.NoteAttachmentDao>();

        Assert.Empty(dao.Search(Guid.NewGuid(), Dalnetix.Core.Dto.DataOwnerInfo.Watching(Guid.NewGuid()).WithRole(Guid.NewGuid())));
        // A watching filter with a role must restrict the note owner with an in-list.
        Assert.Contains("n1_.ID_0001_OWNER in (", Assert.Single(EmptyDriver.Sql));
    }

    [Fact]
    public void Special_offers_of_a_template_are_the_discounts_already_started_on_the_date()
    {
        var dao = Dao<Dalnetix.TOrder.Dao.Hibernate.SalesDiscountTorelDao>();

        // The date is passed as the named argument validdate; the single query must compare
        // VALIDFROM_0001 <= it.
        Assert.Empty(dao.FindSpecialOffers(Guid.NewGuid(), validdate: new DateTime(2024, 5, 6)));
        Assert.Contains(".VALIDFROM_0001 <=", Assert.Single(EmptyDriver.Sql));
    }

    [Fact]
    public void Profile_items_found_by_groups_on_a_date_are_those_without_a_period_or_whose_period_covers_it()
    {
        var dao = Dao<Dalnetix.Common.Dao.Hibernate.DfItemDao>();

        Assert.Empty(dao.FindByGroups(null, new DateTime(2024, 5, 6)));
        // Takes the text after the first WHERE, so both conditions must sit in the filter and not
        // only in a select or join.
        var where = Assert.Single(EmptyDriver.Sql).Split("WHERE")[1];
        Assert.Contains(".DATE_FROM_3800 <=", where);
        Assert.Contains(".ID_3800_PERIOD is null", where);
    }

    [Fact]
    public void Items_of_a_profile_group_are_loaded_by_the_items_group_column()
    {
        var items = (NHibernate.Persister.Collection.AbstractCollectionPersister)Factory.Value.GetCollectionMetadata(typeof(Dalnetix.Common.Domain.DfGroup).FullName + ".DfItems");
        var item = (NHibernate.Persister.Entity.AbstractEntityPersister)Factory.Value.GetClassMetadata(typeof(Dalnetix.Common.Domain.DfItem));

        // The collection role is the owner's full type name plus ".DfItems"; its key columns must
        // equal the item's DfGroup columns, so both sides of the association use one column.
        Assert.Equal(item.GetPropertyColumnNames("DfGroup"), items.KeyColumnNames);
    }

    [Fact]
    public void Relation_types_of_a_group_are_loaded_by_the_types_group_column()
    {
        var types = (NHibernate.Persister.Collection.AbstractCollectionPersister)Factory.Value.GetCollectionMetadata(typeof(Dalnetix.Common.Domain.RelationTypeGroup).FullName + ".RelationTypes");
        var type = (NHibernate.Persister.Entity.AbstractEntityPersister)Factory.Value.GetClassMetadata(typeof(Dalnetix.Common.Domain.RelationType));

        // The same check for RelationTypeGroup.RelationTypes against the RelationTypeGroup columns
        // of RelationType.
        Assert.Equal(type.GetPropertyColumnNames("RelationTypeGroup"), types.KeyColumnNames);
    }
}
