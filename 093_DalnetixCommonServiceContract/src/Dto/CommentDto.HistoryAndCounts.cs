/*
 * Positional sealed records for one earlier version of a comment and for comment totals split into
 * open and resolved.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public sealed record CommentHistoryDto(Guid Id, CommentFormat Format, string Html, string Plain, string AuthorName, DateTime AddDate);

    public sealed record CommentCounts(int Total, int Open, int Resolved);
}
