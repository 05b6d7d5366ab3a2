/*
 * Declares four asynchronous vales operations, each taking a CancellationToken so a caller can
 * cancel it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    internal interface ISicomepsValesService
    {
        Task<SolicitudNumeracionValesResponse>
            SolicitudNumeracionValesAsync(SolicitudNumeracionValesRequest request,
                CancellationToken ct);

        /// <summary>
        /// Confirmation takes and returns lists, while numbering takes one request object and
        /// returns one response.
        /// </summary>
        Task<List<RespuestaConfirmacionVales>> ConfirmacionNumeracionValesAsync(List<ListaConfirmacionVales> request,
            CancellationToken ct);

        Task<List<RespuestaOperacionVales>> OperacionValesAsync(OperacionValesMensaje mensaje, CancellationToken ct);

        Task<List<RespuestaConsultaVales>> ConsultaValesAsync(ConsultaValesMensaje mensaje, CancellationToken ct);
    }
}
