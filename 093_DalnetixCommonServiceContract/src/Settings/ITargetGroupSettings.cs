/*
 * Target group settings as a nullable string, held directly or per user.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Settings;

public interface ITargetGroupSettings
{
    string? Settings { get; set; }
    string? GetSettings(Guid? userid);
    void SetSettings(Guid? userid, string? settings);
}
