/*
 * Declares the G2N service contract. It covers action and transition queries on discount DTOs,
 * detail loading and search, gross-to-net calculation, templates, export and printing, sales
 * lookups, collision checks and deactivation, and bulk email or bulk actions. The BulkAction enum,
 * declared in the Contract.Dto namespace, selects the case for SendEmailBulkAction. Most calls are
 * synchronous, but GetAvailableActions for a DTO and SendEmailEvaluationFB return Tasks.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    /// <summary>
    /// Members get the implicit values 0 through 6 in declaration order, so reordering them changes
    /// any numeric value already stored.
    /// </summary>
    public enum BulkAction
    {
        NewZC,
        ProductDiscountChange,
        ProductValidityChange,
        DICValidityChange,
        ConditionValidityChange,
        NewOrEditProduct,
        ADD_CODE_TO_CONDITION
    }
}

namespace Dalnetix.GrossToNet.Contract
{
    public interface IG2NService
    {
        /// <summary>
        /// One overload takes a DTO and runs asynchronously with a token. The other takes only an
        /// id and is synchronous.
        /// </summary>
        Task<G2NActionsDto> GetAvailableActions(G2NDiscountDto dto,CancellationToken ct);

        G2NActionsDto GetAvailableActions(Guid discountId);

        /// <summary>
        /// Takes the whole DTO, while the overload below takes only discountId. Both wrap a
        /// G2NDiscountDto in an ActionResultDto.
        /// </summary>
        ActionResultDto<G2NDiscountDto> PerformAction(string action, G2NDiscountDto discount, string userConfirmKey = null);

        ActionResultDto<G2NDiscountDto> PreparePerformAction(G2NDiscountDto discount);

        ActionResultDto<G2NDiscountDto> PerformAction(string action, Guid discountId);

        /// <summary>
        /// Shares its signature with ICalculator.CalculateGrossToNet, where the first parameter is
        /// named since.
        /// </summary>
        void CalculateGrossToNet(DateTime from, CancellationToken cancellationToken);

        /// <summary>
        /// Returns object, so callers must know the concrete result type. Implementations must
        /// assign rowCount on every normal return, whatever countRows says.
        /// </summary>
        object Search(DiscountSearchDto search, bool countRows, out int rowCount);

        IList<TransitionDto> GetValidTransitions();

        List<G2NDiscountDto> SearchObject(DiscountSearchDto search);

        /// <summary>
        /// By default neither items nor institutions are loaded but the calculation runs. The
        /// default token is CancellationToken.None, which can never be cancelled.
        /// </summary>
        G2NDiscountDto GetDetail(Guid id, bool loadItems = false, bool loadInstitutions = false, bool runCalc = true, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike GetDetail, loadItems defaults to true here and loadDistribInst has no default.
        /// </summary>
        G2NDiscountDto PopulateDetail(G2NDiscountDto discount, bool loadDistribInst, bool runCalc = true, bool loadItems = true, CancellationToken cancellationToken = default);

        IList<G2NTemplateDto> GetTemplates(G2NDiscountDto dto);

        /// <summary>
        /// Exports either by stored id or from an in-memory DTO. Because templateid is nullable,
        /// callers may omit a template.
        /// </summary>
        AttachmentDto Export(Guid g2nId, Guid? templateid);
        AttachmentDto Export(G2NDiscountDto g2n, Guid? templateid);

        IList<G2NTemplateDto> GetTemplates();

        G2NTemplateDetailDto GetTemplateForDetail(Guid templateId);

        IList<G2NHistoryDto> GetHistory(Guid discountId);

        byte[] ExportG2NDiscountToExcel(Guid discountId);

        decimal GetGrossToNet(Guid discountId);

        string GetChainForDistInst(Guid distributorId, string distInstCode, DateTime date);

        IList<InstitutionChainDto> GetInstitutionChains(DateTime? from, DateTime? to);

        List<PossibleParentDto> GetPossibleParents(DateTime? from, DateTime? to, List<Guid> types);

        decimal CalculatePartialGrossToNet(Guid discountId, DateTime? @from, DateTime? to, CancellationToken cancellationToken);

        List<G2NDiscountDto> GetChildren(Guid discountId);

        List<ProductWithPriceAndSalesDto> GetActualSales(Guid discountId, DateTime? validFrom, DateTime? validTo);

        /// <summary>
        /// One overload takes a discount id and the other an in-memory DTO. groupByInstitutionId
        /// defaults to false in both.
        /// </summary>
        List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(Guid discountId, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false);
        List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(G2NDiscountDto discount, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false);

        /// <summary>
        /// Applies one validTo date to every Guid in the list and reports a single bool, not a
        /// result per id.
        /// </summary>
        bool DeactivateG2NItems(List<Guid> collisionList, DateTime validTo);

        bool DeactivateDistributorInstitutions(List<Guid> collisionList, DateTime validTo);

        OperationResultDto SendEmailBulkAction(List<G2NDiscountDto> objectList, BulkAction action);

        Task SendEmailEvaluationFB(CancellationToken ct);

        TransferOrderDto GetDetailFromCalc(TransferOrderDto order);

        /// <summary>
        /// Has the same signature as IG2NLocal.GetG2NModuleSettings.
        /// </summary>
        G2NModuleSettingDto GetG2NModuleSettings();

        AttachmentDto Print(Guid g2nId, Guid g2nTemplateId, Guid? printTemplateId = null);

        List<ProductDto> GetTemplateItemsIntersection(List<Guid> templateId);

        List<CheckCollisionResult> CheckCollisions(G2NDiscountDto dto);

        /// <summary>
        /// This method and FinishUnassessedDiscounts match the ICalculator methods of the same
        /// names and parameter types.
        /// </summary>
        List<G2NDiscountDto> GetUnassessedDiscounts(DateTime qValidFrom, DateTime qValidTo);

        bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts);

        /// <summary>
        /// Returns one MinMaxAvgDto per Guid key. The three lists filter by state, type and
        /// product.
        /// </summary>
        Dictionary<Guid, MinMaxAvgDto> SearchMinMaxAvg(List<Guid> stateIds, List<Guid> typeIds, List<Guid> productIds);

        /// <summary>
        /// Both methods return only discount Guids filtered by state and type lists: this one by an
        /// age in days, the next by a validTo date.
        /// </summary>
        List<Guid> SearchDiscountsByStateHistory(List<Guid> states, List<Guid> types, int ageInDays);
        List<Guid> SearchDiscountsByValidTo(List<Guid> states, List<Guid> types, DateTime validTo);

        ActionResultDto<ObjectWithIdDto> PerformBulkAction(string action, List<G2NDiscountDto> discounts);
    }
}
