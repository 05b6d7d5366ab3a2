using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Dalnetix.Tests.DataSql;

public class DataSqlTests
{
    [Theory]
    [InlineData("INSTITUTION", TypeVO.TypeGroup.Institutions)]
    [InlineData("edentry", TypeVO.TypeGroup.ExpenseDiaryEntries)]
    [InlineData("STATEMACHINE_TRANSFERORDERS", TypeVO.TypeGroup.TOtemplateInstanceStateType)]
    [InlineData("UP_GROUP_TYPE", TypeVO.TypeGroup.UserProfileGroupType)]
    [InlineData("NO_SUCH_GROUP", TypeVO.TypeGroup.NotSpecified)]
    public void Type_group_keys_map_to_groups(string key, TypeVO.TypeGroup group)
    {
        Assert.Equal(group, TypeDO.mapTypeGroup(key));
    }

    [Fact]
    public void Type_group_keys_round_trip_and_typed_values_carry_their_group()
    {
        foreach (var key in new[] { "PERSON", "ADDRESS", "PRODUCT", "COTYPE", "HP_SECTION", "TO_FSM_TYPES", "QUESTION_TYPE", "WAREHOUSE" })
        {
            var group = TypeDO.mapTypeGroup(key);
            Assert.Equal(key, TypeDO.mapTypeGroupEnum(group));
            Assert.Equal(group, TypeDO.mapTypeGroupVO(group).Group);
        }
    }

    [Fact]
    public void Setting_keys_round_trip_and_unknown_codes_read_as_default()
    {
        foreach (var key in new[] { SettingVO.KeyEnum.ContractMaxEntryCount, SettingVO.KeyEnum.RepRatingCallRate, SettingVO.KeyEnum.TrackingSystemLastWarning })
            Assert.Equal(key, SettingDO.keyFromDb(SettingDO.keyToDb(key)));

        Assert.Equal("CNTRCT_SKIPACCNT", SettingDO.keyToDb(SettingVO.KeyEnum.ContractSkipAccounting));
        Assert.Equal(SettingVO.KeyEnum.Default, SettingDO.keyFromDb("WHATEVER"));
    }

    [Theory]
    [InlineData("d", ActivityVO.ActivityTimeRangeType.Day)]
    [InlineData("M", ActivityVO.ActivityTimeRangeType.Morning)]
    [InlineData("A", ActivityVO.ActivityTimeRangeType.Afternoon)]
    [InlineData("", ActivityVO.ActivityTimeRangeType.Custom)]
    public void Activity_time_range_keys(string key, ActivityVO.ActivityTimeRangeType type)
    {
        Assert.Equal(type, ActivityDO.mapTimeRangeKey(key));
    }
}
