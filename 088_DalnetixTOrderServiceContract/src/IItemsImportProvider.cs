/*
 * Imports items from a named file into an order, returning an action result, and exports an import
 * template file.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract
{
    public interface IItemsImportProvider
    {
        ActionResultDto Import(TransferOrderDto order, string filename);
        bool ExportImportTemplate(TransferOrderDto order, string filename);
    }
}
