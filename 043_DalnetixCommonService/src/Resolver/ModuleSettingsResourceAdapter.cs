/*
 * Supplies resolver configuration text from a string-typed settings provider, which must be
 * assigned before GetAsString is called.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Core;

namespace Dalnetix.Common.Service.Resolver
{
    public class ModuleSettingsResourceAdapter : IConfigurationAdapter
    {
        public BaseSettingsProvider<string> Settings { get; set; }
        
        public string GetAsString()
        {
            return this.Settings.Settings;
        }
    }
}
