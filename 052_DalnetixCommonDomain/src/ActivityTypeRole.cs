using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Assigns an activity type to a role, with a default flag and sort order.
    /// </summary>
    [Serializable]
    public class ActivityTypeRole : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public ActivityTypeRole()
            : base()
        {
            // Stamps the ActivityTypeRole type number.
            BeTypeNumber = (int)BeTypes.ActivityTypeRole;
        }

		/// <summary>
		/// Activity type
		/// </summary>
        public virtual DramerexType ActivityType { get; set; }

		/// <summary>
		/// Role of the activity type
		/// </summary>
        public virtual Role Role { get; set; }

		/// <summary>
		/// Default activity type
		/// $(ENUM:BooleanEnum)
		/// </summary>
        public virtual int IsDefault { get; set; }

		/// <summary>
		/// Order
		/// </summary>
        public virtual int Sorder { get; set; }
    }

}
