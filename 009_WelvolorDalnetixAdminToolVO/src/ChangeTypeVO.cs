/*
 * Change type whose Name is mapped onto RequestChangeType values by the Type property.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable]
	public class ChangeTypeVO : _ChangeTypeVO
	{
		public const string New = "NEW";
		public const string Update = "UPDATE";
		public const string Delete = "DELETE";

		public ChangeTypeVO()
		{
		}

		public ChangeTypeVO(Int32? Id) : base(Id)
		{
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Uppercases Name before comparing it with the constants, so "update" yields Update; a
		/// null or unmatched name yields null.
		/// </summary>
		public RequestChangeType? Type
		{
			get
			{
				if (Name == null)
					return null;
				else if (Name.ToUpper() == New)
					return RequestChangeType.New;
				else if (Name.ToUpper() == Update)
					return RequestChangeType.Update;
				else if (Name.ToUpper() == Delete)
					return RequestChangeType.Delete;
				return null;
			}
		}
	}
}
