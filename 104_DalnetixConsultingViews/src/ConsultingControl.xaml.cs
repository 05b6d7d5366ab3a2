/*
 * Hosts a tabbed consulting view over a ConsultingViewModel. On load, and on a forced refresh, it
 * reinitializes the model and pushes the current household and household member into shared
 * singleton summaries. It then refreshes only the control on the selected tab. Changes of
 * household member, and switches to some tabs, go through a one-shot timer that merges a burst of
 * requests into a single recalculation. The print button collects the templates the user's roles
 * allow for Word or PDF output, asks for a template and a target file, and hands the model to the
 * print routine.
 */
namespace Dalnetix.Consulting.Views
{
   using System.ComponentModel;
   using System.Linq;
   using System.Text.RegularExpressions;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;
   using System.Windows.Threading;
   using Microsoft.Win32;
   using Presentation;
   using Presentation.Print;
   using welvolor.dalnetix.Core.Objects;
   using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
   using TelsaVio.Client.Win.Base.Services;
   using Views.Print;
   using PensionSummary = Presentation.PensionSummary.PensionSummary;
   using SavingAndInvestmentSummary = Presentation.SavingAndInvestmentSummary.SavingAndInvestmentSummary;
   using TabItem = System.Windows.Controls.TabItem;
   using UserControl = System.Windows.Controls.UserControl;

