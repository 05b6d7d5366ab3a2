/*
 * Tests for the sales data processor's per-distributor converters. Each test wraps file content in
 * a ReportFile whose branch names the converter class by assembly-qualified name, opens it through
 * InputFileInfo and reads SalesInputRow values. CheckLine then validates a row against the file's
 * sale period and fills in the distributor. Sheet converters read workbooks written to the info's
 * download path, and protected or private helpers are reached through small probe subclasses or
 * reflection. The cases cover CSV, SCM, spreadsheet and fixed-width formats, period checks per
 * period type, mail subject matching and file-level error reporting.
 */
using System.Reflection;
using System.Text;
using ClosedXML.Excel;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.CZ;
using Welvolor.SalesDataProcessor.Providers.Providers.ES;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Providers.SK;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.UK;
using Dalnetix.Tests.Fakes;
using UkAlliance = Welvolor.SalesDataProcessor.Providers.Providers.UK.Alliance;

namespace Dalnetix.Tests.SalesDataProcessor;

public class SalesDataProcessorTests
{
    /// <summary>
    /// Shared by every test; CheckLine attaches this same instance to each checked row's pharmacy.
    /// </summary>
    private static readonly Distributor Distributor = new() { Id = 1, Key = "ALLIANCE_UK" };

    /// <summary>
    /// The sale period spans one whole month: CheckLine accepts dates inside it and refuses dates
    /// after its last day. The CommonDao is optional and only needed by converters that look up
    /// branches.
    /// </summary>
    private static InputFileInfo Open(Type converter, string name, string content, Welvolor.SalesDataProcessor.Service.CommonDao commonDao = null) => new(new ReportFile
    {
        FileType = TypeOfFile.Sales,
        OriginalFilename = name,
        Content = Encoding.UTF8.GetBytes(content),
        DateOfSale = new DateTime(2024, 3, 1),
        LastDateOfSale = new DateTime(2024, 3, 31),
        DistributorBranch = new DistributorBranch { ProviderClass = converter.AssemblyQualifiedName, Distributor = Distributor }
    }, commonDao, null, null);

    [Fact]
    public void A_distributor_csv_is_read_row_by_row_into_sales_rows()
    {
        // Semicolon-separated with a header row. Product Code 0123 is expected to lose its leading
        // zero, and Net Qty 5.0 to read as 5.
        var info = Open(typeof(UkAlliance), "sales.csv",
            "Customer Account Name;Product Code;Product Name;Net Qty;Brickname\nBoots;0123;Aspirin;5.0;Leeds\nLloyds;77;Ibalgin;2;York\n");

        var rows = info.Read().Cast<SalesInputRow>().ToList();

        Assert.Equal(2, rows.Count);
        Assert.Equal(("Boots", "123", "Aspirin", 5, "Leeds"), (rows[0].Info1, rows[0].ProductCode, rows[0].ProductName, rows[0].Quantity, rows[0].Pharmacy.PlaceCity));
        // Rows without a place code get one made from the pharmacy fields, the same for the same pharmacy.
        Assert.NotEqual(rows[0].Pharmacy.PlaceCode, rows[1].Pharmacy.PlaceCode);
        // CheckLine gives an undated row the file's DateOfSale and sets the pharmacy's
        // distributor.
        info.Converter.CheckLine(info, rows[1]);
        Assert.Equal((new DateTime(2024, 3, 1), Distributor), (rows[1].Date, rows[1].Pharmacy.Distributor));
        Assert.False(info.HasErrors());
    }

