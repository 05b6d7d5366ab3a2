using System;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	/// <summary>
	/// Request to change master data. The record it concerns is in RefBEId, up to two related
	/// records are in RelBE1Id and RelBE2Id, and the action and status are kept as string keys.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Note")]
	[EntityLocalizableKey("UpdateRequest")]
	public class UpdateRequestVO : BEVO
	{
		/// <summary>
		/// Construcor
		/// </summary>
		public UpdateRequestVO()
			: base()
		{
			this.Id = System.Guid.NewGuid();
		}

		/// <summary>
		/// Construcor
		/// </summary>
		/// <param name="pId">Id</param>
		public UpdateRequestVO(Guid pId)
			: base()
		{
			this.Id = pId;
		}

		/// <summary>
		/// RefBEId
		/// </summary>
		[Synchronization()]
		public Guid RefBEId { get; set; }

		/// <summary>
		/// RefBENo
		/// </summary>
		[Synchronization()]
		public int? RefBENo { get; set; }

		/// <summary>
		/// RelBE1Id
		/// </summary>
		[Synchronization()]
		public Guid RelBE1Id { get; set; }

		/// <summary>
		/// RelBE1No
		/// </summary>
		[Synchronization()]
		public int? RelBE1No { get; set; }

		/// <summary>
		/// RelBE2Id
		/// </summary>
		[Synchronization()]
		public Guid RelBE2Id { get; set; }

		/// <summary>
		/// RelBE2No
		/// </summary>
		[Synchronization()]
		public int? RelBE2No { get; set; }

		/// <summary>
		/// OwnerId
		/// </summary>
		[Synchronization()]
		public Guid OwnerId { get; set; }

		/// <summary>
		/// UpdateRequestType
		/// </summary>
		[Synchronization()]
		public Guid UpdateRequestType { get; set; }

		/// <summary>
		/// Created
		/// </summary>
		[Synchronization()]
		public DateTime Created { get; set; }

		/// <summary>
		/// ReqAction
		/// </summary>
		[Synchronization()]
		public string ReqActionKey { get; set; }

		/// <summary>
		/// DateClosed
		/// </summary>
		[Synchronization()]
		public DateTime DateClosed { get; set; }

		/// <summary>
		/// Integer form of IsClosed for synchronization: true maps to 1 and false to 0. On input,
		/// any positive value sets true, and 0 or a negative value sets false.
		/// </summary>
		[Synchronization()]
		public Int32 Closed
		{
			get { return this.IsClosed ? 1 : 0; }
			set { this.IsClosed = value > 0; }
		}

		/// <summary>
		/// IsClosed
		/// </summary>
		public bool IsClosed { get; set; }

		/// <summary>
		/// Status
		/// </summary>
		[Synchronization()]
		public string Status { get; set; }

		/// <summary>
		/// Data
		/// </summary>
		[Synchronization()]
		public string Data { get; set; }

		/// <summary>
		/// Note
		/// </summary>
		[Synchronization()]
		public string Note { get; set; }

		/// <summary>
		/// OperatorNote
		/// </summary>
		[Synchronization()]
		public string OperatorNote { get; set; }
		
		/// <summary>
		/// ServerTime
		/// </summary>
		[Synchronization()]
		public DateTime ServerTime { get; set; }

		/// <summary>
		/// Not marked for synchronization, unlike the other fields, but Clone still copies it.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Creates a copy of this VO.
		/// </summary>
		/// <param name="pCloneId">Clone id</param>
		/// <returns>New VO that contains all values from the this instance.</returns>
		public override AtVO Clone(bool pCloneId)
		{
			UpdateRequestVO clone = new UpdateRequestVO();
			if (pCloneId == true)
			{
				clone.Id = this.Id;
			}
			clone.RefBEId = this.RefBEId;
			clone.RefBENo = this.RefBENo;
			clone.RelBE1Id = this.RelBE1Id;
			clone.RelBE1No = this.RelBE1No;
			clone.RelBE2Id = this.RelBE2Id;
			clone.RelBE2No = this.RelBE2No;
			clone.OwnerId = this.OwnerId;
			clone.UpdateRequestType = this.UpdateRequestType;
			clone.Created = this.Created;
			clone.ReqActionKey = this.ReqActionKey;
			clone.DateClosed = this.DateClosed;
			// Copying Closed also sets IsClosed through its setter.
			clone.Closed = this.Closed;
			clone.Status = this.Status;
			clone.Data = this.Data;
			clone.Note = this.Note;
			clone.OperatorNote = this.OperatorNote;
			clone.ServerTime = this.ServerTime;
			clone.Description = Description;
			return clone;
		}
	}
}
