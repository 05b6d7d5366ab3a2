using System.Windows.Media;
using Brush = System.Windows.Media.Brush;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

/// <summary>
/// Represents a legend item containing a color and text.
/// </summary>
/// <param name="Color">The color of the legend item.</param>
/// <param name="Text">The text of the legend item.</param>
public sealed record LegendItem(Brush Color, string Text);
