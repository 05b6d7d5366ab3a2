/*
 * Holds the constants for the OrderTransition presentation: a reserved id, the action name and a
 * manifest written inline.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Clm;

/// <summary>
/// Reserved PresentationId + manifest for the OrderTransition action presentation.
/// </summary>
public static class OrderTransitionPresentation
{
    public static readonly Guid Id = new("0192539A-0000-4000-8000-000000000001");
    public const string Action = "OrderTransition";

    /// <summary>
    /// The manifest declares an app at url order-transition that uses runner class NoRunner and is
    /// not compressed, with one initial action whose class and id both equal Action.
    /// </summary>
    public const string Manifest =
        "<clm-app><settings><url>order-transition</url><runner-class>NoRunner</runner-class>" +
        "<compressed>false</compressed><actions><action><class>OrderTransition</class>" +
        "<id>OrderTransition</id><is-initial-action>true</is-initial-action></action></actions></settings></clm-app>";
}
