/*
 * Names a relation type by Name and Key, and maps Key onto RelTypeEnum through reltypFromDb each
 * time Enum is read. DisplayName shows the key, and Clone copies Id, the base state, Name and Key.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class RelTypeVO : BaseVO
	{
		private string _name = "";
		private string _key = "";

		public RelTypeVO() : base()
		{
		}

		public RelTypeVO(Guid pId)
		{
			Id = pId;
		}

		/// <summary>
		/// Backed by a byte. Each member except DEFAULT matches a key string handled in
		/// reltypFromDb.
		/// </summary>
		public enum RelTypeEnum : byte
		{
			DEFAULT,
			REPMANAGER,
			PREMISESADDR,
	        ACHAINPROVIDERBMEMBE,
			MAILADDR,
			ORGUNITLOC,
			GEOUNITLOC,
			CCALLOC,
			BUALLOC,
			AORGUNITBCOSIGNATOR,
            GEOUNITOWNER
        }

		[IncludeInVOCompare]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		[IncludeInVOCompare]
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		public RelTypeEnum Enum
		{
			get
			{
				return reltypFromDb(_key);
			}
		}

		private RelTypeEnum reltypFromDb(string pStr)
		{
			// Exact, case-sensitive match; any other key, including null, matches no case and
			// falls through to DEFAULT.
			switch (pStr)
			{
				case "PREMISESADDR":
					return RelTypeEnum.PREMISESADDR;
				case "CCALLOC":
					return RelTypeEnum.CCALLOC;
				case "REPMANAGER":
					return RelTypeEnum.REPMANAGER;
				case "ACHAINPROVIDERBMEMBE":
					return RelTypeEnum.ACHAINPROVIDERBMEMBE;
				case "ORGUNITLOC":
					return RelTypeEnum.ORGUNITLOC;
				case "BUALLOC":
					return RelTypeEnum.BUALLOC;
				case "GEOUNITLOC":
					return RelTypeEnum.GEOUNITLOC;
				case "MAILADDR":
					return RelTypeEnum.MAILADDR;
				case "AORGUNITBCOSIGNATOR":
					return RelTypeEnum.AORGUNITBCOSIGNATOR;
				case "GEOUNITOWNER":
				return RelTypeEnum.GEOUNITOWNER;
			}

			return RelTypeEnum.DEFAULT;
		}

		/// <summary>
		/// string.Format turns a null key into an empty string instead of null.
		/// </summary>
		public override string DisplayName => string.Format("{0}", _key);

		public RelTypeVO Clone()
		{
			// The constructor already sets Id; base.Clone then copies the inherited state before
			// Name and Key are copied.
			RelTypeVO clone = new RelTypeVO(this.Id);
			base.Clone(clone);
			clone.Name = Name;
			clone.Key = Key;
			return clone;
		}
	}
} /*end namespace*/
