namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// Dashboard section; never reported as empty.
/// </summary>
public sealed class DashboardSectionViewModel : HomeSectionViewModel
{
    public DashboardSectionViewModel(HomeSectionPlacement placement, string? caption)
        : base(placement, caption)
    {
        // Set once here and never changed, so the dashboard always takes its place, whatever its
        // content.
        IsEmpty = false;
    }
}
