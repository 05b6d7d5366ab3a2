/*
 * Holds the bridge's answer as read from the "ServiceRequestResponse" wrapper element. Its one
 * body member, ServiceRequestResult, is what OrderServiceSoapClient returns as ResponseData.
 */
using System.ServiceModel;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    [MessageContract(WrapperName = "ServiceRequestResponse", WrapperNamespace = "http://www.temporarynamespace.org", IsWrapped = true)]
    public class ServiceRequestResponse
    {
        [MessageBodyMember(Namespace = "http://www.temporarynamespace.org", Order = 0)]
        public ResponseData ServiceRequestResult;

        public ServiceRequestResponse()
        {
        }

        public ServiceRequestResponse(ResponseData ServiceRequestResult)
        {
            this.ServiceRequestResult = ServiceRequestResult;
        }
    }
}