    [Fact]
    public void Sheet_readers_read_the_last_used_row_and_column_and_date_cells()
    {
        // The sheet is saved over the longer downloaded file, as providers that rewrite their file do.
        List<SalesInputRow> Read(Type converter, string header, params string[] rows)
        {
            var info = Open(converter, "sales.xlsx", new string(' ', 100_000));
            var table = new System.Data.DataTable();
            // Columns come from the semicolon header and each row string is split the same way, so
            // every cell is written as text, dates included.
            foreach (var name in header.Split(';')) table.Columns.Add(name);
            foreach (var row in rows) table.Rows.Add(row.Split(';'));
            ExcelUtil.SaveDataTable(info.DownloadPath, table);
            return info.Read().Cast<SalesInputRow>().ToList();
        }

        // Each converter finds its own columns by name: Gemed takes codes from KOD_SUKL, Pharex
        // takes codes from CISLO_TOV and quantities from MNOZSTVO, and Unimed_v1 parses the DATUM
        // text as a date.
        Assert.Equal(["C1", "C2"], Read(typeof(Gemed), "KOD_SUKL;NAZ;PREDAJ;DATUM", "C1;Aspirin;5;2024-03-05", "C2;Ibalgin;2;2024-03-06").Select(r => r.ProductCode));
        var pharex = Read(typeof(Pharex), "NAZOV_ODB;ICO;PSC;CISLO_ODB;ULICA_PRIJ;MESTO;MNOZSTVO;NAZOV_TOV;DATUMVYDAJ;CISLO_TOV", "Boots;123;949;P1;Hlavna 1;Nitra;5;Aspirin;2024-03-05;C1").Single();
        Assert.Equal(("C1", 5), (pharex.ProductCode, pharex.Quantity));
        Assert.Equal(new DateTime(2024, 3, 5), Read(typeof(Unimed_v1), "SUKL;POCET;DATUM", "C1;5;2024-03-05").Single().Date);
    }

    [Fact]
    public void Scm_lines_with_the_same_product_name_add_up()
    {
        // The session proxy keeps entities in memory, and branch D1 lets the SCM converter resolve
        // the SUPPLIER~DEPOT column.
        var session = DispatchProxy.Create<NHibernate.ISession, SdpWorkerTests.StoreSession>();
        ((SdpWorkerTests.StoreSession)(object)session).Stored.Add(new DistributorBranch { Id = 3, FileBranchKey = "D1" });
        var line = "Aspirin;Boots;T1;Leeds;B1;D1;";
        // Four lines share the same product, outlet, territory, brick and depot: two UNITS lines
        // (5 and 3) and two VALUES STG lines (10 and 4). They collapse into one row with quantity
        // 5+3 = 8 and price 10+4 = 14.
        var info = Open(typeof(ImsScmOld), "scm.csv", $"Fact;PRD~PCK;OUTLET;TERR~ITORY;AREA;RSA~BRICK;SUPPLIER~DEPOT;WK1024\nUNITS;{line}5\nUNITS;{line}3\nVALUES STG;{line}10\nVALUES STG;{line}4\n",
            new Welvolor.SalesDataProcessor.Service.CommonDao(session));

        var row = info.Read().Cast<SalesInputRow>().Single();

        Assert.Equal((8, 14m), (row.Quantity, row.Price));
    }

    [Fact]
    public void A_sales_row_outside_the_files_period_is_refused()
    {
        // The mdb content is never read here; the converter is only used for CheckLine.
        var info = Open(typeof(ApotekaService), "sales.mdb", "");
        var row = new SalesInputRow { Date = new DateTime(2024, 4, 1) };

        // A date one day past the period's end throws, while the last day of the period passes and
        // gets the distributor attached.
        Assert.Throws<ApplicationException>(() => info.Converter.CheckLine(info, row));
        row.Date = new DateTime(2024, 3, 31);
        info.Converter.CheckLine(info, row);
        Assert.Same(Distributor, row.Pharmacy.Distributor);
    }

    /// <summary>
    /// IsDateValid measures the sale date from the file date. A week allows the file day plus six
    /// days, two weeks plus thirteen, a half month from day 1 up to day 16, and a daily file only
    /// its own day. The year-end week shows that a range may cross into the next year, and a sale
    /// before the file date is invalid.
    /// </summary>
    [Theory]
    [InlineData(PeriodType.Weekly, "2024-03-04", "2024-03-10", true)]
    [InlineData(PeriodType.Weekly, "2024-03-04", "2024-03-11", false)]
    [InlineData(PeriodType.Weekly, "2024-12-30", "2025-01-02", true)]
    [InlineData(PeriodType.TwoWeeks, "2024-03-04", "2024-03-17", true)]
    [InlineData(PeriodType.HalfMonthly, "2024-03-01", "2024-03-16", true)]
    [InlineData(PeriodType.HalfMonthly, "2024-03-01", "2024-03-17", false)]
    [InlineData(PeriodType.TenDays, "2024-03-10", "2024-03-09", false)]
    [InlineData(PeriodType.Monthly, "2024-03-01", "2024-03-31", true)]
    [InlineData(PeriodType.Daily, "2024-03-01", "2024-03-02", false)]
    public void Sale_dates_must_fall_in_the_period_the_branch_reports_for(PeriodType period, string file, string sale, bool valid)
        => Assert.Equal(valid, Probe.Valid(period, DateTime.Parse(file), DateTime.Parse(sale)));

