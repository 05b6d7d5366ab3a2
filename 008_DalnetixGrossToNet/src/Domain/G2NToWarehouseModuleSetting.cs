/*
 * Exposes the settings stored under G2N_TO_WAREHOUSE_SETTINGS, currently a single map from
 * warehouse product ids to G2N product ids.
 */
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NToWarehouseModuleSetting : ModuleSetting
    {
        public override string SettingsKey => "G2N_TO_WAREHOUSE_SETTINGS";


        public G2NToWarehouseModuleSetting(ModuleSetting ms) : base(ms) { }

        public Dictionary<Guid, Guid> WarehouseProductToG2NProduct
        {
            get
            {
                // Both the keys and the values go through Guid.Parse, so any malformed entry
                // throws FormatException and no map is returned. A new dictionary is built on
                // every access.
                return GetDictionaryValue("warehouse-product-to-g2n-product").ToDictionary(x => Guid.Parse(x.Key), x => Guid.Parse(x.Value));
            }
        }
    }
}
