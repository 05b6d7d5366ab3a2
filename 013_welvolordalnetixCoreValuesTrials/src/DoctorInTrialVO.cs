/*
 * Links a doctor's person record to a trial, with two optional notification dates and a patient
 * count. The parameterless constructor draws a fresh Guid, while the other keeps the given id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class DoctorInTrialVO : BaseVO
    {
        public DoctorInTrialVO()
        {
            Id = Guid.NewGuid();
        }
        public DoctorInTrialVO(Guid pId)
        {
            Id = pId;
        }

        public TelsaVio.Core.Values.PersonVO DocPerson { get; set; }
        public TrialVO Trial { get; set; }
        public DateTime? RecruitmentNotificationDate { get; set; }
        public DateTime? OpenNotificationDate { get; set; }
        public int AddPatients { get; set; }
    }
}
