namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.temporarynamespace.org", ConfigurationName="Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge.OrderServiceSoap")]
    public interface OrderServiceSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.temporarynamespace.org/ServiceRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge.ServiceRequestResponse ServiceRequest(Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge.ServiceRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.temporarynamespace.org/ServiceRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge.ServiceRequestResponse> ServiceRequestAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge.ServiceRequestRequest request);
    }
}
