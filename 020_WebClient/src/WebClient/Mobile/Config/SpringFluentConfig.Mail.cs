/*
 * Reads the Mail configuration section and passes its host, user name, password and port to a
 * static default EmailConfiguration, which uses the same credentials for POP and SMTP, and to two
 * named Spring context registrations, EmailConfiguration and MailSender.
 */
using PRIVONOR.Configuration;
using Welvolor.Notification;
using Microsoft.Extensions.Configuration;
using Spring.Context;
using Spring.FluentContext;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
    public static void ConfigureMailSettings(IConfigurableApplicationContext ctx)
    {
        var mailSection = AppConfiguration.Configuration.GetSection("Mail");

        // Get returns null when the Mail section is absent, and the property reads below would
        // then throw NullReferenceException.
        var mailSettings = mailSection.Get<MailSettings>();

        var popSmtpConfig = new EmailConfiguration
        {
            SmtpPassword = mailSettings.Password,
            PopPassword = mailSettings.Password,
            PopServer = mailSettings.Host,
            SmtpServer = mailSettings.Host,
            SmtpPort = mailSettings.Port,
            SmtpUsername = mailSettings.UserName,
            PopUsername = mailSettings.UserName
        };
        EmailConfiguration.Default = popSmtpConfig;
        // Each binding copies a value from popSmtpConfig; PopPort is never assigned above, so it
        // keeps whatever value a new EmailConfiguration starts with.
        ContextRegistrations
            .RegisterNamed<EmailConfiguration>(ctx, "EmailConfiguration")
            .BindProperty(x => x.SmtpPassword).ToValue(popSmtpConfig.SmtpPassword)
            .BindProperty(x => x.SmtpPort).ToValue(popSmtpConfig.SmtpPort)
            .BindProperty(x => x.SmtpServer).ToValue(popSmtpConfig.SmtpServer)
            .BindProperty(x => x.SmtpUsername).ToValue(popSmtpConfig.SmtpUsername)
            .BindProperty(x => x.PopPassword).ToValue(popSmtpConfig.PopPassword)
            .BindProperty(x => x.PopPort).ToValue(popSmtpConfig.PopPort)
            .BindProperty(x => x.PopServer).ToValue(popSmtpConfig.PopServer)
            .BindProperty(x => x.PopUsername).ToValue(popSmtpConfig.PopUsername);

        // Constructor arguments are bound by position, so indexes 0 to 3 must stay in host, user
        // name, password, port order.
        ContextRegistrations
            .RegisterNamed<Welvolor.Notification.MailSender>(ctx, "MailSender")
            .BindConstructorArg<string>(0).ToValue(mailSettings.Host)
            .BindConstructorArg<string>(1).ToValue(mailSettings.UserName)
            .BindConstructorArg<string>(2).ToValue(mailSettings.Password)
            .BindConstructorArg<int>(3).ToValue(mailSettings.Port);
    }
}
