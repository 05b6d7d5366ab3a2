/*
 * Per-brand integer limits read from the warehouse transaction module settings.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Linq;

namespace dalnetix.Core.Values.Warehouse
{
    public class BrandTransactionLimitsModuleSetting : ModuleSettingVO
    {
		public override string SettingsKey => "WHTRAN_BRANDLIMITS_SETTINGS";

		public System.Collections.Generic.Dictionary<Guid, int> BrandLimits {
			// Rebuilt on every read: keys parse as Guids and values as integers, and one malformed
			// entry makes the whole read throw a FormatException.
			get => GetDictionaryValue("brand-limits").ToDictionary(kvp => new Guid(kvp.Key), kvp => int.Parse(kvp.Value));
		}

	}
}
