using System.Xml.Linq;
using System.Xml.Serialization;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.EnumerationTables;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    public class CyroraSkPhoenix : Phoenix
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CyroraSkPhoenix));
        private readonly IList<Guid> _completedStateIds;
        
        private static readonly Guid DiscountProductTypeId = ProductTypes.ET["DISCOUNT_PRODUCT"].Id;

        public CyroraSkPhoenix(IProductSearchService productService, ICacheService cacheService, IDao<Institution> institutionDao, string url, string user, string password, string orderNoPrefix, IList<Guid> completedStateIds) : base(productService, cacheService, institutionDao, url, user, password, orderNoPrefix)
        {
            _completedStateIds = completedStateIds;
        }
        
        public override void Export(List<TransferOrderDto> orders)
        {
            var groupedOrders = orders.GroupBy(GetOrderType)
                .ToDictionary(g => g.Key, g => g.ToList());
            
            if(groupedOrders.TryGetValue(OrderType.Paid, out var paidOrders))
            {
                base.Export(paidOrders);
            }
            
            if(groupedOrders.TryGetValue(OrderType.Free, out var freeOrders))
            {
                for (int i = 0; i < freeOrders.Count; )
                {
                    if (IsLastPart(freeOrders[i]))
                    {
                        i++;
                        continue;
                    }

                    freeOrders.RemoveAt(i);
                }
                
                base.Export(freeOrders);
            }
            
            if(groupedOrders.TryGetValue(OrderType.Mixed, out var mixedOrders))
            {
                foreach(var order in mixedOrders)
                {
                    var stock = CheckStockForOrder(order).GetAwaiter().GetResult();
                    var discountOrder = SplitDiscountOrder(stock);
                    
                    if(discountOrder != null)
                    {
                        base.Export( [ discountOrder ] );
                    }
                }
            }
        }

        private bool IsLastPart(TransferOrderDto order)
        {
            var family = OrderService.GetOrderFamily(order.Id);
            return family.All(o => _completedStateIds.Contains(o.State.Id));
        }
        
        private static OrderType GetOrderType(TransferOrderDto order)
        {
            var discountItems = order.Items.Count(i => i.Product.ProductTypeId == DiscountProductTypeId);

            if(discountItems == 0)
            {
                return OrderType.Paid;
            }

            if(discountItems == order.Items.Count)
            {
                return OrderType.Free;
            }

            return OrderType.Mixed;
        }

        private enum OrderType
        {
            Paid,
            Mixed,
            Free
        }
        
        private TransferOrderDto SplitDiscountOrder(OrderResult stock)
        {
            var order = stock.Order;

            if( stock.Status != OrderResultStatus.Exported )
            {
                OrderHandler.PerformAction(order, ExportAction.FailAuto, stock.GetFullMessage(), false);
                
                return null;
            }

            if(!stock.Items.Any())
            {
                return order;
            }

            var split = OrderHelper.CreateEmptyChildOrder(order);

            foreach(var item in stock.Items)
            {
                var itemToSplit = order.Items.FirstOrDefault(i => i.Product.Equals(item.Product));

                if(itemToSplit == null)
                {
                    Log.Error("Missing product id: '{0}' not found", item.Product.Id);
                    continue;
                }

                var newItem = OrderHelper.SplitItem(itemToSplit, item, true);
                if(newItem == itemToSplit)
                {
                    order.Items.Remove(itemToSplit);
                }
                
                if(newItem != null)
                {
                    split.Items.Add(newItem);
                }
            }

            OrderHandler.PerformAction(split, ExportAction.Splitted, null, false);
            order = OrderHandler.SaveOrder(order, false);

            return order;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class AuthenticationHeader {
        
        private string userField;
        
        private string passwordField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class Dispensary {
        
        private DispensaryType typeField;
        
        private string idField;
        
        private bool isActiveField;
        
        private string branchCodeField;
        
        private string nameField;
        
        private string addressField;
        
        private string cityField;
        
        private string postalCodeField;
        
        private string phoneField;
        
        private string faxField;
        
        private string emailField;
        
        public Dispensary() {
            this.isActiveField = true;
            this.phoneField = "";
            this.faxField = "";
            this.emailField = "";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public DispensaryType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsActive {
            get {
                return this.isActiveField;
            }
            set {
                this.isActiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string BranchCode {
            get {
                return this.branchCodeField;
            }
            set {
                this.branchCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string PostalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
    }
}
