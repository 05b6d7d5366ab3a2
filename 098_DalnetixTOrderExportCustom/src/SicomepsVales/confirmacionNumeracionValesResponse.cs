/*
 * Unwrapped WCF message contract for the confirmacionNumeracionVales answer: the single child of
 * the body is read into confirmacionNumeracionValesResult.
 */
using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the confirmacionNumeracionVales answer.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class confirmacionNumeracionValesResponse
    {
        /// <summary>
        /// Matched by the element name confirmacionNumeracionValesResult in the vales.sicomeps
        /// namespace; it has Order 0 because it is the only body member.
        /// </summary>
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public ConfirmacionNumeracionValesResponse confirmacionNumeracionValesResult;

        public confirmacionNumeracionValesResponse()
        {
        }

        public confirmacionNumeracionValesResponse(ConfirmacionNumeracionValesResponse confirmacionNumeracionValesResult)
        {
            this.confirmacionNumeracionValesResult = confirmacionNumeracionValesResult;
        }
    }
}
