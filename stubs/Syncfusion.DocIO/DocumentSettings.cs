// Stand-in for Syncfusion.DocIO.DLS.FontSettings, SubstituteFontEventArgs, Background and
// CustomDocumentProperties (Syncfusion Essential DocIO); the background and the properties are written into the
// Word package through the Open XML SDK.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.VariantTypes;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    public delegate void SubstituteFontEventHandler(object sender, SubstituteFontEventArgs args);

    public class FontSettings
    {
        /// <summary>Raised while converting to PDF for each font that is not installed.</summary>
        public event SubstituteFontEventHandler SubstituteFont;

        internal SubstituteFontEventArgs Substitute(string fontName)
        {
            var args = new SubstituteFontEventArgs(fontName);
            SubstituteFont?.Invoke(this, args);
            return args;
        }
    }

    public class SubstituteFontEventArgs : EventArgs
    {
        internal SubstituteFontEventArgs(string originalFontName)
        {
            OriginalFontName = originalFontName;
        }

        public string OriginalFontName { get; }

        public string AlternateFontName { get; set; }

        /// <summary>A TrueType font file to draw the original font with.</summary>
        public Stream AlternateFontStream { get; set; }
    }

    public class Background
    {
        private readonly WordDocument _document;

        internal Background(WordDocument document)
        {
            _document = document;
        }

        /// <summary>The page background picture, stretched over the page.</summary>
        public byte[] Picture
        {
            set
            {
                var main = _document.Main;
                var id = _document.AddImage(main, value);
                main.Document.DocumentBackground = new DocumentBackground(
                    "<w:background xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" " +
                    "xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" w:color=\"FFFFFF\">" +
                    $"<v:background id=\"_x0000_s1025\" filled=\"t\"><v:fill r:id=\"{id}\" recolor=\"t\" type=\"frame\"/></v:background></w:background>");
                var settingsPart = main.DocumentSettingsPart ?? main.AddNewPart<DocumentSettingsPart>();
                settingsPart.Settings ??= new Settings();
                if (settingsPart.Settings.GetFirstChild<DisplayBackgroundShape>() == null)
                {
                    settingsPart.Settings.PrependChild(new DisplayBackgroundShape());
                }
            }
        }
    }

    public class CustomDocumentProperties
    {
        private readonly WordDocument _document;

        internal CustomDocumentProperties(WordDocument document)
        {
            _document = document;
        }

        /// <summary>Adds a text property, shown in Word under File, Properties, Custom.</summary>
        public void Add(string name, string value)
        {
            // Only text values are stored here and nothing is returned, whereas DocIO's
            // CustomDocumentProperties.Add takes an object value and returns the DocumentProperty
            // it creates.
            var package = (WordprocessingDocument)_document.Main.OpenXmlPackage;
            var part = package.CustomFilePropertiesPart ?? package.AddCustomFilePropertiesPart();
            part.Properties ??= new Properties();
            var existing = part.Properties.Elements<CustomDocumentProperty>().ToList();
            existing.Where(p => p.Name?.Value == name).ToList().ForEach(p => p.Remove());
            var id = existing.Select(p => p.PropertyId?.Value ?? 1).DefaultIfEmpty(1).Max() + 1;
            part.Properties.AppendChild(new CustomDocumentProperty(new VTLPWSTR(value ?? string.Empty))
            {
                FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}",
                PropertyId = id,
                Name = name
            });
        }
    }
}
