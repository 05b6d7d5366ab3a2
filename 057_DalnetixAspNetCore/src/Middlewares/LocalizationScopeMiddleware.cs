/*
 * Wraps the rest of the pipeline in a localization scope built from the global localization switch
 * and the culture current when this middleware runs. The using block disposes the scope even when
 * a later component throws.
 */
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.ET;
using Microsoft.AspNetCore.Http;
using Dalnetix.Core;
using Dalnetix.Core.Localization;

namespace Dalnetix.AspNetCore.Middlewares
{
    public class LocalizationScopeMiddleware
    {
        private readonly RequestDelegate _next;

        public LocalizationScopeMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            var enableTranslator = SysInfoTable.LOCALIZATION_ENABLED;
            var cultureInfo = Dalnetix.Core.CultureHelper.CultureProvider.CurrentCulture;
            using (BaseLocalizationScopeFactory.Factory.CreateScope(enableTranslator, cultureInfo))
            {
                await _next(context);
            }
        }
    }
}
