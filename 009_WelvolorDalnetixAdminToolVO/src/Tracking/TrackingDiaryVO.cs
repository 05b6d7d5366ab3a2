/*
 * Holds a tracking diary record linking a PeriodId and a CarId with a status text and an optional
 * DiaryReopenVO. ReopenedTo reads through Reopen and gives null when there is no reopening. Clone
 * copies the link fields and builds a new reopening for the copy.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Tracking Diary")]
	public class TrackingDiaryVO : BEVO
	{
		#region Variables
		#endregion //Variables

		#region Constructors
		public TrackingDiaryVO()
			: base()
		{
			this.Id = Guid.NewGuid();
		}

		public TrackingDiaryVO(Guid pId)
			: base()
		{
			this.Id = pId;
		}
		#endregion //Constructors

		#region Properties
		[Synchronization]
		public Guid PeriodId { get; set; }
		[Synchronization]
		public Guid CarId { get; set; }
		[Synchronization]
		public String Status { get; set; }
		/// <summary>
		/// Read-only; with no setter, this date can only change through Reopen.
		/// </summary>
		public DateTime? ReopenedTo 
		{
			get
			{
				if (this.Reopen == null)
				{
					return null;
				}
				return this.Reopen.ReopenedTo;
			}
		}
		/// <summary>
		/// Browsable(false) hides this property from property grids and similar designers.
		/// </summary>
		[ChildSynchronization]
		[Browsable(false)]
		public DiaryReopenVO Reopen { get; set; }
		public String DriverString { get; set; }
		#endregion //Properties

		#region Methods
		/// <summary>
		/// DriverString is not copied. The reopening is rebuilt around the copy's Id, which is
		/// new unless the Id is cloned.
		/// </summary>
		public override AtVO Clone(bool pCloneId)
		{
			// retVal gets its final Id before Reopen is cloned, because that Id is passed to the
			// reopening clone. Cloning the reopening first would tie it to the constructor's Guid
			// even when pCloneId is true.
			TrackingDiaryVO retVal = new TrackingDiaryVO();
			if (pCloneId)
			{
				retVal.Id = this.Id;
			}
			retVal.PeriodId = this.PeriodId;
			retVal.CarId = this.CarId;
			retVal.Status = this.Status;
			if (this.Reopen != null)
			{
				retVal.Reopen = this.Reopen.Clone(pCloneId, Guid.Empty, retVal.Id);
			}
			return retVal;
		}
		#endregion //Methods
	}
}
