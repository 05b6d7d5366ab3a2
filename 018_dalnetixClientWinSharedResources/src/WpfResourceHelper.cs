/*
 * Builds the pack URI of the shared WPF resource dictionary, choosing the extended variant when
 * the client config flag is set and falling back to the plain one if reading that flag throws.
 */
using System;
using TelsaVio.Config;
using Serilog;

namespace dalnetix.Client.Win.SharedResources;

public static class WpfResourceHelper
{
    /// <summary>
    /// {0} takes the dictionary name, so "Resources" yields .../component/Resources.xaml.
    /// </summary>
    private const string ResourceTemplate = "pack://application:,,,/dalnetix.Client.Win.SharedResources;component/{0}.xaml";
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WpfResourceHelper));

    public static Uri SharedResourcesUri
    {
        get
        {
            string resourceString;
            try
            {
                resourceString = ClientWinCFG.UseExtendedImageLists ? "ResourcesExtended" : "Resources";
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't load graphic resources");
                resourceString = "Resources";
            }

            return new Uri(string.Format(ResourceTemplate, resourceString), UriKind.RelativeOrAbsolute);
        }
    }
}
