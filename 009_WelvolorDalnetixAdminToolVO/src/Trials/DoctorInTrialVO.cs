using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Lékař zařazený do studie
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class DoctorInTrialVO : BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DoctorInTrialVO()
        {
            // A new instance gets a fresh random identifier, so two default-constructed objects
            // never share an Id unless one is overwritten.
            this.Id = Guid.NewGuid();
            // New doctors start with the right to add patients; AddPatients uses 1 for allowed and
            // 0 for not allowed.
            this.AddPatients = 1;
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public DoctorInTrialVO(Guid pId)
            : this()
        {
            // The chained default constructor has already set a random Id and AddPatients to 1, so
            // only the Id needs replacing here.
            this.Id = pId;
        }

        /// <summary>
        /// Person of doctor
        /// </summary>
        [Synchronization]
        public Guid DocPersonId { get; set; }

        /// <summary>
        /// Person of doctor used for login
        /// </summary>
        public Guid DocPersonIdForLogin { get { return DocPersonId; } }

        /// <summary>
        /// Person of doctor used for email
        /// </summary>
        public Guid DocPersonIdForEmail { get { return DocPersonId; } }

        /// <summary>
        /// Trial
        /// </summary>
        [Synchronization]
        public Guid TrialId { get; set; }

        /// <summary>
        /// Recruitment start notification sent date;
        /// </summary>
        [RPEOverride]
        public DateTime? RecruitmentNotificationDate { get; set; }

        /// <summary>
        /// Open Trial notification sent date;
        /// </summary>
        [Synchronization]
        public DateTime? OpenNotificationDate { get; set; }

        /// <summary>
        /// Indicator of availability for doctor to add new patient
        /// If Doctor does not have this privilege doctor could not creatte new Result item.
        /// <para>1. canAdd</para>
        /// <para>0. canNOTAdd</para>
        /// </summary>
        [Browsable(false)]
        [Synchronization]
        public int AddPatients { get; set; }

        /// <summary>
        /// Indicator of availability for doctor to add new patient for UI
        /// </summary>
        [XmlIgnore]
        public bool CanAddPatients
        {
            // Only the value 1 counts as allowed; any other stored integer, not just 0, reads as
            // false.
            get { return this.AddPatients == 1; }
            // Writing through this property always normalizes the stored flag to exactly 1 or 0.
            set { this.AddPatients = value ? 1 : 0; }
        }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public DoctorInTrialVO Clone(bool pCloneId, Guid pTrialId)
        {
            // Starting from the default constructor gives the copy a new random Id, which stays
            // unless pCloneId asks to keep the original.
            DoctorInTrialVO clone = new DoctorInTrialVO();

            if (pCloneId)
                clone.Id = this.Id;

            clone.DocPersonId = this.DocPersonId;
            // The trial comes from the argument, not from this object, so a doctor assignment can
            // be copied into another trial.
            clone.TrialId = pTrialId;
            clone.RecruitmentNotificationDate = this.RecruitmentNotificationDate;
            clone.OpenNotificationDate = this.OpenNotificationDate;
            clone.AddPatients = this.AddPatients;

            return clone;
        }
        /// <summary>
        /// Cloning without a trial argument keeps the copy in the same trial as the source.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, TrialId);
        }
    }
}
