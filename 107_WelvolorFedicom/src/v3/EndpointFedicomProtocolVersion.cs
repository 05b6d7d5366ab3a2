/*
 * Immutable description of one endpoint: URL, method, description and protocol version, set once
 * by the constructor, with the version defaulting to "3.4.11" when omitted.
 */
namespace Welvolor.Fedicom.v3
{
    public class EndpointFedicomProtocolVersion
    {
        public string Url { get;  }
        public string Method { get;  }
        public string Description { get; }
        public string ProtocolVersion { get; }

        public EndpointFedicomProtocolVersion(string url, string method, string description, string protocolVersion = "3.4.11")
        {
            Url = url;
            Method = method;
            Description = description;
            ProtocolVersion = protocolVersion;
        }
    }
}
