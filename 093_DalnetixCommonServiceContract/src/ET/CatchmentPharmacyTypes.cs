/*
 * Exposes six catchment relation types as static properties. Each property looks up its entry in
 * ET by a fixed key on first access, then caches it in a static field for the life of the process.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
	public class CatchmentPharmacyTypes : DramerexTypeEnumerationTable<CatchmentPharmacyTypes>
	{
		private static DramerexTypeDto _pharmacyDoctor;
		private static DramerexTypeDto _cooperatingPharmacy;
		private static DramerexTypeDto _recommendedPerson;
		private static DramerexTypeDto _cooperatingDoctor;
		private static DramerexTypeDto _patient;
		private static DramerexTypeDto _replacedBy;

		public static DramerexTypeDto PharmacyDoctor
		{
			get
			{
				// A null lookup result leaves the field null, so the lookup repeats on every
				// access until an entry is found. Once cached, an entry is never refreshed.
				if (_pharmacyDoctor == null)
				{
					_pharmacyDoctor = ET["PHARMACY_DOCTOR"];
				}

				return _pharmacyDoctor;
			}
		}

		public static DramerexTypeDto CooperatingDoctor
		{
			get
			{
				if (_cooperatingDoctor == null)
				{
					_cooperatingDoctor = ET["COOPERATING_DOCTOR"];
				}

				return _cooperatingDoctor;
			}
		}

		public static DramerexTypeDto CooperatingPharmacy
		{
			get
			{
				if (_cooperatingPharmacy == null)
				{
					_cooperatingPharmacy = ET["COOPERATING_PHARMACY"];
				}

				return _cooperatingPharmacy;
			}
		}

		public static DramerexTypeDto RecommendedPerson
		{
			get
			{
				if (_recommendedPerson == null)
				{
					_recommendedPerson = ET["RECOMMENDED_PERSON"];
				}

				return _recommendedPerson;
			}
		}

		public static DramerexTypeDto Patient
		{
			get
			{
				if (_patient == null)
				{
					// Property names and keys differ here: Patient reads COOPERATING_PATIENT, and
					// ReplacedByCooperative below reads REPLACED_BY.
					_patient = ET["COOPERATING_PATIENT"];
				}

				return _patient;
			}
		}

		public static DramerexTypeDto ReplacedByCooperative
		{
			get
			{
				if (_replacedBy == null)
				{
					_replacedBy = ET["REPLACED_BY"];
				}

				return _replacedBy;
			}
		}
	}
}
