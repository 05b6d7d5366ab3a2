/*
 * Plain data holder for one product mix highlight: a name, a period and a list of product ids.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder;

public class ProductMixHighlight
{
    public string Name { get; set; }
    public PeriodVO Period { get; set; }
    public List<Guid> Products { get; set; }
}