    [Fact]
    public void Mail_subjects_are_matched_by_the_branch_pattern_and_product_codes_by_name()
    {
        // The pattern is a regex anchored at the start, so a "Re:" prefix fails, and a branch
        // without a pattern matches nothing.
        var branch = new DistributorBranch { EmailSubject = @"^Prodeje \d{4}" };
        Assert.True(Welvolor.SalesDataProcessor.Service.CommonDao.MatchMailSubject(branch, "Prodeje 2024 brezen"));
        Assert.False(Welvolor.SalesDataProcessor.Service.CommonDao.MatchMailSubject(branch, "Re: Prodeje 2024"));
        Assert.False(Welvolor.SalesDataProcessor.Service.CommonDao.MatchMailSubject(new DistributorBranch(), "Prodeje 2024"));

        var row = new SalesInputRow { ProductName = "Aspirin 100" };
        // Generated codes depend only on what is set here, the product name, so rows with equal
        // names get equal codes.
        Assert.Equal(row.GenerateUniqueProductCode(), new SalesInputRow { ProductName = "Aspirin 100" }.GenerateUniqueProductCode());
        // Flagging a row as a rebate writes the RABAT marker into Info2.
        row.IsRabat = true;
        Assert.Equal("RABAT", row.Info2);
        // Field names translate to bracketed column tokens, with the boolean choosing a variant. A
        // name and flag with no translation throw.
        Assert.Equal("[VOLUME_5000]", SalesChecker.TranslateFieldName("Revenue", true));
        Assert.Throws<ApplicationException>(() => SalesChecker.TranslateFieldName("Price", false));
    }

    [Fact]
    public void A_dalnolin_row_keeps_the_delivery_name_with_the_delivery_address_and_the_regular_name_with_the_regular_address()
    {
        // The private static populator is called once per field, with the field name, its value
        // and the row it fills.
        var populate = typeof(Dalnolin).GetMethod("PopulateSalesRow", BindingFlags.NonPublic | BindingFlags.Static)!;
        var row = new SalesInputRow();
        foreach (var (field, val) in new[] { ("JMENO", "Pharma s.r.o."), ("ULICE", "Hlavni 1"), ("MESTO", "Praha"), ("JMENO_D", "Lekarna U Lva"), ("ULICE_D", "Dlouha 5"), ("MESTO_D", "Brno") })
            populate.Invoke(null, [field, val, row]);

        // The fields with the _D suffix fill the place name, address and city, while the regular
        // values are kept as property pairs in PlaceIdno2.
        Assert.Equal(("Lekarna U Lva", "Dlouha 5", "Brno"), (row.Pharmacy.PlaceName, row.Pharmacy.PlaceAddress, row.Pharmacy.PlaceCity));
        Assert.Equal("\"PlaceName\":\"Pharma s.r.o.\",\"PlaceAddress\":\"Hlavni 1\",\"PlaceCity\":\"Praha\",", row.Pharmacy.PlaceIdno2);
    }

    /// <summary>
    /// These subclasses exist only to reach protected members: IsDateValid, and Cenfarte's
    /// IsValidImportFile.
    /// </summary>
    private sealed class Probe : InputFileConverterProvider
    {
        public static bool Valid(PeriodType period, DateTime file, DateTime sale) => IsDateValid(period, file, sale);
    }

    private sealed class CenfarteProbe : Cenfarte
    {
        public static Task<ReportFile> Valid(string name) => new CenfarteProbe().IsValidImportFile(new ResolveResult { FileName = name }, null, default);
    }

    [Fact]
    public async Task A_first_decade_file_ends_on_the_tenth_and_a_file_of_another_type_is_passed_over()
    {
        // A name this provider does not accept yields null, and "1 marzo" is read as the first
        // decade, days 1 to 10.
        Assert.Null(await CenfarteProbe.Valid("ventas.csv"));
        var first = await CenfarteProbe.Valid("1 marzo.xlsx");
        Assert.Equal((1, 10), (first.DateOfSale.Day, first.LastDateOfSale.Day));
    }

