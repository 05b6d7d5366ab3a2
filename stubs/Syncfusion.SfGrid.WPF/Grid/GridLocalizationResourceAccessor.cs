// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid.GridLocalizationResourceAccessor): the
// resource manager the grid takes its texts from; the client replaces it with its translations.
using System.Globalization;
using System.Resources;

namespace Syncfusion.UI.Xaml.Grid;

public class GridLocalizationResourceAccessor
{
    public static readonly GridLocalizationResourceAccessor Instance = new();

    private ResourceManager _resources;

    /// <summary>Source of the grid's texts; by default the grid's own English ones.</summary>
    public ResourceManager Resources
    {
        get => _resources ??= new ResourceManager("Syncfusion.UI.Xaml.Grid.Resources.Syncfusion.SfGrid.Wpf", typeof(SfDataGrid).Assembly);
        set => _resources = value;
    }

    /// <summary>The text of a name for the current UI culture, the name itself when there is none.</summary>
    public string GetLocalizedString(string name)
    {
        try
        {
            return Resources.GetString(name, CultureInfo.CurrentUICulture) ?? name;
        }
        catch (MissingManifestResourceException)
        {
            return name;
        }
    }
}
