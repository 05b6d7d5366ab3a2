using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>A postal address with phone and e-mail, lines of at most 36 characters.</summary>
    [Serializable]
    public class Address
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string AddressLine1 { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string AddressLine2 { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string PostalCode { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string City { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string State { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string Country { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string Phone { get; set; }
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] public string DirEMail { get; set; }
    }
}
