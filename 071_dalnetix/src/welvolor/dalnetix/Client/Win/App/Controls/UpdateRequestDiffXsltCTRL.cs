/*
 * Renders an XML document as HTML in an embedded browser. loadData reads the XML, applies a named
 * XSLT from the Pages\xsl folder next to the running assembly with the app culture passed as
 * "lang", and adds an optional HTML-encoded note. The result is written into the browser.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using TelsaVio.Client.Win.Base.Services;
using System.Reflection;
using Seltevan.Common.WinForms.Controls;
using TelsaVio.Config;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class UpdateRequestDiffXsltCTRL : AppBaseUserControl
    {
        public UpdateRequestDiffXsltCTRL()
        {
            InitializeComponent();
            InicializeComponents();
        }

        private void InicializeComponents()
        {

        }

        public void loadData(String pXmlData, String pXsltName, String pNote = "")
        {
            // Null or empty XML returns early and leaves the page that is shown unchanged.
            if (pXmlData == null || pXmlData.Equals(""))
                return;
            // DTDs are ignored and there is no resolver, so external entities in the XML are not
            // fetched.
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XPathDocument xpathDoc = new XPathDocument(XmlReader.Create(new StringReader(pXmlData), readerSettings));
            XslTransform xslt = new XslTransform();
            xslt.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Pages\\xsl\\" + pXsltName + ".xslt");
            StringBuilder sb = new StringBuilder();
            XmlTextWriter xmlSw = new XmlTextWriter(new StringWriter(sb));
            string cul = ClientWinCFG.AppCulture;
            XsltArgumentList argsList = new XsltArgumentList();
            argsList.AddParam("lang", "", cul);
            xslt.Transform(xpathDoc, argsList, xmlSw, null);
            xmlSw.Close();
            string html = sb.ToString();
            if (!string.IsNullOrEmpty(pNote))
            {
                html += "<h4>" + this.LocalizeKey("grdMain_cNote", "Note") + "</h4>";
                // The note is HTML-encoded before each "\n" is turned into a break tag. For
                // example, "a<b\nc" becomes "a&lt;b</br>c".
                html += "<p>" + WebUtility.HtmlEncode(pNote).Replace("\n", "</br>") + "</p>";
            }

            // The designer turns navigation off. It is allowed only while the content is replaced
            // and then turned off again.
            webBrowser1.AllowNavigation = true;
            if (webBrowser1.Document != null)
            {
                webBrowser1.Document.OpenNew(true);
            }
            webBrowser1.DocumentText = "<html><body>" + html + "</body></html>";
            webBrowser1.Document.Write("<html><body>" + html + "</body></html>");
            // bug webBrowser - if not we donot see what's written
            this.webBrowser1.BringToFront();
            webBrowser1.AllowNavigation = false;
        }
    }
}
