/*
 * Tests the admin-tool business logic. It covers ContractFactory's mapping of contract types and
 * state rights, text and column checks, enum conversion by name, and parking-time parsing. It also
 * covers a row comparer used in joins, Excel column checks, address updates, the OneKey provider,
 * and reading an import-option row from a data reader. The last tests cover RequestBO sessions,
 * transactions and cache updates. Some tests reach non-public members through reflection, or
 * create an object without running its constructor.
 */
using System.Data;
using Syncfusion.XlsIO;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.DalrolinSC;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.UK;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.BLL.Managers.FentafenGPS;
using Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.StateMachine;
using CoreCoType = TelsaVio.Core.Values.Finance.Contract.CoTypeVO;

namespace Dalnetix.Tests.AdminToolBLL;

public class AdminToolBLLTests
{
    [Fact]
    public void Contract_type_keeps_its_own_assignments_and_the_first_matching_detail()
    {
        var type = new CoreCoType(Guid.NewGuid()) { TypeName = "Rent", TypeKey = "RENT", SortNo = 3 };
        var own = new CoTypeInGroupVO(Guid.NewGuid())
        {
            CoType = type,
            Group = new welvolor.dalnetix.Core.Values.GroupVO(Guid.NewGuid()),
            ValidFrom = DateTime.MinValue,
            ValidTo = new DateTime(2025, 12, 31),
            EditFrom = new DateTime(2025, 1, 1),
            EditTo = DateTime.MaxValue
        };
        // other belongs to another contract type, so it is not one of the type's assignments.
        var other = new CoTypeInGroupVO(Guid.NewGuid()) { CoType = new CoreCoType(Guid.NewGuid()), Group = own.Group };
        var detail = new CoTypeDetailVO(Guid.NewGuid()) { CoType = type.Id, IsForPersons = true, ValidFrom = DateTime.MinValue, ValidTo = DateTime.MaxValue };

        // The first detail names an unrelated type; only detail matches, and it is the one
        // expected.
        var vo = ContractFactory.CreateCoTypeVO(type, [own, other], [new CoTypeDetailVO(Guid.NewGuid()) { CoType = Guid.NewGuid() }, detail]);

        Assert.Equal(("Rent", "RENT", 3), (vo.Name, vo.Key, vo.Sorder));
        var assignment = Assert.Single(vo.Assignments);
        // MinValue and MaxValue mean "not set" for the assignment's validity and edit windows.
        Assert.Null(assignment.DateValidFrom);
        Assert.Equal(new DateTime(2025, 12, 31), assignment.DateValidTo);
        Assert.Equal(new DateTime(2025, 1, 1), assignment.EditFrom);
        Assert.Null(assignment.EditTo);
        Assert.Equal(detail.Id, vo.Detail.Id);
        Assert.True(vo.Detail.ForPerson);
        // All-null input gives a null result rather than an exception.
        Assert.Null(ContractFactory.CreateCoTypeVO(null, null, null));
    }

    [Fact]
    public void State_right_is_named_state_dash_role_with_missing_sides_left_empty()
    {
        // Only Role is set, so the state side is missing and stays empty before the dash.
        var right = new StateRightVO(Guid.NewGuid()) { Role = new welvolor.dalnetix.Core.Values.RoleVO { Name = "Admin" } };

        Assert.Equal("-Admin", ContractFactory.CreateNamedStateRightVO(right).DisplayName);
    }

    [Fact]
    public void Job_file_names_lose_czech_and_slovak_accents()
    {
        // Both upper- and lower-case accented letters lose their marks; the other letters and the
        // spaces stay as they are.
        Assert.Equal("Zlutoucky kun upel DOLE", JobBO.RemoveDiacritic("Žluťoučký kůň úpěl DOLE"));
    }

    [Fact]
    public void Column_checks_accept_gender_and_zero_one_flags_only()
    {
        // An empty gender passes, as does F; X does not.
        Assert.True(ColumnConfigInputProvider<object>.PersonGenderCheck(""));
        Assert.True(ColumnConfigInputProvider<object>.PersonGenderCheck("F"));
        Assert.False(ColumnConfigInputProvider<object>.PersonGenderCheck("X"));
        // O1Check accepts the number 1 and refuses the text "yes".
        Assert.True(ColumnConfigInputProvider<object>.O1Check(1));
        Assert.False(ColumnConfigInputProvider<object>.O1Check("yes"));
        Assert.True(ColumnConfigInputProvider<object>.IsDateCheck(new DateTime(2024, 5, 1)));
        Assert.False(ColumnConfigInputProvider<object>.IsDateCheck("not a date"));
    }

