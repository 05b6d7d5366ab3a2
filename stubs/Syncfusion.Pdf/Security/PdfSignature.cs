// Stand-in for Syncfusion.Pdf.Security.PdfSignature, PdfCertificate, PdfSignatureSettings, TimeStampServer and
// their enums (Syncfusion Essential PDF). The document is signed when saved, through PDFsharp's
// DigitalSignatureHandler and its default CMS signer, with the certificate's private key.
using System;
using System.Security.Cryptography.X509Certificates;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Pdf.Signatures;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Pdf.Security
{
    public class PdfCertificate
    {
        public PdfCertificate(X509Certificate2 certificate)
        {
            X509 = certificate;
        }

        internal X509Certificate2 X509 { get; }

        /// <summary>The subject's common name.</summary>
        public string SubjectName => X509.GetNameInfo(X509NameType.SimpleName, false);
    }

    public enum CryptographicStandard
    {
        CMS,
        CADES
    }

    public enum DigestAlgorithm
    {
        SHA256,
        SHA512
    }

    public class PdfSignatureSettings
    {
        public CryptographicStandard CryptographicStandard { get; set; }
        public DigestAlgorithm DigestAlgorithm { get; set; } = DigestAlgorithm.SHA256;
    }

    public class TimeStampServer
    {
        public TimeStampServer(Uri serverUrl, string userName, string password)
        {
            Server = serverUrl;
            UserName = userName;
            Password = password;
        }

        public Uri Server { get; }
        public string UserName { get; }
        public string Password { get; }

        /// <summary>Milliseconds.</summary>
        public int TimeOut { get; set; }
    }

    public class PdfAppearance
    {
        public PdfTemplate Normal { get; } = new PdfTemplate();
    }

    public class PdfSignature
    {
        private readonly PdfLoadedDocument _document;
        private readonly PdfPageBase _page;

        /// <summary>The signature field's name is not kept: PDFsharp names the field itself.</summary>
        public PdfSignature(PdfLoadedDocument document, PdfPageBase page, PdfCertificate certificate, string signatureName)
        {
            _document = document;
            _page = page;
            Certificate = certificate;
            document.Signatures.Add(this);
        }

        public PdfCertificate Certificate { get; }
        public PdfSignatureSettings Settings { get; } = new PdfSignatureSettings();
        public TimeStampServer TimeStampServer { get; set; }
        public PdfAppearance Appearance { get; } = new PdfAppearance();

        /// <summary>Top-left of the visible signature on its page, in points from the page's top-left.</summary>
        public PointF Location { get; set; }

        public RectangleF Bounds { get; set; }

        /// <summary>Hands the signature to PDFsharp, which signs the document while it is saved.</summary>
        internal void Apply()
        {
            var pageIndex = 0;
            for (var i = 0; i < _document.Pages.Count; i++)
            {
                if (ReferenceEquals(_document.Pages[i], _page))
                {
                    pageIndex = i;
                }
            }
            var digest = Settings.DigestAlgorithm == DigestAlgorithm.SHA512 ? PdfMessageDigestType.SHA512 : PdfMessageDigestType.SHA256;
            var signer = new PdfSharpDefaultSigner(Certificate.X509, digest, TimeStampServer?.Server);
            // PDF user space has its origin at the bottom-left of the page.
            var pageHeight = _page.Size.Height;
            var options = new DigitalSignatureOptions
            {
                PageIndex = pageIndex,
                Rectangle = new XRect(Location.X, pageHeight - Location.Y - Bounds.Height, Bounds.Width, Bounds.Height),
                AppearanceHandler = Appearance.Normal.IsEmpty ? null : new TemplateAppearance(Appearance.Normal)
            };
            DigitalSignatureHandler.ForDocument(_document.Inner, signer, options);
        }

        private sealed class TemplateAppearance(PdfTemplate template) : IAnnotationAppearanceHandler
        {
            public void DrawAppearance(XGraphics gfx, XRect rect)
            {
                template.Play(gfx);
            }
        }
    }
}
