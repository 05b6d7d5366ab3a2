using System;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// One state entry of an activity, holding who set which state and when.
    /// </summary>
    [Serializable]
    public class ActivityState : BaseObject
    {
        /// <summary>
        /// Stamps the ActivityState type number.
        /// </summary>
        public ActivityState()
            :base()
        {
            BeTypeNumber = (int)BeTypes.ActivityState;
        }

        /// <summary>
        /// Chains to this(), so BeTypeNumber is set when built from an id too.
        /// </summary>
        public ActivityState(Guid id)
            : this()
        {
            Id = id;
        }

        /// <summary>
        /// User
        /// </summary>
        public virtual User User { get; set; }

        /// <summary>
        /// Activity
        /// </summary>
        public virtual Activity Activity { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public virtual DramerexType State { get; set; }

        /// <summary>
        /// Datum
        /// </summary>
        public virtual DateTime Date { get; set; }
    }

}
