/*
 * Groups a debtor account's data into the Debtor block and the commercial ComerData block, both
 * unqualified child elements of an anonymous schema type.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeAccountDebtorData
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeAccountDebtorDataDebtor Debtor { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeAccountDebtorDataComerData ComerData { get; set; }
    }
}
