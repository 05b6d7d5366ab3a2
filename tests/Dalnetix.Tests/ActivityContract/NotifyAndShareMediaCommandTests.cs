/*
 * Checks that HasConfirmationKey matches the single ConfirmationKey or any entry of
 * ConfirmationKeys regardless of case, and returns false rather than throwing when the list is
 * null.
 */
using Dalnetix.ActivityCR.Service.Contract.Commands;

namespace Dalnetix.Tests.ActivityContract;

public class NotifyAndShareMediaCommandTests
{
    [Fact]
    public void Confirmation_keys_match_ignoring_case_in_the_key_or_the_list()
    {
        var command = new NotifyAndShareMediaCommand { ConfirmationKey = "edit_requested" };
        command.ConfirmationKeys.Add("Preview");

        Assert.True(command.HasConfirmationKey(NotifyAndShareMediaCommand.EDIT_REQUESTED));
        Assert.True(command.HasConfirmationKey(NotifyAndShareMediaCommand.PREVIEW));
        Assert.False(command.HasConfirmationKey("SEND"));
        Assert.False(new NotifyAndShareMediaCommand { ConfirmationKeys = null }.HasConfirmationKey("SEND"));
    }
}
