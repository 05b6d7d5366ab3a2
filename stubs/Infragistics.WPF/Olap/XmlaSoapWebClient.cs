// Stand-in for Infragistics for WPF (Infragistics.Olap.Xmla.Core): the SOAP client that sends XMLA
// methods to the server and reads their results. It keeps the server address, encoding and
// credentials it is given; it sends no requests.
using System;
using System.Net;
using System.Text;

namespace Infragistics.Olap.Xmla.Core;

/// <summary>The result of an XMLA method.</summary>
public interface IXmlaMethodResult
{
}

public class XmlaSoapWebClient<T> where T : class, IXmlaMethodResult
{
    public XmlaSoapWebClient(Uri serverUri, Encoding encoding)
    {
        ServerUri = serverUri;
        Encoding = encoding;
    }

    public Uri ServerUri { get; }
    public Encoding Encoding { get; }
    public ICredentials? Credentials { get; set; }
}
