/*
 * Theme settings strings: a default, a current value, and a get and set per key.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Settings;

public interface IThemeHelper
{
    string? DefaultSettings {get;set;}
    string? Settings { get; set; }
    string? GetSettings(Guid? key);
    void SetSettings(Guid? key, string? settings);
}
