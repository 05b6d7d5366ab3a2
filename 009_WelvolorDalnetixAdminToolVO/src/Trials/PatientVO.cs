using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Pacient
    /// </summary>
    public class PatientVO : BEVO
    {
        /// <summary>
        /// Key
        /// </summary>
        [Synchronization]
        public string Key { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PatientVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public PatientVO(Guid pId)
        {
            // Unlike the default constructor, no random Id is generated here.
            this.Id = pId;
        }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public override AtVO Clone(bool pCloneId)
        {
            // The copy starts with a new random Id and keeps it unless pCloneId is true.
            PatientVO clone = new PatientVO();

            if (pCloneId)
                clone.Id = this.Id;

            // Key is the only data field carried over to the copy.
            clone.Key = this.Key;

            return clone;
        }
    }
}
