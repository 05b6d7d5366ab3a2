using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Periods;

namespace Dalnetix.Tests.AdminToolVO;

public class AdminToolVOTests
{
    [Fact]
    public void Period_key_is_the_name_without_czech_accents_in_upper_case()
    {
        Assert.Equal("CTVRTY_DEN_Q1", new PeriodVO { Name = "Čtvrtý den q1" }.Key);
        Assert.Null(new PeriodVO().Key);
    }

    [Fact]
    public void Date_ranges_that_touch_intersect_and_open_ends_reach_everything()
    {
        var jan = new DateTime(2024, 1, 31);

        Assert.True(BEVO.AreDateRangesIntersecting(new DateTime(2024, 1, 1), jan, jan, null));
        Assert.False(BEVO.AreDateRangesIntersecting(null, jan, jan.AddDays(1), null));
        Assert.True(BEVO.AreDateRangesIntersecting(null, null, jan, jan));
    }

    [Fact]
    public void Batch_name_lists_each_changed_object_once_in_first_seen_order()
    {
        var batch = new BatchVO();
        foreach (var key in new[] { "Translation", "Group", "Translation" })
            batch.Requests.Add(new RequestVO { ObjectLocalizableKey = key, DisplayName = "x" });

        Assert.Equal(DateTime.Today.ToShortDateString() + " Translation, Group", batch.AutoName);
        Assert.Equal("Translation - : x, Group - : x, Translation - : x", batch.AutoNote);
    }
}
