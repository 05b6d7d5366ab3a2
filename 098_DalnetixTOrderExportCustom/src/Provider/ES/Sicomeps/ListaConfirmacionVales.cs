using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// One voucher to confirm: the voucher code and the medicine it was issued for.
    /// </summary>
    public class ListaConfirmacionVales
    {
        [XmlElement("codigoVale")]
        public string CodigoVale { get; set; } = string.Empty;

        [XmlElement("codigoMedicamento")]
        public string CodigoMedicamento { get; set; } = string.Empty;
    }
}
