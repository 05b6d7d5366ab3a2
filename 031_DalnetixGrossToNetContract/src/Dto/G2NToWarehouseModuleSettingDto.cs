/*
 * Holds one dictionary keyed by Guid, so each key maps to exactly one Guid.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NToWarehouseModuleSettingDto
    {
        public Dictionary<Guid, Guid> WarehouseProductToG2NProduct { get; set; }
    }
}
