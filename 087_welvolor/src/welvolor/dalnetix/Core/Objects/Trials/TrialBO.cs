/*
 * Builds trial object graphs from the flat lists returned by the data-access singletons.
 * ListForDates and GetTrialWithDetails share the same steps: load trials and related rows, give
 * questions their options and notification conditions, give sections their conditions and
 * attachments, hang questions and root sections (with nested children from addChildSections) on
 * questionnaires, link each questionnaire to its period, then attach per-trial lists. ListForDates
 * loads related rows for every trial and matches them by Id in memory, while GetTrialWithDetails
 * asks each DO for one trial's rows. Smaller static helpers cover doctors to notify, patients and
 * results.
 */
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql.Trials;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class TrialBO : IBusinessObject
    {
        private TrialVO _vo = new TrialVO();

        public TrialBO() { }

        public TrialBO(TrialVO pVO)
        {
            _vo = pVO == null ? new TrialVO() : pVO;
        }

        public TrialVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        /// <summary>
        /// pHideDeactivated only affects the trial query; with pLoadDetails false the bare trials
        /// are returned and no other table is read.
        /// </summary>
        public static List<TrialVO> ListForDates(DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated, bool pLoadDetails)
        {
            List<TrialVO> trials = TrialDO.Instance.ListForDates(pDateFrom, pDateTo, pHideDeactivated);

            if (!pLoadDetails)
            {
                return trials;
            }

            // These List() calls take no trial or date argument, so the related rows are loaded
            // without regard to which trials matched; matching happens below by Id.
            List<DoctorInTrialVO> doctors = DoctorInTrialDO.Instance.List();
            List<TrialAttachmentVO> attachments = TrialAttachmentDO.Instance.List();
            List<TrialPeriodVO> periods = TrialPeriodDO.Instance.List();
            List<TrialQuestionGroupVO> questionGroups = TrialQuestionGroupDO.Instance.List();
            List<TrialQuestionaireVO> questioneires = TrialQuestionaireDO.Instance.List();
            List<TrialQuestionVO> questions = TrialQuestionDO.Instance.List();
            List<TrialQuestionnaireSectionVO> questionnaireSections = TrialQuestionnaireSectionDO.Instance.List();
            List<TrialQuestionOptionVO> questionOptions = TrialQuestionOptionDO.Instance.List();
            List<NotificationConditionVO> notificationConditions = NotificationConditionDO.Instance.List();
            List<TrialQuestionnaireSectionConditionVO> trialQuestionnaireSectionConditions = TrialQuestionnaireSectionConditionDO.Instance.List();
            List<TrialSectionAttachmentVO> trialSectionAttachments = TrialSectionAttachmentDO.Instance.List();

            // Options and conditions are appended, not replaced, so the question objects must be
            // freshly loaded for the lists to stay free of duplicates; the cost grows as questions
            // times options plus questions times conditions.
            foreach (TrialQuestionVO q in questions)
            {
                foreach (TrialQuestionOptionVO o in questionOptions)
                {
                    if (o.Question.Id == q.Id)
                    {
                        q.Options.Add(o);
                    }
                }

                foreach (NotificationConditionVO n in notificationConditions)
                {
                    if (n.TrialQuestion.Id == q.Id)
                    {
                        q.NotificationConditions.Add(n);
                    }
                }
            }

            // Conditions and attachments go onto the section objects before those sections are
            // placed in questionnaires, so they are present when the sections are reached through
            // the tree.
            foreach (TrialQuestionnaireSectionVO s in questionnaireSections)
            {
                foreach (TrialQuestionnaireSectionConditionVO c in trialQuestionnaireSectionConditions)
                {
                    if (c.TrialSection.Id == s.Id)
                    {
                        s.Conditions.Add(c);
                    }
                }

                foreach (TrialSectionAttachmentVO a in trialSectionAttachments)
                {
                    if(a.Section.Id == s.Id)
                    {
                        s.Attachments.Add(a);
                    }
                }
            }

            // Questions already carry their options and conditions from the loop above, so each
            // questionnaire receives fully built question objects.
            foreach (TrialQuestionaireVO questionaire in questioneires)
            {
                foreach (TrialQuestionVO question in questions)
                {
                    if (question.Questionnaire.Id == questionaire.Id)
                    {
                        questionaire.Questions.Add(question);
                    }
                }

                // Only root sections (ParentSection null) go into questionnaire.Sections; deeper
                // ones are reached through ChildSections.
                foreach (TrialQuestionnaireSectionVO section in questionnaireSections)
                {
                    if (section.Questionnaire.Id == questionaire.Id && section.ParentSection == null)
                    {
                        // Candidates are narrowed to this questionnaire's sections before
                        // recursing. Example: A (root), B (parent A), C (parent B) yields
                        // A.ChildSections = [B] and B.ChildSections = [C], and only A is added to
                        // Sections.
                        addChildSections(section, questionnaireSections.FindAll(delegate(TrialQuestionnaireSectionVO s) { return s.Questionnaire.Id == questionaire.Id; }));
                        questionaire.Sections.Add(section);
                    }
                }

                // The first period whose Id matches takes this questionnaire and break stops the
                // search; periods matched by no questionnaire are left unchanged.
                foreach (TrialPeriodVO period in periods)
                {
                    if (questionaire.Period.Id == period.Id)
                    {
                        period.Questionaire = questionaire;
                        break;
                    }
                }
            }

            // FindAll builds a new list for each trial, replacing whatever the trial held; these
            // are the same period objects linked to questionnaires above, so trial.Periods carries
            // those questionnaires.
            foreach (TrialVO trial in trials)
            {
                trial.Doctors = doctors.FindAll(delegate(DoctorInTrialVO vo) { return vo.Trial.Id == trial.Id; });
                trial.Attachments = attachments.FindAll(delegate(TrialAttachmentVO vo) { return vo.Trial.Id == trial.Id; });
                trial.Periods = periods.FindAll(delegate(TrialPeriodVO vo) { return vo.Trial.Id == trial.Id; });
                trial.QuestionGroups = questionGroups.FindAll(delegate(TrialQuestionGroupVO vo) { return vo.Trial.Id == trial.Id; });
            }

            return trials;
        }

        /// <summary>
        /// Fills pTrial in place and returns the same reference; every detail query below is
        /// limited to this one trial by the ListForTrial methods.
        /// </summary>
        public static TrialVO GetTrialWithDetails(TrialVO pTrial)
        {
            TrialVO returnValue = pTrial;
            // Lets TrialDO load pTrial's own fields in place; the return value is not used.
            TrialDO.Instance.find(pTrial);
            returnValue.Doctors = DoctorInTrialDO.Instance.ListForTrial(pTrial);
            returnValue.Attachments = TrialAttachmentDO.Instance.ListForTrial(pTrial);
            returnValue.Periods = TrialPeriodDO.Instance.ListForTrial(pTrial);
            returnValue.QuestionGroups = TrialQuestionGroupDO.Instance.ListForTrial(pTrial);
            // Notifications are loaded here, which ListForDates does not do.
            returnValue.Notifications = TrialNotificationDO.Instance.ListForTrial(pTrial);

            List<TrialQuestionaireVO> questioneires = TrialQuestionaireDO.Instance.ListForTrial(pTrial);
            List<TrialQuestionVO> questions = TrialQuestionDO.Instance.ListForTrial(pTrial);
            List<TrialQuestionnaireSectionVO> questionnaireSections = TrialQuestionnaireSectionDO.Instance.ListForTrial(pTrial);
            List<TrialQuestionOptionVO> questionOptions = TrialQuestionOptionDO.Instance.ListForTrial(pTrial);
            List<NotificationConditionVO> notificationConditions = NotificationConditionDO.Instance.ListForTrial(pTrial);
            List<TrialQuestionnaireSectionConditionVO> trialQuestionnaireSectionConditions = TrialQuestionnaireSectionConditionDO.Instance.ListForTrial(pTrial);
            List<TrialSectionAttachmentVO> trialSectionAttachments = TrialSectionAttachmentDO.Instance.ListForTrial(pTrial);

            // The linking below matches ListForDates step for step, but works only on this trial's
            // rows.
            foreach (TrialQuestionVO q in questions)
            {
                foreach (TrialQuestionOptionVO o in questionOptions)
                {
                    if (o.Question.Id == q.Id)
                    {
                        q.Options.Add(o);
                    }
                }

                foreach (NotificationConditionVO n in notificationConditions)
                {
                    if(n.TrialQuestion.Id== q.Id)
                    {
                        q.NotificationConditions.Add(n);
                    }
                }
            }

            foreach (TrialQuestionnaireSectionVO s in questionnaireSections)
            {
                foreach (TrialQuestionnaireSectionConditionVO c in trialQuestionnaireSectionConditions)
                {
                    if(c.TrialSection.Id == s.Id)
                    {
                        s.Conditions.Add(c);
                    }
                }

                foreach (TrialSectionAttachmentVO a in trialSectionAttachments)
                {
                    if(a.Section.Id == s.Id)
                    {
                        s.Attachments.Add(a);
                    }
                }
            }

            foreach (TrialQuestionaireVO questionaire in questioneires)
            {
                foreach (TrialQuestionVO question in questions)
                {
                    if (question.Questionnaire.Id == questionaire.Id)
                    {
                        questionaire.Questions.Add(question);
                    }
                }

                foreach (TrialQuestionnaireSectionVO section in questionnaireSections)
                {
                    if (section.Questionnaire.Id == questionaire.Id && section.ParentSection == null)
                    {
                        addChildSections(section, questionnaireSections.FindAll(delegate(TrialQuestionnaireSectionVO s) { return s.Questionnaire.Id == questionaire.Id; }));
                        questionaire.Sections.Add(section);
                    }
                }

                // Searches returnValue.Periods, so the periods that get linked are the very
                // objects exposed on the returned trial.
                foreach (TrialPeriodVO period in returnValue.Periods)
                {
                    if (questionaire.Period.Id == period.Id)
                    {
                        period.Questionaire = questionaire;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Recursive: appends to pParentSection.ChildSections each section whose ParentSection Id
        /// matches, then descends into every child with the same candidate list, so depth follows
        /// the parent chain.
        /// </summary>
        private static void addChildSections(TrialQuestionnaireSectionVO pParentSection, List<TrialQuestionnaireSectionVO> pAllSections)
        {
            foreach (TrialQuestionnaireSectionVO section in pAllSections)
            {
                // Root sections have no parent and cannot be children, so they are skipped here.
                if (section.ParentSection != null)
                {
                    if (section.ParentSection.Id == pParentSection.Id)
                    {
                        pParentSection.ChildSections.Add(section);
                    }
                }
            }

            // Walks the children just added, so the next level down is collected by the recursive
            // call.
            foreach (TrialQuestionnaireSectionVO section in pParentSection.ChildSections)
            {
                addChildSections(section, pAllSections);
            }
        }

        /// <summary>
        /// Returns the trial's doctors whose RecruitmentNotificationDate is unset; those with a
        /// date are dropped from the loaded list.
        /// </summary>
        public static List<DoctorInTrialVO> ListDoctorForNotification(TrialVO pTrial)
        {
            List<DoctorInTrialVO> allDoctors = DoctorInTrialDO.Instance.ListForTrial(pTrial);
            allDoctors.RemoveAll(delegate(DoctorInTrialVO vo) { return vo.RecruitmentNotificationDate.HasValue; });

            return allDoctors;
        }

        /// <summary>
        /// Saving is left to DoctorInTrialDO, which receives the doctors, date and user unchanged.
        /// </summary>
        public static void SaveNotificationFlags(List<DoctorInTrialVO> pDoctors, DateTime pNotificationDate, string pChangeUser)
        {
            DoctorInTrialDO.Instance.SaveNotificationFlags(pDoctors, pNotificationDate, pChangeUser);
        }

        public static List<PatientVO> ListPatients()
        {
            return PatientDO.Instance.List();
        }

        /// <summary>
        /// The questionnaire Id goes first, in the order ResultDO's method expects.
        /// </summary>
        public static List<ResultVO> ListResults(Guid pQuestionnaireId, Guid pDoctorId)
        {
            return ResultDO.Instance.ListForDoctorAndQuestionnaire(pQuestionnaireId, pDoctorId);
        }

    }
}
