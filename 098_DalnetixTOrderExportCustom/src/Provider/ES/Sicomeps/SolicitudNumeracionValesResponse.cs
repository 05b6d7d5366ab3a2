/*
 * Receives the solicitudNumeracionVales answer with the reserved voucher codes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// The voucher codes Sicomeps reserved.
    /// </summary>
    [XmlRoot("solicitudNumeracionValesResponse", Namespace = BaseRequest.Namespace)]
    public class SolicitudNumeracionValesResponse
    {
        /// <summary>
        /// Codes are read from codigoVale items inside an unqualified result element; the list
        /// starts empty, so an answer without codes gives an empty list.
        /// </summary>
        [XmlArray("solicitudNumeracionValesResult", Namespace = "")]
        [XmlArrayItem("codigoVale")]
        public List<string> CodigosVale { get; set; } = new List<string>();
    }
}
