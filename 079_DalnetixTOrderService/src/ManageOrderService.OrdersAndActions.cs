/*
 * Loads, searches, validates and copies transfer orders, manages their attachments, and runs their
 * workflow actions. Searches check the caller's arguments and authentication, narrow the date
 * filter to the owner's data restriction, and then hand off to GetUsersTransfer. Orders are read
 * into DTOs through CreateOrderDtoHelper, then enriched with template type, calculations, cost
 * prices, available actions and rights. Workflow work always goes through a process built by
 * ProcessFactory over StateModel, which the StateMachine evaluates or executes.
 * GetAvailableActionsForTO is the shared step after load, validation and action, and it also marks
 * the order editable when a save transition is open.
 */
using AsyncHelpers = Dalnetix.Core.Server.AsyncHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Support;
using Spring.Transaction.Interceptor;
using Spring.Util;
using PRIVONOR.Core;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.StateMachine.ET;
using Welvolor.StateMachine;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service
{
    public partial class ManageOrderService : IManageOrderService
    {
        /// <summary>
        /// Paged search. A restriction later than DateFrom, or an empty DateFrom, moves DateFrom up
        /// to the restriction, and an earlier restriction leaves it alone. The caller's filter
        /// object is changed in place. The restriction is looked up for the filter's OwnerId, or
        /// for the current user when that is null.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public PagedDataDto<TransferOrderDto> SearchOrder(TransferOrderSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si)
        {
            AssertUtils.ArgumentNotNull(search, "filter");
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");

            SecurityService.ThrowIfNotAuthenticated();

            // find user time restrictions and update search filter if don't match
            DateTime? restrictionDate = SecurityService.GetDataRestrictionDate(search.OwnerId ?? SecurityService.CurrentUser.Id);

            if (restrictionDate != null && (search.DateFrom == null || restrictionDate > search.DateFrom))
                search.DateFrom = restrictionDate.Value;

            // Subordinate searches are handled only by SearchOrderWithoutPaging. This paged
            // variant rejects them after the date restriction has already been written into the
            // filter.
            if (search.Subordinate.HasValue && search.Subordinate.Value)
                throw new NotImplementedException();

            return GetUsersTransfer(search, pi, si);
        }

        [Transaction]
        public IList<TransferOrderDto> SearchOrderWithoutPaging(TransferOrderSearchFilterDto search, SortingInfoDto si)
        {
            AssertUtils.ArgumentNotNull(search, "filter");
            AssertUtils.ArgumentNotNull(si, "sorting");

            SecurityService.ThrowIfNotAuthenticated();

            // Subordinate searches take their own path and skip the date restriction applied in
            // SearchOrder.
            if (search.Subordinate.HasValue && search.Subordinate.Value)
                return SearchSubordinates(search, si);

            // The single returned page's CurrentData is copied into a list for the caller.
            var paging = new PagingInfoDto { PageIndex = 0, PageSize = 0 }; // no paging
            return GetUsersTransfer(search, paging, si).CurrentData.ToList();
        }

        [Transaction]
        [Obsolete]
        public async Task<TransferOrderDto> MakeOrder(Guid targetid, DateTime date, Guid templateid, Guid distributorid, Guid? seconddistributorid, IList<TransferOrderItemDto> items, bool useWh = false, Guid? selectedwh = null, System.Threading.CancellationToken ct = default)
        {
            // At least one item is required. The items list is checked and copied onto the
            // created order.
            PRIVONORAssertUtils.ArgumentHasItems(items, "items");

            // The new order starts in the workflow start state and is owned by the current user.
            // The caller's items list is copied, so later changes to it do not reach the order.
            var dto = new TransferOrderDto();
            dto.State = GetOrderStartState(false).CreateDto();
            dto.Date = date;
            dto.DistributorId = distributorid;
            dto.SecondDistributorId = seconddistributorid;
            dto.InstitutionId = targetid;
            dto.Owner = SecurityService.CurrentUser.Id;
            dto.TemplateId = templateid;
            dto.Items = items.ToList();

            // The process is built with details loaded, and SaveAction persists it. The returned
            // DTO is the process's TO, which carries whatever the save produced rather than the
            // local dto.
            var proces = ProcessFactory.CreateProcess(dto, null, StateModel, true);
            await this.SaveAction.ExecuteAsync(proces, null, ct).ConfigureAwait(false);

            return proces.TO;
        }

        [Transaction]
        public ActionResultDto ValidateOrder(TransferOrderDto order)
        {
            // A missing template throws. The order's Type and Template are then rebuilt from the
            // stored template, replacing any client values. order.Institution must be set, because
            // its Id feeds the special offers filter and the discount profiles.
            var template = ToTemplateDao.Find(order.TemplateId);
            AssertUtils.ArgumentNotNull(template, "template");
            order.Type = template.TemplateType.CreateDto();
            this.LoadValuesToBeVal(order);

            var filter = new SpecialOffersSearchFilterDto
            {
                DistributorId = order.DistributorId,
                Profiles = InstitutionSalesDiscountProfiles.ET[order.Institution.Id],
                TemplateId = order.TemplateId,
                InstitutionId = order.Institution.Id,
                Date = order.Date
            };

            order.Template = CreateOrderDtoHelper.CreateTemplateDto(template, true, true, true, false,
                true, spfilter: filter, date: order.Date);


			// Detail profiles are loaded only when the template has an FSM type.
			if (order.Template.FSMType != null)
            {
                order.DetailProfiles = this.LoadOrderDetailProfiles(order.Template.FSMType.Id,
                    order.Institution.Id);
            }

            // On a validation failure the order comes back as enriched so far, with resolved
            // messages. Calculation, the discount cap, actions and rights happen only on success.
            ValidationResultsDto res = Validate(order);

            if (res.Result == ValidationResult.OK)
                this.Calculate(order);
            else
                return new ActionResultDto { IsValid = false, Order = order, ErrorMessages = res.GetResolvedMessages() };

            // The applied discount is capped at the maximal discount unless the module setting for
            // this FSM type allows more. E.g. applied 15 with maximal 10 becomes 10; with the
            // setting on it stays 15. A missing FSMType matches no module setting.
            var ignoreMaximalDiscountRestriction = GetModuleSetting()
                .FSMtypes.FirstOrDefault(x => x.Id == order.Template.FSMType?.Id)?.UiSettings.IgnoreMaximalDiscountRestriction ?? false;
            order.AppliedDiscount = order.AppliedDiscount > order.MaximalDiscount && !ignoreMaximalDiscountRestriction ? order.MaximalDiscount : order.AppliedDiscount;

            IList<ActionDto> acts = GetAvailableActionsForTO(order);
            if (acts != null)
                order.AvailableActions = acts.ToList();

            // Rights are evaluated after the available actions have been set on the order.
            this.EvaluateRights(order);

            return new ActionResultDto { IsValid = true, Order = order };
        }

        [Transaction]
        public TransferOrderDto GetOrder(Guid id, bool loaditem = false, bool loadAttachments = false)
        {
            // An unknown id gives null, but a known order whose template is missing throws.
            ToInstance o = ToInstanceDao.Find(id);
            if (o == null)
                return null;

            TransferOrderDto order = CreateOrderDtoHelper.CreateOrderDto(o, loaditem,loadoffers:true);
            ToTemplate template = ToTemplateDao.Find(order.TemplateId);
            AssertUtils.ArgumentNotNull(template, "template");
            order.Type = template.TemplateType.CreateDto();
            order.TemplateName = template.Name;

            IList<ActionDto> acts = null;
            if (loaditem)
            {
                // The summary calculation and cost prices are computed only when the items are
                // loaded, since both work on order.Items.
                this.Calculate(order, "SummaryTOCalculation");

                // Cost prices apply only when a cost price type is configured. Prices are those
                // valid on the order date, with both bounds inclusive, and the first match per
                // product wins. Items with no matching price keep their existing CostPrice.
                if (Product.Service.Contract.ET.ProductPriceTypes.CostPrice != null)
                {
                    var costs =
                        ProductPrices.ET[
                                new ProductPricesKey(Product.Service.Contract.ET.ProductPriceTypes.CostPrice.Id, true)]
                            .IsDateValidInclusive(_ => order.Date, pp => pp.ValidFrom, pp => pp.ValidTo);

                    foreach (var item in order.Items)
                    {
                        var cost = costs.FirstOrDefault(pp => pp.ProductId == item.Product.Id);
                        if (cost != null)
                            item.CostPrice = cost.Price;
                    }
                }
            }

            this.LoadValuesToBeVal(order);

            acts = GetAvailableActionsForTO(order);
            if (acts != null)
                order.AvailableActions = acts.ToList();

            this.EvaluateRights(order);

            // A null search result throws, while an empty one gives no attachments. Each
            // attachment is fetched again with Thumbnail set, so there is one Get call per file.
            // Its type comes from the file name's extension, for example ".pdf" from "a.pdf".
            if (loadAttachments)
            {
                FileSearchDto fileSearchDto = new FileSearchDto { RelatedEntityId = id };
                IList<FileDto> result = FileManagerService.Search(fileSearchDto);

                if (result == null)
                    throw new FileNotFoundException();

                order.Attachments = result.Select(x => new AttachmentDto
                    {Id = x.Id, Name = x.Filename, Added = x.CreateDate}).ToList();
                foreach (AttachmentDto attach in order.Attachments)
                {
                    FileInfoDto fi = new FileInfoDto { Thumbnail = true, RelatedId = id };
                    FileDto res = FileManagerService.Get(attach.Id, fi);
                    attach.Type = AttachmentDto.GetAttachmentType(Path.GetExtension(attach.Name));
                    attach.Data = res.Data;
                }
            }

            return order;
        }

        [Transaction]
        public FileDto SaveAttachment(Guid? id, string fileName, byte[] data, FileInfoDto fi, AttachmentStatus status = AttachmentStatus.New)
        {
            // A rename calls only Rename, needs a non-null id (id.Value throws otherwise) and
            // returns null. Every other status stores the data and returns the stored FileDto.
            FileDto resp = null;
            if (status == AttachmentStatus.Renamed)
            {
                FileManagerService.Rename(id.Value, fileName);
            }
            else
            {
                resp = FileManagerService.Store(id, fileName, data, fi);
            }

            return resp;
        }

        [Transaction]
        public FileDto GetAttachment(Guid id, FileInfoDto fi)
        {
            // A null result from the file manager becomes a FileNotFoundException.
            FileDto res = FileManagerService.Get(id, fi);
            if (res == null)
                throw new FileNotFoundException();
            return res;
        }

        [Transaction]
        public void DeleteAttachment(Guid id, FileInfoDto fi)
        {
            FileManagerService.DeleteFile(id, fi);
        }

        [Transaction]
        public IDictionary<string, object> GetItemPriceInfo(DateTime orderDate, Guid templateId, Guid distributorId, Guid institutionId, TransferOrderItemDto item)
        {
            // This is the same special offers filter as in ValidateOrder, narrowed to a single
            // product. The price info is then produced by the calculator named "TOCalculator".
            var filter = new SpecialOffersSearchFilterDto
            {
                Date = orderDate, TemplateId = templateId, DistributorId = distributorId, Profiles = InstitutionSalesDiscountProfiles.ET[institutionId],
                InstitutionId = institutionId, ProductId = item.ProductId
            };

            return CalculationManager.GetCalculator("TOCalculator").CalculateItemInfo(filter, item);
        }

        [Transaction(ReadOnly = true)]
        public IList<TransferOrderDto> GetOrderFamily(Guid id, bool loaditems = true, bool includeme = false)
        {
            // An unknown id gives null. A child id is resolved to its parent, climbing one level
            // only. The list puts the parent first and then all of its children. The requested id
            // is dropped unless includeme is set, so child C of parent P with sibling D yields P
            // and D.
            List<TransferOrderDto> res = new List<TransferOrderDto>();

            ToInstance toOrig = ToInstanceDao.Find(id);
			if (toOrig == null)
				return null;

			Guid originalId = toOrig.Id;

			// if not parent, then select parent
			if (toOrig.ParentOrder != null)
			{
				// parent
				originalId = toOrig.ParentOrder.Id;
				toOrig = ToInstanceDao.Find(originalId);
			}
  
			res.Add(CreateOrderDto(loaditems, toOrig));

            // children
            IList<ToInstance> childs = ToInstanceDao.FindChilds(originalId);
            res.AddRange(childs.Select(toinst => CreateOrderDto(loaditems, toinst)));

            return res.Where(x => includeme || x.Id != id).ToList();
        }

        [Obsolete("Use CreateOrderDtoHelper.CreateOrderDto instead.")]
        private TransferOrderDto CreateOrderDto(bool loaditems, ToInstance to)
        {
            // Each item takes its Currency from the template's product detail when one exists.
            // Type, TemplateName and values to be validated are then set as in GetOrder, but no
            // actions or rights are evaluated.
            var dto = CreateOrderDtoHelper.CreateOrderDto(to, loaditems);

            foreach (TransferOrderItemDto item in dto.Items)
            {
                TransferOrderItemDto detail = GetTemplateProductDetail(item.Product.Id, dto.TemplateId);
                if (detail != null)
                {
                    item.Currency = detail.Currency;
                }
            }

            ToTemplate template = ToTemplateDao.Find(dto.TemplateId);
            AssertUtils.ArgumentNotNull(template, "template");
            dto.Type = template.TemplateType.CreateDto();
            dto.TemplateName = template.Name;

            this.LoadValuesToBeVal(dto);

            return dto;
        }

        [Transaction(ReadOnly = true)]
        public IList<ActionDto> GetAvailableActions(Guid? orderid)
        {
            // With an id, the order is loaded without items and its evaluated actions are
            // returned, and an unknown id throws ArgumentNullException. Without an id, a blank
            // order in the "__START__" key, owned by the current user, is evaluated to list the
            // creation actions.
            var order = new TransferOrderDto();
            if (orderid != null)
            {
                order = GetOrder(orderid.Value);
                if (order == null)
                    throw new ArgumentNullException();
                return order.AvailableActions;
            }

            order.Owner = SecurityService.CurrentUser.Id;
            order.State = new DramerexTypeDto {Key = "__START__"};
            return GetAvailableActionsForTO(order);
        }

        [Transaction]
        public IList<TransferOrderState> GetAvailableStates(bool evalrights)
        {
            IEnumerable<IState> orderstates;

            // With rights evaluated, the listed states are those having a self-transition
            // described "WinClient.TransferOrders.View" for which one of the current user's roles
            // holds a state right. State ids must parse as Guids, or Guid.Parse throws.
            if (evalrights)
            {
                var list = new List<State>();
                var saveActionStates = StateModel.Transitions.Where(x => x.From.Id == x.To.Id && x.Description.Equals("WinClient.TransferOrders.View")).Select(x => x.From);
                var uroles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login);

                foreach (var state in saveActionStates)
                {
                    State state1 = state as State;
                    if (StateRights.ET[Guid.Parse(state1.Id)].Any(x => uroles.Any(r => r.Id.Equals(x.RoleId))))
                    {
                        list.Add(state1);
                    }
                }

                orderstates = list;
            }
            else
            {
                orderstates = StateModel.States;
            }

            // Each state maps to its Id as Key and its Description as Name.
            return orderstates.Select(x => new TransferOrderState { Key = x.Id, Name = x.Description }).ToList();
        }

        /// <summary>
        /// Runs the transition with the given id from the order's current state. The audit, the
        /// confirmation key, the signatures and the selected e-mails go with the process; a failed
        /// action gives an invalid result with its messages, a user action is handed back.
        /// </summary>
        [Transaction]
        public ActionResultDto PerformAction(string action, TransferOrderDto to, bool loaddetails = true, GeoAuditInfoDto audit = null, string confirmationKey = null, List<SignatureDto> signatures = null, List<string> selectedMails = null)
        {
            // Only a transition that is currently valid for this process can run. Any other id
            // returns Failed with "Invalid action" and executes nothing. The state machine's async
            // calls are waited on synchronously.
            AssertUtils.ArgumentNotNull(action, "action");
            AssertUtils.ArgumentNotNull(to, "order");
            var process = ProcessFactory.CreateProcess(to, audit, StateModel, loaddetails, confirmationKey);
            process.SelectedEmails = selectedMails;
            process.Signatures = signatures?.Select(x => new AttachmentDto { Name = x.Key, Data = x.Data }).ToList();

            var transition = AsyncHelpers.RunSync(() => this.StateMachine.GetValidTransitionsAsync(StateModel, process, null)).FirstOrDefault(x => x.Id == action);
            if (transition == null)
            {
                return new ActionResultDto { Id = to.Id, Order = to, IsValid = false, Result = StateMachineActionResult.Failed, ErrorMessages = new List<string> { "Invalid action" } };
            }
            this.StateMachine.ExecuteTransitionAsync(transition, process).GetAwaiter().GetResult();

            var order = process.TO;
            // A missing action result counts as valid. Only a Failed state, or an "Invalid
            // action", marks the result invalid, and a failure returns before actions and rights
            // are refreshed.
            Dalnetix.StateMachine.ProcessExt.TryGetCurrentActionResult(process, out var ares);
            var res = new ActionResultDto { Id = order.Id, Order = order, IsValid = ares?.State != ResultState.Failed, ErrorMessages = ares?.Messages ?? new List<string>() };
            if (!res.IsValid)
            {
                res.Result = StateMachineActionResult.Failed;
                return res;
            }
            // A user action result whose Action is set asks the client to act next, and the client
            // gets that single action.
            if (ares is Dalnetix.StateMachine.UserActionActionResult ua && ua.Action != null)
            {
                res.Result = StateMachineActionResult.UserActionRequired;
                res.Actions = new List<UserAction> { ua.Action };
            }
            else
            {
                res.Result = StateMachineActionResult.Valid;
            }
            order.AvailableActions = GetAvailableActionsForTO(order).ToList();
            this.EvaluateRights(order);
            return res;
        }

        /// <summary>
        /// Copies the order sourceid, with its items, to a new order for the institution destid
        /// dated today, under the given template or else the source's own; it is saved through the
        /// save action of the workflow.
        /// </summary>
        [Transaction]
        public TransferOrderDto MakeCopy(Guid sourceid, Guid destid, Guid? templateid)
        {
            // The source is loaded with items and deep-cloned, so the source DTO stays untouched.
            // Clearing the ids and the order number makes the save create new records. Institution
            // is nulled so that destid alone selects the institution.
            var source = GetOrder(sourceid, true);
            AssertUtils.ArgumentNotNull(source, "order");
            var copy = source.DeepClone();
            copy.Id = Guid.Empty;
            copy.OrderNumber = null;
            copy.Owner = SecurityService.CurrentUser.Id;
            copy.Date = DateTimeExtension.ToUtcDate(DateTime.Today);
            copy.InstitutionId = destid;
            copy.Institution = null;
            copy.TemplateId = templateid ?? source.TemplateId;
            copy.State = GetOrderStartState(false).CreateDto();
            foreach (var item in copy.Items)
            {
                item.Id = Guid.Empty;
            }

            var process = ProcessFactory.CreateProcess(copy, null, StateModel, true);
            AsyncHelpers.RunSync(() => this.SaveAction.ExecuteAsync(process, null));
            return process.TO;
        }

        [Transaction]
        public IList<ActionDto> GetAvailableActionsForTO(TransferOrderDto to)
        {
            // The process is created without the loaddetails flag set. A StateModelException is
            // logged and yields an empty action list, while other exceptions propagate.
            var process = ProcessFactory.CreateProcess(to, null, StateModel);

            IList<ITransition> validtransactions = new List<ITransition>();
            try
            {
                validtransactions = AsyncHelpers.RunSync(() => this.StateMachine.GetValidTransitionsAsync(StateModel, process, null));
            }
            catch (StateModelException moex)
            {
                Log.Error(moex, moex.Message);
            }

            List<ActionDto> result = new List<ActionDto>();

            foreach (var transition in validtransactions)
            {
                var action = new ActionDto
                {
                    Id = transition.Id,
                    Description = transition.Description,
                    IsVirtual = transition.IsVirtual
                };

                // Code and Order are filled only for DalnetixTransition, and other transitions
                // leave them unset.
                if (transition is Dalnetix.StateMachine.DalnetixTransition dalnetixTransition)
                {
                    action.Code = dalnetixTransition.Code;
                    action.Order = dalnetixTransition.Order;
                }

                result.Add(action);

                // A valid "__SAVE__" transition sets IsEditable on the caller's order. Nothing
                // here sets it back to false, so an earlier true stays.
                if (transition.Description == "__SAVE__")
                {
                    to.IsEditable = true;
                }
            }

            return result;
        }
    }
}
