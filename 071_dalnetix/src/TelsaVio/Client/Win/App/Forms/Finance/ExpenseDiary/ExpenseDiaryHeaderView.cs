using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary;

/// <summary>
/// XAML view for <see cref="ExpenseDiaryHeader"/>.
/// </summary>
public partial class ExpenseDiaryHeaderView : UserControl
{
    /// <summary>Gets the module page frame of this view.</summary>
    public welvolor.dalnetix.Client.Win.Base.Shared.ModulePageFrame Frame { get => frame; }

    /// <summary>
    /// Loads the XAML definition associated with this view file.
    /// </summary>
    public ExpenseDiaryHeaderView()
    {
        InitializeComponent();
        // frame is created by InitializeComponent, so the icon can only be set after that call.
        frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.ED);
    }
}
