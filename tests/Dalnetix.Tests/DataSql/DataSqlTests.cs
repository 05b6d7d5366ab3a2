/*
 * Exercises the SQL data-object layer with in-memory DataTable rows and enum values, with no
 * database. It covers key-to-enum mappings for type groups, settings and activity time ranges, and
 * the conversion of dates in a client data set to text. It also covers reading row columns into
 * value objects by their suffixed names, the query text built for field filters, and password
 * masking in a connection string. Each test builds its own input and checks either the returned
 * value or the table or object it changed, so the tests share no state.
 */
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Data.Sql;
using dalnetix.Data.Sql.EventManagement;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.QueryBuilder;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using welvolor.dalnetix.Data.Sql.QueryBuilder;

namespace Dalnetix.Tests.DataSql;

public class DataSqlTests
{
    /// <summary>
    /// A known key maps to its group, and an unrecognized key falls back to NotSpecified instead of
    /// throwing.
    /// </summary>
    [Theory]
    [InlineData("INSTITUTION", TypeVO.TypeGroup.Institutions)]
    [InlineData("NO_SUCH_GROUP", TypeVO.TypeGroup.NotSpecified)]
    public void Type_group_keys_map_to_groups(string key, TypeVO.TypeGroup group)
    {
        Assert.Equal(group, TypeDO.mapTypeGroup(key));
    }

    [Fact]
    public void Setting_keys_round_trip_and_unknown_codes_read_as_default()
    {
        // Each listed key is written to its stored code and read back, so keyToDb and keyFromDb
        // must stay inverse for these values.
        foreach (var key in new[] { SettingVO.KeyEnum.ContractMaxEntryCount, SettingVO.KeyEnum.RepRatingCallRate, SettingVO.KeyEnum.TrackingSystemLastWarning })
            Assert.Equal(key, SettingDO.keyFromDb(SettingDO.keyToDb(key)));

        // Pins one stored code exactly, since stored data depends on that text.
        Assert.Equal("CNTRCT_SKIPACCNT", SettingDO.keyToDb(SettingVO.KeyEnum.ContractSkipAccounting));
        Assert.Equal(SettingVO.KeyEnum.Default, SettingDO.keyFromDb("WHATEVER"));
    }

    /// <summary>
    /// A one-letter key selects a fixed range, while the empty string maps to Custom.
    /// </summary>
    [Theory]
    [InlineData("d", ActivityVO.ActivityTimeRangeType.Day)]
    [InlineData("", ActivityVO.ActivityTimeRangeType.Custom)]
    public void Activity_time_range_keys(string key, ActivityVO.ActivityTimeRangeType type)
    {
        Assert.Equal(type, ActivityDO.mapTimeRangeKey(key));
    }

    [Fact]
    public void Client_data_dates_are_sent_as_invariant_text_under_the_same_names()
    {
        var ds = new DataSet();
        var t = ds.Tables.Add();
        t.Columns.Add("ID_0001", typeof(Guid));
        t.Columns.Add("CHANGEDATE_0001", typeof(DateTime));
        // The fixed time includes milliseconds, so the expected text shows the full format:
        // year-month-day, a 24-hour time, and three millisecond digits.
        t.Rows.Add(Guid.NewGuid(), new DateTime(2024, 3, 5, 14, 7, 9, 123));
        // A null date cell must come through the conversion still as DBNull.
        t.Rows.Add(Guid.NewGuid(), DBNull.Value);

        // Converts the data set in place, so t still refers to the converted table.
        SqlHelper.convertClientDataTS(ds);

        // The column keeps its name but becomes a string column, and a count of 2 shows no helper
        // column is left behind.
        Assert.Equal(typeof(string), t.Columns["CHANGEDATE_0001"].DataType);
        Assert.Equal("2024-03-05 14:07:09.123", t.Rows[0]["CHANGEDATE_0001"]);
        Assert.Equal(DBNull.Value, t.Rows[1]["CHANGEDATE_0001"]);
        Assert.Equal(2, t.Columns.Count);
    }

