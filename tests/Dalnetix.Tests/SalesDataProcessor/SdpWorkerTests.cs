/*
 * Tests the sales data worker's file selection and parsing without a database. The NHibernate
 * session is a DispatchProxy that keeps saved objects in a list and answers queries from that
 * list. Three uploaded files are stored first, the DAOs built on the session pick the files to
 * process, and each picked file is parsed as the consumer parses it.
 */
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
    /// <summary>A session whose queries read what it holds and which keeps what it is given to save.</summary>
    public class StoreSession : DispatchProxy
    {
        public List<object> Stored { get; } = [];

        /// <summary>
        /// SaveOrUpdate keeps its argument. Query&lt;T&gt; returns the stored objects assignable to
        /// T, and any other call returns null.
        /// </summary>
        protected override object Invoke(MethodInfo m, object[] args)
        {
            if (m.Name == "SaveOrUpdate") Stored.Add(args[0]);
            if (m.Name != "Query") return null;
            var found = Stored.Where(m.GetGenericArguments()[0].IsInstanceOfType).ToArray();
            // A typed array is needed so that AsQueryable produces an IQueryable of the requested
            // element type.
            var array = Array.CreateInstance(m.GetGenericArguments()[0], found.Length);
            found.CopyTo(array, 0);
            return array.AsQueryable();
        }
    }

    [Fact]
    public void The_worker_parses_the_uploaded_sales_and_discount_files_it_selects_and_dates_discount_rows_by_the_file()
    {
        var session = DispatchProxy.Create<NHibernate.ISession, StoreSession>();
        var stored = ((StoreSession)(object)session).Stored;
        // ProviderClass holds the assembly-qualified name of the provider type used for this
        // branch's files.
        var branch = new DistributorBranch { Id = 3, ProviderClass = typeof(UkAlliance).AssemblyQualifiedName, Distributor = new Distributor { Id = 7, Key = "ALLIANCE_UK" } };
        ReportFile Uploaded(TypeOfFile type, DateTime dateOfSale, string content) => new()
        {
            FileType = type, ProcessState = ProcessStateType.Uploaded, OriginalFilename = "file.csv", DateOfSale = dateOfSale,
            LastDateOfSale = new DateTime(2024, 3, 31), Content = Encoding.UTF8.GetBytes(content), DistributorBranch = branch
        };
        var sales = Uploaded(TypeOfFile.Sales, new DateTime(2024, 3, 1), "Customer Account Name;Product Code;Product Name;Net Qty;Brickname\nBoots;0123;Aspirin;5.0;Leeds\n");
        var discount = Uploaded(TypeOfFile.Discount, new DateTime(2024, 3, 2), "PlaceCode;PlaceName;ProductCode;ProductName;Discount;Amount\nP1;Boots;0123;Aspirin;2;4\n");
        // Discount is stored before sales, plus a Track file with no content.
        stored.AddRange([discount, sales, Uploaded(TypeOfFile.Track, new DateTime(2024, 3, 1), "")]);
        var commonDao = new Welvolor.SalesDataProcessor.Service.CommonDao(session);
        var conversionDao = new ConversionDao(session);
        var reportFileDao = new ReportFileDao(session);

        // the files the consumer selects, each read as ProcessFile reads it (saving the rows needs SQL Server)
        var selected = reportFileDao.GetAvaliableFiles().ToList();
        var rows = selected.SelectMany(f => SdpProcessConsumer.Parse(new InputFileInfo(f, commonDao, conversionDao, reportFileDao)).ToList()).ToList();

        // Selection orders sales before discount and leaves out the Track file.
        Assert.Equal([sales, discount], selected);
        // The sales row takes its date from the file's DateOfSale, and "5.0" parses as 5 units.
        Assert.Equal((5, new DateTime(2024, 3, 1)), (((ParsedSales)rows[0]).Units, rows[0].Date));
        var row = (ParsedDiscount)rows[1];
        // The discount row is dated by its own file's DateOfSale (March 2), not by LastDateOfSale.
        Assert.Equal((new DateTime(2024, 3, 2), 2m, 4), (row.Date, row.Discount, row.Amount));
        // No ParseDataLog was saved, so both rows parsed without logged errors.
        Assert.Empty(stored.OfType<ParseDataLog>());
    }
}
