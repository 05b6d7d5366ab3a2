using System;

using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// ActivityTarget class
	/// </summary>
	[Serializable]
    public class ActivityTarget : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public ActivityTarget()
        {
            // Stamps the ActivityTarget type number.
            this.BeTypeNumber = (int)BeTypes.ActivityTarget;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="id">Id of the ActivityTarget</param>
        public ActivityTarget(Guid id)
            : this()
        {
            // Chains to the default constructor, so BeTypeNumber is set when built from an id too.
            this.Id = id;
        }

		/// <summary>
		/// Activity
		/// </summary>
		public virtual Activity Activity { get; set; }

		/// <summary>
		/// Order of the chosen target list in the activity
		/// </summary>
		public virtual int Sorder { get; set; }
    }
}
