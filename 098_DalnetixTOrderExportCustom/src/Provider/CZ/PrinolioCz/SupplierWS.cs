namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz
{
    using System;
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.prinolio.cz/suppWS/sv100", ConfigurationName="Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.SupplierWSSoap")]
    public interface SupplierWSSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_StockList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="StockList_Response")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Stocks Get_StockList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_StockList", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="StockList_Response")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Stocks> Get_StockListAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Actual_Stock", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Actual_Stock")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Actual_Stock_type Get_Actual_Stock(int StockCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Actual_Stock", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Actual_Stock")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Actual_Stock_type> Get_Actual_StockAsync(int StockCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Info", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Info")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.info_type Get_Info();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Info", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Info")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.info_type> Get_InfoAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_katalog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ProductList")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_katalogResponse Get_katalog(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_katalogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_katalog", ReplyAction="*")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_katalogResponse> Get_katalogAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_katalogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Send_Order", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="OrderConfirm")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_confirm_type Send_Order(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_type Order);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Send_Order", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="OrderConfirm")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_confirm_type> Send_OrderAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_type Order);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Order_Confirm", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="OrderConfirm")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_confirm_type Get_Order_Confirm(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.demand_confirmation_type DemandOrderConfirmation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Order_Confirm", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="OrderConfirm")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.order_confirm_type> Get_Order_ConfirmAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.demand_confirmation_type DemandOrderConfirmation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Campaign_List", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CampaignList")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_Campaign_ListResponse Get_Campaign_List(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_Campaign_ListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Campaign_List", ReplyAction="*")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_Campaign_ListResponse> Get_Campaign_ListAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_Campaign_ListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Campaign_Product_List", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CampaignProductList")]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.campaingn_product_list_type Get_Campaign_Product_List(int TransferID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_Campaign_Product_List", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CampaignProductList")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.campaingn_product_list_type> Get_Campaign_Product_ListAsync(int TransferID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_ClientList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_ClientListResponse Get_ClientList(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_ClientListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://ws.prinolio.cz/suppWS/sv100/Get_ClientList", ReplyAction="*")]
        System.Threading.Tasks.Task<Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_ClientListResponse> Get_ClientListAsync(Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.Get_ClientListRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.prinolio.cz/suppWS/sv100")]
    public enum ordertype_type
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.prinolio.cz/suppWS/sv100")]
    public enum confirm_status_type
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("100")]
        Item100,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.prinolio.cz/suppWS/sv100")]
    public enum items_defectcode_type
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("001")]
        Item001,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("002")]
        Item002,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("003")]
        Item003,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("004")]
        Item004,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("005")]
        Item005,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("006")]
        Item006,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("007")]
        Item007,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("100")]
        Item100,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.prinolio.cz/suppWS/sv100")]
    public enum items_defectmessage_type
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Vadné číslo odběratele")]
        Vadnéčísloodběratele,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Zablokovaný odběratel")]
        Zablokovanýodběratel,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Neznámý produkt")]
        Neznámýprodukt,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Produkt není na skladě zaveden")]
        Produktnenínaskladězaveden,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Prodej pro tohoto odběratele je není dovolen")]
        Prodejprotohotoodběratelejenenídovolen,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Produkt není k dispozici")]
        Produktneníkdispozici,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Produkt není k dispozici na skladě v dostatečném množství")]
        Produktneníkdispozicinaskladěvdostatečnémmnožství,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Chyba při zpracování, opakujte objednávku")]
        Chybapřizpracováníopakujteobjednávku,
    }
}
