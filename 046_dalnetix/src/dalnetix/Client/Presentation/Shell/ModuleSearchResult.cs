namespace dalnetix.Client.Presentation.Shell;

/// <summary>One match of the module search: the menu entry and the group it was found in.</summary>
public sealed record ModuleSearchResult(string? Group, NavItemViewModel Item);
