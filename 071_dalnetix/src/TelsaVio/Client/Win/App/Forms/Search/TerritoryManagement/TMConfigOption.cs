/*
 * Pairs a search-config org unit value with its display caption.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
public sealed record TMConfigOption(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigOrgUnitVO Value, string Caption);
