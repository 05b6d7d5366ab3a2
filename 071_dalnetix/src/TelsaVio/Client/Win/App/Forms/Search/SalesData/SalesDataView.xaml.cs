using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Themes;
using dalnetix.Client.Presentation.SalesData;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using Dalnetix.WinClient.DataCheck.Value;
using Serilog;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelsaVio.Client.Win.App.Forms.Search.SalesData;

/// <summary>The Sales Data search page: the parameters pane and the grid it feeds.</summary>
public partial class SalesDataView : UserControl
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SalesDataView>();

    public SalesDataView()
    {
        InitializeComponent();
        // customer branding resource dictionaries
        string[] customerFolders = null;
        // Unreadable customer folders are logged and the branding lookup gets null instead, so the
        // page still opens.
        try
        {
            customerFolders = ClientWinCFG.ResourceAssemblyFolders;
        }
        catch (Exception exception)
        {
            Log.Warning(exception, "Unable to read the customer resources of the sales data page");
        }

        // The branding dictionary is merged after InitializeComponent, so its resources take
        // precedence over those of the same name declared earlier.
        Resources.MergedDictionaries.Add(CustomerBrand.Get(customerFolders));
        frame.Icon = dalnetix.Client.Smart.Shared.ModuleIcon.Get(ImageListFRM.Icons.SD);
    }

    /// <summary>The page behind the view.</summary>
    public SalesDataPage Page => DataContext as SalesDataPage;

    /// <summary>Binds a created page to the view.</summary>
    public void Show(SalesDataPage page) => DataContext = page;

    /// <summary>Shows the legacy header in the frame.</summary>
    public void ShowLegacyHeader(System.Windows.Forms.Control header) => frame.LegacyHeader = header;

    /// <summary>Closes the target group popup once a selection is made.</summary>
    private void TargetGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only added items close the popup, so a change that just clears the selection leaves it
        // open.
        if (e.AddedItems.Count > 0)
        {
            tgPopup.IsOpen = false;
        }
    }

    /// <summary>Runs the data check on the current filter.</summary>
    private void DataCheck_Click(object sender, RoutedEventArgs e) => Page?.RunDataCheck();
}

/// <summary>Maps a data check status to the Segoe MDL2 glyph the toolbar renders.</summary>
public sealed class DataCheckGlyphConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is DataCheckStatus status
            ? status switch
            {
                DataCheckStatus.Loading or DataCheckStatus.Running or DataCheckStatus.Cancelling
                    => "\uE783",
                DataCheckStatus.Enabled or DataCheckStatus.EnabledWarning
                    or DataCheckStatus.Cancelled or DataCheckStatus.Closed
                    => "\uE895",
                DataCheckStatus.ConnectionError => "\uE930",
                _ => "\uE9CE",
            }
            : "\uE9CE";

    /// <summary>
    /// These converters are one-way; a two-way binding on them would throw.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}

/// <summary>Renders the stored HTML of a formatted text as plain cell text.</summary>
public sealed class PlainTextConverter : IValueConverter
{
    /// <summary>
    /// Non-string values become null through the cast, and PlainText returns null for empty input.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        SalesDataPage.PlainText(value as string);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
