using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// Asks Sicomeps for a number of new voucher codes for a requester.
    /// </summary>
    [XmlRoot("solicitudNumeracionVales", Namespace = Namespace)]
    public class SolicitudNumeracionValesRequest : BaseRequest
    {
        [XmlElement("idSolicitante", Namespace = "")]
        public string IdSolicitante { get; set; } = string.Empty;

        [XmlElement("tipoSolicitante", Namespace = "")]
        public int TipoSolicitante { get; set; }

        [XmlElement("cantidad", Namespace = "")]
        public int Cantidad { get; set; }
    }
}
