/*
 * Checks the settings parser for the signing-API module and one failure path of its client. The
 * first test parses an XML document that holds two environment blocks, one template and a
 * recipient list, and asserts the parsed values and defaults. The second test starts a local
 * HttpListener that answers each API path with canned JSON, or with 500 for file uploads and
 * account calls. It then asks the client to create an envelope from a template and requires the
 * client to stop before calling send.
 */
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
        // ??= sets the name only when none is set yet, so the test uses whichever environment is
        // already active and matches the Globals block to it.
        AppConfiguration.EnvironmentName ??= "Development";
        var env = AppConfiguration.EnvironmentName;
        // The Other block carries a different key; only the block whose environment attribute
        // equals env may be read.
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

        // A missing SecretKey attribute parses as null.
        Assert.Equal(("key", "https://api.example/", null), (s.AccesssKey, s.ApiServer, s.SecretKey));
        // A WebhookUserId that is not a Guid reads as Guid.Empty instead of failing the parse.
        Assert.Equal(Guid.Empty, s.WebhookUserId);
        var nda = s.TemplateSettings["NDA"];
        // An empty DigisignTemplate attribute becomes null, and the absent
        // DeleteOriginalAttachment defaults to false.
        Assert.Null(nda.DigisignTemplate);
        Assert.True(nda.SignAllAttachments);
        Assert.False(nda.DeleteOriginalAttachment);
        Assert.Equal(("sign-here", true), (nda.RecipientSettings["client"].Placeholder, nda.RecipientSettings["client"].Embed));
        Assert.Equal(".*\\.pdf", nda.DocumentMatchRegexes["main"]);
        Assert.True(s.RecipientSettings["agent"].SetMobileNull);
        // Only the top-level recipient element is in the global list; the recipient nested under
        // the template stays with that template.
        Assert.Equal(["agent"], s.RecipientSettings.Keys);
    }

    [Fact]
    public async Task An_envelope_whose_contract_file_failed_to_upload_is_not_sent()
    {
        // Binding to port 0 lets the operating system pick a free port, and stopping the probe at
        // once frees that port for the HttpListener.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((System.Net.IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        using var server = new System.Net.HttpListener { Prefixes = { url } };
        server.Start();
        var sent = false;
        // Serves requests on a background task while the listener is running; disposing server at
        // the end of the test ends the loop.
        _ = Task.Run(async () =>
        {
            while (server.IsListening)
            {
                var ctx = await server.GetContextAsync();
                var path = ctx.Request.Url!.AbsolutePath;
                // Records any request whose path ends in /send, and the test requires that none
                // arrives.
                sent |= path.EndsWith("/send");
                // The template and envelope paths return just enough JSON to reach the attachment
                // step, and /api/files answers 500, so uploading Contract_1.pdf fails.
                var (code, body) = path switch
                {
                    "/api/auth-token" => (200, "{\"token\":\"t\"}"),
                    "/api/envelope-templates" => (200, "{\"items\":[{\"id\":\"T\"}]}"),
                    "/api/envelope-templates/T" => (200, "{\"documents\":[{\"id\":\"D\",\"name\":\"Contract.pdf\"}]}"),
                    "/api/envelope-templates/T/use" => (200, "{\"id\":\"E\"}"),
                    "/api/envelopes/E/documents" => (200, "{\"items\":[{\"id\":\"D\",\"name\":\"Contract.pdf\",\"tags\":[]}]}"),
                    "/api/envelopes/E/recipients" => (200, "{\"items\":[]}"),
                    "/api/files" or "/api/account/settings" or "/api/account/requests" => (500, ""),
                    _ => (200, "{}")
                };
                ctx.Response.StatusCode = code;
                await ctx.Response.OutputStream.WriteAsync(System.Text.Encoding.UTF8.GetBytes(body));
                ctx.Response.Close();
            }
        });

        var client = await DigisignApiClient.Create(url, "key", "secret");
        var (envelopeId, error) = await client.CreateEnvelopeFromTemplateAsync(new CreateEnvelopeQuery
        {
            TemplateName = "NDA",
            AttachmentFiles = [new AttachmentFile { FileName = "Contract_1.pdf", Content = [1], ContentType = "application/pdf" }]
        });

        // On this failure the call returns a null envelope id and an error that names the file.
        Assert.Null(envelopeId);
        Assert.Contains("Contract_1.pdf", error);
        Assert.False(sent);
    }
}
