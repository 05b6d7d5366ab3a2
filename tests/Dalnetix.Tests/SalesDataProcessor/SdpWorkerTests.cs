using System.Reflection;
using System.Text;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Worker;
using UkAlliance = Welvolor.SalesDataProcessor.Providers.Providers.UK.Alliance;

namespace Dalnetix.Tests.SalesDataProcessor;

public class SdpWorkerTests
{
    /// <summary>A session whose queries find nothing and which keeps what it is given to save.</summary>
    public class EmptySession : DispatchProxy
    {
        public List<object> Saved { get; } = [];

        protected override object Invoke(MethodInfo m, object[] args)
        {
            if (m.Name == "Query") return Array.CreateInstance(m.GetGenericArguments()[0], 0).AsQueryable();
            if (m.Name == "SaveOrUpdate") Saved.Add(args[0]);
            return null;
        }
    }

    [Fact]
    public void The_parse_step_hands_one_files_rows_to_the_dao_with_temporary_products_and_pharmacies()
    {
        var session = DispatchProxy.Create<NHibernate.ISession, EmptySession>();
        var distributor = new Distributor { Id = 7, Key = "ALLIANCE_UK" };
        var file = new ReportFile
        {
            FileType = TypeOfFile.Sales, OriginalFilename = "sales.csv", DateOfSale = new DateTime(2024, 3, 1), LastDateOfSale = new DateTime(2024, 3, 31),
            Content = Encoding.UTF8.GetBytes("Customer Account Name;Product Code;Product Name;Net Qty;Brickname\nBoots;0123;Aspirin;5.0;Leeds\n"),
            DistributorBranch = new DistributorBranch { Id = 3, ProviderClass = typeof(UkAlliance).AssemblyQualifiedName, Distributor = distributor }
        };
        var info = new InputFileInfo(file, new Welvolor.SalesDataProcessor.Service.CommonDao(session), new ConversionDao(session), new ReportFileDao(session));

        var row = (ParsedSales)SdpProcessConsumer.Parse(info).Single();

        Assert.Equal((5, "123", new DateTime(2024, 3, 1)), (row.Units, row.ProductCode, row.Date));
        Assert.Equal(("123", "Aspirin"), (row.TempProduct.Code, row.TempProduct.Name));
        Assert.Same(distributor, row.TempInstitution.Distributor);
        Assert.Equal([row.TempProduct, row.TempInstitution], ((EmptySession)(object)session).Saved);
        Assert.True(info.HasMissing);
        Assert.False(info.HasErrors());
    }
}
