/*
 * Converts trial data from the welvolor.dalnetix.Core.Values.Trials types into the admin tool's
 * own VO types. CreateTrialVO maps a whole trial: it copies the scalar fields, replaces each
 * referenced object by its Id, and builds the doctor, notification, attachment, period and
 * question-group lists, using CreateDoctorInTrialVO and CreateNotificationVO for the first two.
 * For each period it rebuilds the questionnaire as a tree by passing every root section to the
 * private, recursive CreateTrialSectionVO, which attaches that section's conditions, attachments,
 * questions and child sections. The other public methods each map one standalone object type and
 * share no state.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.Trials;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    /// <summary>
    /// Holds no fields; every method is static and builds a new VO from its argument alone.
    /// </summary>
    public class TrialFactory
    {
        /// <summary>
        /// Returns null for a null trial, otherwise a new TrialVO with the same Id. References such
        /// as cost center and product group are reduced to their Ids and left unset when null, and
        /// each child list is filled only when the source list is non-null.
        /// </summary>
        public static TrialVO CreateTrialVO(welvolor.dalnetix.Core.Values.Trials.TrialVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            TrialVO atObject = new TrialVO(proxyObject.Id);

            atObject.Name = proxyObject.Name;
            atObject.Code = proxyObject.Code;
            atObject.Description = proxyObject.Description;
            atObject.OpenFrom = proxyObject.OpenFrom;
            atObject.OpenTo = proxyObject.OpenTo;
            atObject.RecruitmentFrom = proxyObject.RecruitmentFrom;
            atObject.RecruitmentTo = proxyObject.RecruitmentTo;
            atObject.Active = proxyObject.Active;
            atObject.NotifyDoctor = proxyObject.NotifyDoctor;
            atObject.NotifyRep = proxyObject.NotifyRep;
            atObject.Target = proxyObject.Target;
            atObject.Sharing = proxyObject.Sharing;
            if (proxyObject.CostCenter != null)
            {
                atObject.CostCenterId = proxyObject.CostCenter.Id;
            }
            atObject.InternalOrder = proxyObject.InternalOrder;
            atObject.GLCode = proxyObject.GLCode;
            atObject.PShareListSpecializations = proxyObject.PShareListSpecializations;

            if (proxyObject.ProductGroup != null)
            {
                atObject.ProductGroupId = proxyObject.ProductGroup.Id;
            }
            if (proxyObject.CostCenter != null)
            {
                atObject.CostCenterId = proxyObject.CostCenter.Id;
            }
            if (proxyObject.Doctors != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.DoctorInTrialVO doctorInTrial in proxyObject.Doctors)
                {
                    atObject.Doctors.Add(TrialFactory.CreateDoctorInTrialVO(doctorInTrial));
                }
            }
            // CreateNotificationVO returns null for a null element, so a null entry in the source
            // list is added to the VO list as null.
            if (proxyObject.Notifications != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.TrialNotificationVO trialNotification in proxyObject.Notifications)
                {
                    atObject.Notifications.Add(TrialFactory.CreateNotificationVO(trialNotification));
                }
            }
            if (proxyObject.Attachments != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.TrialAttachmentVO trialAttachment in proxyObject.Attachments)
                {
                    // Attachments are mapped inline rather than through a helper; the attachment's
                    // Trial must be non-null for TrialId, and Ext becomes the VO's Type.
                    var vo = new TrialAttachmentVO(trialAttachment.Id);
                    vo.BinaryDataId = trialAttachment.BinaryDataId;
                    vo.TrialId = trialAttachment.Trial.Id;
                    vo.Name = trialAttachment.Name;
                    // Order is narrowed to a byte, so only values from 0 to 255 carry over
                    // unchanged; Size is cast to int.
                    vo.Order = (byte)trialAttachment.Order;
                    vo.Size = (int)trialAttachment.Size;
                    vo.Type = trialAttachment.Ext;
                    atObject.Attachments.Add(vo);
                }
            }
            if (proxyObject.Periods != null)
            {
                foreach (var prd in proxyObject.Periods)
                {
                    TrialPeriodVO prdVo = new TrialPeriodVO(prd.Id);
                    prdVo.Active = prd.Active;
                    prdVo.Length = prd.Length;
                    prdVo.Name = prd.Name;
                    prdVo.OpenFrom = prd.OpenFrom;
                    prdVo.OpenTo = prd.OpenTo;
                    prdVo.Order = (byte)prd.Order;
                    prdVo.Price = prd.Price;
                    prdVo.IsPaid = prd.IsPaid;
                    // The questionnaire VO is created from the source Id alone and linked back to
                    // this period through TrialPeriodId; prd.Questionaire is read directly and
                    // must be present. Its sections are filled by the loop below.
                    prdVo.Questionaire = new TrialQuestionaireVO(prd.Questionaire.Id);
                    prdVo.Questionaire.TrialPeriodId = prdVo.Id;
                    // Only root sections, those with no ParentSection, are added here; nested ones
                    // are reached through CreateTrialSectionVO's recursion over ChildSections, so
                    // each appears once, under its parent. Example: root A with child B gives
                    // Sections = [A] and A.ChildSections = [B].
                    foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionnaireSectionVO section in prd.Questionaire.Sections)
                    {
                        if (section.ParentSection == null)
                        {
                            TrialQuestionnaireSectionVO childVO = TrialFactory.CreateTrialSectionVO(prd, section);
                            prdVo.Questionaire.Sections.Add(childVO);
                        }
                    }
                    // RelativeToPeriodId is set only when this period is relative to another;
                    // otherwise it keeps the VO's initial value.
                    if (prd.RelativeToPeriod != null)
                        prdVo.RelativeToPeriodId = prd.RelativeToPeriod.Id;
                    prdVo.TrialId = prd.Trial.Id;
                    prdVo.Type = prd.Type;
                    atObject.Periods.Add(prdVo);
                }
            }
            if (proxyObject.QuestionGroups != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionGroupVO group in proxyObject.QuestionGroups)
                {
                    Welvolor.Dalnetix.AdminTool.VO.Trials.TrialQuestionGroupVO vo = new Welvolor.Dalnetix.AdminTool.VO.Trials.TrialQuestionGroupVO(group.Id);
                    vo.Name = group.Name;
                    // TrialId is taken from the trial being mapped, not from the group.
                    vo.TrialId = proxyObject.Id;
                    atObject.Groups.Add(vo);
                }
            }

            return atObject;
        }

        /// <summary>
        /// Has no null guard: the argument and its DocPerson and Trial must all be non-null,
        /// because their Ids are read directly.
        /// </summary>
        public static DoctorInTrialVO CreateDoctorInTrialVO(welvolor.dalnetix.Core.Values.Trials.DoctorInTrialVO proxyObject)
        {
            return new DoctorInTrialVO(proxyObject.Id)
            {
                DocPersonId = proxyObject.DocPerson.Id,
                TrialId = proxyObject.Trial.Id,
                OpenNotificationDate = proxyObject.OpenNotificationDate,
                RecruitmentNotificationDate = proxyObject.RecruitmentNotificationDate,
                AddPatients = proxyObject.AddPatients
            };
        }

        /// <summary>
        /// Builds one section VO and, through recursion, its whole subtree. The period is passed in
        /// because questions live on the period's questionnaire as one flat list, not on the
        /// section, so each call scans that list for the questions that belong to this section.
        /// </summary>
        private static TrialQuestionnaireSectionVO CreateTrialSectionVO(welvolor.dalnetix.Core.Values.Trials.TrialPeriodVO pPeriod, welvolor.dalnetix.Core.Values.Trials.TrialQuestionnaireSectionVO pSec)
        {
            TrialQuestionnaireSectionVO sectionVO = new TrialQuestionnaireSectionVO(pSec.Id);
            sectionVO.Name = pSec.Name;
            sectionVO.Note = pSec.Note;
            sectionVO.Order = (byte)pSec.Order;
            // Root sections get Guid.Empty as ParentSectionId instead of leaving it unset.
            if (pSec.ParentSection != null)
                sectionVO.ParentSectionId = pSec.ParentSection.Id;
            else
                sectionVO.ParentSectionId = Guid.Empty;
            // SectionType and Questionnaire are read without checks and must be present.
            sectionVO.SectionTypeId = pSec.SectionType.Id;
            sectionVO.TrialQuestionaireId = pSec.Questionnaire.Id;
            if (pSec.Conditions != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionnaireSectionConditionVO cond in pSec.Conditions)
                {
                    TrialSectionConditionVO condVo = new TrialSectionConditionVO(cond.Id);
                    condVo.Expression = cond.Expression;
                    condVo.Value = cond.Value;
                    // A condition may reference a question, a section, both or neither; only the
                    // references that are present are copied.
                    if (cond.TrialQuestion != null)
                        condVo.TrialQuestionId = cond.TrialQuestion.Id;
                    if (cond.TrialSection != null)
                        condVo.SectionId = cond.TrialSection.Id;
                    sectionVO.Conditions.Add(condVo);
                }
            }
            if (pSec.Attachments != null)
            {
                foreach (welvolor.dalnetix.Core.Values.Trials.TrialSectionAttachmentVO attachment in pSec.Attachments)
                {
                    TrialSectionAttachmentVO attachmentVO = new TrialSectionAttachmentVO(attachment.Id);
                    if (attachment.Attachment != null)
                        attachmentVO.TrialAttachmentId = attachment.Attachment.Id;
                    if (attachment.Section != null)
                        attachmentVO.TrialSectionId = attachment.Section.Id;
                    sectionVO.Attachments.Add(attachmentVO);
                }
            }
            // Every question of the period's questionnaire is compared against this section's Id,
            // and q.Section must be non-null. Building all sections therefore costs sections ×
            // questions comparisons: with 3 sections and 40 questions, 120 comparisons.
            foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionVO q in pPeriod.Questionaire.Questions)
            {
                if (q.Section.Id == sectionVO.Id)
                {
                    TrialQuestionVO qVO = new TrialQuestionVO(q.Id);
                    qVO.Text = q.Text;
                    qVO.AnswerRequired = q.AnswerRequired;
                    qVO.HasAttachment = q.HasAttachment;
                    qVO.No = q.No;
                    qVO.QuestionGroupId = q.QuestionGroupId;
                    qVO.QuestionTypeId = q.QuestionType.Id;
                    qVO.Sae = q.Sae;
                    qVO.SectionId = q.Section.Id;
                    qVO.TrialQuestionnaireId = q.Questionnaire.Id;
                    // TrialPeriodId comes from the period passed in, not from the question.
                    qVO.TrialPeriodId = pPeriod.Id;
                    qVO.PlaceholderKey = q.PlaceholderKey;
                    qVO.IsCounted = q.IsCounted;
                    qVO.Constraint = q.Constraint;
                    if (q.Options != null)
                    {
                        foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionOptionVO o in q.Options)
                        {
                            TrialQuestionOptionVO oVo = new TrialQuestionOptionVO(o.Id);
                            oVo.Order = (byte)o.Order;
                            oVo.Text = o.Text;
                            oVo.TrialQuestionId = o.Question.Id;
                            qVO.Options.Add(oVo);
                        }
                    }
                    if (q.NotificationConditions != null)
                    {
                        foreach (welvolor.dalnetix.Core.Values.Trials.NotificationConditionVO cond in q.NotificationConditions)
                        {
                            TrialNotificationConditionVO condVo = new TrialNotificationConditionVO(cond.Id);
                            condVo.Expression = cond.Expression;
                            condVo.Value = cond.Value;
                            if (cond.TrialQuestion != null)
                                condVo.TrialQuestionId = cond.TrialQuestion.Id;
                            if (cond.NotificationType != null)
                                condVo.NotificationTypeId = cond.NotificationType.Id;
                            qVO.Conditions.Add(condVo);
                        }
                    }
                    sectionVO.Questions.Add(qVO);
                }
            }

            // Each child is built with the same period, so its questions are drawn from the same
            // flat list; the tree is built depth-first, and its depth follows the nesting in the
            // source data.
            foreach (welvolor.dalnetix.Core.Values.Trials.TrialQuestionnaireSectionVO childSection in pSec.ChildSections)
            {
               sectionVO.ChildSections.Add(TrialFactory.CreateTrialSectionVO(pPeriod, childSection));
            }

            return sectionVO;
        }

        /// <summary>
        /// Both template references are optional; AttachmentTemplate maps to PrintTemplateId.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Trials.TrialNotificationTypeVO CreateTrialNotificationTypeVO(welvolor.dalnetix.Core.Values.Trials.NotificationTypeVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            TrialNotificationTypeVO atObject = new TrialNotificationTypeVO(proxyObject.Id);

            atObject.Name = proxyObject.Name;
            atObject.Emails = proxyObject.Emails;
            if (proxyObject.NotificationTemplate != null)
            {
                atObject.NotificationTemplateId = proxyObject.NotificationTemplate.Id;
            }
            if (proxyObject.AttachmentTemplate != null)
            {
                atObject.PrintTemplateId = proxyObject.AttachmentTemplate.Id;
            }
            atObject.PreviewAttachment = proxyObject.PreviewAttachment;
            atObject.NotifyReporter = proxyObject.NotifyReporter;
            return atObject;
        }

        /// <summary>
        /// DocPerson and Trial are read directly and must be present; only NominatorPerson may be
        /// null.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Trials.TrialNomineeVO CreateTrialNomineeVO(welvolor.dalnetix.Core.Values.Trials.TrialNomineeVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            TrialNomineeVO atObject = new TrialNomineeVO(proxyObject.Id);

            atObject.DocPersonId = proxyObject.DocPerson.Id;
            atObject.TrialId = proxyObject.Trial.Id;
            if (proxyObject.NominatorPerson != null)
            {
                atObject.NominatorPersonId = proxyObject.NominatorPerson.Id;
            }
            return atObject;
        }
        /// <summary>
        /// Uses the parameterless constructor and sets Id afterwards, unlike the Id-taking
        /// constructors used elsewhere; only Id and Key are copied.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Trials.PatientVO CreatePatientVO(welvolor.dalnetix.Core.Values.Trials.PatientVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            PatientVO atObject = new PatientVO();

            atObject.Id = proxyObject.Id;
            atObject.Key = proxyObject.Key;

            return atObject;
        }
        /// <summary>
        /// Patient is optional, but Questionnaire is read directly and must be present. DoctorId is
        /// copied as a plain value, not taken from a reference.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.Trials.ResultVO CreateResultVO(welvolor.dalnetix.Core.Values.Trials.ResultVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            ResultVO atObject = new ResultVO();

            atObject.Id = proxyObject.Id;
            atObject.DocNotified = proxyObject.DocNotified;
            atObject.DoctorId = proxyObject.DoctorId;
            atObject.FillDeadline = proxyObject.FillDeadline;
            atObject.FillEnd = proxyObject.FillEnd;
            atObject.FillStart = proxyObject.FillStart;
            if (proxyObject.Patient != null)
            {
                atObject.PatientId = proxyObject.Patient.Id;
            }
            atObject.QuestionnaireId = proxyObject.Questionnaire.Id;
            atObject.RepNotified = proxyObject.RepNotified;
            atObject.State = proxyObject.State;

            atObject.PatientInTrialCode = proxyObject.PatientInTrialCode;
            atObject.PatientInTrialNumber = proxyObject.PatientInTrialNumber;

            return atObject;
        }

        /// <summary>
        /// Only the Id and the template and trial Ids are carried over; either reference may be
        /// null, which leaves its Id unset.
        /// </summary>
        public static TrialNotificationVO CreateNotificationVO(welvolor.dalnetix.Core.Values.Trials.TrialNotificationVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            TrialNotificationVO atObject = new TrialNotificationVO(proxyObject.Id);

            if (proxyObject.Template != null)
            {
                atObject.NotificationTemplateId = proxyObject.Template.Id;
            }

            if (proxyObject.Trial != null)
            {
                atObject.TrialId = proxyObject.Trial.Id;
            }

            return atObject;
        }
    }
}
