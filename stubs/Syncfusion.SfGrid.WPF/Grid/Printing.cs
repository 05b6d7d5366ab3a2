// Stand-in for Syncfusion's WPF grid printing (Syncfusion.UI.Xaml.Grid.PrintSettings, SfDataGrid.ShowPrintPreview):
// the page settings a screen gives, and printing the grid as shown through the WPF print dialog.
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Grid;

public class PrintSettings
{
    public PrintOrientation PrintPageOrientation { get; set; } = PrintOrientation.Portrait;

    /// <summary>The grid is scaled down to the page width when it is wider.</summary>
    public bool AllowColumnWidthFitToPrintPage { get; set; }
}

public partial class SfDataGrid
{
    public PrintSettings PrintSettings { get; set; } = new();

    /// <summary>Asks for a printer (with the page orientation set) and prints the grid as it is shown.</summary>
    public void ShowPrintPreview()
    {
        var dialog = new PrintDialog();
        dialog.PrintTicket.PageOrientation = PrintSettings.PrintPageOrientation == PrintOrientation.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
        if (dialog.ShowDialog() != true)
        {
            return;
        }
        var width = ActualWidth;
        var scale = PrintSettings.AllowColumnWidthFitToPrintPage && width > dialog.PrintableAreaWidth && width > 0 ? dialog.PrintableAreaWidth / width : 1;
        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
            context.PushTransform(new ScaleTransform(scale, scale));
            context.DrawRectangle(new VisualBrush(this), null, new Rect(new Point(), new Size(width, ActualHeight)));
        }
        dialog.PrintVisual(visual, string.IsNullOrEmpty(Name) ? "Grid" : Name);
    }
}
