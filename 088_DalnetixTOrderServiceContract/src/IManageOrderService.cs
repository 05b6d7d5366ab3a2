/*
 * Declares the main transfer-order service contract. It covers searching, creating, copying,
 * calculating, validating and deleting orders, running state-machine actions, and handling
 * attachments, deliveries and numbering. It also reads templates, special offers, prices, settings
 * and institution data. Nearly every member is synchronous: MakeOrder and ListChanges are the only
 * ones returning a Task and the only ones taking a CancellationToken. ValidateOrder and
 * PerformAction report their outcome as an ActionResultDto.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Service.Contract
{
    public interface IManageOrderService
    {
        /// <summary>
        /// Paged search; SearchOrderWithoutPaging takes the same filter and sorting but returns
        /// every match in one list.
        /// </summary>
        PagedDataDto<TransferOrderDto> SearchOrder(TransferOrderSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);

        IList<TransferOrderDto> SearchOrderWithoutPaging(TransferOrderSearchFilterDto search, SortingInfoDto si);

        /// <summary>
        /// Vytvoreni objednavky
        /// </summary>
        /// <param name="targetid"></param>
        /// <param name="date"></param>
        /// <param name="templateid"></param>
        /// <param name="distributorid"></param>
        /// <param name="seconddistributorid"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        Task<TransferOrderDto> MakeOrder(Guid targetid, DateTime date, Guid templateid, Guid distributorid, Guid? seconddistributorid, IList<TransferOrderItemDto> items, bool useWh = false, Guid? selectedwh = null, CancellationToken ct = default);

        /// <summary>
        /// Validace objednavky
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        ActionResultDto ValidateOrder(TransferOrderDto order);

        /// <summary>
        /// The action is named by a string. loaddetails defaults to true and every other option to
        /// null, so a bare call sends no audit, confirmation key, signatures or mail selection.
        /// </summary>
        ActionResultDto PerformAction(string action, TransferOrderDto to, bool loaddetails = true, GeoAuditInfoDto audit = null, string confirmationKey = null, List<SignatureDto> signatures = null, List<string> selectedMails = null);

        /// <summary>
        /// Takes a nullable order id; GetAvailableActionsForTO answers the same question for an
        /// order object the caller already holds.
        /// </summary>
        IList<ActionDto> GetAvailableActions(Guid? orderid);

        IList<ActionDto> GetAvailableActionsForTO(TransferOrderDto to);

        /// <summary>
        /// Copies from sourceid onto destid; templateid may be null.
        /// </summary>
        TransferOrderDto MakeCopy(Guid sourceid, Guid destid, Guid? templateid);

        /// <summary>
        /// Vrati slevu pro polozku
        /// </summary>
        /// <param name="orderDate"></param>
        /// <param name="templateId"></param>
        /// <param name="distributorId"></param>
        /// <param name="institutionId"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        IDictionary<string, object> GetItemPriceInfo(DateTime orderDate, Guid templateId, Guid distributorId, Guid institutionId, TransferOrderItemDto item);

        /// <summary>
        /// Items and attachments are left out unless their flags are set, so callers that need
        /// items pass loaditem as true.
        /// </summary>
        TransferOrderDto GetOrder(Guid id, bool loaditem = false, bool loadAttachments = false);

        /// <summary>
        /// The id may be null, and status defaults to AttachmentStatus.New; GetAttachment and
        /// DeleteAttachment address an attachment by id together with a FileInfoDto.
        /// </summary>
        FileDto SaveAttachment(Guid? id, string fileName, byte[] data, FileInfoDto fi, AttachmentStatus status = AttachmentStatus.New);

        FileDto GetAttachment(Guid id, FileInfoDto fi);
        
        void DeleteAttachment(Guid id, FileInfoDto fi);

        /// <summary>
        /// loaditems defaults to true and includeme to false.
        /// </summary>
        IList<TransferOrderDto> GetOrderFamily(Guid id, bool loaditems = true, bool includeme = false);

        /// <summary>
        /// Nalezne a vrati vsechny sablony, ktere jsou v platnosti pro zadany den
        /// </summary>
        /// <returns></returns>
        IList<TransferOrderTemplateDto> GetTemplates(DateTime? pDate = null, DateTime? datefrom = null, bool loaditems = false, bool loadfsm = false, bool usersonly = true, bool allowedfsmonly = false, bool loadoffers = false, bool loadinvisible = false, bool loaddisabled = false);

        TOModuleSettingDto GetModuleSetting();

        /// <summary>
        /// Vrati sablonu podle id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        TransferOrderTemplateDto GetTemplate(Guid id, bool loaditems = false, bool loadfsm = false, bool loadoffers = false, bool loadinvisible = false, bool loaddisabled = false, DateTime? date = default);

        /// <summary>
        /// Nalezne a vrati specialni nabidky pro danou sablonu a distributora
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter);

        /// <summary>
        /// Vrati produkt pro sablonu vcetne vypoctu slev a ceny
        /// </summary>
        /// <param name="productid"></param>
        /// <param name="templateid"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        TransferOrderItemDto GetTemplateProductDetail(Guid productid, Guid templateid, SpecialOffersSearchFilterDto filter = null, DateTime? date = null, Guid? institutionId = null);

        /// <summary>
        /// Nalezne veskere produkty, ktere jsou v nabidce organizacni jednotky a osobni sablony
        /// </summary>
        /// <returns></returns>
        PagedDataDto<BrandDto> GetTemplateProducts(TransferOrderProductSearchFilterDto filter);

        /// <summary>
        /// Vrati seznam lekarniku
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use GetInstitutionDetail() instead.")]
        List<string> GetPharmacists(Guid institutionId, DateTime? date);

        /// <summary>
        /// Replaces the obsolete GetPharmacists, as its attribute states; emails are loaded only
        /// when loadEmails is true.
        /// </summary>
        TOInstitutionDetailDto GetInstitutionDetail(Guid institutionId, DateTime? date, bool loadEmails = false);

        IList<TransitionDto> GetValidTransitions();

        IList<TransferOrderState> GetAvailableStates(bool evalrights);

        string GetSpecialOfferCode(string fsmTypeKey, Guid distributorId);

        /// <summary>
        /// Both config flags default to false.
        /// </summary>
        TransferOrderSettingsDto GetCalculationSettings(bool validationconfig = false, bool calcconfig = false);

        TransferOrderDto ModifyOrder(Guid orderId, string orderNumber);

        List<KeyValuePairSerializable<string, string>> LoadOrderDetailProfiles(Guid fsm, Guid institutionid);

        IList<ProductDto> GetPromotedProducts(Guid orgunit, Guid periodid, string search);

        void DeleteOrder(Guid orderId);

        /// <summary>
        /// String form with an optional target order and length cap;
        /// GetNextIntegerDistributorOrderNumber returns a long instead and takes no distributor id.
        /// </summary>
        string GetNextDistributorOrderNumber(Guid distributorId, Guid? writeToOrderId = null, int? maxNumberLength = null);
        string LoadDistributorChain(Guid instid, Guid dfitem);

        /// <summary>
        /// Returns a byte array and templateId is optional; GetPrintTemplateList lists the print
        /// templates for an order template.
        /// </summary>
        byte[] Print(TransferOrderDto order, Guid? templateId = null);

        /// <summary>
        /// Returns a TransferOrderDto, and this contract does not say whether it is the argument
        /// itself.
        /// </summary>
        TransferOrderDto LoadSpecialOffers(TransferOrderDto to);

        /// <summary>
        /// Reads current setting for import (to avoid usage on client's side)
        /// </summary>
        /// <returns></returns>
        TOImportSettingDto GetImportSettings();

        /// <summary>
        /// Looks up an order by institution and order number; GetLatestOrders lists orders modified
        /// since a given date.
        /// </summary>
        OrderBasicInfoDto GetOrderBasicInfo(Guid institutionId, string orderNumber);

        List<OrderBasicInfoDto> GetLatestOrders(Guid institutionId, DateTime modifiedFrom);

        bool Exists(string orderNumber);

        /// <summary>
        /// Returns nothing, as do PreCalculate, PreloadPayDay and PreloadPaymentType. Each takes
        /// the order DTO, so any outcome reaches the caller through that object or other side
        /// effects.
        /// </summary>
        void Calculate(TransferOrderDto dto, string name = null);

        /// <summary>
        /// Returns counts keyed by Guid, filtered by a start date, a from-state, the required
        /// current states, templates and geo units.
        /// </summary>
        Dictionary<Guid, int> SumAmountByProducts(
            DateTime dateFrom,
            Guid stateFromId,
            List<Guid> requiredCurrentStateIds,
            List<Guid> templateIds,
            List<Guid> geoUnitIds);

        void GenerateDummySalesData(List<Guid> toInstanceIds);
        List<string> GetDistributorEmails(Guid distributorId);
        DaySummaryDto GetDaySummary(DateTime dateTime, Guid userid, bool detail, bool bypasscache);

        PeriodDto GetCurrentPeriod();

        void PreloadPayDay(TransferOrderDto dto);

        void PreloadPaymentType(TransferOrderDto order);

        List<TransferOrderDto> GetOrdersByOrderNumber(string orderNumber);

        List<TransferOrderDeliveryDto> GetDeliveryForOrder(Guid orderId);

        TransferOrderDeliveryDto SaveDelivery(TransferOrderDeliveryDto deliveryDto);

        /// <summary>
        /// Takes only an optional target order id, unlike the string variant, which also needs a
        /// distributor.
        /// </summary>
        long GetNextIntegerDistributorOrderNumber(Guid? writeToOrderId = null);
        List<TransferOrderDto> GetOrdersByDistributorOrderNumber(string distributorOrderNumber);
        List<TransferOrderStateExDto> GetTransferOrderStates(Guid orderId, string excludeUser);
        /// <summary>
        /// Same signature as IBillToInstitutionProvider.GetBillToInstitutions.
        /// </summary>
        PagedDataDto<InstitutionDto> GetBillToInstitutions(string filter, Guid institutionId, PagingInfoDto pi, SortingInfoDto si);
        void SaveStateHistory(Guid orderId, Guid stateId);

        /// <summary>
        /// Returns ids for a from/to time window; ListChanges gives the change entries of one order
        /// asynchronously.
        /// </summary>
        IList<Guid> OrdersChanged(DateTime from, DateTime to);

        /// <summary>
        /// Asynchronously lists changes made to a transfer order.
        /// </summary>
        /// <param name="orderId">Transfer order identifier.</param>
        /// <param name="fsmTypeKey">FSM type key.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>List of changes.</returns>
        Task<List<TransferOrderChangeLogDto>> ListChanges(Guid orderId, string fsmTypeKey, System.Threading.CancellationToken ct);
        IList<PrintTemplateDto> GetPrintTemplateList(Guid toTemplateId);
        void PreCalculate(TransferOrderDto dto);
        Guid? GetLastUsedDistributor(Guid institutionId);
        /// <summary>
        /// The export provider is chosen by name, and the content for the given order ids comes
        /// back as a string.
        /// </summary>
        string GenerateFileContentByExportProvider(string exportProviderName, List<Guid> orders);
    }
}
