
/*
 * Carries a comment body and its format, which defaults to Text.
 */
namespace Dalnetix.Common.Service.Contract.Dto;

public record CommentInput(string Body, CommentFormat Format = CommentFormat.Text);
