/*
 * Returns the ITimeZoneConverter registered in the service locator each time it is read.
 */
using Dalnetix.Core;

namespace WebClient.Core.Core.TimeZone;

public class WebTimeZoneConverterFactory : BaseTimeZoneConverterFactory
{
    public override ITimeZoneConverter CurrentConverter 
        => ServiceLocator.Locator.Get<ITimeZoneConverter>();
}
