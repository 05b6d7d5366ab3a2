/*
 * Seven type categories, from person and institution through to issue states and types.
 */
namespace TelsaVio.Client.Win.App.Forms.Controls;

public enum TypeTypeEnum
{
    Person,
    Institution,
    TransferOrder,
    GrossToNetStates,
    GrossToNetTypes,
    IssuesStates,
    IssuesTypes
}
