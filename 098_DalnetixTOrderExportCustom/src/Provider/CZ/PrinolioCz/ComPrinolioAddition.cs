using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz
{
    [MessageContract(WrapperName = "Get_katalog", WrapperNamespace = "http://ws.prinolio.cz/suppWS/sv100",
        IsWrapped = true)]
    public partial class Get_katalogRequest
    {
        public Get_katalogRequest()
        {
        }
    }

    [MessageContract(WrapperName = "Get_katalogResponse", WrapperNamespace = "http://ws.prinolio.cz/suppWS/sv100",
        IsWrapped = true)]
    public partial class Get_katalogResponse
    {
        [MessageBodyMember(Namespace = "http://ws.prinolio.cz/suppWS/sv100", Order = 0)]
        [XmlArrayItem("Product", IsNullable = false)]
        public product_type[] ProductList;

        public Get_katalogResponse()
        {
        }

        public Get_katalogResponse(product_type[] ProductList)
        {
            this.ProductList = ProductList;
        }
    }
     
     [DebuggerStepThrough]
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [EditorBrowsable(EditorBrowsableState.Advanced)]
     [MessageContract(WrapperName="Get_Campaign_List", WrapperNamespace="http://ws.prinolio.cz/suppWS/sv100", IsWrapped=true)]
     public class Get_Campaign_ListRequest
     {
     	public Get_Campaign_ListRequest()
     	{
     	}
     }
     
     [DebuggerStepThrough]
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [EditorBrowsable(EditorBrowsableState.Advanced)]
     [MessageContract(WrapperName="Get_Campaign_ListResponse", WrapperNamespace="http://ws.prinolio.cz/suppWS/sv100", IsWrapped=true)]
     public class Get_Campaign_ListResponse
     {
     	[MessageBodyMember(Namespace="http://ws.prinolio.cz/suppWS/sv100", Order=0)]
     	[XmlArrayItem("Campaign", IsNullable=false)]
     	public campaign_type[] CampaignList;
     	
     	public Get_Campaign_ListResponse()
     	{
     	}
     	
     	public Get_Campaign_ListResponse(campaign_type[] CampaignList)
     	{
     		this.CampaignList = CampaignList;
     	}
     }
     
     [DebuggerStepThrough]
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [EditorBrowsable(EditorBrowsableState.Advanced)]
     [MessageContract(WrapperName="Get_ClientList", WrapperNamespace="http://ws.prinolio.cz/suppWS/sv100", IsWrapped=true)]
     public class Get_ClientListRequest
     {
     
     	[MessageBodyMember(Namespace="http://ws.prinolio.cz/suppWS/sv100", Order=0)]
     	public int BackDaysChanges;
     	
     	public Get_ClientListRequest()
     	{
     	}
     	
     	public Get_ClientListRequest(int BackDaysChanges)
     	{
     		this.BackDaysChanges = BackDaysChanges;
     	}
     }
     
     [DebuggerStepThrough]
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [EditorBrowsable(EditorBrowsableState.Advanced)]
     [MessageContract(WrapperName = "Get_ClientListResponse", WrapperNamespace = "http://ws.prinolio.cz/suppWS/sv100", IsWrapped = true)]
     public class Get_ClientListResponse
     {
     
     	[MessageBodyMember(Namespace = "http://ws.prinolio.cz/suppWS/sv100", Order = 0)]
     	[XmlArrayItem("Client", IsNullable = false)]
     	public Get_ClientListResponseClient[] Get_ClientListResult;
     	
     	public Get_ClientListResponse()
     	{
     	}
     	
     	public Get_ClientListResponse(Get_ClientListResponseClient[] Get_ClientListResult)
     	{
     		this.Get_ClientListResult = Get_ClientListResult;
     	}
     }
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [DebuggerStepThrough]
     [XmlTypeAttribute(AnonymousType=true, Namespace="http://ws.prinolio.cz/suppWS/sv100")]
     public class Get_ClientListResponseClient
     {
     	
     	private string iCOField;
     	
     	private string obchodniJmenoField;
     	
     	private string uliceField;
     	
     	private string obecField;
     	
     	private string pSCField;
     	
     	private bool statusField;
     	
     	private bool statusFieldSpecified;
     	
     	private System.DateTime datumEditaceField;
     	
     	private bool datumEditaceFieldSpecified;
     	
     	private Get_ClientListResponseClientDeliveryPlace[] deliveryPlaceField;
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
     	public string ICO
     	{
     		get
     		{
     			return this.iCOField;
     		}
     		set
     		{
     			this.iCOField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
     	public string ObchodniJmeno
     	{
     		get
     		{
     			return this.obchodniJmenoField;
     		}
     		set
     		{
     			this.obchodniJmenoField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
     	public string Ulice
     	{
     		get
     		{
     			return this.uliceField;
     		}
     		set
     		{
     			this.uliceField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
     	public string Obec
     	{
     		get
     		{
     			return this.obecField;
     		}
     		set
     		{
     			this.obecField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 4)]
     	public string PSC
     	{
     		get
     		{
     			return this.pSCField;
     		}
     		set
     		{
     			this.pSCField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 5)]
     	public bool Status
     	{
     		get
     		{
     			return this.statusField;
     		}
     		set
     		{
     			this.statusField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlIgnoreAttribute()]
     	public bool StatusSpecified
     	{
     		get
     		{
     			return this.statusFieldSpecified;
     		}
     		set
     		{
     			this.statusFieldSpecified = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 6)]
     	public System.DateTime DatumEditace
     	{
     		get
     		{
     			return this.datumEditaceField;
     		}
     		set
     		{
     			this.datumEditaceField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlIgnoreAttribute()]
     	public bool DatumEditaceSpecified
     	{
     		get
     		{
     			return this.datumEditaceFieldSpecified;
     		}
     		set
     		{
     			this.datumEditaceFieldSpecified = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute("DeliveryPlace", Order = 7)]
     	public Get_ClientListResponseClientDeliveryPlace[] DeliveryPlace
     	{
     		get
     		{
     			return this.deliveryPlaceField;
     		}
     		set
     		{
     			this.deliveryPlaceField = value;
     		}
     	}
     }
     
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     [DebuggerStepThrough]
     [XmlTypeAttribute(AnonymousType=true, Namespace="http://ws.prinolio.cz/suppWS/sv100")]
     public class Get_ClientListResponseClientDeliveryPlace
     {
     	
     	private string deliveryPlaceCodeField;
     	
     	private string nazevField;
     	
     	private string uliceField;
     	
     	private string obecField;
     	
     	private string pSCField;
     	
     	private string distibutorStockCodeField;
     	
     	private System.DateTime datumEditaceField;
     	
     	private bool datumEditaceFieldSpecified;
     	
     	private bool statusField;
     	
     	private bool statusFieldSpecified;
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
     	public string DeliveryPlaceCode
     	{
     		get
     		{
     			return this.deliveryPlaceCodeField;
     		}
     		set
     		{
     			this.deliveryPlaceCodeField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
     	public string Nazev
     	{
     		get
     		{
     			return this.nazevField;
     		}
     		set
     		{
     			this.nazevField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
     	public string Ulice
     	{
     		get
     		{
     			return this.uliceField;
     		}
     		set
     		{
     			this.uliceField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
     	public string Obec
     	{
     		get
     		{
     			return this.obecField;
     		}
     		set
     		{
     			this.obecField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 4)]
     	public string PSC
     	{
     		get
     		{
     			return this.pSCField;
     		}
     		set
     		{
     			this.pSCField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 5)]
     	public string DistibutorStockCode
     	{
     		get
     		{
     			return this.distibutorStockCodeField;
     		}
     		set
     		{
     			this.distibutorStockCodeField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 6)]
     	public System.DateTime DatumEditace
     	{
     		get
     		{
     			return this.datumEditaceField;
     		}
     		set
     		{
     			this.datumEditaceField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlIgnoreAttribute()]
     	public bool DatumEditaceSpecified
     	{
     		get
     		{
     			return this.datumEditaceFieldSpecified;
     		}
     		set
     		{
     			this.datumEditaceFieldSpecified = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlElementAttribute(Order = 7)]
     	public bool Status
     	{
     		get
     		{
     			return this.statusField;
     		}
     		set
     		{
     			this.statusField = value;
     		}
     	}
     	
     	[System.Xml.Serialization.XmlIgnoreAttribute()]
     	public bool StatusSpecified
     	{
     		get
     		{
     			return this.statusFieldSpecified;
     		}
     		set
     		{
     			this.statusFieldSpecified = value;
     		}
     	}
     }

     [DebuggerStepThrough]
     [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
     public class SupplierWSSoapClient : ClientBase<SupplierWSSoap>, SupplierWSSoap
     {
         public SupplierWSSoapClient(EndpointConfiguration endpointConfiguration) :
             base(SupplierWSSoapClient.GetBindingForEndpoint(endpointConfiguration), SupplierWSSoapClient.GetEndpointAddress(endpointConfiguration))
         {
             Endpoint.Name = endpointConfiguration.ToString();
         }

         public SupplierWSSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) :
             base(SupplierWSSoapClient.GetBindingForEndpoint(endpointConfiguration), new EndpointAddress(remoteAddress))
         {
             Endpoint.Name = endpointConfiguration.ToString();
         }

         public SupplierWSSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress)
             : base(SupplierWSSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress)
         {
             Endpoint.Name = endpointConfiguration.ToString();
         }

         public SupplierWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
             base(binding, remoteAddress)
         {
         }

         public Stocks Get_StockList()
         {
             return this.Channel.Get_StockList();
         }

         public Task<Stocks> Get_StockListAsync()
         {
             return this.Channel.Get_StockListAsync();
         }

         public product_type[] Get_katalog()
         {
             Get_katalogRequest inValue = new Get_katalogRequest();
             Get_katalogResponse retVal = ((SupplierWSSoap) (this)).Get_katalog(inValue);
             return retVal.ProductList;
         }

         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Get_katalogResponse SupplierWSSoap.Get_katalog(Get_katalogRequest request)
         {
             return base.Channel.Get_katalog(request);
         }

         public Task<Get_katalogResponse> Get_katalogAsync()
         {
             Get_katalogRequest inValue = new Get_katalogRequest();
             return ((SupplierWSSoap) (this)).Get_katalogAsync(inValue);
         }

         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Task<Get_katalogResponse> SupplierWSSoap.Get_katalogAsync(Get_katalogRequest request)
         {
             return base.Channel.Get_katalogAsync(request);
         }

         public Actual_Stock_type Get_Actual_Stock(int StockCode)
         {
             return this.Channel.Get_Actual_Stock(StockCode);
         }

         public Task<Actual_Stock_type> Get_Actual_StockAsync(int StockCode)
         {
             return this.Channel.Get_Actual_StockAsync(StockCode);
         }
         
         public order_confirm_type Get_Order_Confirm(demand_confirmation_type DemandOrderConfirmation) 
         { 
             return base.Channel.Get_Order_Confirm(DemandOrderConfirmation); 
         }
         
         public Task<order_confirm_type> Get_Order_ConfirmAsync(demand_confirmation_type DemandOrderConfirmation) 
         { 
             return base.Channel.Get_Order_ConfirmAsync(DemandOrderConfirmation); 
         }

         public order_confirm_type Send_Order(order_type Order)
         {
             return base.Channel.Send_Order(Order);
         }

         public Task<order_confirm_type> Send_OrderAsync(order_type Order)
         {
             return base.Channel.Send_OrderAsync(Order);
         }

         public info_type Get_Info()
         {
             return this.Channel.Get_Info();
         }

         public Task<info_type> Get_InfoAsync()
         {
             return this.Channel.Get_InfoAsync();
         }
         
         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Get_Campaign_ListResponse SupplierWSSoap.Get_Campaign_List(Get_Campaign_ListRequest request) 
         { 
             return base.Channel.Get_Campaign_List(request); 
         } 
         
         public campaign_type[] Get_Campaign_List() 
         { 
             Get_Campaign_ListRequest inValue = new Get_Campaign_ListRequest(); 
             Get_Campaign_ListResponse retVal = ((SupplierWSSoap)(this)).Get_Campaign_List(inValue); 
             return retVal.CampaignList; 
         }
         
         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Task<Get_Campaign_ListResponse> SupplierWSSoap.Get_Campaign_ListAsync(Get_Campaign_ListRequest request) 
         { 
             return base.Channel.Get_Campaign_ListAsync(request); 
         } 
         
         public Task<Get_Campaign_ListResponse> Get_Campaign_ListAsync() 
         { 
             Get_Campaign_ListRequest inValue = new Get_Campaign_ListRequest(); 
             return ((SupplierWSSoap)(this)).Get_Campaign_ListAsync(inValue); 
         }

         public campaingn_product_list_type Get_Campaign_Product_List(int TransferID)
         {
             return this.Channel.Get_Campaign_Product_List(TransferID);
         }

         public Task<campaingn_product_list_type> Get_Campaign_Product_ListAsync(int TransferID)
         {
             return this.Channel.Get_Campaign_Product_ListAsync(TransferID);
         }
         
         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Get_ClientListResponse SupplierWSSoap.Get_ClientList(Get_ClientListRequest request) 
         { 
             return base.Channel.Get_ClientList(request); 
         } 
         
         public Get_ClientListResponseClient[] Get_ClientList(int BackDaysChanges) 
         { 
             Get_ClientListRequest inValue = new Get_ClientListRequest(); 
             inValue.BackDaysChanges = BackDaysChanges; 
             Get_ClientListResponse retVal = ((SupplierWSSoap)(this)).Get_ClientList(inValue); 
             return retVal.Get_ClientListResult; 
         }
         
         [EditorBrowsable(EditorBrowsableState.Advanced)]
         Task<Get_ClientListResponse> SupplierWSSoap.Get_ClientListAsync(Get_ClientListRequest request) 
         { 
             return base.Channel.Get_ClientListAsync(request); 
         } 
         
         public Task<Get_ClientListResponse> Get_ClientListAsync(int BackDaysChanges) 
         { 
             Get_ClientListRequest inValue = new Get_ClientListRequest(); 
             inValue.BackDaysChanges = BackDaysChanges; 
             return ((SupplierWSSoap)(this)).Get_ClientListAsync(inValue); 
         }

         public virtual Task OpenAsync()
         {
             return Task.Factory.FromAsync(((ICommunicationObject) (this)).BeginOpen(null, null),
                 new Action<IAsyncResult>(((ICommunicationObject) (this)).EndOpen));
         }
         
         public virtual Task CloseAsync()
         {
             return Task.Factory.FromAsync(((ICommunicationObject) (this)).BeginClose(null, null),
                 new Action<IAsyncResult>(((ICommunicationObject) (this)).EndClose));
         }

         public enum EndpointConfiguration
         {
             SupplierWSSoap,
             SupplierWSSoap12,
         }

         private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(
             EndpointConfiguration endpointConfiguration)
         {
             if ((endpointConfiguration == EndpointConfiguration.SupplierWSSoap))
             {
                 BasicHttpBinding result = new BasicHttpBinding();
                 result.MaxBufferSize = int.MaxValue;
                 result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                 result.MaxReceivedMessageSize = int.MaxValue;
                 result.Security.Mode = BasicHttpSecurityMode.Transport;
                 result.AllowCookies = true;
                 return result;
             }
             if ((endpointConfiguration == EndpointConfiguration.SupplierWSSoap12))
             {
                 CustomBinding result = new CustomBinding();
                 TextMessageEncodingBindingElement textBindingElement =
                     new TextMessageEncodingBindingElement();
                 textBindingElement.MessageVersion =
                     System.ServiceModel.Channels.MessageVersion.CreateVersion(
                         System.ServiceModel.EnvelopeVersion.Soap12,
                         System.ServiceModel.Channels.AddressingVersion.None);
                 result.Elements.Add(textBindingElement);
                 HttpsTransportBindingElement httpBindingElement = new HttpsTransportBindingElement();
                 httpBindingElement.AllowCookies = true;
                 httpBindingElement.MaxBufferSize = int.MaxValue;
                 httpBindingElement.MaxReceivedMessageSize = int.MaxValue;
                 result.Elements.Add(httpBindingElement);
                 return result;
             }
             throw new InvalidOperationException(string.Format(
                 "Could not find endpoint with name \'{0}\'.", endpointConfiguration));
         }

         private static EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration)
         {
             if ((endpointConfiguration == EndpointConfiguration.SupplierWSSoap))
             {
                 return new EndpointAddress("https://wstest.prinolio.cz/wssupp/SupplierWS.asmx");
             }
             if ((endpointConfiguration == EndpointConfiguration.SupplierWSSoap12))
             {
                 return new EndpointAddress("https://wstest.prinolio.cz/wssupp/SupplierWS.asmx");
             }
             throw new InvalidOperationException(String.Format(
                 "Could not find endpoint with name \'{0}\'.", endpointConfiguration));
         }
     }
}
