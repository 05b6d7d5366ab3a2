/*
 * The feature counts as enabled whenever ProfileId is not Guid.Empty. A list of values records the
 * actions denied for each.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Dalnetix.Common.Service.Contract.Settings;

public class OOUSettings
{
    public bool IsOOUEnabled => ProfileId != Guid.Empty;
    public Guid ProfileId { get; set; }
    public List<RejectedValue> RejectedValues { get; set; }
}

public class RejectedValue
{
    public string Value { get; set; }
    public IList<string> DeniedActions { get; set; }
}
