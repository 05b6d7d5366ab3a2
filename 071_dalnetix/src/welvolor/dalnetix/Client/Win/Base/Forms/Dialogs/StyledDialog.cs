using welvolor.dalnetix.Client.Win.App.Forms.Base.Dialogs;
using welvolor.dalnetix.Client.Win.App.Themes;

using TelsaVio.Client.Win.Base.Services;

using SWF = System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

/// <summary>
/// Eén knop van een <see cref="StyledDialog"/>.
/// </summary>
/// <param name="Text">De knoptekst.</param>
/// <param name="Result">De uitkomst die de dialoog bij deze knop teruggeeft.</param>
/// <param name="IsDefault">De knop die Enter aanspreekt.</param>
/// <param name="IsCancel">De knop die Esc aanspreekt.</param>
/// <param name="IsDestructive">Een destructieve knop (bv. Verwijderen).</param>
public sealed record StyledDialogButton(string Text, SWF.DialogResult Result, bool IsDefault = false, bool IsCancel = false, bool IsDestructive = false);

/// <summary>
/// Toont het gestylde modale dialoogvenster (WPF <see cref="StyledDialogWindow"/>) voor berichten,
/// bevestigingen, waarschuwingen en fouten, met als uitkomst een
/// <see cref="System.Windows.Forms.DialogResult"/>.
///
/// Gebruik: <c>var outcome = StyledDialog.Show(owner, title, text, StyledDialogImage.Warning);</c>, dan
/// vergelijken, <c>if (outcome == DialogResult.OK)</c>. Voor een onomkeerbare handeling:
/// <c>StyledDialog.ConfirmDestructive(this, ...)</c>.
/// </summary>
public static class StyledDialog
{
	/// <summary>
	/// Toont het gestylde dialoogvenster met een vaste knoppenset boven op <paramref name="owner"/>.
	/// </summary>
	public static SWF.DialogResult Show(SWF.IWin32Window owner, string title, string text, StyledDialogImage image,
		StyledDialogButtons buttons = StyledDialogButtons.Ok)
		=> Show(owner, title, text, image, Preset(buttons).ToArray());

	/// <summary>
	/// Toont het gestylde dialoogvenster met een eigen knopset. Is <paramref name="owner"/> <c>null</c>,
	/// dan wordt het momenteel actieve Forms-venster gebruikt.
	/// </summary>
	public static SWF.DialogResult Show(SWF.IWin32Window owner, string title, string text, StyledDialogImage image, params StyledDialogButton[] buttons)
		=> ShowWithDetails(owner, title, text, image, null, buttons);

	/// <summary>
	/// Toont het gestylde dialoogvenster met optionele <paramref name="details"/>.
	/// </summary>
	public static SWF.DialogResult ShowWithDetails(SWF.IWin32Window owner, string title, string text, StyledDialogImage image,
		string? details, params StyledDialogButton[] buttons)
		=> ShowCore(owner, title, text, image, details, null, buttons).Result;

	/// <summary>
	/// De variant voor berichten met een selectievakje; <paramref name="isChecked"/> geeft aan of het
	/// aangevinkt werd.
	/// </summary>
	public static SWF.DialogResult ShowWithCheckbox(SWF.IWin32Window owner, string title, string text, StyledDialogImage image,
		string checkboxText, out bool isChecked, params StyledDialogButton[] buttons)
	{
		(SWF.DialogResult result, bool shown) = ShowCore(owner, title, text, image, null, checkboxText, buttons);
		// isChecked is always assigned, including when the user cancels, so callers must check the
		// result as well.
		isChecked = shown;
		return result;
	}