   /// <summary>
   /// Interaction logic for ConsultingControl.xaml
   /// </summary>
   public partial class ConsultingControl : UserControl
   {
      private ConsultingViewModel model = new();
      /// <summary>
      /// One-shot debounce timer: the tick stops it before recalculating, and Calculate restarts
      /// it, so several requests within one interval produce a single recalculation.
      /// </summary>
      private readonly DispatcherTimer timer = new (DispatcherPriority.DataBind);
      /// <summary>
      /// Builds a character class of every character that is invalid in file names, escaped so
      /// characters such as a backslash are taken literally; used to strip them from the household
      /// name proposed as the file name.
      /// </summary>
      private readonly Regex illegalInFileName = new (string.Format("[{0}]", Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()))), RegexOptions.Compiled);
      /// <summary>
      /// Constructor.
      /// </summary>
      public ConsultingControl()
      {
         // The DataContext is set before InitializeComponent, so bindings created by the XAML
         // resolve against the model from the start.
         this.DataContext = this.model;
         // The interval is 0.05 s, that is 50 ms; requests closer together than this collapse into
         // one recalculation.
         this.timer.Interval = System.TimeSpan.FromSeconds(0.05);
         this.InitializeComponent();
      }
      private void timer_Tick(object sender, System.EventArgs e)
      {
         this.timer.Stop();
         this.RecalculateInternal();
      }
      private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Only a change of HouseholdMember schedules a recalculation; every other property change
         // of the model is ignored.
         if (e.PropertyName == nameof(this.model.HouseholdMember))
         {
            this.Calculate();
         }
      }
      private void UserControl_Loaded(object sender, RoutedEventArgs e)
      {
         // The tick handler is attached on load and detached on unload, so a control that is
         // loaded again does not fire twice. The first load recalculates at once instead of
         // waiting for the timer.
         this.timer.Tick += new System.EventHandler(this.timer_Tick);
         this.RecalculateInternal();
      }
      private void UserControl_Unloaded(object sender, RoutedEventArgs e)
      {
         // Stopping first ensures a pending tick does not run after the control has left the
         // visual tree.
         this.timer.Stop();
         this.timer.Tick -= new System.EventHandler(this.timer_Tick);
      }
      private void Calculate()
      {
         // Stop followed by Start resets the countdown, so each call pushes the recalculation
         // another 50 ms into the future.
         this.timer.Stop();
         this.timer.Start();
      }
      /// <summary>
      /// Force refresh of the data displayed.
      /// </summary>
      public void Recalculate()
      {
         this.model.Household = null; // To force reload all data
         // Runs synchronously rather than through the timer, so the reload has finished when this
         // method returns.
         this.RecalculateInternal();
      }
      private void RecalculateInternal()
      {
         using (new WaitCursor())
         {
            // The handler is detached while data is initialized, so HouseholdMember changes raised
            // during initialization do not schedule another recalculation. Pairing the -= with the
            // later += also keeps at most one subscription across repeated runs.
            this.model.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.model_PropertyChanged);
            // Parameters must already be set on the model; any result code other than Ok aborts
            // with an ArgumentException.
            var initResult = this.model.InitializeData(this.model.Parameters!);
            if (initResult.Code != dalnetix.Client.Presentation.Shared.BaseViewModel.InitializeErrorInfo.ErrorCode.Ok)
            {
               throw new System.ArgumentException("Invalid parameters for consulting module.");
            }

            // initialize our model
            Presentation.RisksAndPensions.RiskAndPensions.Instance.Person = this.model.HouseholdMember;
            Presentation.RisksAndPensions.RiskAndPensions.Instance.Household = this.model.Household;

            // Portfolio is cleaned up before its person is replaced, and then refreshed for the
            // new person.
            Portfolio.Instance.Cleanup();
            Portfolio.Instance.Person = this.model.HouseholdMember;
            Portfolio.Instance.Refresh();

            OfferedContracts.Instance.Household = this.model.Household;
            OfferedContracts.Instance.Person = this.model.HouseholdMember;
            OfferedContracts.Instance.Refresh();

            this.model.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.model_PropertyChanged);

            // initialize analysis
            Presentation.PensionSummary.MonthlySummary.Instance.Household = this.model.Household;

            Presentation.PensionSummary.PensionSummary.Instance.Household = this.model.Household;
            Presentation.PensionSummary.PensionSummary.Instance.HouseholdMember = this.model.HouseholdMember;

            Presentation.SavingAndInvestmentSummary.SavingAndInvestmentSummary.Instance.Household = this.model.Household;
            Presentation.SavingAndInvestmentSummary.SavingAndInvestmentSummary.Instance.HouseholdMember = this.model.HouseholdMember;

            Presentation.LifeSummary.LifeSummary.Instance.Household = this.model.Household;
            Presentation.LifeSummary.LifeSummary.Instance.HouseholdMember = this.model.HouseholdMember;

            // Only the control on the visible tab is refreshed here; other tabs refresh when they
            // become selected, in TabControl_SelectionChanged.
            if (this.Menu.SelectedItem == this.MonthlySummary)
            {
               using (new WaitCursor())
               {
                  this.MonthlySummaryControl.Refresh();
               }
            }
            else if (this.Menu.SelectedItem == this.Analyzer)
            {
               using (new WaitCursor())
               {
                  this.RiskAndPensionsControl.Refresh();
               }
            }
            else if (this.Menu.SelectedItem == this.PensionSummary)
            {
               using (new WaitCursor())
               {
                  this.PensionSummaryControl.Refresh();
               }
            }
            else if (this.Menu.SelectedItem == this.SavingAndInvestmentSummary)
            {
               using (new WaitCursor())
               {
                  this.SavingAndInvestmentSummaryControl.Refresh();
               }
            }
            else if (this.Menu.SelectedItem == this.LifeSummary)
            {
               using (new WaitCursor())
               {
                  this.LifeSummaryControl.Refresh();
               }
            }
            else if (this.Menu.SelectedItem == this.Cashflow)
            {
               using (new WaitCursor())
               {
                  // In the Cashflow tab the risk control is refreshed first, then the budget data
                  // is cleared and the cash flow is recalculated.
                  this.RiskAndPensionsControl.Refresh();
                  this.CashflowControl.ClearBudgetData();
                  this.CashflowControl.Calculate();
               }
            }
         }
      }

      private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         this.PersonsCombo.Focus();
         // AddedItems holds the newly selected tab; only the first matching branch runs.
         if (e.AddedItems.Contains(this.MonthlySummary))
         {
            using (new WaitCursor())
            {
               this.MonthlySummaryControl.Refresh();
            }
         }
         else if (e.AddedItems.Contains(this.PensionSummary))
         {
            using (new WaitCursor())
            {
               this.PensionSummaryControl.Refresh();
            }
         }
         else if (e.AddedItems.Contains(this.SavingAndInvestmentSummary))
         {
            using (new WaitCursor())
            {
               this.SavingAndInvestmentSummaryControl.Refresh();
            }
         }
         else if (e.AddedItems.Contains(this.LifeSummary))
         {
            using (new WaitCursor())
            {
               this.LifeSummaryControl.Refresh();
            }
         }
         else if (e.AddedItems.Contains(this.Cashflow))
         {
            using (new WaitCursor())
            {
               // The order here differs from the recalculation path: budget data is cleared before
               // the risk control is refreshed.
               this.CashflowControl.ClearBudgetData();
               this.RiskAndPensionsControl.Refresh();
               this.CashflowControl.Calculate();
            }
         }
         else if (e.AddedItems.Contains(this.Analyzer) || e.AddedItems.Contains(this.PortfolioManager))
         {
            // Goes through the debounce timer, which reruns the full recalculation: the shared
            // singletons, plus the selected-tab refresh, which for Analyzer is
            // RiskAndPensionsControl.
            this.Calculate();
         }
         else if (e.AddedItems.Contains(this.Offers))
         {
            this.Calculate();
         }
      }

      private void Menu_OnMouseDown(object sender, MouseButtonEventArgs e)
      {
      }
      private void ButtonPrint_Click(object sender, RoutedEventArgs e)
      {
         var opt = new PrintModel();
         // Templates reachable through roles with the Print action in the Consulting section for
         // the Windows client; these are marked as able to produce Word documents.
         var ptps = PrintTemplateBO.FindTemplatesForRoles(TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Roles.Where(p => p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.Print && p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.Consulting && p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient).ToList());
         opt.Templates = ptps.Select(p => new PrintTemplateModel(p) { CanPrintDoc = true }).ToList();
         // Templates granted through PDF roles are matched by Id. A template already in the list
         // also gains PDF output; any other is added as PDF-only.
         foreach (var ptp in PrintTemplateBO.FindTemplatesForRoles(TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Roles.Where(p => p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.PrintPDF && p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.Consulting && p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient).ToList()))
         {
            var found = opt.Templates.Where(m => m.Id == ptp.Id).SingleOrDefault();
            if (found != null)
            {
               found.CanPrintPdf = true;
            }
            else
            {
               opt.Templates.Add(new PrintTemplateModel(ptp) { CanPrintPdf = true });
            }
         }
         // If no role grants any template, the user is told they have no rights to a print
         // template and nothing is printed.
         if (!opt.Templates.Any())
         {
            AppMessageBox.Show("Nemáte práva na žádnou tiskovou šablonu.");
            return;
         }
         // Templates are sorted by name, and the first one is preselected in the print window.
         opt.Templates = opt.Templates.OrderBy(t => t.Name).ToList();
         opt.Selected = opt.Templates.First();
         if (new PrintWindow() { Model = opt }.ShowDialog() == true)
         {
            var dialog = new SaveFileDialog();
            // Household must be non-null by this point; its name, with invalid characters removed,
            // becomes the proposed file name.
            var name = this.model.Household!.Name;
            name = this.illegalInFileName.Replace(name, string.Empty);
            dialog.FileName = name;
            // Word wins as the default extension whenever the template allows Word, even if PDF is
            // also allowed.
            dialog.DefaultExt = opt.Selected.CanPrintDoc ? ".docx" : ".pdf";
            dialog.InitialDirectory = AppSession.Instance.SystemInfo.Values.ExportFolder;
            if (opt.Selected.CanPrintDoc)
            {
               dialog.Filter = "Word Document (.docx)|*.docx|Word 97-2003 Document (.doc)|*.doc";
            }
            // The PDF entry is appended with a separator only when Word entries already exist. For
            // example, with both enabled the filter reads "Word Document (.docx)|*.docx|Word
            // 97-2003 Document (.doc)|*.doc|PDF Document (.pdf)|*.pdf".
            if (opt.Selected.CanPrintPdf)
            {
               dialog.Filter += string.IsNullOrEmpty(dialog.Filter) ? "PDF Document (.pdf)|*.pdf" : "|PDF Document (.pdf)|*.pdf";
            }
            if (dialog.ShowDialog() == true)
            {
               var file = dialog.FileName;
               using (new WaitCursor())
               {
                  var printer = new PrintConsulting();
                  // PDF output is chosen only when the file name ends in ".pdf", in any letter
                  // case, and the template allows PDF. For example, "Novak.PDF" gives true, while
                  // "Novak.docx" gives false.
                  printer.Print(opt.Selected, this.model, file.EndsWith(".pdf", System.StringComparison.InvariantCultureIgnoreCase) && opt.Selected.CanPrintPdf, file, false);
               }
            }
         }
      }
   }
}
