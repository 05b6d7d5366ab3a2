/*
 * Byte-backed enum of grid views, with Unknown as the zero default value.
 */
using TelsaVio.Client.Win.App.Controls.SalesData;

namespace TelsaVio.Client.Win.App.Controls.SalesData;

public enum GridCTRLView : byte
{
    Unknown,
    Chart,
    Grid,
    PivotTable
}
