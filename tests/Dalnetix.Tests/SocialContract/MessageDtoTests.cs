/*
 * Checks how a message's flags follow from its buttons and results.
 */
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.Tests.SocialContract;

public class MessageDtoTests
{
    [Fact]
    public void A_message_needs_notification_only_with_a_real_button_and_no_answer()
    {
        // Virtual buttons don't count towards MustNotify. With no results the message is unread;
        // the first result makes it confirmed and ends the need to notify.
        var msg = new MessageDto { Buttons = [new() { IsVirtual = true }], Results = [] };
        Assert.False(msg.MustNotify);
        Assert.True(msg.UnRead);

        msg.Buttons.Add(new MessageButtonDto());
        Assert.True(msg.MustNotify);

        msg.Results.Add(new MessageResultDto { Key = "OK" });
        Assert.False(msg.MustNotify);
        Assert.True(msg.Confirmed);
        Assert.False(new MessageDto().Confirmed);
    }
}
