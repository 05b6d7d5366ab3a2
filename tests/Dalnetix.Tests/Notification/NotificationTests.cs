/*
 * Tests for the notification pipeline follow an order through it: an XSL template turns the order
 * into an email subject and body, a channel sends it over SMTP to an in-process server, and a
 * persister records whether each notification went out. Each test builds a fresh service from the
 * same factories, template manager and recording persister. The constructor points the static
 * default email configuration at the server's port, and Dispose clears it, because every send
 * reads that shared value. Further tests cover transaction-deferred sending, the adapter and
 * channel factories, image URLs, message building and the SMTP connection check.
 */
using System.Transactions;
using Welvolor.Notification;
using Welvolor.Templates;
using NotificationService = Welvolor.Notification.Notification;

namespace Dalnetix.Tests.Notification;

public class NotificationTests : IClassFixture<SmtpFake>, IDisposable
{
    public class Order
    {
        public int Id { get; set; }
        public string Customer { get; set; }
    }

    /// <summary>
    /// Reports raw processing, which makes the email adapter inline images as data URLs instead of
    /// cid links.
    /// </summary>
    public class RawOrder : Order, IProcessingTypeAware
    {
        public ProcessingType ProcessType => ProcessingType.Raw;
    }

    /// <summary>
    /// The &amp;#10; inside the subject is a newline, and the asserted header reads "Order 42
    /// confirmed" with a space in its place.
    /// </summary>
    private const string Xsl = """
        <xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
          <xsl:template match="/source">
            <email><emailSubject>Order <xsl:value-of select="Id"/>&#10;confirmed</emailSubject>
              <emailBody><html><p>Dear <xsl:value-of select="Customer"/></p></html></emailBody></email>
          </xsl:template>
        </xsl:stylesheet>
        """;

    /// <summary>
    /// Returns the same stylesheet for any key, so the event's Template name only sets the
    /// template's Name.
    /// </summary>
    private class Manager : ITemplateManager
    {
        public ITemplate GetTemplate(string key) => new Template { Name = key, TextData = Xsl };
        public void CreateTemplate(ITemplate template) { }
        public void RemoveTemplate(string key) { }
    }

    /// <summary>
    /// Records each Store call. The data object is cast to PersistentData, whose keys the tests
    /// read.
    /// </summary>
    private class Persister : INotificationPersistenceSupport
    {
        public List<(bool Sent, PersistentData Values)> Stored = [];
        public INotificationEvent GetEvent(string nevent) => null;
        public void Store(INotificationEvent ne, Welvolor.Notification.IDataAdapter da, bool sent, object data) => Stored.Add((sent, (PersistentData)data));
    }

    private readonly SmtpFake _smtp;
    private readonly Persister _persister = new();
    private readonly Order _order = new() { Id = 42, Customer = "Novak" };

    public NotificationTests(SmtpFake smtp)
    {
        _smtp = smtp;
        // Sending reads this static default, so each test instance sets it and Dispose resets it
        // to null.
        EmailConfiguration.Default = new() { SmtpServer = "localhost", SmtpPort = smtp.Port, SmtpUsername = "crm", SmtpPassword = "secret" };
    }

    public void Dispose() => EmailConfiguration.Default = null;

    private NotificationService Service() => new()
    {
        Persister = _persister,
        DataAdapterFactory = new DataAdapterFactory(),
        ChannelFactory = new ChannelFactory(),
        TemplateProcessor = new StandardTemplateProcessor { DataAdapterFactory = new BaseDataAdapterFactory(), Render = new XSLRender(), TemplateManager = new Manager() }
    };

    /// <summary>
    /// One recipient has an accented address and one has an empty address. The send test still
    /// expects success, with the first address appearing on the wire as jana without the accent.
    /// </summary>
    private static EmailNotificationEvent Event(bool deferred = false) => new()
    {
        Id = "OrderConfirmed",
        Template = "order",
        DataAdapterClass = typeof(EmailDataAdapter).AssemblyQualifiedName,
        ChannelClass = typeof(EmailChannel).AssemblyQualifiedName,
        From = EmailAddress.Create("Shop", "shop@e.test"),
        To = [EmailAddress.Create("Jána", "jána@e.test"), EmailAddress.Create("")],
        SendOnTransactionComplete = deferred
    };

    [Fact]
    public void Notify_renders_the_template_into_an_email_sent_over_smtp()
    {
        Service().Notify(Event(), _order);

        var mail = _smtp.Messages.Last();
        Assert.Contains("Subject: Order 42 confirmed", mail);
        Assert.Contains("From: Shop <shop@e.test>", mail);
        Assert.Contains("<jana@e.test>", mail);
        Assert.Contains("<p>Dear Novak</p>", mail);
        // Expected is exactly one stored record, marked sent, holding the model's Id as text and
        // the rendered XML under Data.
        var (sent, values) = Assert.Single(_persister.Stored);
        Assert.True(sent);
        Assert.Equal("42", values["Id"]);
        Assert.Contains("<emailSubject>", (string)values["Data"]);
    }

