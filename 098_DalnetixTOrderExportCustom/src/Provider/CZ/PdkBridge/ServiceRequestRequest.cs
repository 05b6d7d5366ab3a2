/*
 * Wraps one RequestData as the body of a "ServiceRequest" element in the bridge namespace, the
 * form the operation's SOAP message takes.
 */
using System.ServiceModel;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    [MessageContract(WrapperName = "ServiceRequest", WrapperNamespace = "http://www.temporarynamespace.org", IsWrapped = true)]
    public class ServiceRequestRequest
    {
        [MessageBodyMember(Namespace = "http://www.temporarynamespace.org", Order = 0)]
        public RequestData request;

        public ServiceRequestRequest()
        {
        }

        /// <summary>
        /// OrderServiceSoapClient builds this wrapper from the caller's request.
        /// </summary>
        public ServiceRequestRequest(RequestData request)
        {
            this.request = request;
        }
    }
}
