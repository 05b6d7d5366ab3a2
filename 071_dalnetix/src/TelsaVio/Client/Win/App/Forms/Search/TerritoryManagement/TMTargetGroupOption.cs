/*
 * Pairs a dynamic-field item value with its display name.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
public sealed record TMTargetGroupOption(TelsaVio.Core.Values.DynFldItemVO Value, string Name);
