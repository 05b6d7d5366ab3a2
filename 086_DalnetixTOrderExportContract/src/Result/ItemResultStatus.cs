/*
 * The status of one exported order item; Unknown, being first, is the default value.
 */
namespace Dalnetix.TOrder.Export.Contract.Result;

public enum ItemResultStatus : int
{
    Unknown,

    Success,

    Failed,

    MissingStock
}
