/*
 * Immutable pair of a color string and a text string, compared by value.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

public sealed record LastVisitRange(string Color, string Text);
