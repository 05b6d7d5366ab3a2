/*
 * Holds discount settings: brutto-level tiers, profile-specific tiers, and a list of state ids.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
	public class GaltevanSKSettings
	{
		public IEnumerable<DiscountByBruttoLevel> DiscountByBruttoLevels { get; set; }
		public IEnumerable<DiscountByBruttoLevelAndProfile> DiscountByBruttoLevelsAndProfiles { get; set; }
		public IEnumerable<Guid> SkippedStatesForCalculator { get; set; }
	}

    /// <summary>
    /// Extends a brutto tier with the profile value and id it applies to.
    /// </summary>
    public class DiscountByBruttoLevelAndProfile : DiscountByBruttoLevel
	{
		public string ProfileValue { get; set; }
		public Guid ProfileId { get; set; }
	}
}
