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
        var config = Fluently.Configure()
            .Database(MsSqlConfiguration.MsSql2012.ConnectionString("Server=none"))
            .Mappings(m =>
            {
                foreach (var asm in assemblies)
                    m.FluentMappings.AddFromAssembly(asm).Conventions.Add(DefaultCascade.None());
            })
            .BuildConfiguration();

        config.BuildMappings();

        Assert.NotNull(config.GetClassMapping(typeof(Dalnetix.Common.Domain.Product)));
        Assert.NotNull(config.GetClassMapping(typeof(Dalnetix.TOrder.Dao.Contract.Domain.ToValue)));
    }
}
