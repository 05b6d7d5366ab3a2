using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Serilog;
using welvolor.dalnetix.Client.Win.Base.Themes;
using welvolor.dalnetix.Shared;
using welvolor.Common.Utils;
using dalnetix.Client.Presentation.HomePage;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace TelsaVio.Client.Win.App.Forms.HomePage;

/// <summary>
/// Home page view. It arranges the configured sections in a grid.
/// </summary>
public partial class HomePageView : UserControl
{
    private const string CustomerLogoResource = "TelsaVio.Client.Win.Base.Forms.AboutFRM.logoCustomer";
    private const double LinksMinHeight = 132;

    /// <summary>
    /// Home page view.
    /// </summary>
    public HomePageView()
    {
        InitializeComponent();

        string[] resourceFolders = null;
        System.Drawing.Image customerLogo = null;
        try
        {
            resourceFolders = TelsaVio.Config.ClientWinCFG.ResourceAssemblyFolders;
            customerLogo = welvolor.Common.Utils.WinFormStyleHelper.Instance.GetResource<System.Drawing.Image>(CustomerLogoResource, "Image");
        }
        catch (Exception e)
        {
            // The brand defaults below still let the page render
            Log.Warning(e, "Unable to read the customer resources of the home page");
        }

        Resources.MergedDictionaries.Add(CustomerBrand.Get(resourceFolders));
        Resources["Brand.Logo"] = WpfStyleHelper.ToImageSource(customerLogo);
    }

    /// <summary>The home page view model.</summary>
    public dalnetix.Client.Presentation.HomePage.HomePageViewModel ViewModel => DataContext as dalnetix.Client.Presentation.HomePage.HomePageViewModel;

    /// <summary>
    /// Binds the home page view model in the child and shows it.
    /// </summary>
    /// <param name="viewModel">The home page view model.</param>
    /// <param name="confirmMandatory">Shows the mandatory messages (the host is visible at that point).</param>
    public async Task ShowAsync(dalnetix.Client.Presentation.HomePage.HomePageViewModel viewModel, Func<IReadOnlyList<HomeMessage>, Task> confirmMandatory)
    {
        DataContext = viewModel;
        BuildGrid(viewModel);
        viewModel.ConfirmMandatoryMessages.RegisterHandler(async interaction =>
        {
            // Let the first meaningful frame paint before other homepage owners start their own async work
            await Task.Delay(250);
            await confirmMandatory(interaction.Input);
            interaction.SetOutput(System.Reactive.Unit.Default);
        });
        await viewModel.LoadAsync();
    }

    private void BuildGrid(dalnetix.Client.Presentation.HomePage.HomePageViewModel viewModel)
    {
        HomeLayout layout = viewModel.Layout;
        layoutGrid.Children.Clear();
        layoutGrid.ColumnDefinitions.Clear();
        layoutGrid.RowDefinitions.Clear();
        // An empty column or row list falls back to one star-sized track, so the grid always has
        // at least one column and one row and the clamps below never get a negative upper bound.
        foreach (HomeSize column in layout.Columns.DefaultIfEmpty(HomeSize.Percent(100)))
        {
            layoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ToGridLength(column) });
        }
        foreach (HomeSize row in layout.Rows.DefaultIfEmpty(HomeSize.Percent(100)))
        {
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = ToGridLength(row) });
        }
        int columns = layoutGrid.ColumnDefinitions.Count;
        int rows = layoutGrid.RowDefinitions.Count;
        foreach (HomeSectionViewModel section in viewModel.Sections)
        {
            HomeSectionPlacement placement = section.Placement;
            // Placements outside the grid are pulled onto the last row or column rather than
            // dropped.
            int row = Math.Clamp(placement.Row, 0, rows - 1);
            int column = Math.Clamp(placement.Column, 0, columns - 1);
            ContentControl control = new ContentControl { Content = section, Focusable = false };
            Grid.SetRow(control, row);
            Grid.SetColumn(control, column);
            // The span is clamped to what is left from the start cell, e.g. row 2 of 4 rows allows
            // a span of at most 2.
            Grid.SetRowSpan(control, Math.Clamp(placement.RowSpan, 1, rows - row));
            Grid.SetColumnSpan(control, Math.Clamp(placement.ColumnSpan, 1, columns - column));
            layoutGrid.Children.Add(control);
            // The cards keep their own height below and the row grows with them
            if (section is LinksSectionViewModel && Grid.GetRowSpan(control) == 1)
            {
                // Only single-row links sections raise the minimum; Math.Max keeps a larger
                // minimum already set by another section in the same row.
                layoutGrid.RowDefinitions[row].MinHeight = Math.Max(layoutGrid.RowDefinitions[row].MinHeight, LinksMinHeight);
            }
        }
    }

    private static GridLength ToGridLength(HomeSize size)
    {
        return size.Unit switch
        {
            HomeSizeUnit.Absolute => new GridLength(size.Value),
            HomeSizeUnit.Percent => new GridLength(Math.Max(size.Value, 0.1), GridUnitType.Star),
            _ => GridLength.Auto
        };
    }

    private async void Dashboard_Loaded(object sender, RoutedEventArgs e)
    {
        // The template can be loaded more than once; the flag makes the dashboard get created and
        // hosted only once per view.
        if (_dashboardLoaded || sender is not Border host)
        {
            return;
        }
        _dashboardLoaded = true;
        try
        {
            HomeDashboard dashboard = await HomeDashboard.CreateAsync();
            // A null dashboard leaves the placeholder border empty.
            if (dashboard == null)
            {
                return;
            }
            host.Child = new WindowsFormsHost { Child = dashboard.Control };
            // The first data query begins after the WPF placeholder and host have been composed in the popup
            await dashboard.LoadAsync();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "Unable to load the home page dashboard");
        }
    }

    private static readonly ILogger Log = Serilog.Log.ForContext<HomePageView>();
    private bool _dashboardLoaded;
}
