/*
 * Resolves the configured IPublicRegistry implementation from the service locator, using the
 * PublicRegistryObject setting as its key. Get returns null when the settings or the key are
 * missing. It also returns null when the locator throws, after logging the error, so callers must
 * handle having no registry.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;
using Dalnetix.UpdateRequest.Service.Settings;
using Serilog;

namespace Dalnetix.UpdateRequest.Service.PublicRegistry;

public class PublicRegistryFactory
{
    private readonly UrSettingsProvider _settingsProvider;
    private static readonly ILogger Log = Serilog.Log.ForContext<PublicRegistryFactory>();

    public PublicRegistryFactory(UrSettingsProvider settingsProvider)
    {
        _settingsProvider = settingsProvider;
    }

    public IPublicRegistry? Get()
    {
        var id = _settingsProvider.Settings?.PublicRegistryObject;

        if (string.IsNullOrEmpty(id))
        {
            return default;
        }
        try
        {
            return Locator.Get<IPublicRegistry>(id);
        }
        catch (Exception e)
        {
            Log.Error(e, "Unable to retrieve object");
        }

        return default;
    }
}
