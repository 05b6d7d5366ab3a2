/*
 * Tests the Windows client's setup helpers: ResumableDownload over a local message handler, and
 * the SQL Server setup rules for modes, media, arguments and releases. The download tests seed a
 * .partial file beside the target. They then check resuming, restarting, hash checks and reuse of
 * a finished file.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Dalnetix.Client.Win.Environments;

namespace Dalnetix.Tests.ClientEnvironments;

public class ClientEnvironmentsTests
{
    /// <summary>
    /// Records each request and answers with the given function, so tests can read the Range header
    /// and count requests.
    /// </summary>
    private sealed class FakeServer(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        public List<HttpRequestMessage> Requests { get; } = [];

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add(request);
            return Task.FromResult(answer(request));
        }
    }

    private static readonly byte[] Content = Encoding.ASCII.GetBytes("0123456789abcdefghij");
    private static string Sha256 => Convert.ToHexString(SHA256.HashData(Content));

    /// <summary>
    /// A fresh folder per call keeps the partial and finished files of different tests apart.
    /// </summary>
    private static string TempFile() => Path.Combine(Path.GetTempPath(), "l4b-" + Guid.NewGuid().ToString("N"), "media.exe");

    [Fact]
    public async Task Download_resumes_from_the_partial_file_and_checks_the_hash()
    {
        string file = TempFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllBytes(file + ".partial", Content[..8]);
        // Answers 206 with bytes 8 to 19, so the 8 bytes already on disk plus these 12 make the
        // full 20.
        var server = new FakeServer(_ => new HttpResponseMessage(HttpStatusCode.PartialContent) { Content = new ByteArrayContent(Content[8..]) });

        string result = await ResumableDownload.DownloadAsync(new HttpClient(server), "https://downloads.example/media.exe", file,
            Content.Length, "SHA256", Sha256, null, CancellationToken.None);

        Assert.Equal(8, server.Requests.Single().Headers.Range!.Ranges.Single().From);
        Assert.Equal(Content, File.ReadAllBytes(result));
        Assert.False(File.Exists(file + ".partial"));
    }

    [Fact]
    public async Task Download_restarts_when_the_range_is_ignored_and_drops_a_file_with_a_wrong_hash()
    {
        string file = TempFile();
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllBytes(file + ".partial", Content[..8]);
        // A 200 answer carries the whole content, ignoring any requested range.
        var server = new FakeServer(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(Content) });

        // The MD5 value does not match, so the call throws and the partial file is deleted rather
        // than kept.
        await Assert.ThrowsAsync<InvalidDataException>(() => ResumableDownload.DownloadAsync(new HttpClient(server),
            "https://downloads.example/media.exe", file, Content.Length, "MD5", "00", null, CancellationToken.None));
        Assert.False(File.Exists(file + ".partial"));

        await ResumableDownload.DownloadAsync(new HttpClient(server), "https://downloads.example/media.exe", file,
            Content.Length, "SHA256", Sha256, null, CancellationToken.None);
        // The target already exists, so this call sends no request and does not check the given
        // hash; that makes two requests in all.
        await ResumableDownload.DownloadAsync(new HttpClient(server), "https://downloads.example/media.exe", file,
            Content.Length, "SHA256", "not checked for a cached file", null, CancellationToken.None);
        Assert.Equal(2, server.Requests.Count);
    }

    [Fact]
    public void Setup_mode_media_and_arguments_follow_the_server_state()
    {
        // A major upgrade runs in Upgrade mode and a stopped service gets Patch mode. A patch
        // needs only the patch file, while an install needs two files.
        Assert.Equal(SqlSetupMode.Upgrade, SqlServerSetup.ModeFor(SqlServerState.MajorUpgrade));
        Assert.Equal(SqlSetupMode.Patch, SqlServerSetup.ModeFor(SqlServerState.ServiceNotRunning));
        Assert.Equal([SqlSetupMedia.PatchFile], SqlServerSetup.RequiredFiles(SqlServerState.Patch));
        Assert.Equal(2, SqlServerSetup.RequiredFiles(SqlServerState.Install).Count);

        // Install arguments carry the password as SAPWD with SQL security mode; Patch arguments
        // contain no SAPWD.
        Assert.Contains("/SAPWD=\"pw\" /SECURITYMODE=SQL", SqlSetupMedia.SetupArguments(SqlSetupMode.Install, "pw"));
        Assert.DoesNotContain("SAPWD", SqlSetupMedia.SetupArguments(SqlSetupMode.Patch, "pw"));
        Assert.True(SqlSetupMedia.IsUpToDate(4025) && SqlSetupMedia.IsUpToDate(1105));
        Assert.False(SqlSetupMedia.IsUpToDate(2000) || SqlSetupMedia.IsUpToDate(1104));
    }

    [Fact]
    public void Release_is_valid_only_with_download_data_and_a_patch_run_takes_the_patch_packages()
    {
        var release = new SqlSetupRelease
        {
            Version = "17.0", Url = "https://host.example/setup.exe", Size = 10, Sha256 = new string('a', 64),
            Packages = [new SqlSetupPackage { FileName = "media.exe" }, new SqlSetupPackage { FileName = "kb.exe", IsPatch = true }],
        };

        // Shortening Sha256 to three characters makes an otherwise valid release invalid.
        Assert.True(release.IsValid);
        // Patch mode takes only packages flagged IsPatch, while Install takes both.
        Assert.Equal("kb.exe", release.PackagesFor(SqlSetupMode.Patch).Single().FileName);
        Assert.Equal(2, release.PackagesFor(SqlSetupMode.Install).Count());
        release.Sha256 = "abc";
        Assert.False(release.IsValid);
        // Exit code 3010 counts as success with a restart required, while 1 is a failure.
        Assert.True(new SqlSetupResult(3010, null) is { Succeeded: true, RestartRequired: true });
        Assert.False(new SqlSetupResult(1, null).Succeeded);
    }
}
