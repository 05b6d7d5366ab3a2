/*
 * A dialog window where the user ticks items of a MultiAssessmentViewModel and creates discounts
 * for the checked ones. ViewModel simply casts DataContext, so the window expects that view model
 * to be set, as the second constructor does, before any handler runs. Grid double-clicks and the
 * mark-all button only change IsChecked flags; creation reads them afterwards.
 */
using System.Linq;
using System.Windows;
using dalnetix.Client.Presentation.Shared;
using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;
using Infragistics.Controls.Grids;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using AppMessageBox = welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox;
using Window = System.Windows.Window;

namespace Dalnetix.Client.Win.GrossToNet;

public partial class MultiAssessmentCreator: Window, IBaseControl<MultiAssessmentViewModel>
{
  public MultiAssessmentCreator()
  {
    InitializeComponent();
  }

  public MultiAssessmentCreator(MultiAssessmentViewModel viewModel):this()
  {
    DataContext = viewModel;
  }

  public MultiAssessmentViewModel ViewModel => (MultiAssessmentViewModel)DataContext;
  /// <summary>
  /// Does nothing; the view model arrives through the constructor.
  /// </summary>
  public void Initialize(params object[] parameters)
  {
  }

  private void CreateButton_OnClick(object sender, RoutedEventArgs e)
  {
    // With nothing checked, the click has no effect.
    if (ViewModel.Items.Any(x => x.IsChecked))
    {
      // The confirmation shows how many items are checked, and only Yes continues.
      if (AppMessageBox.Show($"Chcete opravdu vyhodnotit tyto podmínky ({ViewModel.Items.Count(x => x.IsChecked)} ks) v zadaném časovém období na 0?",
            "Pozor", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
      {
        if (ViewModel.CreateDiscounts())
        {
          AppMessageBox.Show($"Podmínky ({ViewModel.Items.Count(x => x.IsChecked)} ks) byly vytvořeny. K promítnutí do prodejů dojde až po přepočtu G2N.",
            "Pozor", MessageBoxButton.OK);
        }
        else
        {
          AppMessageBox.Show(
            $"Vytváření podmínek selhalo. Formulář načtěte znovu pomocí tlačitka Načíst vyhodnocení.",
            "Pozor", MessageBoxButton.OK);
        }
      
        // Runs after either outcome once the user confirmed, so creation cannot be repeated from
        // this form.
        ViewModel.CanCreateAss = false;
      }
    }
  }

  private void XamGrid_OnCellDoubleClicked(object sender, CellClickedEventArgs e)
  {
    // Double-clicks on any other column are ignored.
    if(e.Cell.Column.Key != "IsChecked")
      return;

    // The clicked cell's value is inverted and applied to every item. For example, double-clicking
    // a checked cell unchecks all items.
    var result = !(bool)e.Cell.Value;
    
    foreach (var item in ViewModel.Items)
    {
      item.IsChecked = result;
    }
  }

  private void MarkAll_OnClick(object sender, RoutedEventArgs e)
  {
    foreach (var item in ViewModel.Items)
    {
      // AllMarked is applied first and then flipped, so it holds the value the next click will
      // apply. If it is true, all items become checked and it turns false.
      item.IsChecked = ViewModel.AllMarked;
    }
    ViewModel.AllMarked = !ViewModel.AllMarked;
  }
}
