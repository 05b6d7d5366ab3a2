/*
 * Unwrapped WCF message contract for the solicitudNumeracionVales answer: the single child of the
 * body is read into solicitudNumeracionValesResult.
 */
using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the solicitudNumeracionVales answer.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class solicitudNumeracionValesResponse
    {
        /// <summary>
        /// Matched by the element name solicitudNumeracionValesResult in the vales.sicomeps
        /// namespace; it has Order 0 because it is the only body member.
        /// </summary>
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public SolicitudNumeracionValesResponse solicitudNumeracionValesResult;

        public solicitudNumeracionValesResponse()
        {
        }

        public solicitudNumeracionValesResponse(SolicitudNumeracionValesResponse solicitudNumeracionValesResult)
        {
            this.solicitudNumeracionValesResult = solicitudNumeracionValesResult;
        }
    }
}
