/*
 * Lists two contract choices, Type and State, with Type as the zero default.
 */
namespace TelsaVio.Client.Win.App.Controls.Finance.Contract;

public enum ContractTypeEnum
{
    Type,
    State
}