    [Fact]
    public void Rows_with_an_empty_duration_list_a_smallint_width_or_a_link_key_are_read()
    {
        var t = new DataTable();
        t.Columns.Add("PERCENTAGE_DURATION_LIST_0205", typeof(string));
        t.Columns.Add("FIRSTCOLUMNABSOLUTEWIDTH_3113", typeof(short));
        t.Columns.Add("ID_0615", typeof(Guid));
        var id = Guid.NewGuid();
        // One row feeds three different readers, and each reader picks only the columns it names.
        t.Rows.Add("", (short)120, id);

        var detail = new ActivityTypeDetailVO();
        ActivityTypeDO.Instance.populateVO(detail, t.Rows[0]);
        // An empty duration string gives an empty collection, not null.
        Assert.Empty(detail.PercentageDurationList);

        var visibility = new CoGroupboxVisibilityVO();
        CoGroupboxVisibilityDO.Instance.populateVO(visibility, t.Rows[0]);
        // The smallint cell reaches FirstColAbsWidth as 120, so a short-typed column is read
        // without a cast failure.
        Assert.Equal(120, visibility.FirstColAbsWidth);

        // ProductCoTypeDO returns a new object from PopulateVO instead of filling one passed in,
        // and takes its Id from ID_0615.
        Assert.Equal(id, ProductCoTypeDO.Instance.PopulateVO(t.Rows[0]).Id);
    }

    [Fact]
    public void Field_queries_exclude_on_doesnt_match_and_join_parent_workplaces_by_the_parent()
    {
        var condition = new ColumnCondition { ColumnName = "VALUE", DataType = "multivalue", CompareType = CompareType.ValueDoesntMatch, Value = "a" };
        // For a doesn't-match condition, WhereAll wraps the matching clause in " not (" so that
        // matching rows are excluded.
        Assert.Contains(" not (", QueryHelper.WhereAll(new List<ColumnCondition> { condition }));

        var field = new CoFieldVO(Guid.NewGuid()) { Type = "combo_workplaces" };
        // The "CO_PARENT_" prefix plus the field id requests the field as read from the parent
        // contract, and only the from-clause output is kept.
        CoFieldDO.BuildFieldQuery(true, new List<string> { "CO_PARENT_" + field.Id }, new List<CoFieldVO> { field }, true, null, out _, out var from, out _);
        // A workplace combo on the parent joins through the parent contract's id column.
        Assert.Contains("ID_3100_CONTRACT = c.CONTRACT_ID_PARENT", from);
    }

    [Fact]
    public void Row_columns_load_into_the_fields_they_name()
    {
        var t = new DataTable();
        t.Columns.Add("PHONEWORK1_0011");
        t.Columns.Add("PHONEWORK2_0011");
        t.Columns.Add("SUBMITTER_0900");
        // Columns added without a type are string columns.
        t.Rows.Add("111", "222", "Jana");

        var institution = new InstitutionForMergeCVO();
        InstitutionDO.Instance.populateVO(institution, t.Rows[0], false);
        Assert.Equal(("111", "222"), (institution.WorkPhone1, institution.WorkPhone2));

        var message = new HPmessageVO();
        HPmessageDO.Instance.populateVO(message, t.Rows[0]);
        // The same row feeds the message reader, which takes SUBMITTER_0900 as Submitter.
        Assert.Equal("Jana", message.Submitter);

        var expenses = new DataTable();
        expenses.Columns.Add("ID_0235", typeof(Guid));
        expenses.Columns.Add("ID_0230_EVENTATTENDEE", typeof(Guid));
        var attendee = Guid.NewGuid();
        // Rows.Add returns the new row, which goes straight to PopulateVO; the ?. lets a null
        // Target fail the assert instead of throwing.
        Assert.Equal(attendee, EventExpenseDO.Instance.PopulateVO(expenses.Rows.Add(Guid.NewGuid(), attendee)).Target?.Id);
    }

    [Fact]
    public void A_quoted_password_with_a_doubled_quote_is_masked_whole()
    {
        // The quoted value contains an escaped doubled quote, so masking that stopped at the inner
        // quote would leave part of the value visible.
        var masked = ConnectionStringMasker.Sanitize("Server=db;Password=\"ab\"\"cd\";Unknown Key=1");

        // The whole quoted value, quotes included, becomes Mask, and the other pairs, including
        // the key with a space, keep their text and order.
        Assert.Equal("Server=db;Password=" + ConnectionStringMasker.Mask + ";Unknown Key=1", masked);
    }
}
