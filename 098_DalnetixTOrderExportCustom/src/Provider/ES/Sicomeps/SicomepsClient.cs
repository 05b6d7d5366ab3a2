/*
 * Calls the Sicomeps voucher service with hand-built SOAP 1.1 messages. Each public operation
 * wraps its input in a request class and passes it to CallAsync together with the action name.
 * CallAsync builds an envelope through BuildEnvelope and posts it with a SOAPAction header.
 * ReadEnvelope turns the answer back into the response class. The list-returning operations
 * replace a missing result with an empty list, and Confirm derives its voucher list from an
 * order's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// Calls the Sicomeps voucher service (vales.sicomeps.san.gva.es) with SOAP 1.1 messages built from
    /// the request classes and read back into the response classes.
    /// </summary>
    public class SicomepsClient : ISicomepsValesService
    {
        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpClient _http;
        private readonly string _url;

        /// <summary>
        /// Creates its own HttpClient, which the instance keeps for all of its calls.
        /// </summary>
        public SicomepsClient(string url) : this(url, new HttpClient())
        {
        }

        public SicomepsClient(string url, HttpClient http)
        {
            _url = url;
            _http = http;
        }

        /// <summary>
        /// Confirms the pharmacy-reported vouchers of an order, one entry per item with a voucher.
        /// </summary>
        public Task<List<RespuestaConfirmacionVales>> Confirm(TransferOrderDto order, CancellationToken ct = default)
        {
            // Only items with a pharmacy-reported, non-blank voucher are sent, and an item without
            // a product gets an empty medicine code. An order with no such item still makes the
            // call, with an empty list.
            var vales = order.Items.Where(i => i.VoucherReportedByPharmacy && !string.IsNullOrWhiteSpace(i.Voucher))
                .Select(i => new ListaConfirmacionVales { CodigoVale = i.Voucher, CodigoMedicamento = i.Product?.Sukl ?? string.Empty })
                .ToList();
            return ConfirmacionNumeracionValesAsync(vales, ct);
        }

        public Task<SolicitudNumeracionValesResponse> SolicitudNumeracionValesAsync(SolicitudNumeracionValesRequest request, CancellationToken ct)
            => CallAsync<SolicitudNumeracionValesRequest, SolicitudNumeracionValesResponse>("solicitudNumeracionVales", request, ct);

        public async Task<List<RespuestaConfirmacionVales>> ConfirmacionNumeracionValesAsync(List<ListaConfirmacionVales> request, CancellationToken ct)
        {
            var response = await CallAsync<ConfirmacionNumeracionValesRequest, ConfirmacionNumeracionValesResponse>(
                "confirmacionNumeracionVales", new ConfirmacionNumeracionValesRequest(request), ct).ConfigureAwait(false);
            // A missing result element gives an empty list rather than null.
            return response.Result?.RespuestaConfirmacionVales ?? new List<RespuestaConfirmacionVales>();
        }

        public async Task<List<RespuestaOperacionVales>> OperacionValesAsync(OperacionValesMensaje mensaje, CancellationToken ct)
        {
            var response = await CallAsync<OperacionValesRequest, OperacionValesResponse>("operacionVales", new OperacionValesRequest(mensaje), ct).ConfigureAwait(false);
            return response.Result?.RespuestaOperacionVales ?? new List<RespuestaOperacionVales>();
        }

        public async Task<List<RespuestaConsultaVales>> ConsultaValesAsync(ConsultaValesMensaje mensaje, CancellationToken ct)
        {
            var response = await CallAsync<ConsultaValesRequest, ConsultaValesResponse>("consultaVales", new ConsultaValesRequest(mensaje), ct).ConfigureAwait(false);
            return response.Result?.RespuestaConsultaVales ?? new List<RespuestaConsultaVales>();
        }

        private async Task<TResponse> CallAsync<TRequest, TResponse>(string action, TRequest request, CancellationToken ct)
        {
            // The SOAPAction header is the namespace, a slash and the action name, for example the
            // namespace followed by /consultaVales.
            var content = new StringContent(BuildEnvelope(request), Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", BaseRequest.Namespace + "/" + action);
            using var response = await _http.PostAsync(_url, content, ct).ConfigureAwait(false);
            // The body is read before the status check, so the exception message carries the
            // server's answer.
            var body = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Sicomeps {action} failed with {(int)response.StatusCode}: {body}");
            }

            return ReadEnvelope<TResponse>(body);
        }

        /// <summary>
        /// Serializes the request into an XDocument, then places its root element in the Body of an
        /// Envelope with an empty Header, written without indentation. The request's XmlRoot gives
        /// that element its name and namespace, while children declared with an empty namespace
        /// stay unqualified.
        /// </summary>
        internal static string BuildEnvelope<T>(T request)
        {
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, request);
            }

            return new XElement(SoapNs + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", SoapNs),
                new XElement(SoapNs + "Header"), new XElement(SoapNs + "Body", doc.Root)).ToString(SaveOptions.DisableFormatting);
        }

        internal static T ReadEnvelope<T>(string envelope)
        {
            // Takes the first child of Body; an answer without a root, a Body or any child in it
            // throws.
            var body = XDocument.Parse(envelope).Root?.Element(SoapNs + "Body")?.Elements().FirstOrDefault()
                       ?? throw new InvalidOperationException("Sicomeps answer has no SOAP body");
            // A SOAP fault throws with its faultstring, read as an unqualified child; without one,
            // the message ends after "Sicomeps fault: ".
            if (body.Name == SoapNs + "Fault")
            {
                throw new InvalidOperationException("Sicomeps fault: " + (string)body.Element("faultstring"));
            }

            using var reader = body.CreateReader();
            // XmlSerializer throws when the body element's name or namespace does not match the
            // XmlRoot of T.
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
