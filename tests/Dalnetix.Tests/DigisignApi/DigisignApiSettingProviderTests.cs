using System.Xml.Linq;
using Dalnetix.Common.Domain;
using PRIVONOR.Configuration;
using PRIVONOR.DigisignApi;

namespace Dalnetix.Tests.DigisignApi;

public class DigisignApiSettingProviderTests
{
    [Fact]
    public void Credentials_come_from_the_current_environment_and_templates_carry_their_recipients()
    {
        AppConfiguration.EnvironmentName ??= "Development";
        var env = AppConfiguration.EnvironmentName;
        var s = new DigisignApiSettingProvider().ParseSettings(new ModuleSetting
        {
            Data = XDocument.Parse($"""
                <settings>
                  <Globals environment="Other"><item AccesssKey="wrong" /></Globals>
                  <Globals environment="{env}"><item AccesssKey="key" ApiServer="https://api.example/" WebhookUserId="nope" /></Globals>
                  <TemplateSettings>
                    <item template="NDA" DigisignTemplate="" SignAllAttachments="true">
                      <RecipientSettings><r alias="client" Embed="true" Placeholder="sign-here" /></RecipientSettings>
                      <DocumentMatchRegexes><m key="main" value=".*\.pdf" /></DocumentMatchRegexes>
                    </item>
                  </TemplateSettings>
                  <RecipientSettings><r alias="agent" SetMobileNull="True" /></RecipientSettings>
                </settings>
                """)
        });

        Assert.Equal(("key", "https://api.example/", null), (s.AccesssKey, s.ApiServer, s.SecretKey));
        Assert.Equal(Guid.Empty, s.WebhookUserId);
        var nda = s.TemplateSettings["NDA"];
        Assert.Null(nda.DigisignTemplate);
        Assert.True(nda.SignAllAttachments);
        Assert.False(nda.DeleteOriginalAttachment);
        Assert.Equal(("sign-here", true), (nda.RecipientSettings["client"].Placeholder, nda.RecipientSettings["client"].Embed));
        Assert.Equal(".*\\.pdf", nda.DocumentMatchRegexes["main"]);
        Assert.True(s.RecipientSettings["agent"].SetMobileNull);
        Assert.Equal(["agent"], s.RecipientSettings.Keys);
    }
}
