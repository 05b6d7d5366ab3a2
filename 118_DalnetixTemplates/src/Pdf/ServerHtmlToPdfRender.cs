/*
 * Gives the HTML-to-PDF base renderer a delegate that reads the token server from the settings
 * provider each time it is invoked, rather than a value fixed at construction.
 */
using Welvolor.Templates;
using System;

namespace Dalnetix.Templates.Pdf;

public class ServerHtmlToPdfRender : HtmlToPdfRender
{
    public ServerHtmlToPdfRender(TokenServerSettingsProvider settings)
        : base(new Func<string>(() => { return settings.Settings.TokenServer; })) { }
}
