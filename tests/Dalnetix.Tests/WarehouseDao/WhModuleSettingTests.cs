/*
 * Reads warehouse module limits and switches from XML: numbers, a True/False flag, and an
 * attachments map keyed by each a element's key attribute.
 */
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Tests.WarehouseDao;

public class WhModuleSettingTests
{
    private static WhModuleSetting Of(string xml) => new(new ModuleSetting { Data = XDocument.Parse(xml) });

    [Fact]
    public void Limits_and_switches_are_read_from_the_module_data()
    {
        var s = Of("""
            <settings>
              <max-product-per-year>12</max-product-per-year>
              <max-products-in-transaction>4</max-products-in-transaction>
              <can-sign>True</can-sign>
              <attachments><a key="Invoices" value="Invoice,application/pdf" /></attachments>
            </settings>
            """);

        Assert.Equal(12m, s.MaxPerYear);
        Assert.Equal(4, s.MaxProductsInTransaction);
        Assert.True(s.CanSign);
        Assert.Equal("Invoice,application/pdf", s.Attachments["Invoices"]);
    }

    [Fact]
    public void Missing_settings_give_no_limit_or_the_999_default()
    {
        // With none of the expected elements, the per-year and per-transaction limits stay null
        // and the count limits fall back to 999. The flag defaults to false and attachments to
        // empty.
        var s = Of("<settings><max-product>x</max-product></settings>");

        Assert.Null(s.MaxPerYear);
        Assert.Null(s.MaxPerTransaction);
        Assert.Equal(999, s.MaxProductsInTransaction);
        Assert.Equal(999, s.MaxProductPiecesInTransaction);
        Assert.False(s.AllowTransactionOnInstitutionStatusChange);
        Assert.Empty(s.Attachments);
        // A can-sign value that is not a boolean throws FormatException on access.
        Assert.Throws<FormatException>(() => Of("<settings><can-sign>yes</can-sign></settings>").CanSign);
    }
}
