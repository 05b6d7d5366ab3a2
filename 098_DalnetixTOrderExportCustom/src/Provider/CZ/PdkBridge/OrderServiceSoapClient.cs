/*
 * Sends a RequestData to the bridge's ServiceRequest operation and returns its ResponseData. The
 * explicit interface members pass the message-contract wrappers straight to the channel. The
 * public overloads wrap the request in ServiceRequestRequest and take ServiceRequestResult out of
 * the answer, either blocking or by awaiting.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    /// <summary>
    /// WCF client of the PDK bridge order service (SOAP 1.1 over HTTPS).
    /// </summary>
    public class OrderServiceSoapClient : ClientBase<OrderServiceSoap>, OrderServiceSoap
    {
        public enum EndpointConfiguration
        {
            OrderServiceSoap,
        }

        /// <summary>
        /// The binding comes from the endpoint configuration and the address from the caller. Only
        /// one configuration exists.
        /// </summary>
        public OrderServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress)
            : base(GetBindingForEndpoint(endpointConfiguration), new EndpointAddress(remoteAddress))
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        ServiceRequestResponse OrderServiceSoap.ServiceRequest(ServiceRequestRequest request) => Channel.ServiceRequest(request);

        Task<ServiceRequestResponse> OrderServiceSoap.ServiceRequestAsync(ServiceRequestRequest request) => Channel.ServiceRequestAsync(request);

        public ResponseData ServiceRequest(RequestData request)
            => ((OrderServiceSoap)this).ServiceRequest(new ServiceRequestRequest(request)).ServiceRequestResult;

        public async Task<ResponseData> ServiceRequestAsync(RequestData request)
            => (await ((OrderServiceSoap)this).ServiceRequestAsync(new ServiceRequestRequest(request))).ServiceRequestResult;

        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration == EndpointConfiguration.OrderServiceSoap)
            {
                // Transport security means the address must be https. The maximal sizes and quotas
                // let large answers, such as many files for the client, be read. Cookies are kept
                // across calls on the same client.
                return new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    MaxBufferSize = int.MaxValue,
                    MaxReceivedMessageSize = int.MaxValue,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                    AllowCookies = true
                };
            }

            // Reached only for an enum value that has no binding here.
            throw new InvalidOperationException($"Could not find endpoint with name '{endpointConfiguration}'.");
        }
    }
}
