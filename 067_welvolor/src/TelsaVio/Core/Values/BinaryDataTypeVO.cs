/*
 * Type entry for binary data whose Group is always BinaryData.
 */
using System;


namespace TelsaVio.Core.Values
{
	public class BinaryDataTypeVO : TypeVO
	{
		public BinaryDataTypeVO()
		{
		}

		public BinaryDataTypeVO(Guid pId)
		{
			base.Id = pId;
		}

		public override TypeVO.TypeGroup Group
		{
			get { return TypeVO.TypeGroup.BinaryData; }
		}

		/// <summary>
		/// The copy uses the parameterless constructor, so Id reaches it only through base.Clone;
		/// name, key and sort number are copied explicitly.
		/// </summary>
		public BinaryDataTypeVO Clone()
		{
			var v = new BinaryDataTypeVO();
			base.Clone(v);
			v.TypeName = this.TypeName;
			v.TypeKey = this.TypeKey;
			v.SortNo = this.SortNo;
			return v;
		}
	}
}
