/*
 * Lists the three kinds of warehouse summary a caller can choose: balance, income or outcome.
 */
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Core;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;

namespace dalnetix.Core.Objects.Warehouse
{
	public enum WarehouseSummaryType
	{
		Balance,
		Income,
		Outcome
	}
}
