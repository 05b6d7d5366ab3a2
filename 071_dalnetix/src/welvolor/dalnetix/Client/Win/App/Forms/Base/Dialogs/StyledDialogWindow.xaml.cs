/*
 * Builds a themed modal WPF dialog from a title, text, icon kind, optional details, an optional
 * checkbox and button definitions, and reports the chosen button as a WinForms DialogResult
 * through Result. Each generated button stores its definition's Result and closes the window with
 * DialogResult true. The close handler and Escape report the cancel button's result instead.
 * Callers can set a native owner or call CenterOn for DPI-aware placement, then read Result and
 * IsChecked after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using welvolor.dalnetix.Client.Win.App.Themes;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Shared;
using Clipboard = System.Windows.Clipboard;
using Color = System.Windows.Media.Color;
using Cursor = System.Windows.Input.Cursor;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Point = System.Windows.Point;

namespace welvolor.dalnetix.Client.Win.App.Forms.Base.Dialogs;

public partial class StyledDialogWindow : Window
{
    /// <summary>
    /// Result used when the dialog is dismissed without a button: the first definition marked
    /// IsCancel, or Cancel when none is.
    /// </summary>
    private readonly System.Windows.Forms.DialogResult _closeResult;

    public StyledDialogWindow(string title,
        string text,
        StyledDialogImage image,
        string details,
        string checkboxText,
        IReadOnlyList<StyledDialogButton> dialogButtons)
    {
        InitializeComponent();
        this.ApplyColorTheme("/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);

        txtTitle.Text = title;
        txtMessage.Text = text;
        SetImage(image);

        if (!string.IsNullOrEmpty(checkboxText))
        {
            chkOption.Content = checkboxText;
            chkOption.Visibility = Visibility.Visible;
        }

        // Buttons stack when there are more than three, or when their label lengths sum past 44.
        // For example, labels of 20, 15 and 12 characters total 47, so they stack. Null labels
        // count as zero.
        var stackVertically = dialogButtons.Count > 3
                              || dialogButtons.Sum(b => b.Text?.Length ?? 0) > 44;
        if (stackVertically)
        {
            buttons.Orientation = System.Windows.Controls.Orientation.Vertical;
            buttons.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }

        if (!string.IsNullOrWhiteSpace(details))
        {
            txtDetails.Text = details;
            detailsPanel.Visibility = Visibility.Visible;
        }

        _closeResult = dialogButtons.FirstOrDefault(b => b.IsCancel)?.Result
                       ?? System.Windows.Forms.DialogResult.Cancel;
        // Preset so that a close which skips every handler, such as Alt+F4, still reports the
        // cancel result.
        Result = _closeResult;

        foreach (var def in dialogButtons)
        {
            // A destructive definition takes the danger style even if it is also the default.
            var button = new System.Windows.Controls.Button
            {
                Content = Mnemonic.ToWpf(def.Text),
                Style = (Style)FindResource(
                    def.IsDestructive ? "App.DangerButton" :
                    def.IsDefault ? "App.PrimaryButton" : "App.SecondaryButton"),
                Height = 38,
                MinWidth = 100,
                Margin = stackVertically ? new Thickness(0, 8, 0, 0) : new Thickness(10, 0, 0, 0),
                IsDefault = def.IsDefault
            };
            // foreach gives each lambda its own def. Setting DialogResult closes a window opened
            // with ShowDialog.
            button.Click += (_, _) =>
            {
                Result = def.Result;
                DialogResult = true;
            };
            buttons.Children.Add(button);
        }

        // Focus waits until the window has loaded. It goes to the default button, or else to the
        // last one, and with no buttons nothing is focused.
        Loaded += (_, _) =>
        {
            var target = buttons.Children.OfType<System.Windows.Controls.Button>().FirstOrDefault(c => c.IsDefault)
                         ?? buttons.Children.OfType<System.Windows.Controls.Button>().LastOrDefault();
            target?.Focus();
        };
    }

    #region Native helpers

    [StructLayout(LayoutKind.Sequential)]
    private struct Rect32
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(IntPtr hwnd, out Rect32 rect);

    [DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr hwnd);

    [DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(IntPtr hwnd);

    [DllImport("user32.dll")]
    private static extern uint GetDpiForSystem();

    #endregion

    public bool IsChecked => chkOption.IsChecked ?? default;

    public System.Windows.Forms.DialogResult Result { get; private set; }

    /// <summary>
    /// A zero handle is ignored, leaving owner and startup location unchanged.
    /// </summary>
    public void SetOwner(IntPtr ownerHandle)
    {
        if (ownerHandle == IntPtr.Zero)
        {
            return;
        }

        new WindowInteropHelper(this).Owner = ownerHandle;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }

    /// <summary>
    /// The content is measured at Width with unbounded height, converted to device pixels, centred
    /// over the target, clamped and converted back. Example at 144 DPI (scale 1.5): 400x200 logical
    /// becomes 600x300 px. Over a target spanning (100,100) to (1100,700), left = 100 + (1000 -
    /// 600) / 2 = 300 px and top = 100 + (600 - 300) / 2 = 250 px, which gives Left 200 and Top
    /// about 166.7.
    /// </summary>
    public void CenterOn(IntPtr targetHandle)
    {
        var content = (FrameworkElement)Content!;
        content.Measure(new System.Windows.Size(Width, double.PositiveInfinity));
        var logicalSize = new System.Windows.Size(Width, content.DesiredSize.Height);

        System.Drawing.Rectangle targetPx;
        System.Windows.Forms.Screen screen;
        double dpiScale;
        // A zero, minimized or unreadable target falls back to the working area of the screen
        // under the cursor, at system DPI.
        if (targetHandle != IntPtr.Zero
            && !IsIconic(targetHandle) && GetWindowRect(targetHandle, out var rect))
        {
            targetPx = System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            screen = System.Windows.Forms.Screen.FromHandle(targetHandle);
            dpiScale = GetDpiForWindow(targetHandle) / 96.0;
        }
        else
        {
            screen = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position);
            targetPx = screen.WorkingArea;
            dpiScale = GetDpiForSystem() / 96.0;
        }

        // A DPI of 0 would make the scale 0 and the final divisions invalid, so it falls back to
        // 1.
        if (dpiScale <= 0)
        {
            dpiScale = 1;
        }

        var widthPx = logicalSize.Width * dpiScale;
        var heightPx = logicalSize.Height * dpiScale;
        var leftPx = targetPx.Left + (targetPx.Width - widthPx) / 2.0;
        var topPx = targetPx.Top + (targetPx.Height - heightPx) / 2.0;

        var bounds = screen.WorkingArea;
        // Max is applied after Min, so a dialog larger than the working area aligns with its left
        // or top edge.
        leftPx = Math.Max(bounds.Left, Math.Min(leftPx, bounds.Right - widthPx));
        topPx = Math.Max(bounds.Top, Math.Min(topPx, bounds.Bottom - heightPx));

        // Manual makes WPF honour Left and Top instead of a CenterOwner value set earlier by
        // SetOwner.
        WindowStartupLocation = WindowStartupLocation.Manual;
        Left = leftPx / dpiScale;
        Top = topPx / dpiScale;
    }

    public void SetIcon(System.Drawing.Icon? icon)
    {
        if (icon == null)
        {
            return;
        }

        Icon = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
            BitmapSizeOptions.FromEmptyOptions());
    }

    private void SetImage(StyledDialogImage image)
    {
        // Any value not listed, including an information kind, gets the default glyph and the info
        // brush.
        var (glyph, brushKey) = image switch
        {
            StyledDialogImage.Warning => ("\uE7BA", "App.Warning"),
            StyledDialogImage.Error => ("\uEA39", "App.Error"),
            StyledDialogImage.Question => ("\uE9CE", "App.Accent"),
            StyledDialogImage.Success => ("\uE930", "App.SuccessIcon"),
            StyledDialogImage.Security => ("\uE72E", "App.Accent"),
            _ => ("\uE946", "App.InfoIcon")
        };

        icon.Text = glyph;
        // Colors live in the color themes; resource refs pick up dialog color changes live.
        icon.SetResourceReference(System.Windows.Controls.TextBlock.ForegroundProperty, brushKey);
        iconBackground.SetResourceReference(System.Windows.Shapes.Ellipse.FillProperty, brushKey);
    }

    /// <summary>
    /// Escape is consumed during the preview pass and routed through Close_Click, so it reports the
    /// cancel result.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            e.Handled = true;
            Close_Click(this, null!);
            return;
        }

        base.OnPreviewKeyDown(e);
    }

    private void Details_Click(object sender, RoutedEventArgs e)
    {
        detailsBox.Visibility = detailsBox.Visibility == Visibility.Visible
            ? Visibility.Collapsed
            : Visibility.Visible;
    }

    private void CopyDetails_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            Clipboard.SetText(txtDetails.Text);
        }
        catch (COMException)
        {
            // Clipboard unavailable, details are shown anyways.
            detailsBox.Visibility = Visibility.Visible;
        }
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        Result = _closeResult;
        DialogResult = false;
    }

    /// <summary>
    /// DragMove requires the left button to still be down, so it is called only in that case.
    /// </summary>
    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ButtonState == MouseButtonState.Pressed)
        {
            DragMove();
        }
    }
}
