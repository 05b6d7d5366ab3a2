/*
 * Contracts for a time zone converter and for a factory supplying the current one.
 */
using System;

namespace Dalnetix.Core;

public interface ITimeZoneConverter
{
    TimeZoneInfo GetTimeZoneInfo();
    DateTime ConvertTimeToUtc(DateTime time);
    bool IsEnabled { get; }
}
public interface ITimeZoneConverterFactory
{
    ITimeZoneConverter CurrentConverter { get; }
}
