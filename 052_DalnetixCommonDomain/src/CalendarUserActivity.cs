using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// CalendarUserActivity class
    /// </summary>
	[Serializable]
    public class CalendarUserActivity : CalendarActivity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public CalendarUserActivity()
        {
            // Takes the type number from a fresh User, so it always follows that class.
            RefObjectType = new User().BeTypeNumber;
        }

		/// <summary>
		/// User
		/// </summary>
		public virtual User User { get; set; }

        /// <summary>
        /// Id of user
        /// </summary>
        public virtual Guid? RelBe1 { get; set; }

        /// <summary>
        /// Type of the address
        /// </summary>
        public virtual int? Relbe1Type { get; set; }
    }
}
