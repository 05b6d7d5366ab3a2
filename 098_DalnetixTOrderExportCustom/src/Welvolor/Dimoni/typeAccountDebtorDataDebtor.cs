/*
 * Maps the debtor block of an account: plain string fields, plus the shared Address type and two
 * typeCode references that carry only a code attribute.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The debtor: name, address, payment condition, own bank account and credit line.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeAccountDebtorDataDebtor
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaxId { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Address Address { get; set; }

        /// <summary>
        /// PaymentCondition and OwnBankAccount are both typeCode, so each is written as an element
        /// with just a code attribute.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCode PaymentCondition { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeCode OwnBankAccount { get; set; }

        /// <summary>
        /// CreditLine is a string, so its text is written exactly as given, with no numeric
        /// formatting.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CreditLine { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EMail { get; set; }
    }
}
