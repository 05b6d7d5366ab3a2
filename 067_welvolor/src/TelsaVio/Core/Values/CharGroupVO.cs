/*
 * Holds a named group of characters with a description and an IsRegularExpression flag that
 * defaults to true.
 */
using System;

namespace TelsaVio.Core.Values
{
	[Serializable]
	public class CharGroupVO : BaseVO
	{
		private String _name = "";
		private String _desc = "";
		private String _characters = "";
		private bool _isRegularExpression = true;
		#region Constructors
		public CharGroupVO()
		{
		}

		public CharGroupVO(Guid pId)
		{
			this.Id = pId;
		}
		#endregion

		public string Name
		{
			get { return _name; }
			set { this._name = value; }
		}
		public string Description
		{
			get
			{
				// A null or empty description falls back to Name, so the getter can differ from
				// the value last set: setting "" and then reading gives Name.
				if (String.IsNullOrEmpty(this._desc))
				{
					return this._name;
				}
				else
				{
					return this._desc;
				}
			}
			set { this._desc = value; }
		}
		public String Characters
		{
			get { return _characters; }
			set { _characters = value; }
		}
		public bool IsRegularExpression
		{
			get { return this._isRegularExpression; }
			set { this._isRegularExpression = value; }
		}
	}
}
