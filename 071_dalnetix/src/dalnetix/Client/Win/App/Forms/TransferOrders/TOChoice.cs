/*
 * Immutable record pairing an Id and Name with an optional untyped Value.
 */
namespace dalnetix.Client.Win.App.Forms.TransferOrders;

public sealed record TOChoice(Guid Id, string Name, object? Value)
{
}
