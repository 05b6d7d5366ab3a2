/*
 * Walks a questionnaire whose QuestionDto items are linked by next-question ids, deciding which
 * questions count as answered and whether required ones remain open. A question's successor comes
 * from its first answered answer when that answer ends the questionnaire or names a next id;
 * otherwise it comes from the question's own NextQuestionId. The sequence walk starts at the first
 * list entry and follows successors while questions are answered or viewed, and the open-question
 * check then keeps walking past that sequence. Other members turn answers into profile strings and
 * dynamic-field value ids and resolve an activity's subject id.
 */
namespace Dalnetix.ActivityCR.Service.Helpers
{
    using Dalnetix.ActivityCR.Service.Contract.ET;
    using Dalnetix.ActivityCR.Service.Contract.Dto;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;

    public static class QnrHelper
    {
        /// <summary>
        /// A question that is in an answer and needs no answer counts as viewed even with no answer
        /// given; otherwise it needs at least one answer with a value or a selection.
        /// </summary>
        public static bool IsQuestionAnsweredOrViewed(QuestionDto q)
        {
            if (q.IsInAnswer && !q.IsAnswerRequired)
            {
                return true;
            }

            return q.Answers.Any(x => x.Value != null || x.IsSelected);
        }

        /// <summary>
        /// A null answer list gives false here instead of an exception.
        /// </summary>
        public static bool IsQuestionAnswered(QuestionDto q)
        {
            bool ans = false;
            if (q.Answers != null && q.Answers.Any<AnswerDto>(x => x.Value != null || x.IsSelected))
            {
                ans = true;
            }

            return ans;
        }

        public static bool IsAnswered(AnswerDto a)
        {
            return a.Value != null || a.IsSelected;
        }

        /// <summary>
        /// Starts at questions[0], so an empty list throws. The walk stops at the first question
        /// that is neither answered nor viewed, or once a question has no successor. First throws
        /// if a successor id matches no question. Example: Q1 is answered and points to Q2, Q2 is
        /// required and unanswered, so the output is [Q1].
        /// </summary>
        public static IList<QuestionDto> GetAnsweredOrViewedQuestionSequence(IList<QuestionDto> questions)
        {
            IList<QuestionDto> output = new List<QuestionDto>();
            var q = questions[0];

            while (IsQuestionAnsweredOrViewed(q))
            {
                var nextid = GetNextQuestion(q);
                output.Add(q);
                if (nextid == null)
                {
                    break;
                }

                q = questions.First(x => x.Id == nextid);
            }

            return output;
        }

        /// <summary>
        /// An empty sequence counts as open. Within the sequence, only required questions are
        /// checked unless onlyrequired is false. Past the sequence, only required unanswered
        /// questions on the successor chain count. Example: the sequence is [Q1] and Q1 leads to
        /// the required, unanswered Q2, so the method returns true.
        /// </summary>
        public static bool HasNonAnsweredQuestion(IList<QuestionDto> questions, bool onlyrequired = true)
        {
            var seq = GetAnsweredOrViewedQuestionSequence(questions);
            if (seq == null || seq.Count == 0)
            {
                return true;
            }

            QuestionDto noQuestion = null;
            bool res = false;
            if (onlyrequired)
            {
                noQuestion = seq.FirstOrDefault(x => x.IsAnswerRequired && !IsQuestionAnswered(x));
            }
            else
            {
                noQuestion = seq.FirstOrDefault(x => !IsQuestionAnswered(x));
            }

            res = (noQuestion != null);
            var q = seq[seq.Count - 1];

            if (IsFinalQuestion(q))
            {
                return res;
            }

            var nextid = GetNextQuestion(q);
            while (nextid != null)
            {
                q = questions.First(x => x.Id == nextid);
                if (q.IsAnswerRequired && !IsQuestionAnswered(q))
                {
                    return true;
                }

                nextid = GetNextQuestion(q);
            }

            return res;
        }