    [Fact]
    public void Update_request_enums_convert_by_member_name()
    {
        // The value is converted into the other enum through its member name,
        // MERGE_DUPLICIT_PERSON.
        var converted = UpdateRequestServiceConverters.ConvertEnum<Welvolor.Dalnetix.AdminTool.VO.UpdateRequest.UpdateRequestAction, UpdateRequestVO.UpdateRequestAction>(UpdateRequestVO.UpdateRequestAction.MERGE_DUPLICIT_PERSON);

        Assert.Equal(Welvolor.Dalnetix.AdminTool.VO.UpdateRequest.UpdateRequestAction.MERGE_DUPLICIT_PERSON, converted);
        // Asking for int as the target type throws ArgumentException.
        Assert.Throws<ArgumentException>(() => UpdateRequestServiceConverters.ConvertEnum<int, UpdateRequestVO.UpdateRequestAction>(UpdateRequestVO.UpdateRequestAction.Modify));
    }

    [Fact]
    public void Parking_times_are_hours_and_minutes_with_hours_beyond_a_day()
    {
        // 26:10 keeps its hours above 24 and gets :00 seconds appended.
        Assert.Equal("26:10:00", FentafenGPSCommon.parseTF_WAIT_TIME("26:10"));
        // Blank input gives an empty string.
        Assert.Equal(string.Empty, FentafenGPSCommon.parseTF_WAIT_TIME(" "));
        // A seconds part is accepted.
        Assert.True(FentafenGPSCommon.Is_TF_WAIT_TIME_Valid("0:05:30"));
        // 75 minutes makes the time invalid.
        Assert.False(FentafenGPSCommon.Is_TF_WAIT_TIME_Valid("1:75"));
        // Text that is no time throws FormatException.
        Assert.Throws<FormatException>(() => FentafenGPSCommon.parseTF_WAIT_TIME("abc"));
    }

    [Fact]
    public void Rows_that_differ_only_in_case_match_in_a_join()
    {
        var table = new DataTable();
        table.Columns.Add("CITY");
        var excel = table.Rows.Add("Praha");
        // Two rows of one table, with the same city in different case.
        var database = table.Rows.Add("PRAHA");

        // The comparer looks only at the CITY column and ignores case, so the join pairs the Excel
        // row with the database row.
        var matches = new[] { excel }.Join(new[] { database }, x => x, y => y, (x, y) => y, new DalrolinSCBaseProcessor.RowEqualityComparer(["CITY"]));

        Assert.Same(database, Assert.Single(matches));
    }

    /// <summary>
    /// Overrides the abstract members with empty bodies and exposes CheckColumn for an int column
    /// headed Qty.
    /// </summary>
    private sealed class ColumnCheckProvider : BaseFileInputProvider
    {
        public override void ValidateStructure() { }
        public override IEnumerable<object> Read() => [];
        public override ExportRecord Convert(object record) => null;
        public override void GatherData() { }
        public void CheckQuantity(IWorksheet sheet) => CheckColumn<int>(sheet, false, true, 0, "Qty");
    }

    [Fact]
    public void Column_check_reports_a_cell_that_is_not_a_number_instead_of_throwing()
    {
        using var engine = new ExcelEngine();
        var sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
        // Header in row 1, a valid number in row 2 and text in row 3.
        sheet[1, 1].Text = "Qty";
        sheet[2, 1].Text = "12";
        sheet[3, 1].Text = "twelve";
        var provider = new ColumnCheckProvider();

        provider.CheckQuantity(sheet);

        // The bad cell is recorded in ProcessingMessage with its column, row and value;
        // CheckColumn itself does not throw.
        Assert.Contains("column Qty row 3 value twelve is invalid", provider.ProcessingMessage);
        // CheckIfError then throws InvalidImportFileException because an error was recorded.
        Assert.Throws<InvalidImportFileException>(provider.CheckIfError);
    }

    [Fact]
    public void A_car_with_a_fractional_tank_volume_is_mapped_rounded()
    {
        var car = new dalnetix.Core.Values.Tracking.CarVO(Guid.NewGuid()) { TankVolume = 45.6 };

        // A tank volume of 45.6 is rounded up to 46 in the mapped car.
        Assert.Equal(46, TrackingFactory.CreateCarVO(car).TankVolume);
    }

