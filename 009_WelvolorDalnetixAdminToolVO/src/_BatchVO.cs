/*
 * Abstract serializable base for a batch: Id and AddUser are virtual properties over protected
 * fields, while the status Id, name, note, audit dates, validity range, flag, schedule,
 * application and propagation dates and the request count are auto-properties.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _BatchVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _AddUser;
		#endregion

		#region Constructors
		public _BatchVO()
		{
		}
		public _BatchVO(System.Nullable<Int32> pId)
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
		public System.Nullable<int> BatchStatusId { get; set; }
		public string Name { get; set; }
		public string Note { get; set; }
		public System.Nullable<DateTime> AddDate { get; set; }
		public virtual String AddUser
		{
			get
			{
				return this._AddUser;
			}
			set
			{
				this._AddUser = value;
			}
		}
		public System.Nullable<DateTime> ChangeDate { get; set; }
		public string ChangeUser { get; set; }
		public System.Nullable<DateTime> ValidFrom { get; set; }
		public System.Nullable<DateTime> ValidTo { get; set; }
		public string Flag { get; set; }
		public System.Nullable<DateTime> ScheduleDate { get; set; }
		public System.Nullable<DateTime> ApplicationDate { get; set; }
		public System.Nullable<DateTime> PropagationDate { get; set; }
		/// <summary>
		/// A plain int, so it starts at 0 rather than null, and nothing here ties it to an actual
		/// list of requests.
		/// </summary>
		public int RequestCount { get; set; }
		#endregion
	}
}