    [Fact]
    public void A_deferred_email_is_sent_when_the_transaction_completes()
    {
        var before = _smtp.Messages.Count;
        using (var scope = new TransactionScope())
        {
            Service().Notify(Event(deferred: true), _order);
            // Nothing is sent while the scope is open; completing and disposing the scope triggers
            // the send.
            Assert.Equal(before, _smtp.Messages.Count);
            scope.Complete();
        }
        Assert.Equal(before + 1, _smtp.Messages.Count);
    }

    [Fact]
    public void A_deferred_email_is_dropped_when_the_transaction_rolls_back_and_the_next_one_still_goes()
    {
        var before = _smtp.Messages.Count;
        using (new TransactionScope())
        {
            // Disposing without Complete rolls back and drops the mail. The call that follows
            // checks that the rollback leaves nothing that blocks the next deferred send.
            Service().Notify(Event(deferred: true), _order);
        }
        Assert.Equal(before, _smtp.Messages.Count);

        A_deferred_email_is_sent_when_the_transaction_completes();
    }

    [Fact]
    public void A_failed_send_is_stored_as_not_sent_and_rethrown()
    {
        // An event with no template, classes or addresses fails with NotificationException.
        Assert.Throws<NotificationException>(() => Service().Notify(new EmailNotificationEvent(), _order));

        // Without configuration the send throws ArgumentNullException, not the wrapped type.
        // Afterwards exactly one record exists, marked not sent and without rendered Data.
        EmailConfiguration.Default = null;
        Assert.Throws<ArgumentNullException>(() => Service().Notify(Event(), _order));
        var (sent, values) = Assert.Single(_persister.Stored);
        Assert.False(sent);
        Assert.False(values.ContainsKey("Data"));
    }

    [Fact]
    public void Factories_close_open_generic_adapters_over_the_data_and_reject_non_channels()
    {
        // ChannelClass names a type that is not a channel, so the channel factory must refuse it.
        var ne = new EmailNotificationEvent { DataAdapterClass = typeof(GenericEmailDataAdapter<>).AssemblyQualifiedName, ChannelClass = typeof(Order).AssemblyQualifiedName };
        // The open generic adapter type is closed over the data's runtime type, Order, and given
        // both the model and the event.
        var adapter = Assert.IsType<GenericEmailDataAdapter<Order>>(new DataAdapterFactory().GetDataAdapter(ne, _order));
        Assert.Same(_order, adapter.Model);
        Assert.Same(ne, adapter.Event);
        // The closed adapter accepts only data of its type argument, so a string is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => adapter.Data = "text");
        Assert.Throws<ArgumentOutOfRangeException>(() => new ChannelFactory().GetChannel(ne, adapter));
    }

    [Fact]
    public void Images_are_linked_by_content_id_or_inlined_for_raw_processing()
    {
        // The two data bytes 1 and 2 are what the inline data URL encodes as AQI=.
        var logo = new LinkedResource { Name = "logo", ContentType = "image/png", Data = [1, 2] };
        var adapter = new EmailDataAdapter { Data = _order };
        adapter.SetLinkedResources([logo]);

        var url = adapter.GetImageUrl("logo");
        Assert.Equal($"cid:{logo.Id}", url);
        // Repeated lookups return the same cid, and names are matched case-sensitively, so "Logo"
        // is not found.
        Assert.Equal(url, adapter.GetImageUrl("logo"));
        Assert.Throws<MissingFieldException>(() => adapter.GetImageUrl("Logo"));
        adapter.Data = new RawOrder();
        Assert.Equal("data:image/png;base64, AQI=", adapter.GetImageUrl("logo"));
    }

    [Fact]
    public void BuildMessage_splits_recipients_and_replies_to_the_sender_only_without_a_reply_to()
    {
        // The empty entry between the two semicolons is dropped, leaving two recipients. With no
        // replyTo argument the sender becomes the reply-to address, while an explicit empty
        // replyTo leaves it empty.
        var message = MailSender.BuildMessage("shop@e.test", "a@e.test;;b@e.test", "Hi");
        Assert.Equal(2, message.To.Count);
        Assert.Equal("shop@e.test", message.ReplyTo.Mailboxes.Single().Address);
        Assert.Empty(MailSender.BuildMessage("shop@e.test", "a@e.test", "Hi", replyTo: "").ReplyTo);
    }

    [Fact]
    public async Task Smtp_check_fails_instead_of_waiting_when_the_server_closes_without_a_greeting()
    {
        // Port 0 lets the operating system pick a free port. The server accepts the connection and
        // closes it at once without a greeting, and the check must return false within ten seconds
        // rather than hang.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            var check = Task.Run(() => SmtpHelper.TestConnection("127.0.0.1", port));
            listener.AcceptSocket().Close();
            Assert.Same(check, await Task.WhenAny(check, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.False(await check);
        }
        finally
        {
            listener.Stop();
        }
    }
}