    [Fact]
    public void An_address_whose_city_changes_without_a_new_location_is_marked_for_manual_resolving()
    {
        var address = new Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Address
        {
            Line = "Masarykova 10",
            City = "Brno",
            District = new Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.District { Id = Guid.NewGuid() }
        };
        // stored is the converted copy; HouseNo is copied over, and then only the city changes, to
        // Praha.
        var stored = address.ToVO();
        stored.HouseNo = address.HouseNo;
        address.City = "Praha";

        // UpdateAddress takes the new city, and because the location stays the same, the address
        // is flagged for manual resolving.
        UpdateRequestServiceConverters.UpdateAddress(stored, address);

        Assert.Equal("Praha", stored.City);
        Assert.Equal(global::Dalnetix.Common.Service.Contract.ManualLocationResolveStatus.NeedsToBeResolvedManually, stored.ManualLocationResolveStatus);
    }

    [Fact]
    public void A_OneKey_address_changed_by_the_file_is_converted_as_an_update()
    {
        // The provider is created without running its constructor; only its non-public Addresses
        // property is then filled, through reflection.
        var provider = (OneKey)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(OneKey));
        var changed = new AddressVO(Guid.NewGuid()) { IdNo1 = "ACT1", City = "Leeds" };
        typeof(OneKey).GetProperty("Addresses", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!
            .SetValue(provider, new Dictionary<string, AddressVO> { ["ACT1"] = changed });

        // The address carries the same IdNo1 key as the stored entry, so it converts with status
        // Update.
        Assert.Equal(RecordStatus.Update, provider.Convert(changed).Status);
    }

    [Fact]
    public void An_import_option_row_keeps_its_client_table_and_sets_its_app_entity_element()
    {
        var table = new DataTable();
        // Each column holds the id of a referenced object; the one row holds 3 and 7.
        table.Columns.Add("ID_0603_CLIENTTABLE", typeof(int));
        table.Columns.Add("ID_0504_APPENTITYELEMENT", typeof(int));
        table.Rows.Add(3, 7);
        using var reader = table.CreateDataReader();
        // Moves the reader onto its one row before populateVO reads it.
        reader.Read();

        var vo = ImportOptionDO.Instance.populateVO(reader);

        // ClientTable keeps id 3, and AppEntityElement is set with id 7.
        Assert.Equal((3, 7), (vo.ClientTable.Id, vo.AppEntityElement?.Id));
    }

    private sealed class CacheProbe : RequestBO
    {
        /// <summary>
        /// Exposes the protected UpdateCache to the test.
        /// </summary>
        public void Notify(Welvolor.Dalnetix.AdminTool.RPE.Request request) => UpdateCache(request);
    }

    [Fact]
    public void A_transaction_whose_request_cannot_be_saved_fails_its_commit_to_the_caller()
    {
        var tr = new RequestBO.RpeTransaction(new RequestBO.RpeSession());
        // The transaction's non-public Requests list is reached through reflection, so a request
        // can be enlisted directly.
        var requests = (List<Welvolor.Dalnetix.AdminTool.RPE.Request>)typeof(RequestBO.RpeTransaction)
            .GetField("Requests", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!.GetValue(tr)!;
        // No request store is set up here, so saving the request throws.
        requests.Add(Welvolor.Dalnetix.AdminTool.RPE.RequestFactory.CreateNewRequest(new Welvolor.Dalnetix.AdminTool.VO.SalesData.ManufacturerVO(Guid.NewGuid()) { Name = "Zentiva" }));

        // Commit throws BusinessException to the caller, and the transaction ends in the Failed
        // state.
        Assert.Throws<BusinessException>(tr.Commit);
        Assert.Equal(RequestBO.TransactionState.Failed, tr.State);
    }

    [Fact]
    public void Saving_nothing_inside_a_transaction_enlists_no_request_and_the_commit_succeeds()
    {
        // using disposes the session when the test ends.
        using var session = RequestBO.BeginSession();
        var tr = session.BeginTransaction();

        // Saving null enlists nothing, so Commit has no request to save and the transaction
        // reaches Commited.
        session.Save(null);
        tr.Commit();

        Assert.Equal(RequestBO.TransactionState.Commited, tr.State);
    }

    [Fact]
    public void A_delete_request_tells_the_cache_about_the_deleted_object()
    {
        var gone = new Welvolor.Dalnetix.AdminTool.VO.SalesData.ManufacturerVO(Guid.NewGuid()) { Name = "Zentiva" };

        // A delete request for the manufacturer goes through UpdateCache.
        new CacheProbe().Notify(Welvolor.Dalnetix.AdminTool.RPE.RequestFactory.CreateDeleteRequest(gone));

        var cache = Welvolor.Dalnetix.AdminTool.BLL.Cache.CacheBO.Instance;
        // The shared CacheBO instance must list the deleted object's Id among its updates from
        // time stamp 0 up to now.
        Assert.Contains(cache.GetUpdates(0, cache.GetTimeStamp()), item => item.Id == gone.Id);
    }
}
