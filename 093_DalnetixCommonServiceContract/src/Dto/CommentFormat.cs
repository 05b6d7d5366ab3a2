/*
 * Whether a comment body is plain text or HTML; Text is zero.
 */
namespace Dalnetix.Common.Service.Contract.Dto;

public enum CommentFormat
{
    Text,
    Html
}
