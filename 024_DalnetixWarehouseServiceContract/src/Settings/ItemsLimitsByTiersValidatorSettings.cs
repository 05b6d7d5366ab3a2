/*
 * Limit settings with separate profile ids and limit lists for persons and institutions; each
 * limit pairs a profile value string with an integer maximum amount.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Warehouse.Service.Contract.Settings
{
    public class ItemsLimitsByTiersValidatorSettings
    {
        public Guid PersonProfileId { get; set; }
        public Guid InstitutionProfileId { get; set; }

        /// <summary>
        /// The constructor sets nothing, so both lists start null until assigned.
        /// </summary>
        public IList<ItemLimitsForProfileValue> PersonLimits { get; set; }
        public IList<ItemLimitsForProfileValue> InstitutionLimits { get; set; }

        public ItemsLimitsByTiersValidatorSettings()
        {
        }
    }

    public class ItemLimitsForProfileValue
    {
        public string ProfileValue { get; set; }
        /// <summary>
        /// An int, while amounts on transaction and inventory items are decimal.
        /// </summary>
        public int MaxAmount { get; set; }

        public ItemLimitsForProfileValue()
        {
        }
    }
}
