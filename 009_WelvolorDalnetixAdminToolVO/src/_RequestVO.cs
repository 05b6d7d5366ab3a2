/*
 * Abstract serializable base for a request: the change type and batch are held as object
 * instances, RefEntiry as a nullable Guid, and the rest as auto-properties for display name, note,
 * data, order, validity range, audit fields, flag, user and type.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _RequestVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected ChangeTypeVO _ChangeType;
		protected BatchVO _Batch;
		protected System.Nullable<Guid> _RefEntiry;
		#endregion

		#region Constructors
		public _RequestVO()
		{
		}
		public _RequestVO(System.Nullable<Int32> pId)
		{
			this._Id = pId;
		}
		#endregion

		#region Properties
		public virtual System.Nullable<Int32> Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}
		public virtual ChangeTypeVO ChangeType
		{
			get
			{
				return this._ChangeType;
			}
			set
			{
				this._ChangeType = value;
			}
		}
		/// <summary>
		/// Points at a BatchVO whose Requests list holds RequestVO objects; nothing here keeps the
		/// two sides consistent.
		/// </summary>
		public virtual BatchVO Batch
		{
			get
			{
				return this._Batch;
			}
			set
			{
				this._Batch = value;
			}
		}
		public virtual System.Nullable<Guid> RefEntiry
		{
			get
			{
				return this._RefEntiry;
			}
			set
			{
				this._RefEntiry = value;
			}
		}
		public System.Nullable<DateTime> RefChangeDate { get; set; }
		public string DisplayName { get; set; }
		public System.Nullable<DateTime> DateCreated { get; set; }
		public string Note { get; set; }
		public string Data { get; set; }
		public System.Nullable<Int32> Order { get; set; }
		public System.Nullable<DateTime> ValidFrom { get; set; }
		public System.Nullable<DateTime> ValidTo { get; set; }
		public System.Nullable<DateTime> AddDate { get; set; }
		public string AddUser { get; set; }
		public System.Nullable<DateTime> ChangeDate { get; set; }
		public string ChangeUser { get; set; }
		public string Flag { get; set; }
		public UserVO User { get; set; }
		/// <summary>
		/// Type is a free string, separate from ChangeType and from ChangeTypeVO.Type.
		/// </summary>
		public string Type { get; set; }
		#endregion
	}
}
