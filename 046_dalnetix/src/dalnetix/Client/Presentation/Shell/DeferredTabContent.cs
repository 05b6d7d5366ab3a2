namespace dalnetix.Client.Presentation.Shell;

/// <summary>
/// What a restored tab is shown instead of its contents until it is first displayed.
/// </summary>
public sealed class DeferredTabContent
{
    /// <summary>
    /// The descriptor is kept so that the tab's contents can be created when it is first shown.
    /// </summary>
    public DeferredTabContent(RestoreDescriptor descriptor)
    {
        Descriptor = descriptor;
    }

    public RestoreDescriptor Descriptor { get; }

    /// <summary>Whether the contents are being created right now.</summary>
    internal bool IsOpening { get; set; }
}
