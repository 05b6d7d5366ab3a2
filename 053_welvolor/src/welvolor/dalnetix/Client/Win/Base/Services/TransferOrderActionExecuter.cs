/*
 * Runs the actions attached to a state shift for transfer orders. Execute splits the shift's
 * action key on '|' and handles each token in order. SET_TEMPLATE and FILTER_TEMPLATES_BY_FSM
 * tokens only store a template or FSM type in locals. A later CREATE_NEW token in the same key
 * passes those values to CreateNewTransferOrder, so token order decides what the new order gets.
 * Both the create and clone paths move a fresh order into the shift's target state and ask
 * GuiRequestor to show the detail form, while Execute itself returns null.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using TelsaVio.Client.Win.Base.Services;
using Welvolor.StateMachine;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Tools.Service.Contract;
using Serilog;
namespace welvolor.dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// Acts as a state machine action: its work happens in the shift-based Execute overload.
    /// </summary>
    public class TransferOrderActionExecuter : IStateMachineAction
    {
        private static readonly ILogger log = Serilog.Log.ForContext<TransferOrderActionExecuter>();

        /// <summary>
        /// Builds the new order from the prefill fields of `to`. The institution is cloned, while
        /// the distributor is rebuilt from its id only. pTemplate and pFilter are null unless
        /// earlier tokens in the action key set them.
        /// </summary>
        private void CreateNewTransferOrder(TOtemplateInstanceBO to, StateShiftVO pShift, TOtemplateVO pTemplate, TOtemplateFSMTypeVO pFilter)
        {
            TOtemplateInstanceBO newTO = new TOtemplateInstanceBO();

            newTO.Values.Institution = to.PrefillInstitution != null ? to.PrefillInstitution.Clone() : null;
            newTO.Values.Date = to.PrefillDate;
            newTO.PrefillValues = to.PrefillValues;
            newTO.Values.Distributor = to.PrefillDistributor != null ? new Core.Values.DistributorVO(to.PrefillDistributor.Id) : null;
            newTO.Values.ExternalID = to.PrefillExternalId;

            // Institution data is populated only when one was prefilled, so a blank order skips
            // that step.
            if (newTO.Values.Institution != null)
            {
                newTO.PopulateInstitution(false, AppSession.Instance.CurrentUser.Values, false);
            }


            newTO.Values.TOtemplate = pTemplate;

            // DateTime.MinValue means no prefill date was given, so the date falls back to the
            // current time.
            if (newTO.Values.Date == DateTime.MinValue)
            {
                newTO.Values.Date = DateTime.Now;
            }

            // The owner and state are set before the form opens, so the form receives an order
            // already in the shift's target state.
            newTO.Values.Owner = AppSession.Instance.DataOwnerUser.Values.Clone();
            newTO.changeState(TOtemplateInstanceStateTypeSL.Instance.getItemById(pShift.StateTo.Id), AppSession.Instance.DataOwnerUser.Values);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderDetailFRM, newTO, pFilter);
        }

        /// <summary>
        /// Does nothing when no order is selected, so CLONE_SELECTED without a TOtemplateInstanceBO
        /// has no effect.
        /// </summary>
        private void CloneSelectedTransferOrder(TOtemplateInstanceBO to, StateShiftVO pShift)
        {
            if (to != null)
            {
                TOtemplateInstanceBO newTransferOrder = new TOtemplateInstanceBO(new TOtemplateInstanceVO());
                newTransferOrder.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
                newTransferOrder.changeState(TOtemplateInstanceStateTypeSL.Instance.getItemById(pShift.StateTo.Id), AppSession.Instance.DataOwnerUser.Values);
                TOtemplateInstanceVO cloneSource = to.Values;
                // A temporary BO wrapping the same source values loads them before they become the
                // clone source of the new order.
                new TOtemplateInstanceBO(cloneSource).EnsureLoaded(true, true, true);
                newTransferOrder.Values.CloneFrom = cloneSource;
                newTransferOrder.Values.Clone();
                // The clone gets the current time rather than the source order's date.
                newTransferOrder.Values.Date = DateTime.Now;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderDetailFRM, newTransferOrder);
            }
        }


        public IActionResult Execute(StateShiftVO shift, object bo)
        {
            // TOinstance is null when bo is null or of another type. CREATE_NEW then starts from
            // an empty BO, and CLONE_SELECTED does nothing.
            TOtemplateInstanceBO TOinstance = bo as TOtemplateInstanceBO;

            if (shift == null)
            {
                return null;
            }
            bool bEmitRefresh = true;
            TOtemplateVO templateVO = null;
            TOtemplateFSMTypeVO fsmTypeVO = null;


            // For example, "SET_TEMPLATE:<guid>|CREATE_NEW" first stores the template, then
            // creates an order using it. Reversing the two tokens would create the order with no
            // template.
            string[] itemActions = shift.ShiftActionKey.Split('|');
            foreach (string itemAction in itemActions)
            {
                switch (itemAction)
                {
                    case "CREATE_NEW":
                        this.CreateNewTransferOrder(TOinstance ?? new TOtemplateInstanceBO(), shift, templateVO, fsmTypeVO);
                        break;

                    case "CLONE_SELECTED":
                        this.CloneSelectedTransferOrder(TOinstance, shift);
                        break;

                    default:
                        {
                            // The prefix is matched with Contains and removed with Replace. A text
                            // that is not a valid GUID throws inside the try, gets logged, and
                            // leaves templateVO unchanged.
                            if (itemAction.Contains("SET_TEMPLATE:"))
                            {
                                try
                                {
                                    TOtemplateBO templateBO = new TOtemplateBO(new TOtemplateVO(new Guid(itemAction.Replace("SET_TEMPLATE:", ""))));
                                    // The template is used only if the session list holds an equal
                                    // entry whose ValidFrom..ValidTo range includes today,
                                    // inclusive at both ends. Otherwise any template set earlier
                                    // stays in place.
                                    TOtemplateVO effectiveTemplate = AppSession.Instance.TransferOrderTemplates.FirstOrDefault(p => p.Equals(templateBO.Values) && p.ValidFrom <= DateTime.Now.Date && p.ValidTo >= DateTime.Now.Date);

                                    if (effectiveTemplate != null)
                                    {
                                        templateVO = effectiveTemplate;
                                    }
                                }
                                catch (Exception exc)
                                {
                                    log.Error(exc,"Cannot execute command. {0}", exc.Message);
                                }

                                break;
                            }

                            // Stores the FSM type looked up by the text after the prefix. Lookup
                            // exceptions are logged and leave fsmTypeVO as it was.
                            if (itemAction.Contains("FILTER_TEMPLATES_BY_FSM:"))
                            {
                                try
                                {
                                    fsmTypeVO = TOTemplateFSMTypeSL.Instance.getItemByKey(itemAction.Replace("FILTER_TEMPLATES_BY_FSM:", ""));
                                }
                                catch (Exception exc)
                                {
                                    log.Error(exc,"Cannot execute command. {0}", exc.Message);
                                }

                            }
                        }
                        break;
                }


                if (bEmitRefresh == false)
                {
                    break;
                }
            }


            return null;
        }


        /// <summary>
        /// The process-based overload does nothing and returns null.
        /// </summary>
        public IActionResult Execute(IProcess context)
        {
            return null;
        }


        /// <summary>
        /// The getter always returns an empty string, and assigned values are discarded.
        /// </summary>
        public string Id
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }
    }
}
