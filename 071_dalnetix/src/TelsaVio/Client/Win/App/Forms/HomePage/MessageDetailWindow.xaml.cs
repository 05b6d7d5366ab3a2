using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Threading;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Serilog;
using welvolor.dalnetix.Client.Win.App.Themes;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Seltevan.Common.Utils;

namespace TelsaVio.Client.Win.App.Forms.HomePage;

/// <summary>
/// Modal announcement (message) window: the message HTML is shown in a
/// WebView2 and its answer buttons record the answer and close the message.
/// </summary>
public partial class MessageDetailWindow : Window
{
    // Private constructor:
    //  window instances are built with the Show method below.
    private MessageDetailWindow(List<MessageDto> messages, Guid userId, Guid? institutionId, Guid? personId, bool canEdit)
    {
        _messages = messages;
        _userId = userId;
        _institutionId = institutionId;
        _personId = personId;
        _canEdit = canEdit;
        InitializeComponent();
        // The shared theme brushes are applied explicitly
        WpfStyleHelper.ApplyColorTheme(this, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);
        // Paint the web view with the window colour before the first load so the
        // area does not flash transparent/white while the first page loads.
        web.DefaultBackgroundColor = ToDrawing(BrushColor("App.InputBackground"));
        // The timer only runs between SetCountdown and the end of the delay; CountdownTick stops
        // it itself.
        _countdown.Tick += (_, _) => CountdownTick();
        // Fire the first message only once the window is shown: WebView2 needs
        // the visible, measured area before its (async) initialisation.
        Loaded += async (_, _) => await ShowNextAsync();
    }

    /// <summary>
    /// Shows the message queue modally, centered on the owner window.
    /// </summary>
    public static void Show(System.Windows.Forms.IWin32Window owner, List<MessageDto> messages, Guid userId, Guid? institutionId, Guid? personId, bool canEdit)
    {
        // Nothing is shown for an empty queue, so the dialog is never opened just to close at
        // once.
        if (messages == null || messages.Count == 0)
        {
            return;
        }
        MessageDetailWindow window = new MessageDetailWindow(messages, userId, institutionId, personId, canEdit);
        // Owned by the top level window of the owner, otherwise centered on the screen
        IntPtr ownerHandle = WindowOwner.TopLevelHandle(owner);
        if (ownerHandle != IntPtr.Zero)
        {
            new WindowInteropHelper(window).Owner = ownerHandle;
        }
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        window.ShowDialog();
    }

    // Shows the next message of the queue; closes the dialog once all messages
    // have been displayed
    private async Task ShowNextAsync()
    {
        try
        {
            _countdown.Stop();
            // The index starts at -1, so the first call shows message 0; stepping past the end
            // closes the dialog.
            _index++;
            if (_index >= _messages.Count)
            {
                // Set before Close so OnClosing does not cancel the close of a finished queue.
                _mayClose = true;
                Close();
                return;
            }
            MessageDto message = _messages[_index];
            // A message can only be dismissed once its delay elapsed - and only
            // by a user who may answer it at all, since otherwise the countdown
            // would become an endless lock
            _mayClose = !(_canEdit && message.Delay > 0);
            btnClose.Visibility = _mayClose ? Visibility.Visible : Visibility.Collapsed;
            SetHeader(message);
            SetButtons(message);
            SetCountdown(_canEdit ? message.Delay : 0);
            if (!await EnsureWebAsync())
            {
                // Without a web view the header and buttons are still shown, only the content
                // stays empty.
                return;
            }
            web.NavigateToString(BuildHtml(message.Content));
        }
        catch (Exception ex)
        {
            // After an error the user must be able to leave the dialog, so the close lock is
            // lifted.
            _mayClose = true;
            AppSession.showErrorMessage(ex);
        }
    }

    // Initializes the web view once (user data folder, external links)
    private async Task<bool> EnsureWebAsync()
    {
        if (_webInitialized)
        {
            return true;
        }
        UserVO user = AppSession.Instance.DataOwnerUser.Values;
        if (!await WebView2Initializer.Instance.EnsureAsync(web, user.Id, user.UserName))
        {
            return false;
        }
        // External links open with the default windows application instead
        // of the embedded web view
        web.CoreWebView2.NewWindowRequested += (_, e) =>
        {
            e.Handled = true;
            OpenExternal(e.Uri);
        };
        web.CoreWebView2.NavigationStarting += (_, e) =>
        {
            // Only user-initiated navigations are redirected; NavigateToString and script-driven
            // loads stay in the web view.
            if (!e.IsUserInitiated)
            {
                return;
            }
            e.Cancel = true;
            OpenExternal(e.Uri);
        };
        _webInitialized = true;
        return true;
    }

