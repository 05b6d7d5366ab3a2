/*
 * Attached properties give TextBox and PasswordBox a placeholder and a press-to-reveal password.
 * Setting Placeholder hooks the control's text or password change event to keep IsEmpty current,
 * and templates can bind to that flag. EnableReveal hooks Loaded and Unloaded on a PasswordBox to
 * find the PART_Reveal button in its template and watch IsPressed through a property descriptor.
 * While the button is held, RevealedText holds the password and IsRevealed is true; the private
 * RevealOwner property on the button leads back to its box.
 */
using System.ComponentModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace welvolor.dalnetix.Client.Win.Base.Themes;

//附加属性，让TextBox PasswordBox拥有类似web里placeholder
public static class FieldHelper
{
    public static readonly DependencyProperty PlaceholderProperty =
        DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(FieldHelper),
            new PropertyMetadata(null, OnPlaceholderChanged));

    /// <summary>
    /// Defaults to true, so a placeholder shows until the first check runs.
    /// </summary>
    public static readonly DependencyProperty IsEmptyProperty =
        DependencyProperty.RegisterAttached("IsEmpty", typeof(bool), typeof(FieldHelper),
            new PropertyMetadata(true));

    //按住 PART_Reveal 按钮时显示PasswordBox明文
    public static readonly DependencyProperty EnableRevealProperty =
        DependencyProperty.RegisterAttached("EnableReveal", typeof(bool), typeof(FieldHelper),
            new PropertyMetadata(false, OnEnableRevealChanged));

    //IsRevealed / RevealedText 只由这里写
    public static readonly DependencyProperty IsRevealedProperty =
        DependencyProperty.RegisterAttached("IsRevealed", typeof(bool), typeof(FieldHelper),
            new PropertyMetadata(false));

    public static readonly DependencyProperty RevealedTextProperty =
        DependencyProperty.RegisterAttached("RevealedText", typeof(string), typeof(FieldHelper),
            new PropertyMetadata(null));

    //监听按钮按下/松开
    static readonly DependencyPropertyDescriptor IsPressedDescriptor =
        DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase));

    /// <summary>
    /// Stored on the reveal button, not the box, so the shared static handler can find the box from
    /// the sender.
    /// </summary>
    static readonly DependencyProperty RevealOwnerProperty =
        DependencyProperty.RegisterAttached("RevealOwner", typeof(PasswordBox), typeof(FieldHelper),
            new PropertyMetadata(null));

    public static string GetPlaceholder(DependencyObject d) => (string)d.GetValue(PlaceholderProperty);
    public static void SetPlaceholder(DependencyObject d, string value)
        => d.SetValue(PlaceholderProperty, value);

    public static bool GetIsEmpty(DependencyObject d) => (bool)d.GetValue(IsEmptyProperty);
    public static void SetIsEmpty(DependencyObject d, bool value) => d.SetValue(IsEmptyProperty, value);

    public static bool GetEnableReveal(DependencyObject d) => (bool)d.GetValue(EnableRevealProperty);
    public static void SetEnableReveal(DependencyObject d, bool value) => d.SetValue(EnableRevealProperty, value);
    public static bool GetIsRevealed(DependencyObject d) => (bool)d.GetValue(IsRevealedProperty);
    public static string GetRevealedText(DependencyObject d) => (string)d.GetValue(RevealedTextProperty);

    static void OnEnableRevealChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Acts only on a PasswordBox and only when the value becomes true.
        if (d is not PasswordBox pb || e.NewValue is not true)
            return;

        // Loaded fires every time the box enters the tree; by then the template is applied, so
        // FindName can locate the button.
        pb.Loaded += (_, _) =>
        {
            if (pb.Template?.FindName("PART_Reveal", pb) is not ButtonBase button)
                return;

            // The descriptor holds the button strongly, so Unloaded drops the subscription and each
            // load makes it again; remove then add keeps exactly one.
            IsPressedDescriptor.RemoveValueChanged(button, RevealButtonPressedChanged);
            IsPressedDescriptor.AddValueChanged(button, RevealButtonPressedChanged);
            // On a reload the owner is already set, so the PasswordChanged handler below is not
            // added a second time.
            if (GetRevealOwner(button) != null) //按钮只订阅一次
                return;

            SetRevealOwner(button, pb);

            //显示着时用户继续输入, 跟着更新
            pb.PasswordChanged += (_, _) =>
            {
                if (GetIsRevealed(pb))
                    pb.SetValue(RevealedTextProperty, pb.Password);
            };
        };
        pb.Unloaded += (_, _) =>
        {
            if (pb.Template?.FindName("PART_Reveal", pb) is ButtonBase button)
                IsPressedDescriptor.RemoveValueChanged(button, RevealButtonPressedChanged);
        };
    }

    //只在按下/松开的一刻响
    static void RevealButtonPressedChanged(object sender, EventArgs e)
    {
        var button = (ButtonBase)sender;
        var pb = GetRevealOwner(button);
        if (pb == null)
            return;

        var pressed = button.IsPressed;
        // On release the text is set back to null, so the plain password does not stay in the
        // property.
        pb.SetValue(RevealedTextProperty, pressed ? pb.Password : null);
        pb.SetValue(IsRevealedProperty, pressed);
    }

    static PasswordBox GetRevealOwner(DependencyObject d) => (PasswordBox)d.GetValue(RevealOwnerProperty);

    static void SetRevealOwner(DependencyObject d, PasswordBox value) => d.SetValue(RevealOwnerProperty, value);

    //假装的 Placeholder
    static void OnPlaceholderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordBox pb)
        {
            // Remove-then-add leaves exactly one handler however often Placeholder changes; other
            // element types are ignored.
            pb.PasswordChanged -= PasswordChanged;
            pb.PasswordChanged += PasswordChanged;
            // Computed at once so a box that already has content starts with the right IsEmpty.
            SetIsEmpty(pb, pb.SecurePassword.Length == 0);
        }

        else if (d is TextBox tb)
        {
            tb.TextChanged -= TextChanged;
            tb.TextChanged += TextChanged;
            SetIsEmpty(tb, string.IsNullOrEmpty(tb.Text));
        }
    }

    static void PasswordChanged(object sender, RoutedEventArgs e)
    {
        var pb = (PasswordBox)sender;
        // Emptiness is read from the length of SecurePassword, not from the Password string.
        SetIsEmpty(pb, pb.SecurePassword.Length == 0);
    }

    static void TextChanged(object sender, TextChangedEventArgs e)
    {
        var tb = (TextBox)sender;
        SetIsEmpty(tb, string.IsNullOrEmpty(tb.Text));
    }
}
