using System;
using System.Xml.Serialization;
using NetTopologySuite.Geometries;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Status change entry of an activity, with optional GPS position and accuracy of where the
    /// change was made.
    /// </summary>
    [Serializable]
    public class ActivityStateLog : BaseObject
    {
        /// <summary>
        /// Stamps the ActivityStateLog type number.
        /// </summary>
        public ActivityStateLog()
            :base()
        {
            BeTypeNumber = (int)BeTypes.ActivityStateLog;
        }

        /// <summary>
        /// Chains to this(), so BeTypeNumber is set when built from an id too.
        /// </summary>
        public ActivityStateLog(Guid id)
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

        /// <summary>
        /// Geographical location of latitude
        /// </summary>
        public virtual decimal? Latitutde { get; set; }

        /// <summary>
        /// Geographical location of longitude
        /// </summary>
        public virtual decimal? Longitude { get; set; }

        /// <summary>
        /// Accuracy of the geographical information
        /// </summary>
        public virtual decimal? Accuracy { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        public virtual Geometry Location { get; set; }

        /// <summary>
        /// Separate from State; both hold a DramerexType, and this class does not tie them together.
        /// </summary>
        public virtual DramerexType Status { get; set; }
    }

}
