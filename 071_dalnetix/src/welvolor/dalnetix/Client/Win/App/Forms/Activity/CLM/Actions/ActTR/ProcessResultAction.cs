/*
 * Takes the result the transfer order CLM script sends back and turns it into saved data. The JSON
 * under "data" is read into the same ClmData shape that InitAction sends to the view. Answers are
 * applied to the questionnaire first. Then a transfer order is built from the chosen template,
 * distributor and product lines and saved. The runner is cleaned up at the end of a run that ends
 * normally.
 */
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Common.Clm;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using global::dalnetix.Core.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices.JavaScript;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media.TextFormatting;
using static welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM.Actions.ActTR
{
    /// <summary>
    /// Represents an action that processes the result of the transfer order CLM external script which allows user to order products.
    /// </summary>
    /// <remarks>The <see cref="ProcessResultAction"/> class implements the <see cref="IClmAction"/> interface
    /// to handle the execution of an action based on the provided parameters. It processes JSON data containing question answers and orders and saves that data.</remarks>
    public class ProcessResultAction : IClmAction
    {
        /// <summary>
        /// Set at the start of each Execute call and used there to clean up the runner once
        /// processing ends.
        /// </summary>
        private IClmRunner _runner;
        /// <summary>
        /// Executes the action, processing the provided data, runner, and context.
        /// </summary>
        /// <remarks>This method processes a context containing answers related to an ActivityBO and a StdQuestionaireBO.
        /// It deserializes JSON data to extract  question answers and transfer order data, which are then saved.</remarks>
        /// <param name="name">The name of the action to execute.</param>
        /// <param name="data">A JSON object containing action-specific data.</param>
        /// <param name="runner">The runner responsible for executing the action.</param>
        /// <param name="context">The context in which the action is executed, providing access to shared resources and state.</param>
        /// <returns>Always <see langword="null"/>.</returns>
        public Task<object> Execute(string name, JObject data, IClmRunner runner, IClmContext context)
        {
            // Both context entries may be missing; without a questionnaire the answers are
            // skipped.
            var act = context["act"] != null ? context["act"] as ActivityBO : null;
            var qnr = context["qnr"] != null ? context["qnr"] as StdQuestionaireBO : null;
            this._runner = runner;

            // ClmData.QuestionAnswer.Value is typed object, so Newtonsoft keeps JSON arrays as
            // JToken instances, which the multi-selection branch relies on. JSON properties that
            // are absent keep their defaults: null lists and Guid.Empty ids.
            ClmData d = data["data"].ToObject<ClmData>();

            // Answers are applied before the order is saved, so they are updated even when no
            // order gets created.
            SaveClmQuestionAnswers(d.QuestionsAnswers, qnr);
            SaveClmTO(d.TransferOrder, act);
            this._runner.CleanUp();
            return null;
        }

        public string Id { get; set; }
        public bool IsInitial { get; set; }

        private void SaveClmQuestionAnswers(List<ClmData.QuestionAnswer> list, StdQuestionaireBO _qnr)
        {
            // Nothing is applied when the script sent no answers or the context held no
            // questionnaire.
            if (list == null || list.Count == 0 || _qnr == null)
                return;

            foreach (ClmData.QuestionAnswer item in list)
            {
                if (string.IsNullOrEmpty(item.Key))
                    continue;
                if (item.Value is null)
                    continue;
                // Every question whose ClmQuestionId equals the key receives the value, so
                // duplicate ids are all updated. Question types other than the three below are
                // left unchanged.
                foreach (StdQuestionBO q in _qnr.Questions.Cast<StdQuestionBO>().Where(q => q.Values.ClmQuestionId == item.Key))
                {
                    if (q == null)
                        continue;
                    if (q.Values.Type == StdQuestionVO.StdQuestionType.List)
                    {
                        // The selection changes only when some answer text matches, ignoring case.
                        // For example, "yes" selects an answer with the text "Yes". The first
                        // match wins, and all other answers are deselected. With no match, the
                        // previous selection stays.
                        StdAnswerVO[] answersArray = (StdAnswerVO[])q.Values.Answers.ToArray(typeof(StdAnswerVO));
                        foreach (StdAnswerVO a in answersArray)
                        {
                            if (a.Text.Equals(item.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                foreach (StdAnswerVO other in answersArray)
                                    other.Selected = false;
                                a.Selected = true;
                                q.SelectedAnswer = new StdAnswerBO(a);
                                break;
                            }
                        }
                    }
                    else if (q.Values.Type == StdQuestionVO.StdQuestionType.MultiSelection)
                    {
                        // The selection is rebuilt from scratch: each answer is cleared and then
                        // set again if its text appears in the array. Array entries that match no
                        // answer are ignored, and an empty array leaves nothing selected.
                        JArray answers = (item.Value as JToken).ToObject<JArray>();
                        q.SelectedAnswers.Clear();
                        foreach (StdAnswerVO a in q.Values.Answers.ToArray(typeof(StdAnswerVO)))
                        {
                            a.Selected = false;
                            foreach (var ans in answers)
                            {
                                if (a.Text.Equals(ans.ToString(), StringComparison.OrdinalIgnoreCase))
                                {
                                    a.Selected = true;
                                    q.SelectedAnswers.Add(new StdAnswerBO(a));
                                }
                            }
                        }
                    }
                    else if (q.Values.Type == StdQuestionVO.StdQuestionType.WholeNumber)
                    {
                        // Whole number questions store their value in the first answer slot. The
                        // raw value from the script is passed on unchanged for the questionnaire
                        // to assign.
                        StdAnswerVO answer = (StdAnswerVO)q.Values.Answers[0];
                        _qnr.setQuestionAnswerValue(q, new StdAnswerBO(answer), item.Value);
                    }
                }
            }
        }

        private void SaveClmTO(ClmData.Order order, ActivityBO act)
        {
            // No order is created when no product lines came back or every line has amount 0. For
            // example, amounts 0 and 0 stop here, while 0 and 3 continue.
            if (order.Products == null || order.Products.Count == 0)
                return;

            if (order.Products.All(q => q.Amount == 0))
                return;

            // CreateOrder returns null when the template or distributor was not chosen, or when
            // the activity is not an institution visit.
            TOtemplateInstanceBO result = CreateOrder(order, act);
            if (result == null)
                return;
            try
            {
                // When the save fails, each error is followed by a newline and all are joined into
                // one message. For example, errors "A" and "B" become "A\nB\n".
                if (!result.SaveWithItems(false, null, AppSession.Instance.DataOwnerUser.Values, out IEnumerable<string> errors))
                {
                    if (errors != null)
                        AppMessageBox.Show(errors.Aggregate(string.Empty, (agg, next) => agg + next + "\n"), SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Only the out-of-range error whose parameter is "product" is turned into a
                // message. Every other exception propagates with its original stack.
                if (ex.ParamName != "product")
                    throw;

                // The product name comes from the exception's ActualValue. An empty name is shown
                // when that value is not a ProductVO.
                var product = ex.ActualValue as ProductVO;
                var productName = product == null ? string.Empty : product.ProductName;
                StyledMessageBoxFRM.Show(productName, String.Format(SharedStringsHelper.Text("SelectedProductIsNotInStock"), productName), StyledMessageBoxButton.Ok, StyledMessageBoxImage.Denied);
            }
            
        }

        private TOtemplateInstanceBO CreateOrder(ClmData.Order order, ActivityBO _act)
        {
            // Guid.Empty means the script left the template or distributor unset.
            if (order.TransferOrderTemplateId == Guid.Empty || order.DistributorId == Guid.Empty)
                return null;

            if (!_act.IsInstitutionVisit)
                return null;

            // The institution's values fill both the delivery and the bill-to fields.
            TOtemplateInstanceBO o = new TOtemplateInstanceBO(new TOtemplateInstanceVO());
            TOtemplateBO t = new TOtemplateBO(new TOtemplateVO(order.TransferOrderTemplateId));
            InstitutionBO inst = _act.getInstitutionValues();
            inst.ensureLoaded();

            t.ensureLoaded();
            o.Values.TOtemplate = t.Values;
            o.Values.Institution = inst.Values;
            o.Values.InstitutionName = inst.Values.PrintName;
            o.Values.InstitutionStreet = inst.Values.Address?.AddressLine1;
            o.Values.BillToInstitution = inst.Values;
            o.Values.BillToInstitutionName = inst.Values.PrintName;
            o.Values.BillToInstitutionStreet = inst.Values.Address?.AddressLine1;

            // The state is the list item with sort number 0.
            o.Values.State = TOtemplateInstanceStateTypeSL.Instance.getItemBySortNo(0);// NEW

            o.Values.Distributor = new DistributorVO(order.DistributorId);
            o.Values.Owner = TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Values;
            o.Values.Date = _act.Values.ScheduleDay.Date;
            o.Values.Pharmacist = order.PharmacistName;
            // Product items are loaded for the template, date, institution and distributor. These
            // are the only lines the returned amounts can be matched to.
            var productItems = TOValueBO.GetProductItemsWithValuesForTOinstance(o.Values, _act.Values.ScheduleDay.Date, false, 0, o.Values.Institution, 0, null, o.Values.Promoted, o.Values.Distributor, null, null, true);
            o.TOvaluesProducts = productItems;
            o.TOvaluesPresents = new List<TOValueVO>();
            o.TOvaluesDiscounts = new List<TOValueVO>();

            foreach (var item in order.Products)
            {
                // Lines are matched by TOItemId, and lines with no match are skipped. Two lines
                // with the same TOItemId hit the same product, so the later line overwrites the
                // earlier one.
                TOValueVO product = o.TOvaluesProducts.FirstOrDefault(q => q.TOitem.Id == item.TOItemId);
                if (product == null)
                    continue;
                product.Value = item.Amount;
                // The template's price takes precedence. The price sent back by the script is used
                // only when the template has none.
                product.Price = product.TOitem.Price ?? item.Price;
                product.Discount = LimitDiscount(item.Discount, product.TOitem.MaximalDiscount);
                product.FreePieces = item.FreePieces;
                product.SetDirty();
            }
            return o;
        }

        /// <summary>
        /// Clamps the discount to the range from 0 to the maximum. For example, -5 gives 0, and 30
        /// with a maximum of 20 gives 20. With no maximum, 15 stays 15.
        /// </summary>
        private static decimal LimitDiscount(decimal discount, decimal? maximalDiscount)
        {
            if (discount < 0)
                return 0;
            if (maximalDiscount.HasValue && discount > maximalDiscount.Value)
                return maximalDiscount.Value;
            return discount;
        }

    }
}
