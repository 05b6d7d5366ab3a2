using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// CatchmentPharmacy class
	/// </summary>
	[Serializable]
    public class CatchmentPharmacy : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public CatchmentPharmacy()
            :base()
        {
            // Stamps the CatchmentPharmacy type number.
            BeTypeNumber = (int)BeTypes.CatchmentPharmacy;
        }

		/// <summary>
		/// Chains to the default constructor so the type number is set too.
		/// </summary>
		public CatchmentPharmacy(Guid id)
		    : this()
		{
		    // Id goes on after the type number is already set.
		    Id = id;
		}

        /// <summary>
		/// User of which catchment territory is this
		/// </summary>
		public virtual User User { get; set; }

        /// <summary>
        /// Person relation of the catchment
        /// </summary>
        public virtual Person Person { get; set; }

        /// <summary>
        /// Institution relation of the catchment
        /// </summary>
        public virtual Institution Institution { get; set; }

		/// <summary>
		/// Size of the catchment area
		/// </summary>
		public virtual decimal Percentage { get; set; }

		/// <summary>
		/// Type of the catchment pharmacy
		/// </summary>
		public virtual DramerexType Type { get; set; }

		/// <summary>
		/// Cooperative person
		/// </summary>
		public virtual Person CooperativePerson { get; set; }

		/// <summary>
		/// Cooperative institution
		/// </summary>
		public virtual Institution CooperativeInstitution { get; set; }

		/// <summary>
		/// Product group of the catchment area
		/// </summary>
		public virtual ProductGroup ProductGroup { get; set; }

	}
}
