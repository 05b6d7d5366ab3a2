/*
 * The warehouse service contract: looking up warehouses, inventory and product details; creating,
 * validating, submitting and deleting transfers; moving transactions between statuses; handling
 * attachments; and importing products and stock. It is built from the DTOs in this assembly, and
 * any IWarehouseProductKey implementation can serve as a product key.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Warehouse.Service.Contract
{
    public interface IMaintainWarehouseService
    {
        int GetCurrentTransactionNumber(Guid owner);
        WarehouseDto GetCurrentWarehouse(Guid? userid = null);
        /// <summary>
        /// The only asynchronous member here, and the only one that accepts a CancellationToken.
        /// </summary>
        Task<List<WarehouseDto>> GetWarehouses(bool includeAllStates = false, Guid? user = null, CancellationToken ct = default(CancellationToken));
        /// <summary>
        /// Returns the transaction directly, while SubmitTransfer also takes an operation type and
        /// a target status and wraps its result in OperationResultDto.
        /// </summary>
        TransactionEntryDto MakeTransfer(Guid? trnid, Guid srcwhid, Guid? dstobjectid, TransactionType type, IList<TransactionItemDto> items, DateTime? transferDate = null, string desc = null, Guid? chuser = null);
        PagedDataDto<TransactionEntryDto> SearchTransaction(TransactionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);
        TransactionEntryDto GetTransaction(Guid? trnid, bool loadinventory = false, bool loadproductdetail = false);
        /// <summary>
        /// The key may be any IWarehouseProductKey, such as a TransactionItemDto, a
        /// WarehouseProductDto or a WarehouseProductKeyDto.
        /// </summary>
        IList<InventoryItemDto> GetInventory(Guid? warehouseid, IWarehouseProductKey key, string filter, bool? usecache = true);
        OperationResultDto<InventoryItemDto> GetWarehouseProductDetail(IWarehouseProductKey key, Guid? warehouseid = null, bool? usecache = true, Guid? targetid = null, DateTime? date = null);
        OperationResultDto<TransactionEntryDto> NextState(Guid trnid, bool accept = true);
        /// <summary>
        /// Takes the same parameters as NextState and returns the same result type.
        /// </summary>
        OperationResultDto<TransactionEntryDto> ValidateNextState(Guid trnid, bool accept = true);
        OperationResultDto<TransactionEntryDto> SubmitTransfer(Guid? trnid, Guid srcwhid, Guid? dstobjectid, Guid? optype, TransactionType type, IList<TransactionItemDto> items, DateTime? transferDate = null, string desc = null, Guid? chuser = null, TransactionStatus? state = null);
        /// <summary>
        /// Mirrors SubmitTransfer's parameters, except that the source warehouse and type are
        /// nullable here.
        /// </summary>
        OperationResultDto<TransactionEntryDto> ValidateTransfer(Guid? trnid, Guid? srcwhid, Guid? dstobjectid, Guid? optype, TransactionType? type, IList<TransactionItemDto> items, DateTime? transferDate = null, string desc = null, Guid? chuser = null, TransactionStatus? state = null);
        OperationResultDto<TransactionEntryDto> SwitchState(Guid trnid, TransactionStatus reqstatus);
        /// <summary>
        /// Returns statuses as a list, the same type TransactionEntryDto.AvailableStates holds.
        /// </summary>
        IList<TransactionStatus> GetAvailableStates(Guid trnid, Guid? wh);
        WHModuleSettingDto GetModuleSetting();
        OperationResultDto DeleteTransfer(TransactionEntryDto dto);
        AttachmentDto ExportDocument(Guid trnid, byte[] data);
        FileDto GetAttachment(Guid trnid);
        void GenerateDummySalesData(List<Guid> transactionIds, Guid distributorId);
        FileDto GetProductImportTemplate();
        /// <summary>
        /// Returns preview rows of the same type ImportStockItems accepts, so a preview's Rows can
        /// be passed on to it.
        /// </summary>
        ProductImportPreviewDto ImportProductsFromFile(byte[] data, string filename);
        /// <summary>
        /// The overrideErrors flag is passed in alongside the rows, and the result wraps a
        /// ProductImportPreviewDto.
        /// </summary>
        OperationResultDto<ProductImportPreviewDto> ImportStockItems(Guid warehouseId, IList<ProductImportRowDto> items, bool overrideErrors);
    }
}
