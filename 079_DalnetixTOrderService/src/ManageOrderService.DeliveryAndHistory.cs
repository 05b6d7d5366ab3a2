/*
 * Serves transfer orders with lookups, preloads and records: the current period, payment defaults
 * taken from institution profile values, order search by number, deliveries, state history,
 * bill-to institutions, change lists and field history, print templates and export. Most methods
 * pass through to DAOs, mapping entities to DTOs on the way out or building new entities from DTOs
 * and saving them. Members marked with Spring's Transaction attribute run inside a managed
 * transaction. Module and general settings steer the preloads, history labels and default period.
 * The bill-to provider and export producer are resolved by name when the call is made.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.StateMachine;
using Welvolor.StateMachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Transaction.Interceptor;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Templates.Service.Contract;
using Dalnetix.Templates.Service.Contract.Dto;
using PrintTemplateDto = Dalnetix.Common.Service.Contract.Dto.PrintTemplateDto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources.Strings;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using System.Transactions;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.TOrder.Service.Settings;
using Welvolor.FilterChain;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.BillToInstitution;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Contract;
using Serilog;
using Dalnetix.Core.StateMachine;

namespace Dalnetix.TOrder.Service
{
    public partial class ManageOrderService : IManageOrderService
    {
        /// <summary>
        /// One logger shared by every instance, tagged with this class as its source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<ManageOrderService>();

        #region public methods
        /// <summary>
        /// Uses the period type of the active record from GetActiveTg when it has one, otherwise
        /// the general orders setting, and asks the period table for the current period of that
        /// type.
        /// </summary>
        public PeriodDto GetCurrentPeriod()
        {
            var period = ManageContactDetailService.GetActiveTg(null);
            PeriodDto result;
            if (period != null && !string.IsNullOrEmpty(period.PeriodTypeKey))
            {
                result = Periods.ET.GetCurrentByType(period.PeriodTypeKey);
            }
            else
            {
                result = Periods.ET.GetCurrentByType(GeneralSettingsProvider.Settings.PeriodTypeKeyForOrders);
            }
            return result;
        }

        /// <summary>
        /// Fills PaymentDueDate from a dynamic profile value when the order template's FSM type
        /// names one. The order is left unchanged when the FSM type isn't found, no profile value
        /// is configured, or the stored value is empty.
        /// </summary>
        public void PreloadPayDay(TransferOrderDto order)
        {
            var fsmType = GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == order.Template.FSMType.Id);
            if (fsmType != null && fsmType.UiSettings.PreloadPaymentDueDateFromProfile != null)
            {
                // When the use-bill-to flag is set and the order has a bill-to institution, the
                // value is read for that institution. Otherwise it is read for the order's own
                // institution. Only the first stored value is used.
                var value = MaintainDynamicValuesService.GetValue(fsmType.UiSettings.PreloadPaymentDueDateFromProfile.Value, fsmType.UiSettings.PreloadPaymentDueDateFromProfile_UseBillToInstitution && order.BillToInstitution != null ? order.BillToInstitution.Id : order.Institution.Id).FirstOrDefault()?.Value ?? string.Empty;
                if (!string.IsNullOrEmpty(value))
                {
                    order.PaymentDueDate = value;
                }
            }
        }

        /// <summary>
        /// Works like PreloadPayDay, but the profile value is a payment type name rather than a
        /// date.
        /// </summary>
        public void PreloadPaymentType(TransferOrderDto order)
        {
            var fsmType = GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == order.Template.FSMType.Id);
            if (fsmType != null && fsmType.UiSettings.PreloadPaymentTypeFromProfile != null)
            {
                var paymentTypeKeyString = MaintainDynamicValuesService.GetValue(fsmType.UiSettings.PreloadPaymentTypeFromProfile.Value, fsmType.UiSettings.PreloadPaymentDueDateFromProfile_UseBillToInstitution && order.BillToInstitution != null ? order.BillToInstitution.Id : order.Institution.Id).FirstOrDefault()?.Value ?? string.Empty;
                if (!string.IsNullOrEmpty(paymentTypeKeyString))
                {
                    // Matches the stored text against payment type names exactly. When no name
                    // matches, PaymentType becomes null.
                    order.PaymentType = OrderPaymentTypes.ET.FirstOrDefault(x => x.Name == paymentTypeKeyString);
                }
            }
        }

        /// <summary>
        /// Returns every order with this number, each mapped to a DTO.
        /// </summary>
        public List<TransferOrderDto> GetOrdersByOrderNumber(string orderNumber)
        {
            return ToInstanceDao.GetOrdersByOrderNumber(orderNumber).Select(x => CreateOrderDtoHelper.CreateOrderDto(x)).ToList();
        }

        public List<TransferOrderDto> GetOrdersByDistributorOrderNumber(string distributorOrderNumber)
        {
            return ToInstanceDao.GetOrdersByDistributorOrderNumber(distributorOrderNumber).Select(x => CreateOrderDtoHelper.CreateOrderDto(x)).ToList();
        }

        /// <summary>
        /// Lists the deliveries recorded against an order, mapped to DTOs in the order the DAO
        /// returns them.
        /// </summary>
        [Transaction]
        public List<TransferOrderDeliveryDto> GetDeliveryForOrder(Guid orderId)
        {
            return ToValueDeliveryDao.FindByOrderId(orderId).Select(x => x.CreateDto()).ToList();
        }

        /// <summary>
        /// Always builds a new delivery entity from the DTO. ToValue and DeliveryType are set as
        /// references by id only. Date is converted to UTC, while ExpiryDate is copied as given.
        /// </summary>
        [Transaction]
        public TransferOrderDeliveryDto SaveDelivery(TransferOrderDeliveryDto deliveryDto)
        {
            var delivery = new ToValueDelivery
            {
                ToValue = new ToValue { Id = deliveryDto.ToValueId },
                Amount = deliveryDto.Amount,
                ReturnedAmount = deliveryDto.ReturnedAmount,
                Date = deliveryDto.Date.ToUtcDate(),
                Note = deliveryDto.Note,
                IdNo1 = deliveryDto.IdNo1,
                DeliveryType = new DramerexType(deliveryDto.DeliveryType.Id),
                BoxNumber = deliveryDto.BoxNumber,
                Batch = deliveryDto.Batch,
                ExpiryDate = deliveryDto.ExpiryDate,
                Alborigen = deliveryDto.Alborigen,
            };

            // The DTO comes back from the saved entity, so fields the DAO sets on save are
            // included.
            return ToValueDeliveryDao.Save(delivery).CreateDto();
        }

        /// <summary>
        /// A null excludeUser keeps every state. Otherwise it drops any state whose change user
        /// contains the text, so "adm" drops both "adm" and "admin". The result is sorted newest
        /// first.
        /// </summary>
        [Transaction]
        public List<TransferOrderStateExDto> GetTransferOrderStates(Guid orderId, string excludeUser)
        {
            return ToInstanceDao.GetInstanceStates(orderId).Where(x => (null == excludeUser || !x.Changeuser.Contains(excludeUser))).Select(x => CreateOrderDtoHelper.CreateOrderStateExDto(x)).OrderByDescending(x => x.Date).ToList();
        }

        /// <summary>
        /// Records that an order entered a state, stamped with the current time marked as UTC.
        /// </summary>
        [Transaction]
        public void SaveStateHistory(Guid orderId, Guid stateId)
        {
            var toInstanceState = new ToInstanceState
            {
                ToInstance = new ToInstance { Id = orderId },
                State = new DramerexType(stateId),
                Date = DateTime.Now.ToUtcKind()
            };

            ToInstanceStateDao.Save(toInstanceState);
        }

        /// <summary>
        /// If the factory or its provider is missing, this logs an error and returns an empty paged
        /// result instead of throwing.
        /// </summary>
        public PagedDataDto<InstitutionDto> GetBillToInstitutions(string filter, Guid institutionId, PagingInfoDto pi, SortingInfoDto si)
        {
            var providerFactory = Resolver.Resolve<IBillToInstitutionProviderFactory>("BillToInstitutionProviderFactory");
            if (providerFactory != null)
            {
                var provider = providerFactory.GetProvider();
                if (provider != null)
                {
                    return provider.GetBillToInstitutions(filter, institutionId, pi, si);
                }
                else
                {
                    Log.Error("No BillToInstitutionProvider found");
                }
            }
            else
            {
                Log.Error("BillToInstitutionProviderFactory is not configured");
            }
            return new PagedDataDto<InstitutionDto>();
        }

        /// <summary>
        /// Both bounds are converted to UTC and both are inclusive. The result is the ids of active
        /// orders whose change date falls in that range.
        /// </summary>
        public IList<Guid> OrdersChanged(DateTime from, DateTime to)
        {
            from = from.ToUtcDate();
            to = to.ToUtcDate();

            return this.Dao.GetActive<ToInstance>().Where(o => o.Changedate >= from && o.Changedate <= to).Select(o => o.Id).ToList();
        }

        /// <summary>
        /// Loads an order's field-level change history and gives each entry a readable column
        /// label.
        /// </summary>
        public async System.Threading.Tasks.Task<List<TransferOrderChangeLogDto>> ListChanges(Guid orderId, string fsmTypeKey, System.Threading.CancellationToken ct)
        {
            var items = (await ToInstanceDao.GetHistory(orderId, ct).ConfigureAwait(false)).Select(TransferOrderExt.CreateDto).ToList();

            foreach (var dto in items)
            {
                // An FSM-type-specific label from the history translations setting takes priority.
                // Without an FSM type key or a matching entry, the resource lookup in Translate is
                // used.
                if (!string.IsNullOrEmpty(fsmTypeKey) && this.SettingsProvider.Settings.HistoryTranslations.Any(x => x.FSMTypeKey == fsmTypeKey && x.ColumnKey == dto.ColumnName))
                {
                    dto.ColumnName = this.SettingsProvider.Settings.HistoryTranslations.FirstOrDefault(x => x.FSMTypeKey == fsmTypeKey && x.ColumnKey == dto.ColumnName)?.Translation;
                }
                else
                {
                    dto.ColumnName = Translate(dto.ColumnName);
                }
            }

            return items;
        }

        /// <summary>
        /// Looks up the resource key "to_history_" plus the column name, so "Amount" looks up
        /// "to_history_Amount". When there is no entry, the raw column name is returned.
        /// </summary>
        private string Translate(string columnName)
        {
            var translation = Dalnetix.Resources.Strings.Messages.ResourceManager.GetString("to_history_" + columnName);
            return !string.IsNullOrEmpty(translation) ? translation : columnName;
        }

        /// <summary>
        /// Returns id and name for each print template mapped to this order template, or an empty
        /// list when none are mapped.
        /// </summary>
        public IList<PrintTemplateDto> GetPrintTemplateList(Guid toTemplateId)
        {
            var result = new List<PrintTemplateDto>();

            var templates = ToPrintTemplates.ET[toTemplateId];
            if (templates != null)
            {
                foreach (var id in templates)
                {
                    var template = TemplateStoreDao.Find(id);
                    result.Add(new PrintTemplateDto { Id = template.Id, Name = template.Name });
                }
            }

            return result;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Hands the institution id to the DAO. The DAO returns null when there is no distributor.
        /// </summary>
        public Guid? GetLastUsedDistributor(Guid institutionId)
        {
            return ToInstanceDao.GetLastUsedDistributor(institutionId);
        }

        #region export

        /// <summary>
        /// Loads every order in full, in the order of the list, then asks the export producer
        /// registered under the given name for the file content.
        /// </summary>
        public string GenerateFileContentByExportProvider(string exportProviderName, List<Guid> orders)
        {
            var toOrders = new List<TransferOrderDto>();
            foreach (var orderId in orders)
            {
                toOrders.Add(GetOrder(orderId, true));
            }

            return Resolver.Resolve<IExportContentProducer>(exportProviderName).ProduceContent(toOrders, DateTime.Now, 1);
        }

        #endregion

        #endregion

    }
}
