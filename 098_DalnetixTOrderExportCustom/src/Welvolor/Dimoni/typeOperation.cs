using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlRoot("Operation", Namespace="", IsNullable=false)]
    public class typeOperation
    {
        private DateTime? dateField;

        private bool dateFieldSpecified;

        private typeOperationAccountOperation accountOperationField;

        private typeOperationInvoiceTo invoiceToField;

        private string currencyField;

        private float changeField;

        private string operKeyField;

        private string refExtField;

        private string referenceField;

        private string yourRefField;

        private DateTime fchPagCoField;

        private bool fchPagCoFieldSpecified;

        private Addresses addressesField;

        private Resource resourceField;

        private string commissionField;

        private typeOperationDeliverTo deliverToField;

        private typeOperationPaymentConditions paymentConditionsField;

        private string vATField;

        private DtoFinan dtoFinanField;

        private float retentionIRPFField;

        private bool retentionIRPFFieldSpecified;

        private DeliveryMethod deliveryMethodField;

        private string priceListField;

        private string extraTextField;

        private typeFreight freightField;

        private typeOperationDiscount discountField;

        private typeAnalytical analyticalDimensionsField;

        private float totalOperationField;

        private bool totalOperationFieldSpecified;

        private typeOperationOperationLine[] operationLinesField;

        private string codeOpaField;

        private string codeSerieField;

        private string numberField;

        private string id_operationField;

        public typeOperation()
        {
            changeField = 1f;
        }

        [XmlIgnore]
        public DateTime? Date
        {
            get => dateField;
            set => dateField = value;
        }

        [XmlElement("Date")]
        public string DateString
        {
            get => Date.HasValue ? Date.Value.ToString("yyyy-MM-dd") : null;
            set => Date = string.IsNullOrEmpty(value) ? (DateTime?)null : DateTime.Parse(value);
        }

        [XmlIgnore]
        public bool DateSpecified
        {
            get => dateFieldSpecified;
            set => dateFieldSpecified = value;
        }

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeOperationAccountOperation AccountOperation {
            get {
                return this.accountOperationField;
            }
            set {
                this.accountOperationField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeOperationInvoiceTo InvoiceTo {
            get {
                return this.invoiceToField;
            }
            set {
                this.invoiceToField = value;
            }
        }
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.ComponentModel.DefaultValue(typeof(float), "1")]
        public float Change {
            get {
                return this.changeField;
            }
            set {
                this.changeField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OperKey {
            get {
                return this.operKeyField;
            }
            set {
                this.operKeyField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RefExt {
            get {
                return this.refExtField;
            }
            set {
                this.refExtField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        public string YourRef {
            get {
                return this.yourRefField;
            }
            set {
                this.yourRefField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public DateTime FchPagCo {
            get {
                return this.fchPagCoField;
            }
            set {
                this.fchPagCoField = value;
            }
        }
        
        [XmlIgnore]
        public bool FchPagCoSpecified {
            get {
                return this.fchPagCoFieldSpecified;
            }
            set {
                this.fchPagCoFieldSpecified = value;
            }
        }
        
        public Addresses Addresses {
            get {
                return this.addressesField;
            }
            set {
                this.addressesField = value;
            }
        }
        
        public Resource Resource {
            get {
                return this.resourceField;
            }
            set {
                this.resourceField = value;
            }
        }
        
        public string Commission {
            get {
                return this.commissionField;
            }
            set {
                this.commissionField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeOperationDeliverTo DeliverTo {
            get {
                return this.deliverToField;
            }
            set {
                this.deliverToField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeOperationPaymentConditions PaymentConditions {
            get {
                return this.paymentConditionsField;
            }
            set {
                this.paymentConditionsField = value;
            }
        }
        
        public string VAT {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }
        
        public DtoFinan DtoFinan {
            get {
                return this.dtoFinanField;
            }
            set {
                this.dtoFinanField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float RetentionIRPF {
            get {
                return this.retentionIRPFField;
            }
            set {
                this.retentionIRPFField = value;
            }
        }
        
        [XmlIgnore]
        public bool RetentionIRPFSpecified {
            get {
                return this.retentionIRPFFieldSpecified;
            }
            set {
                this.retentionIRPFFieldSpecified = value;
            }
        }
        
        public DeliveryMethod DeliveryMethod {
            get {
                return this.deliveryMethodField;
            }
            set {
                this.deliveryMethodField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PriceList {
            get {
                return this.priceListField;
            }
            set {
                this.priceListField = value;
            }
        }
        
        public string ExtraText {
            get {
                return this.extraTextField;
            }
            set {
                this.extraTextField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeFreight Freight {
            get {
                return this.freightField;
            }
            set {
                this.freightField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeOperationDiscount Discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeAnalytical AnalyticalDimensions {
            get {
                return this.analyticalDimensionsField;
            }
            set {
                this.analyticalDimensionsField = value;
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotalOperation {
            get {
                return this.totalOperationField;
            }
            set {
                this.totalOperationField = value;
            }
        }
        
        [XmlIgnore]
        public bool TotalOperationSpecified {
            get {
                return this.totalOperationFieldSpecified;
            }
            set {
                this.totalOperationFieldSpecified = value;
            }
        }
        
        [XmlArray(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("OperationLine", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public typeOperationOperationLine[] OperationLines {
            get {
                return this.operationLinesField;
            }
            set {
                this.operationLinesField = value;
            }
        }
        
        [XmlAttribute]
        public string codeOpa {
            get {
                return this.codeOpaField;
            }
            set {
                this.codeOpaField = value;
            }
        }
        
        [XmlAttribute]
        public string codeSerie {
            get {
                return this.codeSerieField;
            }
            set {
                this.codeSerieField = value;
            }
        }
        
        [XmlAttribute(DataType="integer")]
        public string number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [XmlAttribute]
        public string id_operation {
            get {
                return this.id_operationField;
            }
            set {
                this.id_operationField = value;
            }
        }
    }
}
