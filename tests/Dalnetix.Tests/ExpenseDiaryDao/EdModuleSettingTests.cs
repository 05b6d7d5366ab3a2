/*
 * Checks that expense-diary settings are read from the XML data of a module setting, and which
 * fallbacks apply when elements are absent.
 */
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.Tests.ExpenseDiaryDao;

public class EdModuleSettingTests
{
    /// <summary>
    /// Wraps the parsed XML in a ModuleSetting, so each test can build settings from a literal
    /// document.
    /// </summary>
    private static EdModuleSetting Of(string xml) => new(new ModuleSetting { Data = XDocument.Parse(xml) });

    [Fact]
    public void Expense_diary_settings_are_read_from_the_module_data()
    {
        var s = Of("""
            <settings>
              <mirror-income-type>INC_CARD</mirror-income-type>
              <period-history-count>3</period-history-count>
              <hidden-expense-type-list><key>EXP_FUEL</key><key>EXP_TOLL</key></hidden-expense-type-list>
              <show-duedate>true</show-duedate>
            </settings>
            """);

        Assert.Equal("INC_CARD", s.MirrorIncomeType);
        Assert.Equal(3, s.PeriodHistoryCount);
        // Each key child of the list element becomes one hidden type, in document order.
        Assert.Equal(["EXP_FUEL", "EXP_TOLL"], s.HiddenExpenseTypes);
        Assert.True(s.ShowDueDate);
    }

    [Fact]
    public void Missing_settings_fall_back()
    {
        var s = Of("<settings />");

        // An empty settings element gives the fallback income type, -1 for the history count, no
        // car-related types and no mirror income.
        Assert.Equal("INC_CCPAYMENT", s.MirrorIncomeType);
        Assert.Equal(-1, s.PeriodHistoryCount);
        Assert.Empty(s.CarRelatedExpTypes);
        Assert.False(s.CreateMirrorIncome);
    }
}
