/*
 * Exercises custom export parts: Map chooses a provider for each order, EServerUtils and
 * HeliosOrder turn a Helios JSON browse answer into orders, SplitBySalesDiscountType passes
 * through orders with no known discount, and FtpAndEmailJdeOracle builds XML order headers. The
 * exporter is reached through OracleExport, a subclass that fills its dependencies with fakes and
 * parses the produced content back into header elements.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dao;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Dto;
using Dalnetix.TOrder.Export.Custom.Middleware;
using Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models;
using Dalnetix.TOrder.Export.Custom.Provider.JdeEs;
using Dalnetix.TOrder.Service.Contract.Dto;
using EServer.Utils;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;

namespace Dalnetix.Tests.TOrderExportCustom;

public class TOrderExportCustomTests
{
    /// <summary>
    /// The fake answers only the Name getter, which the assertions use to tell providers apart.
    /// </summary>
    private static IExportProvider Provider(string name) => Fake.Of<IExportProvider>(("get_Name", _ => name));

    [Fact]
    public void Orders_go_to_the_most_specific_mapping_and_checking_providers_always_run()
    {
        Guid template = Guid.NewGuid(), distributor = Guid.NewGuid(), state = Guid.NewGuid();
        IExportProvider both = Provider("both"), byTemplate = Provider("template"), byDistributor = Provider("distributor"),
            fallback = Provider("default"), forState = Provider("state"), checker = Provider("checker");
        // A rule naming both template and distributor beats one naming either, which beats the
        // rule naming neither; a state rule wins for an order in that state even though its
        // template and distributor match the "both" rule.
        var map = new Map
        {
            Mapping =
            [
                new ProviderMappingDefinition { Provider = fallback },
                new ProviderMappingDefinition { Provider = byDistributor, DistributorIds = [distributor] },
                new ProviderMappingDefinition { Provider = byTemplate, TemplateIds = [template] },
                new ProviderMappingDefinition { Provider = both, TemplateIds = [template], DistributorIds = [distributor] },
                new ProviderMappingDefinition { Provider = forState, StateIds = [state] },
                new ProviderMappingDefinition { Provider = checker, StateIds = [Guid.NewGuid()], WillRunCheckEvenWithoutOrders = true },
            ]
        };
        // A null template becomes a new Guid that matches no rule, and Guid.Empty as state matches
        // no state rule.
        TransferOrderDto Order(Guid? t, Guid? d, Guid s) => new() { TemplateId = t ?? Guid.NewGuid(), DistributorId = d, State = new DramerexTypeDto { Id = s } };

        var result = map.MapToProviders([Order(template, distributor, Guid.Empty), Order(template, null, Guid.Empty), Order(null, distributor, Guid.Empty),
            Order(null, null, Guid.Empty), Order(template, distributor, state)]);

        // The checker appears with an empty list although no order is in its state, because
        // WillRunCheckEvenWithoutOrders keeps it in the result; every other provider gets exactly
        // one order.
        Assert.Equal(["both", "template", "distributor", "default", "state", "checker"], result.Keys.Select(p => p.Name));
        Assert.All(result.Where(r => r.Key != checker), r => Assert.Single(r.Value));
        Assert.Empty(result[checker]);
    }

    [Fact]
    public void A_Helios_browse_answer_becomes_one_row_per_record()
    {
        // The fieldcount of 7 matches the seven columns each Row builds; each row is a list of
        // FieldName/Value objects.
        var table = new JObject
        {
            ["fieldcount"] = 7,
            ["recordcount"] = 2,
            ["rows"] = new JArray(Row("10", "OBJ-1f", "Direct"), Row("11", "OBJ-2", "Transfer"))
        };
        // HReturnList follows result, then fields.Result.fields.QueryBrowse.table inside the entry
        // whose type names a browse result.
        var answer = new JObject
        {
            ["result"] = new JArray(new JObject
            {
                ["type"] = "HeliosResultTypes.ResultBrowse.THeliosResultBrowse",
                ["fields"] = new JObject { ["Result"] = new JObject { ["fields"] = new JObject { ["QueryBrowse"] = new JObject { ["table"] = table } } } }
            })
        };

        var orders = EServerUtils.HReturnList(answer).Select(HeliosOrder.Convert).ToList();

        // ID and Code come through as they are and Text1 becomes TemplateName; an answer without a
        // result gives an empty list.
        Assert.Equal([("10", "OBJ-1f", "Direct"), ("11", "OBJ-2", "Transfer")], orders.Select(o => (o.ID, o.Code, o.TemplateName)));
        Assert.Empty(EServerUtils.HReturnList(new JObject()));
    }

    [Fact]
    public void An_item_whose_discount_is_not_among_the_active_discounts_is_exported_unsplit()
    {
        // The DAO lists no discounts, so the item's SalesDiscountId matches none and the order
        // comes back as the same instance in a single-entry list.
        var split = new SplitBySalesDiscountType(Fake.Of<IDao<SalesDiscount>>(("List", _ => new List<SalesDiscount>())), null,
            Fake.Of<ICacheService>(), null);
        var order = new TransferOrderDto { Items = [new TransferOrderItemDto { SalesDiscountId = Guid.NewGuid() }] };

        Assert.Same(order, Assert.Single(split.ListOrdersForExport([order])));
    }

    [Fact]
    public void A_Pieces2_order_sends_the_extra_pieces_once_and_counts_every_line_of_its_part()
    {
        var exporter = new OracleExport();
        // Putting the exporter's own template in Pieces2Templates switches on Pieces2 handling for
        // this order.
        exporter.Pieces2Templates = [exporter.Template];

        // 2 paid, 1 free and 3 Pieces2 give two parts numbered 100_0 and 100_1: the first has two
        // lines, 2 paid and the 3 extra pieces, the second one line with the free piece.
        var headers = exporter.Headers(new TransferOrderItemDto { Product = new ProductDto { Name = "Drug" }, Amount = 2, FreePieces = 1, Pieces2 = 3 });

        Assert.Equal(["100_0", "100_1"], headers.Select(h => (string)h.Element("ORIG_SYS_DOCUMENT_REF")));
        Assert.Equal(["2", "1"], headers.Select(h => (string)h.Element("TOTAL_NR_OF_LINES")));
        Assert.Equal(["2", "3", "1"], headers.Descendants("LINE_ORDERED_QUANTITY").Select(q => q.Value));
    }

    [Fact]
    public void An_order_in_a_paid_and_a_free_part_takes_its_points_from_the_balance_once()
    {
        // The fakes share the balance string: GetValue returns it only for the points field, and
        // SaveValue stores the new value back into it.
        var balance = "100";
        var exporter = new OracleExport(Fake.Of<IMaintainDynamicValuesService>(
            ("GetValue", a => (Guid?)a[0] == OracleExport.PointsId ? new List<DFItemValueDto> { new() { Value = balance } } : null),
            ("SaveValue", a => { balance = ((DFValueDto)a[0]).Value; return null; })));
        exporter.POINTS_REDEEMED_Templates = [exporter.Template];

        // 30 confirmed points show on both the paid and the free header, but the balance drops
        // only once, from 100 to 70.
        var headers = exporter.Headers(new TransferOrderItemDto { Product = new ProductDto { Name = "Drug" }, Amount = 2, FreePieces = 1 }, 30);

        Assert.Equal(["30", "30"], headers.Select(h => (string)h.Element("POINTS_REDEEMED")));
        Assert.Equal("70", balance);
    }

    private sealed class OracleExport : FtpAndEmailJdeOracle
    {
        public static readonly Guid PointsId = Guid.NewGuid();
        public readonly Guid Template = Guid.NewGuid();

        /// <summary>
        /// Sets the properties ProduceContent needs, so the exporter runs outside any container; a
        /// missing values service is replaced by an empty fake.
        /// </summary>
        public OracleExport(IMaintainDynamicValuesService values = null)
        {
            DynamicValuesService = values ?? Fake.Of<IMaintainDynamicValuesService>();
            Puntos_disponibles = PointsId;
            ManageContactDetailService = Fake.Of<IManageContactDetailService>();
            SalesOrderDiscountProfileId = Guid.NewGuid().ToString();
            // Both dictionaries are keyed by the test template, so the order type lookups find a
            // value for it.
            ORDERTYPE_Dictionary = new() { [Template] = "TYPE" };
            CRM_ORDER_TYPE_Dictionary = new() { [Template] = "CRM" };
            SecurityService = Fake.Of<ISecurityService>(("GetUser", _ => new UserDto { PersonalNo = "7" }));
        }

        /// <summary>Exports one order with the given item and returns its order headers.</summary>
        public List<XElement> Headers(TransferOrderItemDto item, decimal pointsConfirmed = 0)
        {
            var order = new TransferOrderDto
            {
                Id = Guid.NewGuid(), TemplateId = Template, OrderNumber = "100", Date = new DateTime(2024, 5, 6), PointsConfirmed = pointsConfirmed,
                Institution = new() { Name = "Pharmacy", SortName = "P", Ico = "B1",
                    Address = new() { Line1 = "Main 1", City = "Madrid", Zip = "28001", GeoUnit = new() { Id = Guid.NewGuid() } } },
                Items = [item]
            };
            // ProduceContent returns an XML string; each G_ORDER_HEADER element in it is one
            // exported part of the order.
            return XElement.Parse(ProduceContent([order], DateTime.Now, 1)).Descendants("G_ORDER_HEADER").ToList();
        }
    }

    /// <summary>
    /// Builds one Helios browse record with seven columns; ID, Code and Text1 carry the test values
    /// and the rest are fixed.
    /// </summary>
    private static JArray Row(string id, string code, string template)
        => new(new[] { ("ID", id), ("Code", code), ("Text1", template), ("IDSklad", "1"), ("RadaDokladu", "OBJ"), ("CisloOrg", "5"), ("MistoUrceni", "") }
            .Select(c => new JObject { ["FieldName"] = c.Item1, ["Value"] = c.Item2 }));
}
