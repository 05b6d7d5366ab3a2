using System.Collections.Generic;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// One line of the System Info panel. <see cref="IsWarning"/> marks a line shown as a warning.
    /// </summary>
    public sealed record SystemInfoLine(string Text, bool IsWarning = false);

    /// <summary>
    /// Named group of System Info lines - a title over <see cref="Lines"/>.
    /// </summary>
    public sealed record SystemInfoGroup(string Title, IReadOnlyList<SystemInfoLine> Lines);
}
