/*
 * Runs a throw-away SMTP server with STARTTLS for mail tests. The constructor first opens two
 * loopback listeners, then creates a CA and a localhost certificate whose CRL address points at
 * the HTTP listener. It trusts the CA and starts two background loops: one serves the CRL to any
 * request, the other handles SMTP sessions one at a time. Dispose stops both listeners, then
 * removes the CA and any cached copy of its CRL.
 */
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Dalnetix.Tests.Notification;

/// <summary>
/// A local SMTP server for the mail tests: STARTTLS with a localhost certificate issued by a throw-away CA
/// (trusted for the current user while the fake lives; its CRL is served on a second loopback port and
/// removed from the CRL cache afterwards),
/// any AUTH accepted, each DATA kept in Messages. Connections are served one after another.
/// </summary>
public sealed class SmtpFake : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick free ports; Port reads the SMTP one back once the listener has
    /// started.
    /// </summary>
    private readonly TcpListener _smtp = new(IPAddress.Loopback, 0), _http = new(IPAddress.Loopback, 0);
    private readonly X509Certificate2 _ca, _cert;
    private readonly byte[] _crl;
    public int Port => ((IPEndPoint)_smtp.LocalEndpoint).Port;
    public List<string> Messages { get; } = [];

    public SmtpFake()
    {
        // The listeners start before the certificates are made, because the leaf's CRL address
        // needs the HTTP port.
        _smtp.Start();
        _http.Start();
        using var caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var caReq = new CertificateRequest("CN=SmtpFake CA", caKey, HashAlgorithmName.SHA256);
        // Marks the certificate as a CA, so chain building accepts it as the issuer of the leaf.
        caReq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        using var ca = caReq.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(2));
        // Reloading from RawData keeps only the public certificate, which is what goes into the
        // root store.
        _ca = X509CertificateLoader.LoadCertificate(ca.RawData);

        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var req = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256);
        var san = new SubjectAlternativeNameBuilder();
        san.AddDnsName("localhost");
        req.CertificateExtensions.Add(san.Build());
        // Revocation checks during the TLS handshake fetch the CRL from this loopback address.
        req.CertificateExtensions.Add(CertificateRevocationListBuilder.BuildCrlDistributionPointExtension(
            [$"http://localhost:{((IPEndPoint)_http.LocalEndpoint).Port}/ca.crl"]));
        // The leaf is valid from a day ago until tomorrow and carries the serial bytes 1, 2, 3.
        using var leaf = req.Create(ca, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1), [1, 2, 3]);
        // Exporting to PFX and loading it again gives a certificate with its private key attached,
        // ready for the server side of TLS.
        _cert = X509CertificateLoader.LoadPkcs12(leaf.CopyWithPrivateKey(key).Export(X509ContentType.Pfx), null);
        // An empty CRL with number 1, signed by the CA and valid for a day.
        var crl = _crl = new CertificateRevocationListBuilder().Build(ca, 1, DateTimeOffset.Now.AddDays(1), HashAlgorithmName.SHA256);

        using (var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            root.Open(OpenFlags.ReadWrite);
            root.Add(_ca);
        }
        _ = Task.Run(() => ServeCrl(crl));
        _ = Task.Run(ServeSmtp);
    }

    private async Task ServeCrl(byte[] crl)
    {
        while (true)
        {
            using var client = await _http.AcceptTcpClientAsync();
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            // Reads request lines up to the blank line without looking at the path, so every
            // request gets the CRL.
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {crl.Length}\r\nConnection: close\r\n\r\n"));
            await stream.WriteAsync(crl);
        }
    }

    private async Task ServeSmtp()
    {
        while (true)
        {
            using var client = await _smtp.AcceptTcpClientAsync();
            Stream stream = client.GetStream();
            // Open wraps with leaveOpen, so the same stream can be wrapped again after STARTTLS
            // without being closed.
            var (r, w) = Open(stream);
            await w.WriteLineAsync("220 fake");
            string line;
            while ((line = await r.ReadLineAsync()) != null)
            {
                var cmd = line.Split(' ')[0].ToUpperInvariant();
                // A multi-line EHLO reply that advertises STARTTLS and AUTH PLAIN.
                if (cmd == "EHLO") await w.WriteLineAsync("250-fake\r\n250-STARTTLS\r\n250 AUTH PLAIN");
                else if (cmd == "STARTTLS")
                {
                    await w.WriteLineAsync("220 go");
                    var ssl = new SslStream(stream);
                    // After the handshake, reader and writer are rebuilt over the SslStream, and
                    // later commands go through TLS.
                    await ssl.AuthenticateAsServerAsync(_cert);
                    (r, w) = Open(stream = ssl);
                }
                else if (cmd == "AUTH") await w.WriteLineAsync("235 ok");
                else if (cmd == "DATA")
                {
                    await w.WriteLineAsync("354 go");
                    var data = new StringBuilder();
                    while ((line = await r.ReadLineAsync()) != ".") data.AppendLine(line);
                    Messages.Add(data.ToString());
                    await w.WriteLineAsync("250 queued");
                }
                else if (cmd == "QUIT") { await w.WriteLineAsync("221 bye"); break; }
                else await w.WriteLineAsync("250 ok");
            }
        }
    }

    private static (StreamReader, StreamWriter) Open(Stream s) =>
        (new StreamReader(s, leaveOpen: true), new StreamWriter(s, leaveOpen: true) { AutoFlush = true, NewLine = "\r\n" });

    public void Dispose()
    {
        // Stopping the listeners makes their pending accepts fail, which ends the serving loops.
        _smtp.Stop();
        _http.Stop();
        using var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        root.Open(OpenFlags.ReadWrite);
        root.Remove(_ca);
        // .NET keeps downloaded CRLs in a per-user cache; drop ours.
        var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet/corefx/cryptography/crls");
        // Line breaks are removed so the base64 of our CRL can be found however the file wraps it.
        foreach (var file in Directory.Exists(cache) ? Directory.GetFiles(cache) : [])
        {
            if (File.ReadAllText(file).Replace("\n", "").Contains(Convert.ToBase64String(_crl))) File.Delete(file);
        }
    }
}
