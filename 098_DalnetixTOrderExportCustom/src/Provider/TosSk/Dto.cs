namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Service", ConfigurationName="Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0")]
    public interface TOS_1_0
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/MakeOrder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TosSk.MakeOrderResponse MakeOrder(TosSk.MakeOrderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/MakeOrder", ReplyAction="*")]
        System.Threading.Tasks.Task<TosSk.MakeOrderResponse> MakeOrderAsync(TosSk.MakeOrderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetConfirmation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TosSk.GetConfirmationResponse GetConfirmation(TosSk.GetConfirmationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetConfirmation", ReplyAction="*")]
        System.Threading.Tasks.Task<TosSk.GetConfirmationResponse> GetConfirmationAsync(TosSk.GetConfirmationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetStockInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TosSk.GetStockInfoResponse1 GetStockInfo(TosSk.GetStockInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetStockInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<TosSk.GetStockInfoResponse1> GetStockInfoAsync(TosSk.GetStockInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetClients", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TosSk.GetClientsResponse GetClients(TosSk.GetClientsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://services.adcnet.sk/ADCNet/TOS/1.0/Service/GetClients", ReplyAction="*")]
        System.Threading.Tasks.Task<TosSk.GetClientsResponse> GetClientsAsync(TosSk.GetClientsRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public enum FaultCode
    {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        ACCESS_DENIED,
        
        /// <remarks/>
        SERVER_FAULT,
        
        /// <remarks/>
        CLIENT_FAULT,
        
        /// <remarks/>
        SERVICE_DISABLED,
        
        /// <remarks/>
        SERVICE_NOT_SUPPORTED,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public enum OrderFaultCode
    {
        
        /// <remarks/>
        NONE,
        
        /// <remarks/>
        ERR_BLOCKED_CUSTOMER,
        
        /// <remarks/>
        ERR_CREDIT,
        
        /// <remarks/>
        ERR_CUSTOMER_NOT_EXISTS,
        
        /// <remarks/>
        ERR_DATE,
        
        /// <remarks/>
        ERR_ITEM_NOT_PRICED,
        
        /// <remarks/>
        ERR_ITEM_NOT_FOUND,
        
        /// <remarks/>
        ERR_ITEM_NOT_FOUND_TPC,
        
        /// <remarks/>
        ERR_ITEM_NOT_FOUND_ADC,
        
        /// <remarks/>
        ERR_NO_CREDIT_INFO,
        
        /// <remarks/>
        ERR_NO_ITEM_DEFINITION,
        
        /// <remarks/>
        ERR_NO_ITEM_IDENTIFICATION,
        
        /// <remarks/>
        ERR_NO_ORD_ROWS,
        
        /// <remarks/>
        ERR_NO_ROW_RESERVED,
        
        /// <remarks/>
        ERR_ORD_NOT_PRICED,
        
        /// <remarks/>
        ERR_ORD_TIMEOUT,
        
        /// <remarks/>
        ERR_ORDNR_EXIST,
        
        /// <remarks/>
        ERR_REQ_BATCH_NOT_EXISTS,
        
        /// <remarks/>
        ERR_REQ_UNIT_NOT_EXISTS,
        
        /// <remarks/>
        ERR_REQUIRED_DATE,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_ALCOHOL,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_DRUG,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_EXCLUSIVE,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_OPIATE,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_PHARMACY,
        
        /// <remarks/>
        ERR_SALE_NOT_ALLOWED_PRECURSOR,
        
        /// <remarks/>
        ERR_UNIT_NOT_EXISTS,
        
        /// <remarks/>
        ERR_ORD_RABATE_TYPE_NOT_ALLOWED,
        
        /// <remarks/>
        ERR_RABATE_TYPE_NOT_ALLOWED,
        
        /// <remarks/>
        ERR_RABATE_ITEM_NOT_EXISTS,
        
        /// <remarks/>
        ERR_ADC_RESTRICTED,
        
        /// <remarks/>
        ERR_CURRENCY_NOT_ALLOWED,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public enum OrderType
    {
        
        /// <remarks/>
        PURCHASE_ORDER,
        
        /// <remarks/>
        TRANSFER_ORDER,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public enum ClientType
    {
        
        /// <remarks/>
        PLES,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public enum DispensaryType
    {
        
        /// <remarks/>
        LEK,
    }
}