        /// <summary>
        /// A selected answer that points to another question overrides the question's final flag.
        /// </summary>
        public static bool IsFinalQuestion(QuestionDto qst)
        {
            if (qst.IsFinalQuestion)
            {
                if (GetNextQuestion(qst) == null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An answer's final flag wins over any id. An answer with no NextQuestionId falls back to
        /// the question's own link. Example: the question points to B and the selected answer
        /// points to C, so the result is C.
        /// </summary>
        public static Guid? GetNextQuestion(QuestionDto qst)
        {
            Guid? nextId = null;
            nextId = qst.NextQuestionId;

            var answer = GetSelectedAnswer(qst);
            if (answer != null)
            {
                if (answer.IsFinalQuestion)
                {
                    nextId = null;
                }
                else if (answer.NextQuestionId.HasValue)
                {
                    nextId = answer.NextQuestionId;
                }
            }

            return nextId;
        }

        /// <summary>
        /// Picks the first answered answer in list order, or returns null if there is none.
        /// </summary>
        public static AnswerDto GetSelectedAnswer(QuestionDto qst)
        {
            AnswerDto answer = null;
            foreach (var a in qst.Answers)
            {
                if (IsAnswered(a))
                {
                    answer = a;
                    break;
                }
            }

            return answer;
        }

        /// <summary>
        /// Only the question's own NextQuestionId is matched, so a link made through an answer's
        /// NextQuestionId is not found.
        /// </summary>
        public static QuestionDto PreviousQuestion(IList<QuestionDto> questions, QuestionDto qnr, bool answered)
        {
            // SingleOrDefault throws if two questions point to the same next question. The
            // answered check tests the candidate question.
            return questions.SingleOrDefault(
                 x => x.NextQuestionId == qnr.Id && (!answered || IsQuestionAnswered(x) == answered));
        }

        /// <summary>
        /// Answered texts in Sorder order, joined with "|": two answers give "A|B", and no answer
        /// gives an empty string.
        /// </summary>
        public static string GetProfileValue(QuestionDto qst)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var answer in qst.Answers.Where(x => IsAnswered(x)).OrderBy(x => x.Sorder))
            {
                if (sb.Length > 0)
                {
                    sb.Append("|");
                }

                sb.Append(answer.Text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// GetClass returns the real class behind an NHibernate proxy, and unproxying then allows
        /// the linked entity's id to be read. Any other class throws.
        /// </summary>
        public static Guid GetActivitySubjectId(Common.Domain.Activity act)
        {
            var t = NHibernate.NHibernateUtil.GetClass(act);
            if (t == typeof(Common.Domain.PersonActivity))
            {
                return Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.PersonActivity>(act).Person.Id;
            }

            if (t == typeof(Common.Domain.InstitutionActivity))
            {
                return Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.InstitutionActivity>(act).Institution.Id;
            }

            if (t == typeof(Common.Domain.UserActivity))
            {
                return Core.Dao.Hibernate.Utils.InitializeAndUnproxy<Common.Domain.UserActivity>(act).User.Id;
            }

            if (t == typeof(Common.Domain.MultitargetActivity))
            {
                return Guid.Empty;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Every answered answer gets dfdto.Id in the field that matches the value type; other
        /// value types change nothing.
        /// </summary>
        internal static void SetAnswerProfileId(QuestionDto q, Common.Service.Contract.Dto.DF.DFValueDto dfdto)
        {
            var q2 = q.Answers.Where(x => IsAnswered(x));
            foreach (var item in q2)
            {
                if (dfdto.Type == Common.Service.Contract.Dto.DF.DFValueDto.ValueType.Common)
                {
                    item.SavedDynFldItemValueId = dfdto.Id;
                }
                else if (dfdto.Type == Common.Service.Contract.Dto.DF.DFValueDto.ValueType.User)
                {
                    item.SavedDynFldUserItemValueId = dfdto.Id;
                }
            }
        }

        /// <summary>
        /// Author is set to act.RelBe2 only when the activity type id is among the
        /// ActivityTypeDetails.ET ids that have a double-visit flag set.
        /// </summary>
        internal static void SetProflieForDV(Common.Service.Contract.Dto.DF.DFValueDto dfdto, Common.Domain.Activity act)
        {
            bool filled = ActivityTypeDetails.ET.Where(x => x.IsDoubleVisit || x.IsDoubleVisitSummary || x.IsDoubleVisitNoTarget || x.IsDoubleVisitWithAssessment).Select(x => x.Id).Contains(act.ActivityType.Id);
            if (filled)
            {
                dfdto.Author = act.RelBe2;
            }
        }
    }
}
