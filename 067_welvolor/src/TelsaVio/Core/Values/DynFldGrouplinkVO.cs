/*
 * Links a DynFldGroupVO to a LinkBEKey string and a ValueId Guid.
 */
using System;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
	public class DynFldGrouplinkVO : BaseVO
	{
		private DynFldGroupVO _group;
		/// <summary>
		/// ValueId stays Guid.Empty when the parameterless or two-argument constructor is used.
		/// </summary>
		private Guid _valueId = Guid.Empty;
		private String _linkBEKey = String.Empty;

		public DynFldGrouplinkVO()
		{
		}

		public DynFldGrouplinkVO(DynFldGroupVO pGroup, String linkBEKey)
		{
			this._group = pGroup;
			this._linkBEKey = linkBEKey;
		}

		/// <summary>
		/// The constructors assign fields directly, so construction makes no UpdateDirty call.
		/// </summary>
		public DynFldGrouplinkVO(DynFldGroupVO pGroup, String linkBEKey, Guid id)
		{
			this._group = pGroup;
			this._linkBEKey = linkBEKey;
			this._valueId = id;
		}

		/// <summary>
		/// Only ValueId goes through UpdateDirty; changing Group or LinkBEKey does not.
		/// </summary>
		public Guid ValueId
		{
			get { return this._valueId; }
			set
			{
				this.UpdateDirty(this._valueId, value);
				this._valueId = value;
			}
		}

		public DynFldGroupVO Group
		{
			get { return this._group; }
			set { this._group = value; }
		}

		public String LinkBEKey
		{
			get { return this._linkBEKey; }
			set { this._linkBEKey = value; }
		}
	}
}
