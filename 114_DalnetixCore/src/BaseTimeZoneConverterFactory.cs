/*
 * Abstract converter-factory base; its static settable Factory property holds one shared
 * ITimeZoneConverterFactory.
 */
namespace Dalnetix.Core;

public abstract class BaseTimeZoneConverterFactory : ITimeZoneConverterFactory
{
    public static ITimeZoneConverterFactory? Factory { get; set; }

    public abstract ITimeZoneConverter CurrentConverter { get; }
}
