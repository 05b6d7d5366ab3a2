/*
 * Models a trial with its settings and five child lists: doctors, notifications, question groups,
 * periods and attachments. Each list getter re-creates its list when null, so callers can add to
 * it directly. GetPeriodForDate and GetRootSection search the periods and the questionnaire
 * sections gathered through AllSections. Clone copies the scalar settings and clones the children;
 * when new ids are made it then remaps period and question-group references inside the copy so
 * they point at the cloned objects rather than the originals.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Trial")]
    public class TrialVO : BEVO
    {
        //Members
        private List<TrialQuestionGroupVO> groups;
        /// <summary>
        /// Groups and notifications start null while the other three lists start empty; the lazy
        /// getters hide the difference from callers.
        /// </summary>
        private List<TrialNotificationVO> notifications;

        private List<TrialAttachmentVO> attachments = new List<TrialAttachmentVO>();

        private List<DoctorInTrialVO> doctors = new List<DoctorInTrialVO>();

        private List<TrialPeriodVO> periods = new List<TrialPeriodVO>();

        //Constructor
        public TrialVO()
        {
            // New trials default to Active, NotifyDoctor and NotifyRep all true; the Guid
            // constructor applies the same defaults to a given id.
            Id = Guid.NewGuid();
            Active = true;
            NotifyDoctor = true;
            NotifyRep = true;
        }

        public TrialVO(Guid pId)
        {
            Id = pId;
            Active = true;
            NotifyDoctor = true;
            NotifyRep = true;
        }

        [Synchronization()]
        public string Name { get; set; }
        [Synchronization()]
        public string Code { get; set; }
        [Synchronization()]
        public string Description { get; set; }
        [Synchronization()]
        public DateTime? OpenFrom { get; set; }
        [Synchronization()]
        public DateTime? OpenTo { get; set; }
        [Synchronization()]
        public Boolean Active { get; set; }
        [Synchronization()]
        public Boolean NotifyDoctor { get; set; }
        [Synchronization()]
        public Boolean NotifyRep { get; set; }
        [Synchronization()]
        public Guid? ProductGroupId { get; set; }

        [Synchronization()]
        public DateTime? RecruitmentFrom { get; set; }

        [Synchronization()]
        public DateTime? RecruitmentTo { get; set; }

        /// <summary>
        /// One-character code that IsForPatient below reads and writes.
        /// </summary>
        [Synchronization()]
        public char Target { get; set; }

        public Boolean IsForPatient
        {
            // Only 'P' counts as patient, so any other character, including the default char value
            // of a new trial, reads false.
            get { return Target == 'P'; }
            set
            {
                // Setting false always writes 'D', overwriting whatever code was there before.
                if (value)
                    Target = 'P';
                else
                    Target = 'D';
            }
        }

        [Synchronization()]
        public Boolean Sharing { get; set; }

        [Synchronization()]
        public Guid? CostCenterId { get; set; }

        [ChildSynchronization]
        public List<DoctorInTrialVO> Doctors
        {
            get
            {
                if (doctors == null)
                {
                    doctors = new List<DoctorInTrialVO>();
                }
                return doctors; 
            }
            set { doctors = value; }
        }

        [ChildSynchronization()]
        public List<TrialNotificationVO> Notifications
        {
            get
            {
                if (notifications == null)
                {
                    notifications = new List<TrialNotificationVO>();
                }
                return notifications;
            }
            set { notifications = value; }
        }

        [ChildSynchronization()]    
        public List<TrialQuestionGroupVO> Groups
        {
            get
            {
                if (groups == null)
                {
                    groups = new List<TrialQuestionGroupVO>();
                }
                return groups;
            }
            set { groups = value; }
        }

        [ChildSynchronization()]
        public List<TrialPeriodVO> Periods
        {
            get 
            {
                if (periods == null)
                {
                    periods = new List<TrialPeriodVO>();
                }
                return periods; 
            }
            set { periods = value; }
        }

        [ChildSynchronization]
        public List<TrialAttachmentVO> Attachments
        {
            get
            {
                if (attachments == null)
                {
                    attachments = new List<TrialAttachmentVO>();
                }
                return attachments;
            }
            set { attachments = value; }
        }

        public List<TrialQuestionnaireSectionVO> AllSections
        {
            get
            {
                // Built fresh on every read by joining each period's questionnaire sections in
                // period order, so edits to the returned list do not change the trial. Each period
                // must have a Questionaire, since it is read without a null check.
                List<TrialQuestionnaireSectionVO> sections = new List<TrialQuestionnaireSectionVO>();
                foreach (TrialPeriodVO tp in Periods)
                {
                    sections.AddRange(tp.Questionaire.AllSections);
                }
                return sections;
            }
        }

        /// <summary>
        /// The internal order of the trial
        /// </summary>
        [Synchronization()]
        public string InternalOrder { get; set; }

        /// <summary>
        /// G/L code of the trial
        /// </summary>
        [Synchronization()]
        public string GLCode { get; set; }

        /// <summary>
        /// List of selected specializations
        /// </summary>
        [Synchronization()]
        public string PShareListSpecializations { get; set; }

        public TrialPeriodVO GetPeriodForDate(DateTime pDate)
        {
            // First pass: the first period whose own IsDateValid accepts the date wins, so list
            // order decides between overlapping periods.
            TrialPeriodVO period = Periods.Find(delegate(TrialPeriodVO p)
            {
                return p.IsDateValid(pDate);
            }
            );
            if (period == null)
            {
                //not found - possible case when we have relative periods
                if (OpenFrom.HasValue && Periods.Count > 0)
                {
                    // The relative chain is laid out from OpenFrom: from and to both start there,
                    // and to moves forward by each period's Length in days.
                    DateTime from = (DateTime)OpenFrom;
                    DateTime to = (DateTime)OpenFrom;

                    // The chain head is the first period of Type 'R' that is not relative to
                    // another period.
                    TrialPeriodVO p = Periods.Find(delegate(TrialPeriodVO tp)
                    {
                        return tp.Type == 'R' && !tp.RelativeToPeriodId.HasValue;
                    }
                        );
                    // Example: OpenFrom 1 March, head Length 10, next Length 5, so the head is
                    // tested against 1 to 11 March and the next against 11 to 16 March; whether
                    // the shared day belongs to one or both depends on IsDateValid. The walk stops
                    // at a period without Length or one with no successor.
                    while (p != null && p.Length != null)
                    {
                        to = to.AddDays((int)p.Length);
                        if (p.IsDateValid(pDate, from, to))
                        {
                            return p;
                        }
                        from = to;

                        // The successor is the first period whose RelativeToPeriodId equals the
                        // current period's id.
                        p = Periods.Find(delegate(TrialPeriodVO tp)
                        {
                            return tp.RelativeToPeriodId == p.Id;
                        }
                        );
                    }
                }
            }
            // Returns the first-pass match, or null when the first pass and the relative walk both
            // fail or the walk was not attempted.
            return period;
        }

        /// <summary>
        /// Climbs from the given section by looking up each ParentSectionId in AllSections and
        /// returns the first ancestor whose own ParentSectionId is null or Guid.Empty. The input
        /// section itself is never returned, and a null input or a parent lookup that finds nothing
        /// gives null.
        /// </summary>
        public TrialQuestionnaireSectionVO GetRootSection(TrialQuestionnaireSectionVO pChildSec)
        {
            TrialQuestionnaireSectionVO parentSec = pChildSec;
            while (parentSec != null)
            {
                // AllSections is rebuilt on every step, so each level of the climb gathers all
                // sections again.
                parentSec = AllSections.Find(delegate(TrialQuestionnaireSectionVO s)
                {
                    return s.Id == parentSec.ParentSectionId;
                }
                );
                if (parentSec != null && parentSec.ParentSectionId != null && parentSec.ParentSectionId != Guid.Empty)
                {
                    continue;
                }
                else
                {
                    return parentSec;
                }
            }
            return null;
        }

        public override AtVO Clone(bool pCloneId)
        {
            TrialVO clone = new TrialVO();
            if (pCloneId)
                clone.Id = this.Id;
            clone.Name = this.Name;
            clone.Code = this.Code;
            clone.Description = this.Description;
            clone.OpenFrom = this.OpenFrom;
            clone.OpenTo = this.OpenTo;
            clone.RecruitmentFrom = this.RecruitmentFrom;
            clone.RecruitmentTo = this.RecruitmentTo;
            clone.Active = this.Active;
            clone.NotifyDoctor = this.NotifyDoctor;
            clone.NotifyRep = this.NotifyRep;
            clone.ProductGroupId = this.ProductGroupId;
            clone.Target = this.Target;
            clone.Sharing = this.Sharing;
            clone.CostCenterId = this.CostCenterId;
            clone.InternalOrder = this.InternalOrder;
            clone.GLCode = this.GLCode;
            clone.PShareListSpecializations = this.PShareListSpecializations;

            // attOldNewIds maps original attachment ids to cloned ones and, together with
            // pdOldNewIds, is handed to each period's Clone; pdOldNewIds is not read again in this
            // method.
            Dictionary<Guid, Guid> attOldNewIds = new Dictionary<Guid, Guid>();
            Dictionary<Guid, Guid> pdOldNewIds = new Dictionary<Guid, Guid>();
            // Attachments are cloned only when pCloneId is true, so a clone with new ids starts
            // with no attachments and attOldNewIds stays empty.
            if (pCloneId)
            {
                foreach (TrialAttachmentVO ta in this.Attachments)
                {
                    TrialAttachmentVO taClone = ta.Clone(pCloneId, clone.Id);
                    attOldNewIds.Add(ta.Id, taClone.Id);
                    clone.Attachments.Add(taClone);
                }
            }

            // Doctors and notifications are cloned with clone.Id as their owner id.
            foreach (DoctorInTrialVO dt in this.Doctors)
            {
                clone.Doctors.Add(dt.Clone(pCloneId, clone.Id));
            }

            foreach (TrialNotificationVO tn in this.Notifications)
            {
                clone.Notifications.Add(tn.Clone(pCloneId, clone.Id));
            }

            // Groups are cloned before periods so that, when new ids are made, every old group id
            // already maps to its copy when questions are repointed below.
            Dictionary<Guid, Guid> groupOldNewIds = new Dictionary<Guid, Guid>();
            foreach (TrialQuestionGroupVO trialQuestGroup in this.Groups)
            {
                TrialQuestionGroupVO qg = trialQuestGroup.Clone(pCloneId, clone.Id);
                clone.Groups.Add(qg);
                // The mapping is recorded only when new ids are being made, since otherwise ids
                // are reused and questions need no change.
                if (!pCloneId)
                {
                    groupOldNewIds.Add(trialQuestGroup.Id, qg.Id);
                }
            }

            // Maps each original period id to its cloned period's id, used below to repoint
            // RelativeToPeriodId.
            Dictionary<Guid, Guid> pdOldNewId = new Dictionary<Guid, Guid>();
            foreach (TrialPeriodVO tp in this.Periods)
            {
                TrialPeriodVO cp = tp.Clone(pCloneId, clone.Id, attOldNewIds, pdOldNewIds);
                clone.Periods.Add(cp);
                if (!pCloneId)
                {
                    pdOldNewId.Add(tp.Id, cp.Id);
                }
            }

            // Remapping runs only after all periods are cloned, since a period may refer to one
            // later in the list. Example: original B is relative to A; B's copy still holds A's
            // old id until this pass swaps in the id of A's copy. Ids with no entry in the map are
            // left unchanged.
            if (!pCloneId)
            {
                foreach (TrialPeriodVO p in clone.Periods)
                {
                    if (p.RelativeToPeriodId.HasValue)
                    {
                        if (pdOldNewId.ContainsKey(p.RelativeToPeriodId.Value))
                        {
                            p.RelativeToPeriodId = pdOldNewId[p.RelativeToPeriodId.Value];
                        }
                    }
                    // Question group ids in each cloned questionnaire are swapped through every
                    // nested section the same way; each cloned period needs a Questionaire here.
                    foreach (TrialQuestionnaireSectionVO sec in p.Questionaire.Sections)
                    {
                        assignGroupIds(sec, groupOldNewIds);
                    }
                }
            }
            // Copies the Loaded value from this trial as it is.
            clone.Loaded = this.Loaded;
            return clone;
        }

        /// <summary>
        /// Walks a section and all its child sections depth-first, replacing each question's
        /// QuestionGroupId that has an entry in the map and leaving the others untouched.
        /// </summary>
        private void assignGroupIds(TrialQuestionnaireSectionVO pSec, Dictionary<Guid, Guid> pGroupIds)
        {
            foreach (TrialQuestionVO q in pSec.Questions)
            {
                if (pGroupIds.ContainsKey(q.QuestionGroupId))
                {
                    q.QuestionGroupId = pGroupIds[q.QuestionGroupId];
                }
            }

            foreach (TrialQuestionnaireSectionVO blockSec in pSec.ChildSections)
            {
                assignGroupIds(blockSec, pGroupIds);
            }
        }
    }
}
