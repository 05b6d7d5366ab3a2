/*
 * Wraps the solicitudNumeracionVales payload in an unwrapped WCF message contract, so the payload
 * becomes the direct child of the SOAP body.
 */
using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the solicitudNumeracionVales call: the solicitudNumeracionVales element itself.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class solicitudNumeracionValesRequest
    {
        /// <summary>
        /// The field name becomes the body element's name, in the vales.sicomeps namespace, so
        /// renaming the field changes the XML.
        /// </summary>
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public SolicitudNumeracionValesRequest solicitudNumeracionVales;

        public solicitudNumeracionValesRequest()
        {
        }

        public solicitudNumeracionValesRequest(SolicitudNumeracionValesRequest solicitudNumeracionVales)
        {
            this.solicitudNumeracionVales = solicitudNumeracionVales;
        }
    }
}
