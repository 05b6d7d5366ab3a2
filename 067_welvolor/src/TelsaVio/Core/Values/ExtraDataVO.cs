
/*
 * Stores a key, an identifier string and a data string for an owning value object, synchronised
 * under the name "ExtraData". None of the setters calls UpdateDirty.
 */
using TelsaVio.Core.Values;

using System;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Value object for extra data
	/// </summary>
	public class ExtraDataVO : BaseVO
	{
		#region Overides
		public override string SyncName
		{
			get
			{
				return "ExtraData";
			}
		}
		#endregion

		#region Constructors

		public ExtraDataVO()
		{
		}

		public ExtraDataVO(Guid pId)
		{
			Id = pId;
		}

		#endregion

		#region Properties

		public string Key
		{
			get { return _key; }
			set
			{
				_key = value;
			}
		}

		public string IdNo1
		{
			get { return _idNo1; }
			set
			{
				_idNo1 = value;
			}
		}

		public string Data
		{
			get { return _data; }
			set
			{
				_data = value;
			}
		}

		#endregion

		private string _key = "";
		private string _idNo1 = "";
		private string _data = "";

		public IValueObject Owner { get; set; }

		/// <summary>
		/// Copies onto the given instance after base.Clone; Owner is copied by reference, so both
		/// objects share the same owner.
		/// </summary>
		public void Clone(ExtraDataVO data)
		{
			base.Clone(data);

			data.Data = Data;
			data.IdNo1 = IdNo1;
			data.Key = Key;
			data.Owner = Owner;
		}
	}
}
