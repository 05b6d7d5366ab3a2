/*
 * Classifies a person type by its TypeKey string. The Is... flags each test for one exact key,
 * IsManager accepts a set of keys, and PersonType maps the key onto PersonTypeEnum. Group is fixed
 * to TypeGroup.Persons and DisplayName shows TypeName.
 */
using System;

namespace TelsaVio.Core.Values
{
	[Serializable()]
	public class PersonTypeVO : TypeVO
	{
		public PersonTypeVO() : base()
		{
		}

		public PersonTypeVO(Guid pId)
		{
			Id = pId;
		}

		public override TypeGroup Group => TypeGroup.Persons;

		/// <summary>
		/// These flags call Equals on TypeKey, which is an exact, case-sensitive match, so TypeKey
		/// must be non-null whenever any of them is read.
		/// </summary>
		public bool IsDoctor => TypeKey.Equals("DOCTOR");
		public bool IsAssistent => TypeKey.Equals("ASSISTENT");
		public bool IsBUManager => TypeKey.Equals("BUM");
		public bool IsKeyAccountManager => TypeKey.Equals("KAM");
		public bool IsCountryManager => TypeKey.Equals("COUNTRYMAN");
		public bool IsProductManager => TypeKey.Equals("PRODUCTMANAGER");
		public bool IsHQ => TypeKey.Equals("HQ");
		public bool IsAdministrative => TypeKey.Equals("ADMINISTRATIVE");
		public bool IsManager
		{
			get
			{
				// Eight keys count as managers. SALESMANAGER has no flag of its own and is
				// recognised only here. A null TypeKey matches no case and yields false.
				switch (TypeKey)
				{
					case "PRODUCTMANAGER":
					case "COUNTRYMAN":
					case "KAM":
					case "BUM":
					case "AREAMANAGER":
					case "DISTRICTMANAGER":
					case "HQ":
					case "SALESMANAGER":
						return true;
					default:
						return false;
				}
			}
		}

		public bool IsRepresentative => TypeKey.Equals("REPRESENTATIVE");

		public bool IsAreaManager => TypeKey.Equals("AREAMANAGER");
		public bool IsDistrictManager => TypeKey.Equals("DISTRICTMANAGER");

		public enum PersonTypeEnum : int
		{
			DEFAULT,
			ADMINISTRATIVE,
			AREAMANAGER,
			ASSISTENT,
			BUM,
			CALLCENTRUM,
			COUNTRYMAN,
			DOCTOR,
			HQ,
			KAM,
			MEDICALADVISOR,
			MIDMEDPERSONNEL,
			PHARMACIST,
			PRODUCTMANAGER,
			REPRESENTATIVE,
			SUPPORTPERSONNEL,
			VET
		}

		public PersonTypeEnum PersonType
		{
			get
			{
				// Unknown or null keys return DEFAULT. DISTRICTMANAGER and SALESMANAGER also fall
				// to DEFAULT because the enum has no member for them, so a district manager reads
				// IsManager true but PersonType DEFAULT.
				switch (TypeKey)
				{
					case "ADMINISTRATIVE":
						return PersonTypeEnum.ADMINISTRATIVE;
					case "AREAMANAGER":
						return PersonTypeEnum.AREAMANAGER;
					case "ASSISTENT":
						return PersonTypeEnum.ASSISTENT;
					case "BUM":
						return PersonTypeEnum.BUM;
					case "CALLCENTRUM":
						return PersonTypeEnum.CALLCENTRUM;
					case "COUNTRYMAN":
						return PersonTypeEnum.COUNTRYMAN;
					case "DOCTOR":
						return PersonTypeEnum.DOCTOR;
					case "HQ":
						return PersonTypeEnum.HQ;
					case "KAM":
						return PersonTypeEnum.KAM;
					case "MEDICALADVISOR":
						return PersonTypeEnum.MEDICALADVISOR;
					case "MIDMEDPERSONNEL":
						return PersonTypeEnum.MIDMEDPERSONNEL;
					case "PHARMACIST":
						return PersonTypeEnum.PHARMACIST;
					case "PRODUCTMANAGER":
						return PersonTypeEnum.PRODUCTMANAGER;
					case "REPRESENTATIVE":
						return PersonTypeEnum.REPRESENTATIVE;
					case "SUPPORTPERSONNEL":
						return PersonTypeEnum.SUPPORTPERSONNEL;
					case "VET":
						return PersonTypeEnum.VET;
					default:
						return PersonTypeEnum.DEFAULT;
				}
			}
		}

		public PersonTypeVO Clone()
		{
			// The base Clone(clone) runs first to copy inherited state, and then TypeName, TypeKey
			// and SortNo are copied onto the new instance.
			PersonTypeVO clone = new PersonTypeVO();
			Clone(clone);
			clone.TypeName = TypeName;
			clone.TypeKey = TypeKey;
			clone.SortNo = SortNo;
			return clone;
		}
		public override string DisplayName => TypeName;
	}
} /*end namespace*/
