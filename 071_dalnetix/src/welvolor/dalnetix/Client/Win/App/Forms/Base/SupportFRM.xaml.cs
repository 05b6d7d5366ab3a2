/*
 * Code-behind for a support dialog whose title is the localized support menu text with its
 * mnemonic marker stripped. The view model is read from DataContext, the button closes the window,
 * and clicking a hyperlink opens its address through the shell as a mailto link.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using welvolor.dalnetix.Client.Win.App.Themes;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace welvolor.dalnetix.Client.Win.App.Forms.Base;

public partial class SupportFRM : DialogWindowBase , IBaseControl<SupportInformationViewModel>
{
    public SupportFRM()
    {
        InitializeComponent();
        Title = Mnemonic.Strip(Strings.mnuTools_Support);
    }

    public SupportInformationViewModel ViewModel
    {
        // The cast throws InvalidCastException if DataContext holds another type, and yields null
        // when DataContext is null.
        get { return (SupportInformationViewModel)DataContext; }
    }


    public void Initialize(params object[] parameters)
    {
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        var start = new Process
        {
            EnableRaisingEvents = false,
            StartInfo = { FileName = $"mailto:{e.Uri}", UseShellExecute = true }
        };
        start.Start();
        e.Handled = true;
    }
}
