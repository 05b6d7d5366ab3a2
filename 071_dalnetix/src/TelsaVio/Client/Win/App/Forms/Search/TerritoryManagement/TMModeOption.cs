/*
 * Pairs a TMMode value with its display name.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
public sealed record TMModeOption(TMMode Mode, string Name);
