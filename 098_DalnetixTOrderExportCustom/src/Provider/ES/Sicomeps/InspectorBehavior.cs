/*
 * Adds a fixed set of SOAP message headers to each outgoing WCF request on an endpoint.
 * InspectorBehavior registers the ClientInspector on the client runtime, and the inspector puts
 * its headers at the front of each request.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    class ClientInspector : IClientMessageInspector
    {
        private readonly MessageHeader[] _headers;
        public ClientInspector(params MessageHeader[] headers)
        { _headers = headers; }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            if (_headers != null)
                for (int i = _headers.Length - 1; i >= 0; i--)
                    request.Headers.Insert(0, _headers[i]);

            // The request is returned as correlation state, and AfterReceiveReply leaves replies
            // unchanged.
            return request;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }

    class InspectorBehavior : IEndpointBehavior
    {
        readonly ClientInspector _clientInspector;
        public InspectorBehavior(ClientInspector clientInspector)
        {
            this._clientInspector = clientInspector;
        }
        public void Validate(ServiceEndpoint endpoint) { }

        public void AddBindingParameters(
            ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyDispatchBehavior(
            ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            if (_clientInspector == null)
                throw new InvalidOperationException("Caller must supply ClientInspector.");
            clientRuntime.ClientMessageInspectors.Add(_clientInspector);
        }
    }
}
