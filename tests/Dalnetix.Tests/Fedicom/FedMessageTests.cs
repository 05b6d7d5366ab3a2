/*
 * Checks that fixed-width order messages are parsed into a header and orders with item lines, how
 * footer totals and missing order dates are handled, which structural faults throw, and how the
 * JSON protocol records compare and serialize.
 */
using System.Net;
using Newtonsoft.Json;
using Welvolor.Fedicom;
using Welvolor.Fedicom.v3;

namespace Dalnetix.Tests.Fedicom;

public class FedMessageTests
{
    /// <summary>
    /// Header record: code, a 14-digit timestamp, a user name padded to 16 characters and an
    /// 8-character password.
    /// </summary>
    private const string Header = "0101" + "20240105103000" + "USER            " + "SECRET12";
    /// <summary>
    /// Order header: tax id padded to 16, order number, distributor and software codes, an 18-space
    /// gap, then the date padded to 10 and two spaces.
    /// </summary>
    private static readonly string OrderHeader = "1010" + "B12345678".PadRight(16) + "PED0000001" + "DIST01" + "SOFT01"
                                                 + new string(' ', 18) + "20240103".PadRight(10) + "  ";
    /// <summary>
    /// Item and bonus records: code, a 13-digit product code, a 4-digit quantity and two zero
    /// fields.
    /// </summary>
    private const string Item = "1020" + "0000008470001" + "0002" + "0000" + "0000";
    private const string Bonus = "1030" + "1234567890123" + "0001" + "0000" + "0000";

    [Fact]
    public void Create_parses_header_orders_items_and_bonus_lines()
    {
        // The footer declares 2 lines and a total quantity of 3, which matches the item (2) plus
        // the bonus (1), so the order has no errors.
        var message = FedMessage.Create([Header, OrderHeader, Item, Bonus, "1050" + "0002" + "000003", FedMessage.LastLine]);

        Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), message.Date);
        Assert.Equal(("USER", "SECRET12"), (message.Username, message.Password));
        var order = Assert.Single(message.Orders);
        Assert.Equal(("B12345678", "PED0000001", "DIST01", "SOFT01"), (order.Nif, order.OrderNumber, order.DistributorCode, order.PharmacySoftware));
        Assert.Equal(new DateTime(2024, 1, 3), order.Date);
        // a short code loses its check digit, a 13-digit one is kept whole
        Assert.Equal(["847000", "1234567890123"], order.Items.Select(i => i.ProductCode));
        Assert.Equal([2, 1], order.Items.Select(i => i.Amount));
        Assert.Equal(OrderErrors.None, order.OrderErrors);
    }

    [Fact]
    public void Footer_totals_that_do_not_match_are_recorded_not_thrown()
    {
        // The footer claims 3 lines and 9 units against 1 line of 2 units, so both mismatches are
        // recorded on the order.
        var message = FedMessage.Create([Header, OrderHeader, Item, "1050" + "0003" + "000009"]);

        var order = Assert.Single(message.Orders);
        Assert.Equal(OrderErrors.Totals, order.OrderErrors);
        Assert.Equal(2, order.Errors.Count);
    }

    [Fact]
    public void Order_without_its_own_date_takes_the_header_date()
    {
        // Cuts off the 10-character date field and its two trailing spaces, then puts an all-zero
        // date in their place.
        var undated = OrderHeader[..^12] + "00000000".PadRight(10) + "  ";
        // Only the code and the date part of the header are kept, so no user name is read and the
        // time falls to midnight.
        var message = FedMessage.Create([Header[..12], undated, Item, "1050" + "0001" + "000002"]);

        Assert.Equal(new DateTime(2024, 1, 5), message.Orders[0].Date);
        Assert.Null(message.Username);
    }

    [Theory]
    [InlineData()]
    [InlineData("0103" + "20240105103000")]
    [InlineData("0101" + "2024-01-05")]
    [InlineData(Header, Item)]
    [InlineData(Header, "1099xxxx")]
    [InlineData(Header, "10")]
    public void Structural_faults_throw(params string[] lines)
    {
        // Cases in order: no lines, a header with another code, a date not in digit form, an item
        // before any order header, an unknown record code, and a line too short to hold a code.
        Assert.Throws<ProtocolViolationException>(() => FedMessage.Create(lines));
    }

    [Fact]
    public void Unfinished_or_empty_orders_throw()
    {
        // Cases: no footer at all, a footer for zero lines, and a new order header before the open
        // order's footer.
        Assert.Throws<ProtocolViolationException>(() => FedMessage.Create([Header, OrderHeader, Item]));
        Assert.Throws<ProtocolViolationException>(() => FedMessage.Create([Header, OrderHeader, "1050" + "0000" + "000000"]));
        Assert.Throws<ProtocolViolationException>(() => FedMessage.Create([Header, OrderHeader, Item, OrderHeader]));
    }

    [Fact]
    public void Pedido_serializes_with_protocol_names_and_reads_back_equal()
    {
        var pedido = new Pedido
        {
            NumeroPedido = "P1", CodigoCliente = "C1", Aplazamiento = 3,
            Lineas = [new LineaPedido { CodigoArticulo = "847000", Cantidad = 2 }]
        };

        var json = pedido.ToJson();

        // JSON keys use the camel-case protocol names.
        Assert.Contains("\"numeroPedido\": \"P1\"", json);
        Assert.Contains("\"codigoArticulo\": \"847000\"", json);
        var back = JsonConvert.DeserializeObject<Pedido>(json);
        // Equality is by value and includes the lines, so changing one quantity makes the two
        // copies differ.
        Assert.True(back == pedido);
        Assert.Equal(pedido.GetHashCode(), back.GetHashCode());
        back.Lineas[0].Cantidad = 1;
        Assert.NotEqual(pedido, back);
    }

    [Fact]
    public void Albaran_with_a_list_is_not_equal_to_one_without()
    {
        // An empty line list and a null one do not compare equal.
        Assert.False(new Albaran { Lineas = [] }.Equals(new Albaran()));
    }
}
