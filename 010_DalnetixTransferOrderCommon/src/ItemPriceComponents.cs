/*
 * Settings containers for price calculation: column names, VAT rates keyed by string, and tiered
 * values, each with a lower bound, an optional upper bound, a rate and a fixed starting amount.
 */
using System.Collections.Generic;


namespace Dalnetix.TransferOrder.Common
{
    public class ItemPriceSettings
    {
        public List<string> ColsNames { get; set; }

        public List<KeyValuePair<string, decimal>> VatLevels { get; set; }

        public List<ValuesByLevel> ValuesByLevel { get; set; }
    }

    public class ValuesByLevel
    {
        public string Key { get; set; }

        public decimal LevelFrom { get; set; }

        public decimal? LevelTo { get; set; }

        public decimal Rate { get; set; }

        public decimal StartingFix { get; set; }
    }
}
