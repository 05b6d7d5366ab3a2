/*
 * Exposes read-only request URL, application id and environment name values.
 */
namespace Dalnetix.Templates
{
    public interface ITemplateRenderContext
    {
        public string RequestUrl { get; }
        public string AppId { get; }
        public string EnvironmentName { get; }
    }
}
