/*
 * Wraps a single PaymentCondition element, which carries only its code attribute, inside an
 * anonymous schema type.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationPaymentConditions
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PaymentCondition PaymentCondition { get; set; }
    }
}
