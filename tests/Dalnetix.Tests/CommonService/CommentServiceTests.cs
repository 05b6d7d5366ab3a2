/*
 * Tests how CommentService turns granted roles into CommentPermissions flags through a faked
 * security service. It also tests how CommentTextTools sanitizes HTML and derives plain text from
 * it.
 */
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonService;

public class CommentServiceTests
{
    private static readonly CommentRoles Roles = new("view", "comment", "resolve", "dispose", "editAny", "deleteAny");

    /// <summary>
    /// The fake authorizes a check only when its first argument is a role name contained in
    /// granted.
    /// </summary>
    private static CommentPermissions Evaluate(Guid? owner, params string[] granted) => new CommentService
    {
        SecurityService = Fake.Of<ISecurityService>(("IsAuthorized", a => a[0] is string role && granted.Contains(role)))
    }.Evaluate(owner, Roles);

    [Fact]
    public void Permissions_follow_the_granted_roles_and_nothing_is_allowed_without_view()
    {
        var owner = Guid.NewGuid();

        // View plus comment gives Comment and EditOwn. Without view everything is None, and a null
        // owner gives None even when view is granted.
        Assert.Equal(CommentPermissions.Read | CommentPermissions.Comment | CommentPermissions.EditOwn,
            Evaluate(owner, "view", "comment"));
        Assert.Equal(CommentPermissions.Read | CommentPermissions.Resolve | CommentPermissions.Dispose | CommentPermissions.EditAny | CommentPermissions.DeleteAny,
            Evaluate(owner, "view", "resolve", "dispose", "editAny", "deleteAny"));
        Assert.Equal(CommentPermissions.None, Evaluate(owner, "comment", "dispose"));
        Assert.Equal(CommentPermissions.None, Evaluate(null, "view"));
    }

    [Fact]
    public void Plain_text_keeps_line_breaks_and_decoded_entities_but_no_tags()
    {
        var sanitizer = new Ganss.Xss.HtmlSanitizer();
        // The script element is removed. In the plain text &amp; decodes to & and <br/> becomes
        // Environment.NewLine.
        var html = CommentTextTools.Sanitize(sanitizer, "<p>A &amp; B<br/>C<script>alert(1)</script></p>");

        Assert.DoesNotContain("script", html);
        Assert.Equal("A & B" + Environment.NewLine + "C", CommentTextTools.DerivePlainText(html));
        // Null input sanitizes to markup whose plain text is an empty string.
        Assert.Equal("", CommentTextTools.DerivePlainText(CommentTextTools.Sanitize(sanitizer, null)));
    }
}
