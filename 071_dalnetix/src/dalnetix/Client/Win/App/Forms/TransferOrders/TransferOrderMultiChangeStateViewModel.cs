/*
 * Changes the state of one transfer order at a time for a multi-change screen built on
 * BaseMultiChangeStateViewModel. GetAvailableShifts loads the order and asks the session state
 * machine which shifts its state and owner allow for the current data owner user. When the module
 * setting for the WPF detail form is on, ChangeStatus hands the whole shift to the order service.
 * Otherwise it loads the order with its product values and runs each pipe-separated action key of
 * the shift in order, stopping at the first failure. SplitAsync and SicomepsConfirmAsync turn the
 * loaded order into DTOs and run state machine actions on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using Welvolor.StateMachine;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Presentation.Synchronization.Tasks;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.App.Objects;
using dalnetix.Notifications.Emails;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.StateMachine;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.WinClient.Controls.TransferOrder;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls.TransferOrder;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.TransferOrder;
using dalnetix.Core.Values;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Forms.TransferOrders
{
    public class TransferOrderMultiChangeStateViewModel : BaseMultiChangeStateViewModel
    {
        public TransferOrderMultiChangeStateViewModel()
        {
            // The base class uses these keys to pick the id column and the state column; the names
            // are kept as they stand.
            IdColumnKey = "ID_0651";
            StateToColumnAliases = new[] { "NAME_0023" };
        }

        public override List<StateShiftVO> GetAvailableShifts(Guid id)
        {
            var to = new TOtemplateInstanceBO(new TOtemplateInstanceVO(id));
            to.EnsureLoaded();

            var shifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.TransferOrders,
                to.Values.State, to.Values.Owner, AppSession.Instance.DataOwnerUser.Values);

            return shifts;
        }

        public override async Task<ChangeStatusResult> ChangeStatus(Guid id, StateShiftVO stateTo)
        {
            var result = new ChangeStatusResult();

            try
            {
                // The shift carries only the target state id, so its TypeName is filled from the
                // static state list before the state is switched.
                stateTo.StateTo.TypeName = welvolor.dalnetix.Core.Objects.StaticLists.TOtemplateInstanceStateTypeSL.Instance.getItemById(stateTo.StateTo.Id).TypeName;

                var settings = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();

                // In this branch the order is fetched and the shift id is passed to PerformAction,
                // and only IsValid is reported, with no message; none of the action keys below
                // run.
                if (settings.ShowWpfFormForDetail)
                {
                    var order = OrderService.Value.GetOrder(id, true, false);
                    var actionResult = OrderService.Value.PerformAction(stateTo.Id.ToString(), order, true, null, "CONFIRM_DISCARD", null, null);
                    result.Success = actionResult.IsValid;
                    return result;
                }

                var to = new TOtemplateInstanceBO(new TOtemplateInstanceVO(id));
                to.EnsureLoaded(true, true, true);

                // Product values are loaded here because the EMAIL, SICOMEPS and SPLIT steps read
                // TOvaluesProducts.
                to.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(to.Values, to.Values.Date, false, 0, to.Values.Institution);

                // For example "VERIFY|SWITCH_STATE|EMAIL" gives three keys run in that order, so
                // the state changes only after verification passes.
                var shiftActionKeys = stateTo.ShiftActionKey.Split('|');

                // Success starts true and each step narrows it; since the loop stops on the first
                // false, the plain assignments in VERIFY and SWITCH_STATE act the same as the
                // combined ones.
                result.Success = true;
                foreach (var shiftActionKey in shiftActionKeys)
                {
                    switch (shiftActionKey)
                    {
                        case "VERIFY":
                            to.StateShiftParameter = "";
                            string verErrorMsg = null;
                            result.Success = to.Verify(out verErrorMsg);
                            result.Message = verErrorMsg;
                            break;

                        case "SWITCH_STATE":
                            result.Success = to.ChangeState(stateTo.StateTo, AppSession.Instance.DataOwnerUser.Values);
                            break;

                        case "CHECK_DISTR_CODE":
                            if (to.Values.Distributor is not null)
                            {
                                // The distributor's id picks its profile from the settings pairs;
                                // with no match FirstOrDefault yields the default pair, so a null
                                // or default value is passed on.
                                result.Success &= to.CheckTheDistributorsCode(settings.DistributorProfilePairs
                                    .FirstOrDefault(p => p.Key == to.Values.Distributor.Id).Value, AppSession.Instance.DataOwnerUser.Values);
                            }
                            break;

                        case "EMAIL":
                            try
                            {
                                var templateKey = settings.DistributorEmailTemplateName;
                                new UserBO(to.Values.Owner).find();
                                var model = new TOInstanceCompositeObject(to.Values, to.TOvaluesProducts);
                                var from = settings.EmailSendingOnStateShift_FromAddress;
                                var to_ = to.Values.DistributorsEmail;
                                // Reply-to is either the owner's own address or the configured
                                // list, depending on the setting.
                                var replyTo = settings.EmailSendingOnStateShift_ReplyToUseRepsEmail
                                    ? new List<string> { to.Values.Owner.Email }
                                    : settings.EmailSendingOnStateShift_ReplyToAddresses;

                                // A failed send gives a localized message; an exception is shown
                                // to the user and also marks the step failed.
                                result.Success &= await EmailSender.SendEmail(templateKey, model, from, to_, replyTo);

                                if (!result.Success)
                                {
                                    result.Message = SharedStringsHelper.Text("TO_EmailErrorBody", "Sending email to distributor failed.");
                                }
                            }
                            catch (Exception ex)
                            {
                                AppSession.showErrorMessage(ex);
                                result.Success = false;
                            }
                            break;

                        case "UPDATE_NIF_TONUMBER":
                            TOdetailCTRL.UpdateNifToNumber(to.Values);
                            break;

                        case "SYNC":
                            await SyncViewModel.Instance.StartSync(TaskType.DataSync);
                            break;

                        case "CHECK_ONLINE":
                            result.Success &= await TOdetailCTRL.CheckOnlineAsync(to.Values.Id);
                            break;

                        case "SICOMEPS_CONFIRM":
                            result.Success &= await SicomepsConfirmAsync(to, true);
                            break;

                        case "SICOMEPS_REJECT":
                            result.Success &= await SicomepsConfirmAsync(to, false);
                            break;

                        default:
                            var parts = shiftActionKey.Split(':');

                            // Unknown keys without a colon are ignored and count as success.
                            if (parts.Length <= 1) break;

                            // For "SPLIT:x" the text after the first colon becomes the parameter
                            // for that step, then it is reset to an empty string so later steps do
                            // not see it.
                            to.StateShiftParameter = parts[1];

                            switch (parts[0])
                            {
                                case "VERIFY":
                                    string ierErrorMsg = null;
                                    result.Success &= to.Verify(out ierErrorMsg);
                                    break;

                                case "SPLIT":
                                    result.Success &= await SplitAsync(to);
                                    break;
                            }

                            to.StateShiftParameter = "";
                            break;
                    }

                    // Stops at the first failing step so later keys such as a state switch or
                    // email do not run.
                    if (!result.Success) break;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the WPF branch, is shown to the user and
                // returned as a failure rather than rethrown.
                AppSession.showErrorMessage(ex);
                result.Success = false;
            }

            return result;
        }

        /// <summary>
        /// Builds a DTO order holding only each product's amount, EAN and voucher, and runs the
        /// confirm or reject action on it; only an OK state counts as success.
        /// </summary>
        private static async Task<bool> SicomepsConfirmAsync(TOtemplateInstanceBO to, bool confirm)
        {
            var items = to.TOvaluesProducts.Select(x => new TransferOrderItemDto
            {
                Amount = x.Value,
                Product = new ProductDto { Ean = x.Product.EAN },
                Voucher = x.Voucher,
            }).ToList();

            var process = new TOProcess
            {
                TO = new TransferOrderDto
                {
                    Items = items,
                }
            };

            var action = new SicomepsConfirmAction(confirm);

            var executeResult = await action.ExecuteAsync(process);

            return executeResult.State == ResultState.OK;
        }

        public static async ValueTask<bool> SplitAsync(TOtemplateInstanceBO to, CancellationToken ct = default)
        {
            // Orders with no sequence length, or a length of 0 or 1, need no split and count as
            // success.
            if (to.Values.SequenceLength is null or <= 1)
                return true;

            // A TO number is generated before the order is saved and converted, so the split
            // action receives it.
            to.GenerateTONumber();

            var action = ServiceLocator.Locator.Get<DalnetixAction>("STATEMACHINE_TRANSFERORDERS_SPLIT");
            action.SetParams(to.StateShiftParameter);
            var order = Convert(to);
            var result = await action.ExecuteAsync(new TOProcess { TO = order }, null, ct);

            // Fails when the action fails or does not return a TransferOrderDto; in both cases the
            // local order values are left unchanged.
            if (result.State == ResultState.Failed || result.ResultObject is not TransferOrderDto dto)
            {
                return false;
            }

            // The returned order number is written to both TONumber and Note2, and the sequence
            // number is reset to 1.
            to.Values.TONumber = to.Values.Note2 = dto.OrderNumber;
            to.Values.SequenceNumber = 1;

            foreach (var vo in to.TOvaluesProducts)
            {
                // Amounts are matched by product id against the items of the order passed to the
                // action; a product missing there gets 0 pieces and 0 free pieces.
                var item = order.Items.SingleOrDefault(x => x.ProductId == vo.Product.Id);
                var amount = (int?)(item?.Amount) ?? 0;
                var freePieces = (int?)(item?.FreePieces) ?? 0;

                // Only rows whose amount or free pieces differ are marked dirty, so the final save
                // touches just the changed items.
                if (vo.Value == amount && vo.FreePieces == freePieces)
                    continue;

                vo.Value = amount;
                vo.FreePieces = freePieces;
                vo.SetDirty();
            }

            return to.SaveWithItems(false, null, AppSession.Instance.DataOwnerUser.Values, out var errors);
        }

        /// <summary>
        /// Created on first use and shared by every instance.
        /// </summary>
        static readonly Lazy<IManageOrderService> OrderService = new(() => ServiceLocator.Locator.Get<IManageOrderService>("ManageOrderService"));

        /// <summary>
        /// Saves the order with its items and then reads it back through the order service as a
        /// DTO; returns null if the save fails.
        /// </summary>
        static TransferOrderDto Convert(TOtemplateInstanceBO to)
        {
            // Complete is never called on this scope, so any work enlisted in it is rolled back
            // when it is disposed at the end of the method.
            using var t = new TransactionScope(TransactionScopeOption.RequiresNew);

            if (!to.SaveWithItems(false, null, AppSession.Instance.DataOwnerUser.Values, out _))
                return null;
            return OrderService.Value.GetOrder(to.Values.Id, true, false);
        }
    }
}
