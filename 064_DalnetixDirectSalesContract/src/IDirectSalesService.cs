/*
 * Declares the direct-sales operations: searching, reading, saving and deleting transactions,
 * product lookup, manual-entry reasons, attachments, day summaries, plans, offline initialization
 * and validation settings.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.DirectSales.Contract.Dto;
using Dalnetix.DirectSales.Contract.Settings;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.DirectSales.Contract
{
    public interface IDirectSalesService
    {
        PagedDataDto<DSTransactionDto> SearchTransaction(DirectSaleSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);

        DSTransactionDto GetTransaction(Guid id);

        /// <summary>
        /// Takes the transaction's fields as separate arguments, with a nullable id, plus items and
        /// a GeoAuditInfoDto, and returns a DSTransactionDto wrapped in an OperationResultDto.
        /// </summary>
        OperationResultDto<DSTransactionDto> UpdateTransaction(DateTime date, Guid? id, Guid? subjectId, string note, IList<DSTransactionItemDto> items,
            GeoAuditInfoDto audit);

        OperationResultDto DeleteTransaction(Guid id);

        OperationResultDto<IList<ProductDto>> SearchProduct(string code, string searchText);

        IList<DramerexTypeDto> GetManualEntryReasons();

        IList<FileDto> GetAttachment(Guid trnid);

        IList<DSInstitutionDaySummaryDto> DaySummary(DateTime date, Guid? institutionId);

        /// <summary>
        /// Every argument defaults to null here, while RemovePlan requires all three.
        /// </summary>
        OperationResultDto CreatePlan(DateTime? date = null, Guid? userId = null, Guid? institutionId = null);

        OperationResultDto RemovePlan(DateTime date, Guid userId, Guid institutionId);

        PrefetchedInstitutionDto Init(DateTime date, IList<string> activityTypes);

        string GetDSValidationSettings();
    }
}
