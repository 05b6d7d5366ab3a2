using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;

namespace welvolor.dalnetix.Client.Win.Base.Shared;

/// <summary>
/// The frame of a module page: the module icon and the legacy (Windows Forms) header on top,
/// the legacy footer at the bottom and, in between, the page's own WPF content or, when set,
/// the legacy body.
/// </summary>
public class ModulePageFrame : ContentControl
{
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(ModulePageFrame),
            new PropertyMetadata(null, (d, e) => ((ModulePageFrame)d)._icon.Source = (ImageSource)e.NewValue));

    private readonly Image _icon = new() { Width = 32, Height = 32, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Top };
    private readonly WindowsFormsHost _headerHost = new();
    private readonly WindowsFormsHost _footerHost = new();
    private readonly WindowsFormsHost _bodyHost = new();
    private readonly ContentPresenter _contentPresenter = new();
    private System.Windows.Forms.Control _legacyHeader;
    private System.Windows.Forms.Control _legacyFooter;
    private System.Windows.Forms.Control _body;

    public ModulePageFrame()
    {
        _contentPresenter.SetBinding(ContentPresenter.ContentProperty,
            new System.Windows.Data.Binding(nameof(Content)) { Source = this });

        var top = new DockPanel();
        DockPanel.SetDock(_icon, Dock.Left);
        top.Children.Add(_icon);
        top.Children.Add(_headerHost);

        var root = new DockPanel { LastChildFill = true };
        DockPanel.SetDock(top, Dock.Top);
        DockPanel.SetDock(_footerHost, Dock.Bottom);
        root.Children.Add(top);
        root.Children.Add(_footerHost);
        var center = new Grid();
        center.Children.Add(_contentPresenter);
        center.Children.Add(_bodyHost);
        root.Children.Add(center);

        _headerHost.Visibility = Visibility.Collapsed;
        _footerHost.Visibility = Visibility.Collapsed;
        _bodyHost.Visibility = Visibility.Collapsed;

        Template = null;
        AddVisualChild(root);
        _root = root;
    }

    private readonly DockPanel _root;

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => index == 0 ? _root : throw new ArgumentOutOfRangeException(nameof(index));

    protected override Size MeasureOverride(Size constraint)
    {
        _root.Measure(constraint);
        return _root.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _root.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    /// <summary>The module's icon, shown left of the header.</summary>
    public ImageSource Icon
    {
        get => (ImageSource)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    /// <summary>The Windows Forms header shown on top; null hides the header row.</summary>
    public System.Windows.Forms.Control LegacyHeader
    {
        get => _legacyHeader;
        set => _legacyHeader = Host(_headerHost, value, System.Windows.Forms.DockStyle.Top);
    }

    /// <summary>The Windows Forms footer shown at the bottom; null hides it.</summary>
    public System.Windows.Forms.Control LegacyFooter
    {
        get => _legacyFooter;
        set => _legacyFooter = Host(_footerHost, value, System.Windows.Forms.DockStyle.Bottom);
    }

    /// <summary>The Windows Forms body; when set it fills the frame in place of the WPF content.</summary>
    public System.Windows.Forms.Control Body
    {
        get => _body;
        set
        {
            _body = Host(_bodyHost, value, System.Windows.Forms.DockStyle.Fill);
            _contentPresenter.Visibility = value == null ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    private static System.Windows.Forms.Control Host(WindowsFormsHost host, System.Windows.Forms.Control control,
        System.Windows.Forms.DockStyle dock)
    {
        host.Child = control;
        host.Visibility = control == null ? Visibility.Collapsed : Visibility.Visible;
        if (control != null && dock != System.Windows.Forms.DockStyle.Fill)
            host.Height = control.Height;
        return control;
    }
}
