/*
 * Declares the contract for exporting a transfer order item by item, where GetValidovanyDIC yields
 * the DicDto type that UrciRaduDokladu and ExportItem accept.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios
{
    public interface IHeliosExportProvider
    {
        public Task<bool> ExportOrderFreePieces(TransferOrderDto order, DicDto validovanyDIC);
        public DicDto GetValidovanyDIC(TransferOrderDto order);
        public string UrciRaduDokladu(TransferOrderDto order, bool isFreePieces, DicDto validovanyDIC);
        public decimal GetSlevaNaOrganizaci(TransferOrderDto order);
        /// <summary>
        /// The discount defaults to 0 and orderId to null, so callers may omit both.
        /// </summary>
        public Task<bool> ExportItem(TransferOrderItemDto item, TransferOrderDto order, bool isFreePieces, DicDto validovanyDIC, string radaDokladu, decimal slevaNaOrganizaci = 0, string orderId = null);
    }
}
