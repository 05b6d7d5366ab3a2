using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles
{
	/// <summary>
	/// One stored profile value. It belongs to the item in ItemId and the owner in OwnerId, and the
	/// other ids add context such as a car, period or product.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Value")]
	[EntityLocalizableKey("UPValue")]
	public class UPValueVO : BEVO
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UPValueVO()
			: base()
		{
			this.Id = Guid.NewGuid();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pId">Id</param>
		public UPValueVO(Guid pId) : base()
		{
			this.Id = pId;
		}

		/// <summary>
		/// Item Id
		/// </summary>
		[Synchronization()]
		public Guid ItemId { get; set; }

		/// <summary>
		/// Owner ID
		/// </summary>
		[Synchronization()]
		public Guid OwnerId { get; set; }

		/// <summary>
		/// OwnerId under other names. All three aliases return the same value.
		/// </summary>
		public Guid OwnerIdForOU { get { return this.OwnerId; } }

		public Guid OwnerIdForPT { get { return this.OwnerId; } }

		public Guid OwnerIdForLogin { get { return this.OwnerId; } }

		/// <summary>
		/// Value
		/// </summary>
		[Synchronization()]
		public string Value { get; set; }

		/// <summary>
		/// Binary data id for image.
		/// </summary>
		[Synchronization()]
		public Guid BinaryDataId { get; set; }

		/// <summary>
		/// Note
		/// </summary>
		[Synchronization()]
		public string Note { get; set; }

		/// <summary>
		/// Period ID in case of UPGROUP_USER_CAR_PER
		/// </summary>
		[Synchronization()]
		public Guid PeriodId { get; set; }

		/// <summary>
		/// Car ID in case of UPGROUP_USER_CAR_PER
		/// </summary>
		[Synchronization()]
		public Guid CarId { get; set; }

		[Synchronization()]
		public Guid EventId { get; set; }

		[Synchronization()]
		public Guid EventAtendeeId { get; set; }

		/// <summary>
		/// EDEntry ID
		/// </summary>
		[Synchronization()]
		public Guid EDEntryId { get; set; }

		/// <summary>
		/// G2NDiscount ID
		/// </summary>
		[Synchronization()]
		public Guid G2NDiscountId { get; set; }

		/// <summary>
		/// CarID in case UPGROUP_USER_CAR_PER
		/// </summary>
		public Guid CarIdForPlate { get { return this.CarId; } }

		/// <summary>
		/// Product ID
		/// </summary>
		[Synchronization()]
		public Guid ProductId { get; set; }

		/// <summary>
		/// Brand ID
		/// </summary>
		public Guid? BrandId { get; set; }

		/// <summary>
		/// Activity ID
		/// </summary>
		public Guid? ActivityId { get; set; }

		/// <summary>
		/// Activity detail ID
		/// </summary>
		public Guid? ActivityDetailId { get; set; }

		/// <summary>
		/// Report ID
		/// </summary>
		public Guid? ReportId { get; set; }

		/// <summary>
		/// IDNo1
		/// </summary>
		public string IdNo1 { get; set; }

		/// <summary>
		/// IDNo2
		/// </summary>
		public string IdNo2 { get; set; }

		/// <summary>
		/// IDNo3
		/// </summary>
		public string IdNo3 { get; set; }

		/// <summary>
		/// ProductTypeId
		/// </summary>
		public Guid? ProductTypeId {  get; set; }

		/// <summary>
		/// Is B2B Active
		/// </summary>
		public bool B2BActive { get; set; }

		/// <summary>
		/// Creates a copy of this VO.
		/// </summary>
		/// <param name="pCloneId">Clone id</param>
		/// <returns>New VO that contains all values from the this instance.</returns>
		public override AtVO Clone(bool pCloneId)
		{
			UPValueVO clone = new UPValueVO();
			if (pCloneId == true)
			{
				clone.Id = this.Id;
			}
			clone.ItemId = this.ItemId;
			clone.OwnerId = this.OwnerId;
			clone.Value = this.Value;
			clone.BinaryDataId = this.BinaryDataId;
			clone.Note = this.Note;
			clone.PeriodId = this.PeriodId;
			clone.CarId = this.CarId;
			clone.ProductId = this.ProductId;
			clone.EventId = this.EventId;
			clone.EventAtendeeId = this.EventAtendeeId;
			clone.EDEntryId = this.EDEntryId;
			clone.G2NDiscountId = this.G2NDiscountId;
			// Copied, but with no explicit this.
			clone.BrandId = BrandId;
			clone.IdNo1 = this.IdNo1;
			clone.IdNo2 = this.IdNo2;
			clone.IdNo3 = this.IdNo3;
			clone.ProductTypeId = this.ProductTypeId;
			clone.B2BActive = this.B2BActive;
			clone.ActivityId = this.ActivityId;
			clone.ActivityDetailId = this.ActivityDetailId;
			clone.ReportId = this.ReportId;
			return clone;
		}

	}
}
