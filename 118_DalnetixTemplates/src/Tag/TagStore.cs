/*
 * Thin wrapper that returns the tag settings list from the injected provider on each Load call,
 * for the tag engine to index.
 */
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using System.Collections.Generic;

namespace Dalnetix.Templates.Tag;

public class TagStore
{
    private ISettingsProvider<List<TagSettings>> _settingsProvider;

    public TagStore(ISettingsProvider<List<TagSettings>> settingsProvider)
    {
        _settingsProvider = settingsProvider;
    }

    public List<TagSettings> Load()
    {
        return _settingsProvider.Settings;
    }
}
