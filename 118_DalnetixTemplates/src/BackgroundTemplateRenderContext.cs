/*
 * Render context for work with no incoming request: URL and app id are null, and only the
 * environment name is supplied, read from AppConfiguration.
 */
using PRIVONOR.Configuration;

namespace Dalnetix.Templates;

public class BackgroundTemplateRenderContext : ITemplateRenderContext
{
    public string RequestUrl => null;

    public string AppId => null;

    public string EnvironmentName => AppConfiguration.EnvironmentName;
}
