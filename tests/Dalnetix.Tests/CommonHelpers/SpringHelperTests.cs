/*
 * Tests SpringHelper's expression evaluation, with module settings supplied through fakes so that
 * one named expression, 'label', is bound to the Order type. Text that names an expression whose
 * context fits the object is replaced by that expression. Any other text is evaluated as an
 * expression itself, optionally with variables.
 */
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Helpers;
using Dalnetix.ModuleSettings;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonHelpers;

public class SpringHelperTests
{
    private class Order { public string Name { get; set; } public int Qty { get; set; } }
    private class Invoice { public string Name { get; set; } }

    /// <summary>
    /// Every settings lookup returns this same document, so 'label' is the only named expression
    /// the helper can see.
    /// </summary>
    private static SpringHelper Helper() => new(new HelperSettingsProvider
    {
        Cache = Fake.Of<ISettingsCache>(),
        ModuleSettingDao = Fake.Of<IModuleSettingDao>(("GetSettingByKey", _ => new ModuleSetting
        {
            Data = XDocument.Parse("""
                <settings><spring-expressions>
                  <item key="label" expression="Name + ' x' + Qty" context="Order" />
                </spring-expressions></settings>
                """)
        }))
    });

    [Fact]
    public void A_named_expression_applies_to_its_context_type_and_other_text_is_parsed_itself()
    {
        var helper = Helper();

        Assert.Equal("Pen x3", helper.GetValueByExpressionEvaluator(new Order { Name = "Pen", Qty = 3 }, "label"));
        Assert.Equal("Pen", helper.GetValueByExpressionEvaluator(new Order { Name = "Pen" }, "Name"));
        // Variables are passed in a dictionary and referenced with '#', so 3 * 2 = 6.
        Assert.Equal(6, helper.GetValueByExpressionEvaluator(new Order { Qty = 3 }, "Qty * #k", new Dictionary<string, object> { ["k"] = 2 }));
    }

    [Fact]
    public void Failures_give_null_and_each_dto_type_keeps_its_own_parse_of_a_text()
    {
        var helper = Helper();

        // A failed evaluation returns null instead of throwing. The Order call after it still gets
        // the named expression, so the Invoice's outcome for 'label' is not reused. A syntax error
        // such as 'Name +' also gives null.
        Assert.Null(helper.GetValueByExpressionEvaluator(new Invoice { Name = "A" }, "label"));
        Assert.Equal("Pen x1", helper.GetValueByExpressionEvaluator(new Order { Name = "Pen", Qty = 1 }, "label"));
        Assert.Null(helper.GetValueByExpressionEvaluator(new Order(), "Name +"));
    }
}
