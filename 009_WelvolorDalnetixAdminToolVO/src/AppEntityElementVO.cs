/*
 * Serializable value object holding an element's nullable integer Id, name, object type and order,
 * each a virtual property that reads and writes a protected field directly with no checks.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class AppEntityElementVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _Name;
		protected String _ObjectType;
		protected System.Nullable<Int32> _Order;
		#endregion

		#region Constructors
		public AppEntityElementVO()
		{
		}
		/// <summary>
		/// Sets only Id; Name, ObjectType and Order stay null until assigned, so an instance can
		/// stand for an element known only by its key.
		/// </summary>
		public AppEntityElementVO(System.Nullable<Int32> pId)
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
		public virtual String Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}
		public virtual String ObjectType
		{
			get
			{
				return this._ObjectType;
			}
			set
			{
				this._ObjectType = value;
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
