using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    ///<summary>
    /// State object
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Trial Reopen")]
    public class ResultVO : BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ResultVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public ResultVO(Guid pId)
        {
            // Only the given Id is set; the default constructor is not chained.
            this.Id = pId;
        }

        /// <summary>
        /// State
        /// </summary>
        [Synchronization]
        public string State { get; set; }

        /// <summary>
        /// Report since which date access is enabled
        /// </summary>
        [Synchronization]
        public DateTime? FillStart { get; set; }

        /// <summary>
        /// Fill end date
        /// </summary>
        [Synchronization]
        public DateTime? FillEnd { get; set; }

        /// <summary>
        /// Fill deadline
        /// </summary>
        [Synchronization]
        public DateTime? FillDeadline { get; set; }

        /// <summary>
        /// Date of when doctor was notified that report was filled
        /// </summary>
        [Synchronization]
        public DateTime? DocNotified { get; set; }

        /// <summary>
        /// Date of when Report reporter was notified that report was filled
        /// </summary>
        [Synchronization]
        public DateTime? RepNotified { get; set; }

        /// <summary>
        /// Patient object
        /// </summary>
        [Synchronization]
        public System.Guid PatientId { get; set; }


        /// <summary>
        /// Doctor from the Person object
        /// </summary>
        [Synchronization]
        public Guid DoctorId { get; set; }

        /// <summary>
        /// Questionnaire
        /// </summary>
        [Synchronization]
        public Guid QuestionnaireId { get; set; }

        /// <summary>
        /// Patient in Trial Code (SubjectId)
        /// </summary>
        public string PatientInTrialCode { get; set; }

        /// <summary>
        /// Patient in Trial Number (readable identificator for users)
        /// </summary>
        public string PatientInTrialNumber { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public override AtVO Clone(bool pCloneId)
        {
            // The copy gets a new random Id unless pCloneId asks to keep the original one.
            ResultVO clone = new ResultVO();

            if (pCloneId)
                clone.Id = this.Id;

            // All fields are copied, including the patient, doctor and questionnaire references,
            // so the copy points at the same related records.
            clone.State = this.State;
            clone.FillStart = this.FillStart;
            clone.FillEnd = this.FillEnd;
            clone.FillDeadline = this.FillDeadline;
            clone.DocNotified = this.DocNotified;
            clone.RepNotified = this.RepNotified;
            clone.PatientId = this.PatientId;
            clone.DoctorId = this.DoctorId;
            clone.QuestionnaireId = this.QuestionnaireId;
            // PatientInTrialCode and PatientInTrialNumber carry no synchronization marker but are
            // still copied.
            clone.PatientInTrialCode = this.PatientInTrialCode;
            clone.PatientInTrialNumber = this.PatientInTrialNumber;

            return clone;
        }
    }
}