    /// <summary>
    /// Writes one array per row, starting at firstRow and column A, then saves the workbook to the
    /// path the converter reads from.
    /// </summary>
    private static InputFileInfo OpenSheet(Type converter, int firstRow, params XLCellValue[][] rows)
    {
        var info = Open(converter, "sheet.xlsx", "");
        using var wb = new XLWorkbook();
        var ws = wb.AddWorksheet("S");
        for (var r = 0; r < rows.Length; r++)
            for (var c = 0; c < rows[r].Length; c++)
                ws.Cell(firstRow + r, c + 1).Value = rows[r][c];
        wb.SaveAs(info.DownloadPath);
        return info;
    }

    [Fact]
    public void Sheets_are_read_to_their_last_row_and_stock_from_each_warehouse_column()
    {
        // The header is in row 1 with two data rows below it. ReadSales reads to the last used
        // row, giving quantities 5 and 2 from KUSY.
        var kk = OpenSheet(typeof(AllianceKK), 1,
            ["fakturace", "KOD_PRIJEMCE", "NAZEV_PRIJEMCE", "ADRESA_PRIJEMCE", "MESTO_PRIJEMCE", "PSC_PRIJEMCE", "KOD_SUKL", "NAZEV_PR", "KUSY", "PC_BDPH_KS"],
            ["3_2024", "100", "Lékárna", "Hlavní 1", "Brno", "60200", "123", "Aspirin", 5, 10.5],
            ["3_2024", "101", "Lékárna", "Dlouhá 2", "Brno", "60200", "124", "Ibalgin", 2, 8]);
        Assert.Equal([5, 2], kk.Converter.ReadSales(kk).Select(r => r.Quantity));

        // Data starts at row 9. Each "Stav" column is one warehouse, so one product line gives
        // three stock rows: 1, 2 and 3.
        var gehe = OpenSheet(typeof(Gehe_v1), 9,
            ["Kód", "Název", "Šarže", "Expirace", "Stav Praha", "Stav Brno", "Stav Ostrava"],
            ["0123", "Aspirin", "B1", new DateTime(2026, 1, 31), 1, 2, 3]);
        Assert.Equal([1, 2, 3], gehe.Converter.ReadStock(gehe).Select(r => r.Stock));
    }

    [Fact]
    public void A_fedicom_header_with_a_time_keeps_its_rows_within_the_files_day()
    {
        // Fixed-width lines follow in order: a header with date and time, a pharmacy line with a
        // 16-wide code and a 40-wide name, a product line, a quantity line and a trailer. The rows
        // are expected to yield code 847000 and quantity 5.
        var file = string.Join("\n", "010120240304093000", "1010" + "B12345678".PadRight(16) + "P1".PadRight(40), "1020000000847000100050000", "10500001000005", "0199");
        var info = Open(typeof(CentroFarmaceutico), "pedidos20240304.txt", file);
        // Both period bounds are set to the same day, so CheckLine throws if the header's time
        // moves the row's date off that day.
        info.ReportFile.DateOfSale = info.ReportFile.LastDateOfSale = new DateTime(2024, 3, 4);

        var row = info.Read().Cast<SalesInputRow>().Single();
        info.Converter.CheckLine(info, row);

        Assert.Equal((new DateTime(2024, 3, 4), "B12345678", "847000", 5), (row.Date, row.Pharmacy.PlaceCode, row.ProductCode, row.Quantity));
    }

    [Fact]
    public void A_file_level_error_keeps_its_message()
    {
        var report = new ReportFile { FileType = TypeOfFile.Sales, OriginalFilename = "sales.pdf", Content = [1], DistributorBranch = new DistributorBranch { ProviderClass = typeof(UkAlliance).AssemblyQualifiedName, Distributor = Distributor } };
        // This converter does not read a pdf, so Read throws before producing any row.
        var info = new InputFileInfo(report, new Welvolor.SalesDataProcessor.Service.CommonDao(Fake.Of<NHibernate.ISession>()), null, null);

        var e = Assert.Throws<ApplicationException>(() => info.Read().ToList());
        // Recording the exception counts as one error, and ThrowIfAnyError then reports that count
        // in its message.
        info.AppendError(e, null);

        Assert.StartsWith("Došlo k chybě při konvertování souboru", e.Message);
        Assert.Equal("Vstupní soubor obsahuje chyby (1).", Assert.Throws<ApplicationException>(info.ThrowIfAnyError).Message);
    }
}
