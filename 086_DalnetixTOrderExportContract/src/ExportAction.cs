/*
 * Lists the export workflow steps; GenericOrderHandler.MapAction turns each step into the action
 * id that transitions carry.
 */
namespace Dalnetix.TOrder.Export.Contract;

public enum ExportAction
{
    None,
    StartExportToDistributor,
    ExportToDistributor,
    CheckDistributor,
    FailedOrder,
    AppError,
    FailAuto,
    AutoOrder,
    StopOrdering,
    Splitted,
    RejectVoucher,
    ToClosed,
}
