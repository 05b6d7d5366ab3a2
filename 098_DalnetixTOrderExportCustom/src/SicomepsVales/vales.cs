namespace SicomepsVales
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://vales.sicomeps.san.gva.es", ConfigurationName="SicomepsVales.vales")]
    internal interface vales
    {

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/operacionVales", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SicomepsVales.operacionValesResponse operacionVales(SicomepsVales.operacionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/operacionVales", ReplyAction="*")]
        System.Threading.Tasks.Task<SicomepsVales.operacionValesResponse> operacionValesAsync(SicomepsVales.operacionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/solicitudNumeracionVales", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SicomepsVales.solicitudNumeracionValesResponse solicitudNumeracionVales(SicomepsVales.solicitudNumeracionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/solicitudNumeracionVales", ReplyAction="*")]
        System.Threading.Tasks.Task<SicomepsVales.solicitudNumeracionValesResponse> solicitudNumeracionValesAsync(SicomepsVales.solicitudNumeracionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/confirmacionNumeracionVales", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SicomepsVales.confirmacionNumeracionValesResponse confirmacionNumeracionVales(SicomepsVales.confirmacionNumeracionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/confirmacionNumeracionVales", ReplyAction="*")]
        System.Threading.Tasks.Task<SicomepsVales.confirmacionNumeracionValesResponse> confirmacionNumeracionValesAsync(SicomepsVales.confirmacionNumeracionValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/consultaVales", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SicomepsVales.consultaValesResponse consultaVales(SicomepsVales.consultaValesRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="https://vales.sicomeps.san.gva.es/consultaVales", ReplyAction="*")]
        System.Threading.Tasks.Task<SicomepsVales.consultaValesResponse> consultaValesAsync(SicomepsVales.consultaValesRequest request);
    }
}