	/// <summary>Toont de dialoog op de UI-thread (of op een eigen STA-thread) en geeft de uitkomst en de
	/// vinkstatus terug.</summary>
	static (SWF.DialogResult Result, bool IsChecked) ShowCore(SWF.IWin32Window? owner, string title, string text,
		StyledDialogImage image, string? details, string? checkboxText, StyledDialogButton[] buttons)
	{
		// Application.Current is null when no WPF Application exists, for example in a pure Forms
		// host.
		System.Windows.Threading.Dispatcher? dispatcher = System.Windows.Application.Current?.Dispatcher;
		// Invoke blocks the caller until the dialog closes on the UI thread, then returns its
		// tuple.
		if (dispatcher is not null && !dispatcher.CheckAccess())
		{
			// het aanroepende thread is niet de UI-thread — de dialoog wordt op de UI-thread getoond
			return dispatcher.Invoke(() => ShowCore(owner, title, text, image, details, checkboxText, buttons));
		}

		// WPF windows require an STA thread, so a non-STA caller without a Dispatcher cannot show
		// the window directly.
		if (dispatcher is null && System.Threading.Thread.CurrentThread.GetApartmentState() is not System.Threading.ApartmentState.STA)
		{
			// géén Dispatcher én niet-STA: de dialoog wordt op een eigen STA-thread getoond
			(SWF.DialogResult bridgeResult, bool bridgeChecked) shown = (SWF.DialogResult.Cancel, false);
			// The lambda writes the captured tuple, and (Cancel, false) stays in place if nothing
			// is written.
			System.Threading.Thread bridge = new(() => shown = ShowCore(owner, title, text, image, details, checkboxText, buttons));
			bridge.SetApartmentState(System.Threading.ApartmentState.STA);
			bridge.Start();
			// Join blocks until the dialog on the bridge thread closes, so shown is only read
			// after the bridge has finished.
			bridge.Join();
			return shown;
		}

		// geen owner gekregen → het momenteel actieve Forms-venster
		owner ??= SWF.Form.ActiveForm;

		// owner may still be null here when no Forms window is active, in which case the dialog is
		// centred on IntPtr.Zero.
		StyledDialogWindow window = new(title, text, image, details, checkboxText, buttons);
		window.SetIcon(AppSession.Icon);
		// TopLevelHandle is given the top-level window, so a child control passed as owner does
		// not become the owner itself.
		window.SetOwner(WindowOwner.TopLevelHandle(owner));
		// midden op de eigenaar plaatsen
		window.CenterOn(owner switch { SWF.Control c => c.FindForm()?.Handle ?? c.Handle, _ => owner?.Handle ?? IntPtr.Zero });
		// ShowDialog blocks until the window closes, so Result and IsChecked are final when read
		// below.
		window.ShowDialog();

		return (window.Result, window.IsChecked);
	}

	/// <summary>Een informatief bericht met een enkelvoudige OK-knop.</summary>
	public static void Info(SWF.IWin32Window owner, string title, string text)
		=> Show(owner, title, text, StyledDialogImage.Information, StyledDialogButtons.Ok);

	/// <summary>Een waarschuwingsbericht met een enkelvoudige OK-knop.</summary>
	public static void Warning(SWF.IWin32Window owner, string title, string text)
		=> Show(owner, title, text, StyledDialogImage.Warning, StyledDialogButtons.Ok);

	/// <summary>
	/// Een foutmelding met een Sluiten-knop voor Enter en Esc, optioneel met <paramref name="details"/>.
	/// </summary>
	public static void Error(SWF.IWin32Window owner, string title, string text, string? details = null)
		=> ShowWithDetails(owner, title, text, StyledDialogImage.Error, details, new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdClose, SWF.DialogResult.OK, IsDefault: true, IsCancel: true));

	/// <summary>Een Ja/Nee-bevestiging (standaardafbeelding Vraag); <c>true</c> als de gebruiker bevestigt.</summary>
	public static bool Confirm(SWF.IWin32Window owner, string title, string text,
		string confirmText, string? cancelText = null, StyledDialogImage image = StyledDialogImage.Question)
		=> Show(owner, title, text, image,
			new StyledDialogButton(confirmText, SWF.DialogResult.Yes, IsDefault: true),
			new StyledDialogButton(cancelText ?? global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.No, IsCancel: true)) is SWF.DialogResult.Yes;

	/// <summary>
	/// Een bevestiging waarbij Annuleren de standaard- en Esc-knop is en de knop met
	/// <paramref name="confirmText"/> als <see cref="StyledDialogButton.IsDestructive"/> getoond wordt.
	/// Geeft <c>true</c> terug als de gebruiker bevestigt.
	/// </summary>
	public static bool ConfirmDestructive(SWF.IWin32Window owner, string title, string text, string confirmText)
		=> Show(owner, title, text, StyledDialogImage.Warning,
			new StyledDialogButton(confirmText, SWF.DialogResult.Yes, IsDestructive: true),
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.No, IsDefault: true, IsCancel: true)) is SWF.DialogResult.Yes;

	/// <summary>
	/// De Opslaan / Niet opslaan / Annuleren-dialoog: Opslaan geeft Yes, Niet opslaan geeft No en
	/// Annuleren geeft Cancel terug.
	/// </summary>
	public static SWF.DialogResult AskSave(SWF.IWin32Window owner, string title, string text)
		=> Show(owner, title, text, StyledDialogImage.Question,
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdSave, SWF.DialogResult.Yes, IsDefault: true),
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.dlgDontSave, SWF.DialogResult.No),
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.Cancel, IsCancel: true));

	/// <summary>Het vaste knoppenstel per <see cref="StyledDialogButtons"/>-preset.</summary>
	static IEnumerable<StyledDialogButton> Preset(StyledDialogButtons buttons) => buttons switch
	{
		StyledDialogButtons.OkCancel => [
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdCancel, SWF.DialogResult.Cancel, IsCancel: true),
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk, SWF.DialogResult.OK, IsDefault: true)],
		StyledDialogButtons.YesNo => [
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdNo, SWF.DialogResult.No, IsCancel: true),
			new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdYes, SWF.DialogResult.Yes, IsDefault: true)],
		_ => [new StyledDialogButton(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk, SWF.DialogResult.OK, IsDefault: true, IsCancel: true)]
	};
}
