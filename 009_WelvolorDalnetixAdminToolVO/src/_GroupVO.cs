/*
 * Abstract serializable base for a group record: an integer Id, a name, a nullable Active flag and
 * a note, each a virtual property over a protected field.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _GroupVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _Name;
		/// <summary>
		/// Nullable, so a group's flag is null until set; callers must handle null apart from
		/// false.
		/// </summary>
		protected System.Nullable<Boolean> _Active;
		protected String _Note;
		#endregion

		#region Constructors
		public _GroupVO()
		{
		}
		public _GroupVO(System.Nullable<Int32> pId)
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
		public virtual System.Nullable<Boolean> Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				this._Active = value;
			}
		}
		public virtual String Note
		{
			get
			{
				return this._Note;
			}
			set
			{
				this._Note = value;
			}
		}
		#endregion
	}
}
