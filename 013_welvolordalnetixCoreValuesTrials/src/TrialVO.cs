using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// Trial record; the parameterless constructor always assigns a new Guid.
    /// </summary>
    public class TrialVO : BaseVO
    {
        public TrialVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Reuses the given Id so a stored trial keeps its identity.
        /// </summary>
        public TrialVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string InternalOrder { get; set; }
        public TelsaVio.Core.Values.Finance.CostCenterVO CostCenter { get; set; }
        public welvolor.dalnetix.Core.Values.ProductGroupVO ProductGroup { get; set; }
        public char Target { get; set; }
        public DateTime OpenFrom { get; set; }
        public DateTime OpenTo { get; set; }
        public DateTime RecruitmentFrom { get; set; }
        public DateTime RecruitmentTo { get; set; }
        public bool Active { get; set; }
        public bool NotifyDoctor { get; set; }
        public bool NotifyRep { get; set; }
        public bool Sharing { get; set; }
        public string PShareListSpecializations { get; set; }
        public List<DoctorInTrialVO> Doctors { get; set; }
        public List<TrialAttachmentVO> Attachments { get; set; }
        public List<TrialPeriodVO> Periods { get; set; }
        public List<TrialQuestionGroupVO> QuestionGroups { get; set; }
        public List<TrialNotificationVO> Notifications { get; set; }
    }
}
