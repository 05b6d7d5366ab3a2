/*
 * Enumerates nine date kinds a control can work with, starting with Visit at zero.
 */
namespace TelsaVio.Client.Win.App.Forms.Controls;

public enum DateTypeEnum
{
    Visit,
    Signed,
    SignedOrPaid,
    Paid,
    TransferOrder,
    SalesData,
    Date,
    IssueCreatedDate,
    Messages,
}
