/*
 * Unwrapped WCF message contract: the body element of the consultaVales answer is read straight
 * into consultaValesResult, with no wrapper element.
 */
using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the consultaVales answer.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class consultaValesResponse
    {
        /// <summary>
        /// The element name comes from the field name, so renaming the field breaks the mapping.
        /// </summary>
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public ConsultaValesResponse consultaValesResult;

        public consultaValesResponse()
        {
        }

        public consultaValesResponse(ConsultaValesResponse consultaValesResult)
        {
            this.consultaValesResult = consultaValesResult;
        }
    }
}
