namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// Wraps the home <see cref="HomeHeaderViewModel"/> as a section, exposed
/// through <see cref="Header"/>.
/// </summary>
public sealed class HeaderSectionViewModel : HomeSectionViewModel
{
    /// <summary>
    /// Uses the base constructor without a caption, unlike the other sections.
    /// </summary>
    public HeaderSectionViewModel(HomeSectionPlacement placement, HomeHeaderViewModel header)
        : base(placement, null)
    {
        Header = header;
    }

    public HomeHeaderViewModel Header { get; }
}
