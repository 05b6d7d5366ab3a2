/*
 * Uploads transfer orders to an SFTP server as XML documents in its IN folder and turns each
 * upload into a confirmed, pending or failed result. The batch Export opens the connection once
 * and passes each order to the single-order Export. That method validates the order, builds the
 * XML with Serialize, logs the XML when information logging is on, and uploads it. Orders that
 * fail validation are returned as Pending with the validation text instead of being uploaded.
 * CheckStatus queries nothing.
 */
using System.Text;
using System.Xml.Serialization;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using NHibernate.Linq;
using Renci.SshNet;
using Serilog;
using Serilog.Events;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ;

public class EnovaProvider : BaseExportProvider, ISingleExportProvider
{
    /// <summary>
    /// Identifies the dynamic-field item whose active value for the order's institution gives the
    /// payment term in days written by Serialize.
    /// </summary>
    private static readonly Guid PaymentDateProfileId = new("bc9f3fb9-f08d-4c68-abf9-561bbdf854f1");
    private static readonly ILogger Log = Serilog.Log.ForContext<EnovaProvider>();

    private readonly SftpClient _sftp;
    private readonly IDfValueDao _dfValueDao;

    public EnovaProvider(SftpClient sftp, IDfValueDao dfValueDao, ICacheService cacheService, GenericOrderHandler orderHandler)
    {
        _sftp = sftp;
        _dfValueDao = dfValueDao;
        CacheService = cacheService;
        OrderHandler = orderHandler;
        Name = "Enova";
    }

