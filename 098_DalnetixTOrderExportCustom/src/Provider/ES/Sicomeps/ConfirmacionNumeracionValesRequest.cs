/*
 * Builds the confirmacionNumeracionVales request that lists the vouchers to confirm; XmlSerializer
 * needs the parameterless constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    [XmlRoot("confirmacionNumeracionVales", Namespace = Namespace)]
    public class ConfirmacionNumeracionValesRequest : BaseRequest
    {
        public ConfirmacionNumeracionValesRequest()
        {
        }

        public ConfirmacionNumeracionValesRequest(List<ListaConfirmacionVales> vales)
        {
            Vales = vales;
        }

        /// <summary>
        /// Each voucher becomes its own unqualified element directly under the root, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("listaConfirmacionVales", Namespace = "")]
        public List<ListaConfirmacionVales> Vales { get; set; }
    }
}
