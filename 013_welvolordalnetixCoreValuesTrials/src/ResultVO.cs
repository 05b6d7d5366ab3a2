/*
 * Holds one patient's filled questionnaire result in a trial, with its state, fill timing,
 * notification times, payment count and patient codes.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class ResultVO : BaseVO
    {
        /// <summary>
        /// Returns a fixed sync name for this type, which replaces the base value wherever SyncName
        /// is read.
        /// </summary>
        public override string SyncName => "TrialResult";
        public ResultVO()
        {
            Id = Guid.NewGuid();
        }
        public ResultVO(Guid pId)
        {
            Id = pId;
        }

        public string State { get; set; }
        public DateTime? FillStart { get; set; }
        public DateTime? FillEnd { get; set; }
        public DateTime? FillDeadline { get; set; }
        public DateTime? DocNotified { get; set; }
        public DateTime? RepNotified { get; set; }
        public PatientVO Patient { get; set; }
        /// <summary>
        /// The doctor is held by id only, while the patient and the questionnaire are held as full
        /// objects.
        /// </summary>
        public Guid DoctorId { get; set; }
        public TrialQuestionaireVO Questionnaire { get; set; }
        public int Payable { get; set; }
        public string PatientInTrialCode { get; set; }
        public string PatientInTrialNumber { get; set; }
        public global::dalnetix.Core.Values.Trials.ContractTrialResultVO ContractTrialResult { get; set; }
    }
}