    public override void Export(List<TransferOrderDto> orders)
    {
        // The connection is opened unless an earlier batch left it open; the per-order Export below
        // then sees it open and leaves it connected for the next batch.
        if (!_sftp.IsConnected)
        {
            // Blocks on the async connect because Export is synchronous.
            _sftp.ConnectAsync(CancellationToken.None).Wait();
        }
        foreach (var order in orders)
        {
            try
            {
                OrderResult result = Export(order);
                HandleResult(result);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                // The single-order Export already turns its own exceptions into a Failed result,
                // so this catch keeps a failure in result handling from stopping the rest of the
                // batch.
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, e.Message, false);
            }
        }
    }

    public OrderResult Export(TransferOrderDto order)
    {
        try
        {
            string error = ValidateOrder(order);
            if (error != null)
            {
                // A missing code is not treated as a send failure: the order comes back Pending
                // with the list of problems as its message.
                return new OrderResult(order, OrderResultStatus.Pending, error, false);
            }

            // Records whether this call opened the connection, so it closes only a connection it
            // opened itself; under the batch Export the connection is already open and stays open.
            bool disconnectSftp = false;
            if (!_sftp.IsConnected)
            {
                disconnectSftp = true;
                _sftp.ConnectAsync(CancellationToken.None).Wait();
            }

            // Serialize returns a MemoryStream already rewound to position 0, ready for reading.
            using (Stream ms = Serialize(order).Result)
            {
                string filename = $"ORDER_{DateTime.Now:yyyyMMddHHmmss}_{order.OrderNumber}.xml";
                if (Log.IsEnabled(LogEventLevel.Information))
                {
                    // leaveOpen keeps the stream usable after the reader is disposed, and the
                    // rewind that follows is needed because ReadToEnd leaves the position at the
                    // end, which would make the upload empty.
                    using (StreamReader sr = new StreamReader(ms, leaveOpen: true))
                    {
                        string xml = sr.ReadToEnd();
                        ms.Seek(0, SeekOrigin.Begin);
                        Log.ForContext("xml", xml).Information("Uploading {File}", filename);
                    }
                }

                _sftp.UploadFile(ms, "IN/" + filename);
            }

            if (disconnectSftp)
            {
                _sftp.Disconnect();
            }

            return OrderResult.Confirmed(order);
        }
        catch (Exception e)
        {
            Log.Error(e, e.Message);
            return new OrderResult(order, OrderResultStatus.Failed, e.Message, false);
        }
    }

    private static string ValidateOrder(TransferOrderDto order)
    {
        if (string.IsNullOrWhiteSpace(order.Institution.Idno3))
        {
            return "Institutuce nemá vyplněno IDNO3 pro Enova";
        }

        // Joins one message per item whose product has a blank Sukl code, one per line; with no
        // such items the joined string is empty and validation passes.
        var missingIdnos = string.Join(Environment.NewLine, order.Items.Where(i => string.IsNullOrWhiteSpace(i.Product.Sukl)).Select(i => $"Product {i.Product.Name} nemá Enova kód"));
        if (!string.IsNullOrEmpty(missingIdnos))
        {
            return missingIdnos;
        }

        return null;
    }

    /// <summary>
    /// Writes the XML as raw text into a MemoryStream; leaveOpen lets disposing the writer flush it
    /// without closing the stream, which is then rewound for the caller.
    /// </summary>
    private async Task<Stream> Serialize(TransferOrderDto order)
    {
        var ms = new MemoryStream();

        await using (var sw = new StreamWriter(ms, Encoding.UTF8, leaveOpen: true))
        {
            await sw.WriteLineAsync("<session xmlns='http://www.soneta.pl/schema/business' business='true' id='8FAAAB67-FB16-426A-A8AD-C8AB098223E7' v='1.0'>");
            await sw.WriteLineAsync("<DokumentHandlowy id='Dok_" + order.OrderNumber + "'>");
            await sw.WriteLineAsync("<Definicja where='Symbol=OOP' /><Magazyn where='Symbol=HS' />");
            // The buyer is the bill-to institution when one is set, otherwise the ordering
            // institution; the recipient is always the ordering institution.
            await sw.WriteLineAsync($"<Kontrahent where='Kod={order.BillToInstitution?.Idno3 ?? order.Institution.Idno3}'/><Odbiorca where='Kod={order.Institution.Idno3}' /><Pozycje>");

            foreach (TransferOrderItemDto orderItem in order.Items)
            {
                // An item can yield two positions: for Amount 10 and FreePieces 2, one line with
                // quantity 10 at the unit price and discount, and one with quantity 2 at 0.01 CZK
                // with no discount. An item with neither produces no line.
                if (orderItem.Amount > 0)
                {
                    // Interpolated values use the current culture: F0 rounds the amount to whole
                    // units, f2 gives the price two decimals, and n0 may add group separators to
                    // the discount.
                    await sw.WriteLineAsync($"<Pozycja><Towar where='EAN={orderItem.Product.Ean}' /><Ilosc>{orderItem.Amount:F0}</Ilosc><Cena>{orderItem.UnitPrice:f2} CZK</Cena><Rabat>{orderItem.Discount:n0}</Rabat></Pozycja>");
                }

                if (orderItem.FreePieces > 0)
                {
                    await sw.WriteLineAsync($"<Pozycja><Towar where='EAN={orderItem.Product.Ean}' /><Ilosc>{orderItem.FreePieces:F0}</Ilosc><Cena>0.01 CZK</Cena><Rabat>0</Rabat></Pozycja>");
                }
            }

            await sw.WriteLineAsync("</Pozycje><Opis></Opis>");

            // The payment term falls back to 14 days when the institution has no active value for
            // this field.
            var paymentDays = await _dfValueDao.GetActive()
                                               .Where(v => v.Owner == order.Institution.Id && v.DfItem.Id == PaymentDateProfileId)
                                               .Select(v => v.Value)
                                               .FirstOrDefaultAsync() ?? "14";

            await sw.WriteLineAsync("<Platnosci><Platnosc class='Soneta.Kasa.Naleznosc,Soneta.Kasa'><SposobZaplaty where='Nazwa=Bankovním převodem'/><Kwota>1</Kwota><TerminDni>" + paymentDays + "</TerminDni></Platnosc></Platnosci>");
            await sw.WriteLineAsync($"<Dostawa><Termin>{order.Date:yyyy-MM-dd}</Termin></Dostawa>");
            await sw.WriteLineAsync($"<Obcy><DataOtrzymania>{DateTime.Today:yyyy-MM-dd}</DataOtrzymania><Numer>MT: {order.OrderNumber}</Numer></Obcy>");
            await sw.WriteLineAsync("</DokumentHandlowy></session>");
        }

        ms.Seek(0, SeekOrigin.Begin);

        return ms;
    }

    public override void CheckStatus(List<TransferOrderDto> orders)
    {
        // Orders delivered as uploaded files have no status to query, so this only logs a warning.
        Log.Warning("Should not check status of FTP uploaded orders");
    }
}
