/*
 * Settings data: each entry pairs org unit ids with exact idno values and idno ranges stored as
 * integer pairs, and the container class holds a list of such entries.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class BelsatraOrgUnitBrand
    {
        public BelsatraOrgUnitBrand()
        {
            this.OrgUnits = new List<Guid>();
            this.ExactIdnos = new List<int>();
            this.IdnosRanges = new List<Tuple<int, int>>();
        }

        public List<Guid> OrgUnits { get; set; }

        public List<int> ExactIdnos { get; set; }

        public List<Tuple<int, int>> IdnosRanges { get; set; }
    }

    public class BelsatraOrgUnitBrandSettings
    {
        public List<BelsatraOrgUnitBrand> Settings { get; set; }
    }
}
