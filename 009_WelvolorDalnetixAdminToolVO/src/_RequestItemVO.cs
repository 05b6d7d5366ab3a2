/*
 * Abstract serializable base for one item of a request, linking it to a RequestVO and an
 * SqlEntityVO and carrying a referenced Guid with its change date, a Data string and an Order;
 * both constructors are protected, so only derived classes create instances.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _RequestItemVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected RequestVO _Request;
		protected SqlEntityVO _SqlEntity;
		/// <summary>
		/// Both ID_0001 members are nullable, so an item can exist without a referenced Guid or
		/// change date.
		/// </summary>
		protected System.Nullable<Guid> _ID_0001_REF;
		protected System.Nullable<DateTime> _ID_0001_CHANGEDATE;
		protected String _Data;
		/// <summary>
		/// Order is nullable, and nothing here assigns or checks it, so ordering is left to
		/// callers.
		/// </summary>
		protected System.Nullable<Int32> _Order;
		#endregion

		#region Constructors
		protected _RequestItemVO()
		{
		}
		protected _RequestItemVO(System.Nullable<Int32> pId)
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
		public virtual RequestVO Request
		{
			get
			{
				return this._Request;
			}
			set
			{
				this._Request = value;
			}
		}
		public virtual SqlEntityVO SqlEntity
		{
			get
			{
				return this._SqlEntity;
			}
			set
			{
				this._SqlEntity = value;
			}
		}
		public virtual System.Nullable<Guid> ID_0001_REF
		{
			get
			{
				return this._ID_0001_REF;
			}
			set
			{
				this._ID_0001_REF = value;
			}
		}
		public virtual System.Nullable<DateTime> ID_0001_CHANGEDATE
		{
			get
			{
				return this._ID_0001_CHANGEDATE;
			}
			set
			{
				this._ID_0001_CHANGEDATE = value;
			}
		}
		public virtual String Data
		{
			get
			{
				return this._Data;
			}
			set
			{
				this._Data = value;
			}
		}
		public virtual System.Nullable<Int32> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				this._Order = value;
			}
		}
		#endregion
	}
}
