/*
 * Eight user contexts, starting with User at zero and ending with Message.
 */
namespace TelsaVio.Client.Win.App.Forms.Controls;

public enum UserTypeEnum
{
    User,
    Contract,
    TransferOrder,
    TerritoryManagement,
    GrossToNet,
    Issues,
    Messages,
    Message,
}
