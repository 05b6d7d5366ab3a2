/*
 * Identifies a patient by a string key alone; an id is generated unless one is passed in.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class PatientVO : BaseVO
    {
        public PatientVO()
        {
            Id = Guid.NewGuid();
        }
        public PatientVO(Guid pId)
        {
            Id = pId;
        }

        public string Key { get; set; }
    }
}
