using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Common.Clm;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using global::dalnetix.Core.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM.Actions.ActTR
{
    /// <summary>
    /// Represents an action that initializes precondition for calling Transfer Order CLM external script that displays Transfer Order.
    /// </summary>
    /// <remarks>The <see cref="InitAction"/> class reads the default values from the CLM view
    /// and passes it the initial data for the transfer order form.</remarks>
    public class InitAction : IClmAction
    {
        private Guid _templateId;
        /// <summary>
        /// Expects the context to hold the activity under "act" and may hold the questionnaire
        /// under "qnr"; returns null, not a completed task.
        /// </summary>
        public Task<object> Execute(string name, JObject data, IClmRunner runner, IClmContext context)
        {
            var act = context["act"] as ActivityBO;
            var qnr = context["qnr"] != null ? context["qnr"] as StdQuestionaireBO : null;
            SetClmValues(runner, act, qnr);
            return null;
        }

        public string Id { get; set; }
        public bool IsInitial { get; set; }

        /// <summary>
        /// Sets CLM values based on the provided activity and questionnaire
        /// data.
        /// </summary>
        /// <remarks>This method serializes the provided activity and questionnaire data into a structured
        /// format and passes it to the CLM view for processing. Ensure that the <paramref name="runner"/> and <paramref
        /// name="act"/> parameters are properly initialized before calling this method.</remarks> 
        /// <param name="runner">The CLM runner instance responsible for executing operations on the CLM view.</param>
        /// <param name="act">The activity object containing data to configure the CLM view.</param>
        /// <param name="qnr">The standard questionnaire object providing structured questions for the CLM view.</param>
        /// <returns>Always <see langword="null"/>.</returns>
        private Task SetClmValues(IClmRunner runner, ActivityBO act, StdQuestionaireBO qnr)
        {

            //read default values
            GetClmDefaultValues(runner);
            // The template id must be read from the page first, because CreateClmParams builds its
            // product list from that template.
            string clmValuesString;
            clmValuesString = JsonConvert.SerializeObject(CreateClmParams(act, qnr), Formatting.None);
            runner.ClmView.Execute("bridge_setClmValues", new object[] { clmValuesString }); //pass parameters for filling the form
            return null;
        }

        private void GetClmDefaultValues(IClmRunner runner)
        {
            var templateIdString = runner.ClmView.Execute("bridge_getClmValues");
            if (templateIdString == null)
            {
                return;
            }
            // A missing or unparsable value leaves the template id from the previous run, or
            // Guid.Empty on first use.
            Guid.TryParse(templateIdString.ToString(), out _templateId);
        }

        /// <summary>
        /// Creates a <see cref="ClmData"/> instance containing details about products, question answers and
        /// distributors based on the provided activity and questionnaire data.
        /// </summary>
        /// <remarks>This method retrieves product information of the transfer order template and
        /// distributor lists relevant to the active institution and schedule date. It ensures all necessary data is
        /// loaded and formats it into a structure suitable for further processing.</remarks>
        /// <param name="act">The activity object containing schedule details and institution information. This parameter provides the necessary
        /// context for generating the CLM data.</param>
        /// <param name="qnr">The questionnaire object whose answers are included in the CLM data.</param>
        /// <returns>A <see cref="ClmData"/> object containing a list of products available in
        /// the transfer order, the question answers, the distributors applicable for the transfer orders and the institution name.</returns>
        private ClmData CreateClmParams(ActivityBO act, StdQuestionaireBO qnr)
        {
            TOtemplateInstanceBO order = new TOtemplateInstanceBO(new TOtemplateInstanceVO());

            TOtemplateBO template = new TOtemplateBO(new TOtemplateVO(_templateId));
            template.ensureLoaded();

            order.Values.TOtemplate = template.Values;
            // The schedule day's date is needed both for product values and for the distributor
            // list, so it is loaded on demand.
            if(!act.Values.ScheduleDay.IsLoaded)
            {
                var scheduleDay = new ScheduleDayBO(act.Values.ScheduleDay);
                scheduleDay.find();
            }

            // Prices and discount limits are sent to the page, so the page does not look them up
            // itself.
            order.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(order.Values, act.Values.ScheduleDay.Date); //retrieve all products wit values
            List<ClmData.ProductInfo> products = new List<ClmData.ProductInfo>();
            foreach (TOValueVO productValue in order.TOvaluesProducts)
            {
                products.Add(new ClmData.ProductInfo() {
                    ProductId = productValue.Product.Id,
                    ProductName = productValue.Product.ProductName,
                    Price = productValue.TOitem.Price ?? 0,
                    DefaultDiscount = productValue.TOitem.DefaultDiscount ?? 0,
                    MaximalDiscount = productValue.TOitem.MaximalDiscount ?? 0,
                    TOItemId = productValue.TOitem.Id,
                });
            }

            var distibutors = DistributorSL.Instance.GetActiveListForTransferOrders(act.Values.ScheduleDay.Date);

            var distList= new List<ClmData.ListItem>();
            foreach (var d in distibutors)
            {
                distList.Add(new ClmData.ListItem() { Id = d.Id, Name = d.Name });
            }
            return new ClmData()
            {
                TransferOrder = new ClmData.Order() { Products = products },
                QuestionsAnswers = GetQuestionAnswers(act, qnr),
                Distributors=distList,
                InstitutionName= act.getInstitutionValues().Values.PrintName
            }; //initial clm structure
        }

        /// <summary>
        /// Retrieves the list of question-answer pairs for the specified activity and questionnaire.
        /// </summary>
        /// <remarks>This method processes the questions in the provided <paramref name="qnr"/> and retrieves 
        /// the corresponding answers based on the <paramref name="act"/>. It supports various question types, 
        /// including text, numeric, and list-based questions, and ensures that the returned data accurately 
        /// reflects the user's responses.  Some questions may have dependencies on dynamic fields or other 
        /// related values, which are resolved during the process.</remarks>
        /// <param name="act">The activity object representing the context of the questionnaire. This includes details such as the current
        /// activity's state and references to related objects.</param>
        /// <param name="qnr">The standard questionnaire object containing questions and their possible answers.</param>
        /// <returns>A list of <see cref="ClmData.QuestionAnswer"/> objects, where each entry represents a question's key, type, 
        /// and the corresponding answer value(s).</returns>
        private List<ClmData.QuestionAnswer> GetQuestionAnswers(ActivityBO act, StdQuestionaireBO qnr)
        {
            List<ClmData.QuestionAnswer> result = new List<ClmData.QuestionAnswer>();
            // Nothing is sent when no questionnaire was put in the context. Types outside the four handled
            // here are never sent.
            if (qnr == null)
                return result;
            foreach (StdQuestionBO q in qnr.Questions)
            {
                string key = q.Values.ClmQuestionId;

                ClmData.QuestionAnswer qa = new ClmData.QuestionAnswer();
                qa.Key = key;
                qa.QuestionType = q.Values.Type.ToString();

                if (q.Values.Type == StdQuestionVO.StdQuestionType.List)
                {
                    if (q.IsAnswered)
                    {
                        qa.Value = q.SelectedAnswer.Values.Text;
                        result.Add(qa);
                    }
                }
                else if (q.Values.Type == StdQuestionVO.StdQuestionType.MultiSelection)
                {
                    if (q.IsAnswered)
                    {
                        List<string> answers = new List<string>();
                        var answersArray = q.Values.Answers.ToArray(typeof(StdAnswerVO));
                        foreach (StdAnswerVO v in answersArray)
                        {
                            if (v.Selected)
                            {
                                answers.Add(v.Text);
                            }
                        }

                        qa.Value = answers;
                        // Added even when none of the answers is selected, as long as the question
                        // counts as answered; the value is then an empty list.
                        result.Add(qa);// add if any answer is selected
                    }
                }
                else if (q.Values.Type == StdQuestionVO.StdQuestionType.WholeNumber)
                {
                    object answerValue = GetValueForWholeNumber(act, q);
                    // Sent as text, for example 12 becomes "12", matching the other question
                    // types.
                    qa.Value = answerValue == null ? null : answerValue.ToString();
                   
                    if (answerValue != null)
                        result.Add(qa);

                }
                else if (q.Values.Type == StdQuestionVO.StdQuestionType.ManualEntryText)
                {
                    if (q.IsAnswered)
                    {
                        // Manual-entry text is kept in the first answer slot.
                        qa.Value = ((StdAnswerVO)q.Values.Answers[0]).Text;
                        result.Add(qa);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the stored answer first; when it is empty, falls back to the related dynamic field
        /// value, found by walking predecessors, and then to the value already held on the
        /// question. Non-integer fallbacks give null, but a stored answer that is not an integer
        /// throws.
        /// </summary>
        private object GetValueForWholeNumber(ActivityBO act, StdQuestionBO q)
        {
            StdAnswerVO qAnswer = (StdAnswerVO)q.Values.Answers[0];
            if (qAnswer.Value is null)
            {
                DynFldItemVO df = NewMethod(act, q);
                if (df is not null && df.Value?.Value is not null)
                {
                    if (int.TryParse(df.Value.Value.ToString(), out int result))
                        return result;
                }

                // NewMethod may have written the found value onto this same field object, so this
                // check can see a value fetched for the referenced object.
                if (q.Values.RelatedDynFldItem?.Value?.Value is not null)
                {
                    if (int.TryParse(q.Values.RelatedDynFldItem.Value.Value.ToString(), out int result))
                        return result;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return int.Parse(qAnswer.Value.ToString());
            }

            return null;
        }

        /// <summary>
        /// Returns null when the related field has its own value; the caller then reads that value
        /// from the question itself.
        /// </summary>
        private static DynFldItemVO NewMethod(ActivityBO act, StdQuestionBO q)
        {
            DynFldItemVO df = null;
            if (q.HasRelatedDynField)
            {
                DynFldItemVO relatedDynField = q.Values.RelatedDynFldItem;
                DynFldItemBO dynBO = new DynFldItemBO(relatedDynField);
                dynBO.ensureLoaded();
                if (act.Values.ReferencedObject is not null)
                {
                    relatedDynField.Value = dynBO.findValue(act.Values.ReferencedObject.Id);
                }

                if (relatedDynField.Value == null || relatedDynField.Value.Value == null)
                {
                    if (relatedDynField.Predecessor is not null && act.Values.ReferencedObject is not null)
                    {
                        df = new DynFldItemVO();
                        // Walks up the predecessor chain until a field gives a value for the
                        // referenced object or the chain ends; the last field tried is returned
                        // even when it has no value.
                        df = relatedDynField;
                        do
                        {
                            df = df.Predecessor;
                            dynBO = new DynFldItemBO(df);
                            dynBO.ensureLoaded();
                            df.Value = dynBO.findValue(act.Values.ReferencedObject.Id);
                        }
                        while (df.Value == null && df.Predecessor is not null);
                    }
                }
            }

            return df;
        }
    }
}
