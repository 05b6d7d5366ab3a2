/*
 * Query for sharing information on a presentation for a given target and target type, with an
 * optional user and a URL builder. Its result carries a URL and an IsOk flag.
 */
using System;
using PRIVONOR.Core.Query;
using Dalnetix.Core;

namespace Dalnetix.ActivityCR.Service.Contract.Queries;

public class GetSharingInfoQuery : IQuery<GetSharingInfoResult>
{
    public Guid PresentationId { get; set; }

    public Guid TargetId { get; set; }

    public TargetType TargetType { get; set; }

    public Guid? UserId { get; set; }

    public IUrlBuilder UrlBuilder { get; set; }
}

public class GetSharingInfoResult
{
    public string Url { get; set; }

    /// <summary>
    /// Defaults to true, so a result reports OK unless it is set to false.
    /// </summary>
    public bool IsOk { get; set; } = true;
}
