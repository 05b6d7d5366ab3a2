/*
 * Disposable localization scope carrying an enabled flag, a culture, a prior scope link and a
 * disposed state.
 */
using System;
using System.Globalization;

namespace Dalnetix.Core.Localization;

public interface ILocalizationScope: IDisposable
{
    bool Enabled { get; }
    CultureInfo Culture { get; }
    ILocalizationScope? PriorScope { get; }
    bool IsDisposed { get; }
}