    // Opens an absolute web/mail address with the default windows application
    private static void OpenExternal(string url)
    {
        // Only absolute http, https and mailto addresses are handed to the shell; anything else is
        // ignored.
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeMailto)
        {
            return;
        }
        try
        {
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            Log.ForContext<MessageDetailWindow>().Warning(ex, "Unable to open the link {Url}", url);
        }
    }

    // Subject, meta data and an answer already given by the current user
    private void SetHeader(MessageDto message)
    {
        txtSubject.Text = message.Description;
        txtMeta.Text = $"{message.Author}  ·  {message.Date:G}";
        // With several answers by the same user, the most recent by ChangeDate is shown.
        MessageResultDto result = message.Results?.Where(r => r.UserId == _userId).OrderByDescending(r => r.ChangeDate).FirstOrDefault();
        txtResultNote.Text = result == null
            ? SharedStringsHelper.Text("lblResultNoteResultDoesNotExist", "You have not yet confirmed the message.")
            : string.Format(SharedStringsHelper.Text("lblResultNoteResultExists", "{0} confirmed '{1}' on {2}."), result.UserName, result.Text, result.ChangeDate);
    }

    // Builds the answer buttons of the message - the primary (first) button
    // is the default one, reachable with Enter
    private void SetButtons(MessageDto message)
    {
        buttons.Children.Clear();
        // Users who cannot answer only get a plain OK button that moves on without recording
        // anything.
        List<MessageButtonDto> answers = _canEdit ? (message.Buttons?.ToList() ?? new List<MessageButtonDto>()) : new List<MessageButtonDto>();
        if (answers.Count == 0)
        {
            buttons.Children.Add(CreateButton(dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk, true, async (_, _) => await ShowNextAsync()));
            return;
        }
        foreach (MessageButtonDto answer in answers)
        {
            // The button DTO is stamped with the message id here because AnswerAsync only receives
            // the button.
            answer.MessageId = message.Id;
            Button button = CreateButton(answer.Text, answer == answers[0], async (sender, _) => await AnswerAsync((Button)sender, answer));
            buttons.Children.Add(button);
        }
    }

    private Button CreateButton(string text, bool isPrimary, RoutedEventHandler click)
    {
        Button button = new Button { Content = Mnemonic.ToWpf(text) };
        button.Style = (Style)FindResource(isPrimary ? "App.PrimaryButton" : "App.SecondaryButton");
        button.Height = 38;
        button.MinWidth = 100;
        button.Margin = new Thickness(10, 0, 0, 0);
        button.IsDefault = isPrimary;
        button.Click += click;
        return button;
    }

    // Sends the answer to the service and shows the next message
    private async Task AnswerAsync(Button sender, MessageButtonDto answer)
    {
        try
        {
            // Disabled before the service call so a double click cannot record the answer twice;
            // re-enabled only on failure.
            buttons.IsEnabled = false;
            IAnnouncementService service = Dalnetix.Core.ServiceLocator.Locator.Get<IAnnouncementService>("AnnouncementService");
            service?.UpdateResult(answer.MessageId, _userId, answer.Key, answer.Text, answer.MessageDescription, _institutionId, _personId);
        }
        catch (Exception ex)
        {
            buttons.IsEnabled = true;
            AppSession.showErrorMessage(ex);
            return;
        }
        await ShowNextAsync();
    }

    // Message delay countdown: the answer buttons unlock once it elapsed
    private void SetCountdown(int seconds)
    {
        // A zero or negative delay unlocks the buttons at once and starts no timer.
        _secondsLeft = seconds;
        if (seconds <= 0)
        {
            txtCountdown.Text = null;
            buttons.IsEnabled = true;
            return;
        }
        buttons.IsEnabled = false;
        UpdateCountdownText();
        _countdown.Start();
    }

    private void CountdownTick()
    {
        // The first tick comes one second after Start, so a delay of 3 shows 3, 2, 1 and unlocks
        // on the third tick.
        _secondsLeft--;
        if (_secondsLeft > 0)
        {
            UpdateCountdownText();
            return;
        }
        _countdown.Stop();
        txtCountdown.Text = null;
        buttons.IsEnabled = true;
        // Once the delay elapsed the window may also be closed with X or Escape.
        _mayClose = true;
        btnClose.Visibility = Visibility.Visible;
    }

    private void UpdateCountdownText()
    {
        txtCountdown.Text = string.Format(SharedStringsHelper.Text("HP_delay", "Please wait {0} second(s)"), _secondsLeft);
    }

    // Wraps the (trusted) message content in a minimal page. Messages may be
    // full HTML documents - those get the theme style sheet on top - otherwise
    // the text is shown pre-formatted, keeping any carriage returns of the
    // multi line old format messages.
    private string BuildHtml(string content)
    {
        // The markup is otherwise passed through unchanged into the page.
        content = (content ?? string.Empty).Replace("&edsp;", string.Empty);
        string background = Css(BrushColor("App.InputBackground"));
        string font = Css(BrushColor("App.TextPrimary"));
        string accent = Css(BrushColor("App.Accent"));
        string styles = $"<style>\r\nhtml, body {{ background: {background}; color: {font}; }}\r\nbody {{ font-family: 'Segoe UI Variable Text', 'Segoe UI', sans-serif; font-size: 14px; line-height: 1.5; margin: 16px 18px; }}\r\na {{ color: {accent}; }}\r\n</style>";
        if (content.Contains("<html", StringComparison.OrdinalIgnoreCase))
        {
            int headEnd = content.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
            // The theme styles go just before the closing head tag so the message's own styles,
            // coming later, are not overridden; without a head they are prepended.
            return headEnd < 0 ? styles + content : content.Insert(headEnd, styles);
        }
        // Content with no line-break, paragraph or div markup is treated as plain text and keeps
        // its line breaks via pre-wrap.
        string body = !content.Contains("<br", StringComparison.OrdinalIgnoreCase)
            && !content.Contains("<p", StringComparison.OrdinalIgnoreCase)
            && !content.Contains("<div", StringComparison.OrdinalIgnoreCase)
            ? "<div style=\"white-space: pre-wrap\">" + content + "</div>"
            : content;
        return $"<!DOCTYPE html><html><head><meta charset=\"utf-8\">{styles}</head><body>{body}</body></html>";
    }

    // The theme color of a named (possibly dynamic) WPF resource brush
    private Color BrushColor(string key)
    {
        return ((SolidColorBrush)FindResource(key)).Color;
    }

    private static string Css(Color c)
    {
        // Alpha is dropped: CSS gets only #RRGGBB, e.g. R=30, G=144, B=255 gives #1E90FF.
        return $"#{c.R:X2}{c.G:X2}{c.B:X2}";
    }

    private static System.Drawing.Color ToDrawing(Color c)
    {
        // Forced opaque because the web view background should not let the window show through.
        return System.Drawing.Color.FromArgb(255, c.R, c.G, c.B);
    }

    // The X button is locked until the message delay elapsed
    protected override void OnClosing(CancelEventArgs e)
    {
        // While the delay runs, every close path (X, Escape, Alt+F4) is cancelled here.
        if (!_mayClose)
        {
            e.Cancel = true;
        }
        base.OnClosing(e);
    }

    protected override void OnClosed(EventArgs e)
    {
        // Stops the timer so a pending tick does not touch the closed window.
        _countdown.Stop();
        base.OnClosed(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Escape && _mayClose)
        {
            e.Handled = true;
            Close();
            return;
        }
        base.OnPreviewKeyDown(e);
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // The window is borderless: dragging follows the pressed button, so
        // only do it while it is actually down
        if (e.ButtonState == MouseButtonState.Pressed)
        {
            DragMove();
        }
    }

    private readonly List<MessageDto> _messages;
    private readonly Guid _userId;
    private readonly Guid? _institutionId;
    private readonly Guid? _personId;
    private readonly bool _canEdit;
    private readonly DispatcherTimer _countdown = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

    // Index of the currently shown message
    private int _index = -1;
    // False while the delay countdown runs - the window then may not be closed
    private bool _mayClose = true;
    private bool _webInitialized;
    private int _secondsLeft;
}
