/*
 * Links a search configuration to an organisational unit and gives that pairing a sort position.
 * Nested comparers order the pairings by Sorder and then by config caption, or treat two pairings
 * as equal by org unit or by config Id for Distinct-style lookups.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class SearchConfigOrgUnitVO : BaseVO
	{
		public class ConfigCaptionComparer : IComparer<SearchConfigOrgUnitVO>
		{
			public int Compare(SearchConfigOrgUnitVO cfg1, SearchConfigOrgUnitVO cfg2)
			{
				// The same reference, including two nulls, compares equal; otherwise a null sorts
				// first.
				if (ReferenceEquals(cfg1, cfg2))
				{
					return 0;
				}
				if (cfg1 == null)
				{
					return -1;
				}
				if (cfg2 == null)
				{
					return 1;
				}
				if (cfg1.Sorder != cfg2.Sorder)
				{
					return cfg1.Sorder.CompareTo(cfg2.Sorder);
				}
				// Ties on Sorder fall back to string.CompareTo, which compares captions with the
				// current culture.
				return cfg1.Config.Caption.CompareTo(cfg2.Config.Caption);
			}
		}

		public class OrgunitComparer : IEqualityComparer<SearchConfigOrgUnitVO>
		{
			/// <summary>
			/// Pairings count as equal when their OrgUnit values are equal, whatever their configs;
			/// OrgUnit must not be null here.
			/// </summary>
			public bool Equals(SearchConfigOrgUnitVO x, SearchConfigOrgUnitVO y)
			{
				return x.OrgUnit.Equals(y.OrgUnit);
			}

			public int GetHashCode(SearchConfigOrgUnitVO obj)
			{
				return obj.OrgUnit.GetHashCode();
			}
		}

		public class ConfigIdComparer : IEqualityComparer<SearchConfigOrgUnitVO>
		{
			/// <summary>
			/// Equality uses only the config's Id, so two pairings for different org units but the
			/// same config count as duplicates.
			/// </summary>
			public bool Equals(SearchConfigOrgUnitVO x, SearchConfigOrgUnitVO y)
			{
				return x.Config.Id.Equals(y.Config.Id);
			}

			public int GetHashCode(SearchConfigOrgUnitVO obj)
			{
				return obj.Config.Id.GetHashCode();
			}
		}

		private OrgUnitVO _orgUnit;

		private SearchConfigVO _config;

		public override string SyncName => "SearchConfigOrgUnit";

		public SearchConfigVO Config
		{
			get
			{
				return _config;
			}
			set
			{
				_config = value;
			}
		}

		public OrgUnitVO OrgUnit
		{
			get
			{
				return _orgUnit;
			}
			set
			{
				_orgUnit = value;
			}
		}

		public int Sorder { get; set; }

		public SearchConfigOrgUnitVO(SearchConfigVO.ConfigKey pCfgKey)
		{
			// Each pairing gets a new SearchConfigVO built from the key.
			Config = new SearchConfigVO(pCfgKey);
		}

		public SearchConfigOrgUnitVO(SearchConfigVO.ConfigKey pCfgKey, List<DynFldGroupVO> pDynFldGroups)
		{
			Config = new SearchConfigVO(pCfgKey, pDynFldGroups);
		}

		public SearchConfigOrgUnitVO(Guid pId)
			: base(pId)
		{
		}

		public SearchConfigOrgUnitVO()
		{
			// Gives the pairing a fresh identity; the Guid constructor passes a given Id to the
			// base class instead.
			Id = Guid.NewGuid();
		}
	}
}
