/*
 * Plain pair of an institution id and a profile value string; unlike the entities here it has no
 * base class.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class InstititionIdWithProfileValue
    {
        /// <summary>
        /// Id inst.
        /// </summary>
        public virtual Guid InstitutionId { get; set; }
        /// <summary>
        /// Hodnota profilu
        /// </summary>
        public virtual string ProfileValue { get; set; }

        public InstititionIdWithProfileValue()
        {

        }


    }
}
