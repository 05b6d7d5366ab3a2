/*
 * Records one change: the affected column, its old and new values as strings, when it changed, the
 * user name and the product name, with ChangeType kept as an int.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Service.Contract.Dto;

public class TransferOrderChangeLogDto : ObjectWithIdDto
{
    public int ChangeType { get; set; }
    public string ColumnName { get; set; }
    public string OldValue { get; set; }
    public string NewValue { get; set; }
    public DateTime Changed { get; set; }
    public string UserName { get; set; }
    public string ProductName { get; set; }
}
