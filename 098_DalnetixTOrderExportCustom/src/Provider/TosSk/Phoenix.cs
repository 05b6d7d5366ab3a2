#pragma warning disable CS0618

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk {
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    using System.ServiceModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class OrderItem {
        
        private string aDCCodeField;
        
        private string thirdPartyCodeField;
        
        private string productNameField;
        
        private string productNameSupplementField;
        
        private string sUKLCodeField;
        
        private string eANCodeField;
        
        private decimal quantityField;
        
        private string unitField;
        
        private OrderItemExtensions extensionsField;
        
        public OrderItem() {
            this.aDCCodeField = "00000000-0000-0000-0000-000000000000";
            this.thirdPartyCodeField = "";
            this.productNameSupplementField = "";
            this.sUKLCodeField = "";
            this.eANCodeField = "";
            this.unitField = "";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        [System.ComponentModel.DefaultValueAttribute("00000000-0000-0000-0000-000000000000")]
        public string ADCCode {
            get {
                return this.aDCCodeField;
            }
            set {
                this.aDCCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ThirdPartyCode {
            get {
                return this.thirdPartyCodeField;
            }
            set {
                this.thirdPartyCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ProductNameSupplement {
            get {
                return this.productNameSupplementField;
            }
            set {
                this.productNameSupplementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string SUKLCode {
            get {
                return this.sUKLCodeField;
            }
            set {
                this.sUKLCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string EANCode {
            get {
                return this.eANCodeField;
            }
            set {
                this.eANCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public decimal Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public OrderItemExtensions Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class Order {
        
        private string versionField;
        
        private OrderType orderTypeField;
        
        private string orderNumberField;
        
        private string orderDateField;
        
        private string deliveryDateField;
        
        private Participants participantsField;
        
        private int itemsCountField;
        
        private OrderItem[] itemsField;
        
        private OrderExtensions extensionsField;
        
        public Order() {
            this.deliveryDateField = "";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public OrderType OrderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string OrderNumber {
            get {
                return this.orderNumberField;
            }
            set {
                this.orderNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string OrderDate {
            get {
                return this.orderDateField;
            }
            set {
                this.orderDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public Participants Participants {
            get {
                return this.participantsField;
            }
            set {
                this.participantsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int ItemsCount {
            get {
                return this.itemsCountField;
            }
            set {
                this.itemsCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public OrderItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public OrderExtensions Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MakeOrder", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class MakeOrderRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.Order Order;
        
        public MakeOrderRequest() {
        }
        
        public MakeOrderRequest(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, Dalnetix.TOrder.Export.Custom.Provider.TosSk.Order Order) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.Order = Order;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MakeOrderResponse", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class MakeOrderResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse MakeOrderResult;
        
        public MakeOrderResponse() {
        }
        
        public MakeOrderResponse(Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse MakeOrderResult) {
            this.MakeOrderResult = MakeOrderResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfirmation", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetConfirmationRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public string PurchaserOrderNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=1)]
        public string OrderDate;
        
        public GetConfirmationRequest() {
        }
        
        public GetConfirmationRequest(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, string PurchaserOrderNumber, string OrderDate) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.PurchaserOrderNumber = PurchaserOrderNumber;
            this.OrderDate = OrderDate;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfirmationResponse", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetConfirmationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse GetConfirmationResult;
        
        public GetConfirmationResponse() {
        }
        
        public GetConfirmationResponse(Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse GetConfirmationResult) {
            this.GetConfirmationResult = GetConfirmationResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStockInfo", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetStockInfoRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader;
        
        public GetStockInfoRequest() {
        }
        
        public GetStockInfoRequest(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            this.AuthenticationHeader = AuthenticationHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStockInfoResponse", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetStockInfoResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse StockInfoResult;
        
        public GetStockInfoResponse1() {
        }
        
        public GetStockInfoResponse1(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse StockInfoResult) {
            this.StockInfoResult = StockInfoResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetClients", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetClientsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader;
        
        public GetClientsRequest() {
        }
        
        public GetClientsRequest(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            this.AuthenticationHeader = AuthenticationHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetClientsResponse", WrapperNamespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", IsWrapped=true)]
    public class GetClientsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types", Order=0)]
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.ClientsResponse GetClientsResult;
        
        public GetClientsResponse() {
        }
        
        public GetClientsResponse(Dalnetix.TOrder.Export.Custom.Provider.TosSk.ClientsResponse GetClientsResult) {
            this.GetClientsResult = GetClientsResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TOS_1_0Client : System.ServiceModel.ClientBase<Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0>, Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0 {
        
        public TOS_1_0Client(EndpointConfiguration endpointConfiguration) : 
                base(TOS_1_0Client.GetBindingForEndpoint(endpointConfiguration), TOS_1_0Client.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TOS_1_0Client(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(TOS_1_0Client.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TOS_1_0Client(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(TOS_1_0Client.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public TOS_1_0Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderResponse Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.MakeOrder(Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest request) {
            return base.Channel.MakeOrder(request);
        }
        
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse MakeOrder(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, Dalnetix.TOrder.Export.Custom.Provider.TosSk.Order Order) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.Order = Order;
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderResponse retVal = ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).MakeOrder(inValue);
            return retVal.MakeOrderResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderResponse> Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.MakeOrderAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest request) {
            return base.Channel.MakeOrderAsync(request);
        }
        
        public System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderResponse> MakeOrderAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, Dalnetix.TOrder.Export.Custom.Provider.TosSk.Order Order) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.MakeOrderRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.Order = Order;
            return ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).MakeOrderAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationResponse Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetConfirmation(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest request) {
            return base.Channel.GetConfirmation(request);
        }
        
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.OrderResponse GetConfirmation(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, string PurchaserOrderNumber, string OrderDate) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.PurchaserOrderNumber = PurchaserOrderNumber;
            inValue.OrderDate = OrderDate;
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationResponse retVal = ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetConfirmation(inValue);
            return retVal.GetConfirmationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationResponse> Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetConfirmationAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest request) {
            return base.Channel.GetConfirmationAsync(request);
        }
        
        public System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationResponse> GetConfirmationAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader, string PurchaserOrderNumber, string OrderDate) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetConfirmationRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.PurchaserOrderNumber = PurchaserOrderNumber;
            inValue.OrderDate = OrderDate;
            return ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetConfirmationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse1 Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetStockInfo(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest request) {
            return base.Channel.GetStockInfo(request);
        }
        
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse GetStockInfo(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse1 retVal = ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetStockInfo(inValue);
            return retVal.StockInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse1> Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetStockInfoAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest request) {
            return base.Channel.GetStockInfoAsync(request);
        }
        
        public System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoResponse1> GetStockInfoAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetStockInfoRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            return ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetStockInfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsResponse Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetClients(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest request) {
            return base.Channel.GetClients(request);
        }
        
        public Dalnetix.TOrder.Export.Custom.Provider.TosSk.ClientsResponse GetClients(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsResponse retVal = ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetClients(inValue);
            return retVal.GetClientsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsResponse> Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0.GetClientsAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest request) {
            return base.Channel.GetClientsAsync(request);
        }
        
        public System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsResponse> GetClientsAsync(Dalnetix.TOrder.Export.Custom.Provider.TosSk.AuthenticationHeader AuthenticationHeader) {
            Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest inValue = new Dalnetix.TOrder.Export.Custom.Provider.TosSk.GetClientsRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            return ((Dalnetix.TOrder.Export.Custom.Provider.TosSk.TOS_1_0)(this)).GetClientsAsync(inValue);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.TOS_1_0)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.TOS_1_01)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.AllowCookies = true;
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.TOS_1_0)) {
                return new System.ServiceModel.EndpointAddress("https://www.phoenix-zz.sk/AdcNetTOS_V1.1/TOS.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.TOS_1_01)) {
                return new System.ServiceModel.EndpointAddress("https://www.phoenix-zz.sk/AdcNetTOS_V1.1/TOS.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        public enum EndpointConfiguration {
            
            TOS_1_0,
            
            TOS_1_01,
        }
    }
}
