/*
 * Calls a remote order service over SOAP. Each public method builds its operation element in the
 * types namespace and passes it to PostSoapRequestAsync. That method wraps the element in a SOAP
 * envelope whose header holds the serialized authentication header, posts it with a SOAPAction
 * header, and returns the first child of the response Body. The caller then picks its named result
 * element from that child and turns it into a typed object with XmlSerializer. One HttpClient
 * lives per instance and is released in Dispose.
 */
using System.Net.Http;
using System.Xml.Linq;
using System.Xml.Serialization;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk;

public class TosHttpClient : IDisposable
{
    private static readonly ILogger Log = Serilog.Log.ForContext<TosHttpClient>();
    private readonly HttpClient _client;
    private readonly string _url;
    /// <summary>
    /// All request elements, serializer defaults and result lookups use this namespace. A mismatch
    /// makes result lookups return null instead of failing.
    /// </summary>
    private const string TypesNamespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types";

    public TosHttpClient(string url)
    {
        _url = url;
        _client = new HttpClient();
    }

    public async Task<OrderResponse> MakeOrderAsync(AuthenticationHeader header, Order order)
    {
        // The serialized order is renamed to "Order" so the operation element gets that child name
        // whatever root name the serializer produced.
        var bodyContent = new XElement(XName.Get("MakeOrder", TypesNamespace),
            SerializeToXElement(order, "Order"));

        var responseXml = await PostSoapRequestAsync("http://services.adcnet.sk/ADCNet/TOS/1.0/Service/MakeOrder",
            header, bodyContent);
        // If the result element is absent, Element returns null, and DeserializeFromXElement then
        // returns null rather than throwing.
        var resultElement = responseXml.Element(XName.Get("MakeOrderResult", TypesNamespace));

        return DeserializeFromXElement<OrderResponse>(resultElement);
    }

    public async Task<OrderResponse> GetConfirmationAsync(AuthenticationHeader header, string? purchaserOrderNumber,
        string? orderDate = null)
    {
        var bodyContent = new XElement(XName.Get("GetConfirmation", TypesNamespace));
        // Optional filters are handled the same way: a null argument is left out of the request
        // entirely rather than sent as an empty element.
        if (purchaserOrderNumber != null)
            bodyContent.Add(new XElement(XName.Get("PurchaserOrderNumber", TypesNamespace), purchaserOrderNumber));
        if (orderDate != null)
            bodyContent.Add(new XElement(XName.Get("OrderDate", TypesNamespace), orderDate));

        var responseXml = await PostSoapRequestAsync(
            "http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetConfirmation", header, bodyContent);
        var resultElement = responseXml.Element(XName.Get("GetConfirmationResult", TypesNamespace));

        return DeserializeFromXElement<OrderResponse>(resultElement);
    }

    public async Task<GetStockInfoResponse> GetStockInfoAsync(AuthenticationHeader header)
    {
        var bodyContent = new XElement(XName.Get("GetStockInfo", TypesNamespace));
        var responseXml =
            await PostSoapRequestAsync("http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetStockInfo", header,
                bodyContent);
        // This result element name is "StockInfoResult", not the operation name plus "Result" as
        // in the other calls.
        var resultElement = responseXml.Element(XName.Get("StockInfoResult", TypesNamespace));
        return DeserializeFromXElement<GetStockInfoResponse>(resultElement);
    }

    public async Task<ClientsResponse> GetClientsAsync(AuthenticationHeader header)
    {
        var bodyContent = new XElement(XName.Get("GetClients", TypesNamespace));
        var responseXml =
            await PostSoapRequestAsync("http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetClients", header,
                bodyContent);
        var resultElement = responseXml.Element(XName.Get("GetClientsResult", TypesNamespace));
        return DeserializeFromXElement<ClientsResponse>(resultElement);
    }

    private async Task<XElement> PostSoapRequestAsync(string action, AuthenticationHeader header, XElement bodyContent)
    {
        Log.ForContext("request", bodyContent.ToString())
            .Debug("Sending request to {Action}", action);
        XNamespace soapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        var soapEnvelope = new XElement(soapNs + "Envelope",
            new XAttribute(XNamespace.Xmlns + "soap", soapNs.NamespaceName),
            new XElement(soapNs + "Header", SerializeToXElement(header, "AuthenticationHeader")),
            new XElement(soapNs + "Body", bodyContent));

        using var request = new HttpRequestMessage(HttpMethod.Post, _url);
        // The action value is sent wrapped in double quotes.
        request.Headers.Add("SOAPAction", $"\"{action}\"");
        request.Content = new StringContent(soapEnvelope.ToString(), System.Text.Encoding.UTF8, "text/xml");

        using var response = await _client.SendAsync(request);
        var responseString = await response.Content.ReadAsStringAsync();

        // A non-success status throws with the response text in the message, so a fault body
        // returned with an error status is visible in logs.
        if (!response.IsSuccessStatusCode)
            throw new Exception(
                $"SOAP request failed with status code {response.StatusCode}. Response: {responseString}");

        var responseXDoc = XDocument.Parse(responseString);
        var soapBody = responseXDoc.Root?.Element(soapNs + "Body");
        Log.ForContext("response", soapBody?.ToString()!)
            .Debug("Received response from {Action}", action);
        // The first child of Body is the operation's response wrapper. Callers look up their
        // result element inside it.
        var responseBody = soapBody?.Elements().FirstOrDefault();

        if (responseBody == null) throw new Exception("Invalid SOAP response: missing body content.");

        return responseBody;
    }

    private static XElement SerializeToXElement<T>(T obj, string? elementNameOverride = null)
    {
        // The types namespace is the serializer's default, and the empty-prefix mapping writes it
        // as the default namespace without a prefix.
        var serializer = new XmlSerializer(typeof(T), TypesNamespace);
        var ns = new XmlSerializerNamespaces();
        ns.Add("", TypesNamespace);

        using var ms = new MemoryStream();
        serializer.Serialize(ms, obj, ns);
        // The stream must be rewound after serializing, or XElement.Load would start reading at
        // its end.
        ms.Position = 0;
        var element = XElement.Load(ms);

        if (!string.IsNullOrEmpty(elementNameOverride))
            element.Name = XName.Get(elementNameOverride, TypesNamespace);

        return element;
    }

    private static T? DeserializeFromXElement<T>(XElement? element)
    {
        if (element == null) return default;
        // The element is renamed to the type's name in the types namespace to match the root name
        // the serializer expects for T. For example, "MakeOrderResult" becomes "OrderResponse".
        // This changes the element inside the parsed response tree.
        element.Name = XName.Get(typeof(T).Name, TypesNamespace);

        var serializer = new XmlSerializer(typeof(T), TypesNamespace);
        using var reader = element.CreateReader();
        return (T?)serializer.Deserialize(reader);
    }

    public void Dispose()
    {
        // The null-conditional call tolerates an unset client.
        _client?.Dispose();
    }
}
