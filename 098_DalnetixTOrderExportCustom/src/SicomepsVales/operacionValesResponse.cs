/*
 * Unwrapped WCF message contract: the body element of the operacionVales answer is read straight
 * into operacionValesResult, with no wrapper element.
 */
using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the operacionVales answer.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class operacionValesResponse
    {
        /// <summary>
        /// The element name comes from the field name, so renaming the field breaks the mapping.
        /// </summary>
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public OperacionValesResponse operacionValesResult;

        public operacionValesResponse()
        {
        }

        public operacionValesResponse(OperacionValesResponse operacionValesResult)
        {
            this.operacionValesResult = operacionValesResult;
        }
    }
}
