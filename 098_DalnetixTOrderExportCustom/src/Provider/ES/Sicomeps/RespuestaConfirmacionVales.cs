using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// The answer for one confirmed voucher; a non-zero CodigoError rejects it.
    /// </summary>
    public class RespuestaConfirmacionVales
    {
        [XmlElement("codigoVale")]
        public string CodigoVale { get; set; } = string.Empty;

        [XmlElement("codigoError")]
        public int CodigoError { get; set; }

        [XmlElement("descripcionError")]
        public string DescripcionError { get; set; } = string.Empty;
    }
}
