using System.Windows;

using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

using SWF = System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

/// <summary>
/// Signature-compatibel met <see cref="System.Windows.MessageBox"/> en <see cref="SWF.MessageBox"/>, maar het
/// boodschapvenster is het gestylde dialoogvenster (<see cref="StyledDialog"/>) i.p.v. het standaard Windows-MessageBox.
///
/// De WPF-overloads geven een <see cref="MessageBoxResult"/> terug, zodat vergelijkingen als
/// <c>result == MessageBoxResult.Yes</c> ongewijzigd blijven werken.
///
/// Vertaling naar de gestylde dialoog:
/// <list type="bullet">
/// <item><see cref="MessageBoxButton"/> → knoppenset (Ok / Ok+Annuleren / Ja+Nee (+Annuleren)).</item>
/// <item><see cref="MessageBoxImage"/> → afbeelding.</item>
/// <item>Het optionele <see cref="MessageBoxResult"/> achter <c>defaultResult</c> bepaalt welke knop als
/// standaardknop gemarkeerd wordt.</item>
/// </list>
///
/// De Message-overloads (<c>Show(string)</c> t/m <c>Show(owner, string, caption, buttons, icon,
/// defaultButton)</c>) communiceren via <see cref="SWF.DialogResult"/>. Ok, Ok+Annuleren, Ja+Nee,
/// Ja+Nee+Annuleren en Opnieuw+Annuleren worden als knoppen getoond; andere knoppensets vallen terug op
/// een enkele Ok-knop.
/// </summary>
public static class AppMessageBox
{
    /// <summary>
    /// Toont een bericht in een gestylde dialoog en geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(string)"/>).
    /// </summary>
    public static SWF.DialogResult Show(string text)
    {
        return Show(null, text, null, SWF.MessageBoxButtons.OK, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een bericht met titel in een gestylde dialoog en geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(string, string)"/>).
    /// </summary>
    public static SWF.DialogResult Show(string text, string caption)
    {
        return Show(null, text, caption, SWF.MessageBoxButtons.OK, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een bericht met titel en knoppenset in een gestylde dialoog en geeft de keuze van de
    /// gebruiker als <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(string, string, SWF.MessageBoxButtons)"/>).
    /// </summary>
    public static SWF.DialogResult Show(
        string text, string caption, SWF.MessageBoxButtons buttons)
    {
        return Show(null, text, caption, buttons, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een bericht met titel, knoppenset en icoon in een gestylde dialoog en geeft de keuze van
    /// de gebruiker als <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(string, string, SWF.MessageBoxButtons, SWF.MessageBoxIcon)"/>).
    /// </summary>
    public static SWF.DialogResult Show(
        string text, string caption, SWF.MessageBoxButtons buttons, SWF.MessageBoxIcon icon)
    {
        return Show(null, text, caption, buttons, icon, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// De volledige overload zonder owner: bericht met titel, knoppenset, icoon en de als standaard
    /// gemarkeerde knop, in een gestylde dialoog; geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug (parallel met <see cref="SWF.MessageBox.Show(string, string, SWF.MessageBoxButtons, SWF.MessageBoxIcon, SWF.MessageBoxDefaultButton)"/>).
    /// </summary>
    public static SWF.DialogResult Show(
        string text, string caption, SWF.MessageBoxButtons buttons, SWF.MessageBoxIcon icon, SWF.MessageBoxDefaultButton defaultButton)
    {
        // The cast gives the null owner a type, so the call binds to the six-argument SWF
        // overload.
        return Show((SWF.IWin32Window)null, text, caption, buttons, icon, defaultButton);
    }

    /// <summary>
    /// Toont een bericht boven op <paramref name="owner"/> en geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(System.Windows.Forms.IWin32Window, string)"/>).
    /// </summary>
    public static SWF.DialogResult Show(SWF.IWin32Window owner, string text)
    {
        return Show(owner, text, null, SWF.MessageBoxButtons.OK, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een titeldragend bericht boven op <paramref name="owner"/> en geeft de keuze van de
    /// gebruiker als <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(System.Windows.Forms.IWin32Window, string, string)"/>).
    /// </summary>
    public static SWF.DialogResult Show(SWF.IWin32Window owner, string text, string caption)
    {
        return Show(owner, text, caption, SWF.MessageBoxButtons.OK, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een titeldragend bericht met de opgegeven knoppen boven op <paramref name="owner"/> en
    /// geeft de keuze van de gebruiker als <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(System.Windows.Forms.IWin32Window, string, string, SWF.MessageBoxButtons)"/>).
    /// </summary>
    public static SWF.DialogResult Show(
        SWF.IWin32Window owner, string text, string caption, SWF.MessageBoxButtons buttons)
    {
        return Show(owner, text, caption, buttons, SWF.MessageBoxIcon.None, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// Toont een titeldragend bericht met opgave van knoppen en icoon boven op
    /// <paramref name="owner"/> en geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug (parallel met
    /// <see cref="SWF.MessageBox.Show(System.Windows.Forms.IWin32Window, string, string, SWF.MessageBoxButtons, SWF.MessageBoxIcon)"/>).
    /// </summary>
    public static SWF.DialogResult Show(
        SWF.IWin32Window owner, string text, string caption, SWF.MessageBoxButtons buttons, SWF.MessageBoxIcon icon)
    {
        return Show(owner, text, caption, buttons, icon, SWF.MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// De volledige Message-overload: bericht, venstertitel, knoppen, icoon en de als standaard
    /// gemarkeerde knop, geopend boven op <paramref name="owner"/>. Geeft de keuze van de gebruiker als
    /// <see cref="SWF.DialogResult"/> terug.
    ///
    /// Is <paramref name="owner"/> <c>null</c> dan gebruikt <see cref="StyledDialog"/> het actieve
    /// formulier als anker.
    /// </summary>
    public static SWF.DialogResult Show(
        SWF.IWin32Window owner, string text, string caption, SWF.MessageBoxButtons buttons, SWF.MessageBoxIcon icon, SWF.MessageBoxDefaultButton defaultButton)
    {
        // An unknown or None icon becomes Information, so a dialog without a caption also gets the
        // info title.
        StyledDialogImage image = ImageOf(icon);
        var buttonList = ButtonsOf(buttons);

        // Button1 and any unknown value select index 0; Button2 and Button3 select the second and
        // third entries of buttonList.
        int defaultIndex = defaultButton switch
        {
            SWF.MessageBoxDefaultButton.Button2 => 1,
            SWF.MessageBoxDefaultButton.Button3 => 2,
            _ => 0
        };
        // A default beyond the list falls back to the first button, e.g. Button3 with YesNo (2
        // buttons) gives index 0.
        if (defaultIndex >= buttonList.Count)
        {
            defaultIndex = 0;
        }

        // defaultIndex refers to the ButtonsOf order, which is the order before the array is
        // reversed below.
        StyledDialogButton[] styled = new StyledDialogButton[buttonList.Count];
        for (int i = 0; i < buttonList.Count; i++)
        {
            (string label, SWF.DialogResult result) = buttonList[i];
            // Esc goes to Cancel, to a lone button, or to No when there is no Cancel: YesNo makes
            // No the Esc button, while YesNoCancel makes only Cancel the Esc button.
            bool isCancel = result == SWF.DialogResult.Cancel
                         || (buttonList.Count == 1)
                         || (result == SWF.DialogResult.No && !buttonList.Exists(x => x.Item2 == SWF.DialogResult.Cancel));
            // IsDefault is set per button before the reverse, so the flag stays with the chosen
            // button after reordering.
            styled[i] = new StyledDialogButton(label, result, IsDefault: i == defaultIndex, IsCancel: isCancel);
        }

        // De knoppen worden in omgekeerde volgorde aan de dialoog doorgegeven.
        System.Array.Reverse(styled);

        // Zonder geldige titel het gelokaliseerde label van het type icoon (Fout / Waarschuwing / Vraag / Informatie).
        return StyledDialog.Show(
            owner,
            string.IsNullOrWhiteSpace(caption) ? DefaultTitle(image) : Localized(caption),
            text,
            image,
            styled);
    }

    /// <summary>
    /// Signature-compatibele tegenhanger van <see cref="System.Windows.MessageBox.Show(string, string, MessageBoxButton)"/>, maar
    /// met een gestylde dialoog als (modaal) verschijningsvenster en <see cref="MessageBoxResult"/> als
    /// uitkomst.
    /// </summary>
    public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
    {
        return Show(text, caption, button, MessageBoxImage.None, MessageBoxResult.None);
    }

    /// <summary>
    /// Signature-compatibele tegenhanger van
    /// <see cref="System.Windows.MessageBox.Show(string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult)"/>
    /// , maar met een gestylde dialoog als verschijningsvenster. Het optionele
    /// <paramref name="defaultResult"/> bepaalt welke knop als standaardknop gemarkeerd wordt.
    /// </summary>
    public static MessageBoxResult Show(
        string text,
        string caption,
        MessageBoxButton button,
        MessageBoxImage image,
        MessageBoxResult defaultResult = MessageBoxResult.None)
    {
        // The typed null binds this call to the private worker overload that takes SWF owner and
        // WPF values.
        return Show((SWF.IWin32Window)null, text, caption, button, image, defaultResult);
    }

    /// <summary>
    /// Toont een bericht boven op <paramref name="owner"/>, met alle standaardwaarden gelijk aan
    /// <see cref="System.Windows.MessageBox.Show(System.Windows.Window, string)"/>.
    /// </summary>
    public static MessageBoxResult Show(System.Windows.Window owner, string text)
    {
        return Show(OwnerOf(owner), text, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
    }

    /// <summary>
    /// Toont een titeldragend bericht boven op <paramref name="owner"/>, met standaardwaarden voor
    /// knoppen en icoon gelijk aan
    /// <see cref="System.Windows.MessageBox.Show(System.Windows.Window, string, string, MessageBoxButton, MessageBoxImage)"/>.
    /// </summary>
    public static MessageBoxResult Show(
        System.Windows.Window owner,
        string text,
        string caption,
        MessageBoxButton button = MessageBoxButton.OK,
        MessageBoxImage image = MessageBoxImage.None)
    {
        return Show(OwnerOf(owner), text, caption, button, image, MessageBoxResult.None);
    }

    /// <summary>
    /// De gedeelde werk-overload: vertaalt de WPF-waarden naar hun <see cref="SWF.MessageBox"/>-
    /// tegenhangers en delegeert aan <see cref="Show(SWF.IWin32Window, string, string, SWF.MessageBoxButtons, SWF.MessageBoxIcon, SWF.MessageBoxDefaultButton)"/>,
    /// om de uitkomst daarna terug te vertalen naar <see cref="MessageBoxResult"/>.
    /// </summary>
    static MessageBoxResult Show(
        SWF.IWin32Window owner,
        string text,
        string caption,
        MessageBoxButton button,
        MessageBoxImage image,
        MessageBoxResult defaultResult)
    {
        // OK and any unmapped WPF value both become a single OK button.
        SWF.MessageBoxButtons buttons = button switch
        {
            MessageBoxButton.OKCancel => SWF.MessageBoxButtons.OKCancel,
            MessageBoxButton.YesNo => SWF.MessageBoxButtons.YesNo,
            MessageBoxButton.YesNoCancel => SWF.MessageBoxButtons.YesNoCancel,
            _ => SWF.MessageBoxButtons.OK
        };

        // None and any unmapped image become None here, which ImageOf later shows as Information.
        SWF.MessageBoxIcon icon = image switch
        {
            MessageBoxImage.Information => SWF.MessageBoxIcon.Information,
            MessageBoxImage.Question => SWF.MessageBoxIcon.Question,
            MessageBoxImage.Warning => SWF.MessageBoxIcon.Warning,
            MessageBoxImage.Error => SWF.MessageBoxIcon.Error,
            _ => SWF.MessageBoxIcon.None
        };

        // The WPF default result becomes a button position. No picks the second button unless the
        // set is OKCancel, where it picks the first. Cancel picks the second button in OKCancel
        // and the third in YesNoCancel. Everything else picks the first.
        SWF.MessageBoxDefaultButton defaultButton = defaultResult switch
        {
            MessageBoxResult.Yes => SWF.MessageBoxDefaultButton.Button1,
            MessageBoxResult.No => buttons != SWF.MessageBoxButtons.OKCancel
                ? SWF.MessageBoxDefaultButton.Button2
                : SWF.MessageBoxDefaultButton.Button1,
            MessageBoxResult.OK => SWF.MessageBoxDefaultButton.Button1,
            MessageBoxResult.Cancel => buttons switch
            {
                SWF.MessageBoxButtons.OKCancel => SWF.MessageBoxDefaultButton.Button2,
                SWF.MessageBoxButtons.YesNoCancel => SWF.MessageBoxDefaultButton.Button3,
                _ => SWF.MessageBoxDefaultButton.Button1
            },
            _ => SWF.MessageBoxDefaultButton.Button1
        };

        // This is the only path by which WPF callers reach the dialog, so both API styles share
        // one button and title logic.
        SWF.DialogResult result = Show(
            owner,
            text,
            caption,
            buttons,
            icon,
            defaultButton);

        // Results without a WPF counterpart, such as Retry, come back as None.
        return result switch
        {
            SWF.DialogResult.OK => MessageBoxResult.OK,
            SWF.DialogResult.Cancel => MessageBoxResult.Cancel,
            SWF.DialogResult.Yes => MessageBoxResult.Yes,
            SWF.DialogResult.No => MessageBoxResult.No,
            _ => MessageBoxResult.None
        };
    }

    /// <summary>
    /// Zet een <see cref="Window"/> om naar een <see cref="SWF.IWin32Window"/> dat de onderliggende
    /// Win32-handle aanbiedt, zodat een WPF-venster als eigenaar van het gestylde dialoogvenster kan
    /// dienen. Is <paramref name="owner"/> <c>null</c> dan wordt <c>null</c> teruggegeven.
    /// </summary>
    static SWF.IWin32Window OwnerOf(System.Windows.Window owner)
    {
        // The handle is zero while the WPF window has no created source yet, and in that case no
        // real owner is passed on.
        return owner is null ? null : new Win32Owner(new System.Windows.Interop.WindowInteropHelper(owner).Handle);
    }

    /// <summary>
    /// Vertaalt een bekende Engelse titel (bv. <c>question</c>, <c>warning</c>, <c>error</c>) naar de
    /// gelokaliseerde tekst uit de resources; is de titel onbekend, dan wordt hij ongewijzigd
    /// teruggegeven.
    /// </summary>
    static string Localized(string caption)
    {
        // The match ignores case and surrounding whitespace; an unknown caption is returned
        // exactly as given, untrimmed.
        return caption.Trim().ToLowerInvariant() switch
        {
            "question" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capQuestion,
            "message" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.dlgMessage,
            "warning" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capWarning,
            "error" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capError,
            "information" or "info" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capInfo,
            "confirm" or "confirmation" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capConfirmation,
            "validation" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.msgValidation,
            "problem" => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.dlgProblem,
            _ => caption
        };
    }

    /// <summary>
    /// Vertaalt het <see cref="SWF.MessageBoxIcon"/> naar het afbeeldingstype van <see cref="StyledDialog"/>.
    /// </summary>
    static StyledDialogImage ImageOf(SWF.MessageBoxIcon icon)
    {
        return icon switch
        {
            SWF.MessageBoxIcon.Error => StyledDialogImage.Error,      // (Hand, e.g.) Error
            SWF.MessageBoxIcon.Warning => StyledDialogImage.Warning,  // Warning
            SWF.MessageBoxIcon.Question => StyledDialogImage.Question, // Question
            _ => StyledDialogImage.Information                        // Information (voor niets of een onbekend icoon)
        };
    }

    /// <summary>
    /// De standaardtitel, afgeleid van het bij <see cref="ImageOf"/> horende icoon: <c>capError</c> voor
    /// Fout, <c>capWarning</c> voor Waarschuwing, <c>capQuestion</c> voor Vraag en <c>capInfo</c> voor
    /// Informatie.
    /// </summary>
    static string DefaultTitle(StyledDialogImage image)
    {
        return image switch
        {
            StyledDialogImage.Error => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capError,
            StyledDialogImage.Warning => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capWarning,
            StyledDialogImage.Question => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capQuestion,
            _ => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.capInfo
        };
    }

    /// <summary>
    /// Vertaalt een <see cref="SWF.MessageBoxButtons"/>-set naar de overeenkomstige lijst (gelokaliseerd
    /// label + bijhorende <see cref="SWF.DialogResult"/>): <see cref="SWF.MessageBoxButtons.OKCancel"/> →
    /// Ok/Cancel, <see cref="SWF.MessageBoxButtons.YesNo"/> → Yes/No,
    /// <see cref="SWF.MessageBoxButtons.YesNoCancel"/> → Yes/No/Cancel,
    /// <see cref="SWF.MessageBoxButtons.RetryCancel"/> → Retry/Cancel. Alle andere sets vallen terug op
    /// een enkele Ok-knop.
    /// </summary>
    static System.Collections.Generic.List<(string Label, SWF.DialogResult Result)> ButtonsOf(SWF.MessageBoxButtons buttons)
    {
        // Labels are read from the resources on every call, so the button text follows the
        // resource culture at that moment.
        return buttons switch
        {
            SWF.MessageBoxButtons.OKCancel => new()
            {
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk, SWF.DialogResult.OK),
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.Cancel)
            },
            SWF.MessageBoxButtons.YesNo => new()
            {
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdYes, SWF.DialogResult.Yes),
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdNo, SWF.DialogResult.No)
            },
            SWF.MessageBoxButtons.YesNoCancel => new()
            {
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdYes, SWF.DialogResult.Yes),
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdNo, SWF.DialogResult.No),
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.Cancel)
            },
            SWF.MessageBoxButtons.RetryCancel => new()
            {
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.dlgRetry, SWF.DialogResult.Retry),
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.Cancel)
            },
            _ => new()
            {
                (global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk, SWF.DialogResult.OK)
            }
        };
    }

    /// <summary>
    /// Een dunne <see cref="SWF.IWin32Window"/> rond een ruwe Win32-handle. Wordt enkel in
    /// <see cref="AppMessageBox.OwnerOf"/> geconstrueerd wanneer de owner een <see cref="System.Windows.Window"/> is.
    /// </summary>
    sealed class Win32Owner(nint handle) : SWF.IWin32Window
    {
        public nint Handle { get; } = handle;
    }
}
