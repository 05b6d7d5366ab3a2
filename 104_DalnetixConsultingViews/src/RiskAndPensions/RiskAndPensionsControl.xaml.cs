/*
 * Shows the pension, risk, risk-children and investment views of the shared
 * RisksAndPensions.Instance and recalculates it as the user edits. On Loaded and on Refresh, Init
 * clears and recalculates the instance, rebinds each child control and tab to the current objects,
 * and shows or hides tabs. Which tabs appear depends on whether a second person, a Risk1 person or
 * any risk children exist. PropertyChanged handlers call Calculate for a fixed set of property
 * names, and Unloaded detaches them all.
 */
using Dalnetix.Consulting.Presentation.RisksAndPensions;
using TelsaVio.Client.Win.Base.Services;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using Dalnetix.Consulting.Business.RisksAndPensions;
using RisksAndPensions = Dalnetix.Consulting.Presentation.RisksAndPensions.RiskAndPensions;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
	/// <summary>
	/// Interaction logic for RiskAndPensionsControl.xaml
	/// </summary>
	public partial class RiskAndPensionsControl : UserControl
	{
			
		/// <summary>
		/// Item container style from the XAML, kept so it can be restored when a second person
		/// appears after the collapsing style has replaced it.
		/// </summary>
		private Style visibleStyle;

		public RiskAndPensionsControl()
		{
			// Assigned before InitializeComponent so the XAML bindings see the shared instance as
			// soon as they are created.
			this.DataContext = RisksAndPensions.Instance;
			InitializeComponent();

			this.visibleStyle = this.PensionTabControl.ItemContainerStyle;
		}
		/// <summary>
		/// Handlers are detached from the Pension and Investments objects before Clear and
		/// Calculate, so changes these raise do not reach them. They are then reattached to
		/// whatever objects those properties hold afterwards. Risk handlers are not touched here.
		/// </summary>
		private void Init()
		{
			// Unregister property change event handler
			if (RisksAndPensions.Instance.Pension1 != null)
			{
				RisksAndPensions.Instance.Pension1.PropertyChanged -= Data_PropertyChanged;
				RisksAndPensions.Instance.Pension2.PropertyChanged -= Data_PropertyChanged;
			}
			RisksAndPensions.Instance.Investments1.PropertyChanged -= this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments2.PropertyChanged -= this.Investments_PropertyChanged;


			RisksAndPensions.Instance.Clear();
			RisksAndPensions.Instance.Calculate();

			// Register property change event handler
			RisksAndPensions.Instance.Pension1.PropertyChanged += Data_PropertyChanged;
			RisksAndPensions.Instance.Pension2.PropertyChanged += Data_PropertyChanged;
			RisksAndPensions.Instance.Investments1.PropertyChanged += this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments2.PropertyChanged += this.Investments_PropertyChanged;
            
			// RiskChildren
			if (!RisksAndPensions.Instance.RiskChildren.Any())
				this.RiskChildrenTabItem.Visibility = Visibility.Collapsed;
			else
			{
				// Assigning null first makes the tab regenerate even when the same collection is
				// assigned again; every DataContext below follows the same pattern.
				this.RiskChildrenTab.ItemsSource = null;
				this.RiskChildrenTab.ItemsSource = RisksAndPensions.Instance.RiskChildren;
				this.RiskChildrenTabItem.Visibility = Visibility.Visible;
			}



			// Pension 1
			this.PensionControl1.DataContext = null;
			this.PensionControl1.DataContext = RisksAndPensions.Instance.Pension1;
			// Pension1 and its Person must be non-null here; only Pension2's person is checked.
			this.PensionTabControl1.Header = RisksAndPensions.Instance.Pension1.Person.DisplayName;
			// Pension 2
			if (RisksAndPensions.Instance.Pension2.Person != null)
			{
				// Two people: the second pension tab and the original container style return, and
				// the per-person risk-setting tabs are bound to Risk2's two people.
				this.PensionTabControl2.Visibility = Visibility.Visible;
				this.PensionTabControl.ItemContainerStyle = this.visibleStyle;
				this.PensionControl2.DataContext = null;
				this.PensionControl2.DataContext = RisksAndPensions.Instance.Pension2;
				this.PensionTabControl2.Header = RisksAndPensions.Instance.Pension2.Person.DisplayName;

				this.RiskSettings1ControlTab.DataContext = null;
				this.RiskSettings1ControlTab.DataContext = RisksAndPensions.Instance.Risk2.PersonRisk1;
				this.RiskSettings1ControlTab.Header = "Nastavení rizik - " + RisksAndPensions.Instance.Risk2.PersonRisk1.Person.DisplayName;

				this.RiskSettings2ControlTab.DataContext = null;
				this.RiskSettings2ControlTab.DataContext = RisksAndPensions.Instance.Risk2.PersonRisk2;
				this.RiskSettings2ControlTab.Header = "Nastavení rizik - " + RisksAndPensions.Instance.Risk2.PersonRisk2.Person.DisplayName;
			}
			else
			{
				// One person: the first pension tab is selected and a style is applied whose
				// setter, on UIElement's Visibility property, collapses every tab item container.
				this.PensionTabControl.SelectedItem = this.PensionTabControl1;
				this.PensionTabControl2.Visibility = Visibility.Collapsed;
				Style style = new Style();
				style.Setters.Add(new Setter(Button.VisibilityProperty, Visibility.Collapsed));
				this.PensionTabControl.ItemContainerStyle = style;

			}
			// Risk
			if (RisksAndPensions.Instance.Risk1.Person != null)
			{
				// A Risk1 person selects the single-person risk view and hides the two-person tab.
				this.Risk1Control.DataContext = null;
				this.Risk1Control.DataContext = RisksAndPensions.Instance.Risk1;
				this.Risk1ControlTab.DataContext = null;
				this.Risk1ControlTab.DataContext = RisksAndPensions.Instance.Risk1;

				this.Risk1ControlTab.Visibility = Visibility.Visible;
				this.Risk2ControlTab.Visibility = Visibility.Collapsed;
				this.TabControl.SelectedItem = this.Risk1ControlTab;
			}
			else
			{
				// Otherwise the two-person control gets one data context per person and its tab
				// replaces Risk1's.
				this.Risk2Control.RiskPerson1.DataContext = null;
				this.Risk2Control.RiskPerson1.DataContext = RisksAndPensions.Instance.Risk2.PersonRisk1;
				this.Risk2Control.RiskPerson2.DataContext = null;
				this.Risk2Control.RiskPerson2.DataContext = RisksAndPensions.Instance.Risk2.PersonRisk2;

				this.Risk1ControlTab.Visibility = Visibility.Collapsed;
				this.Risk2ControlTab.Visibility = Visibility.Visible;
				this.TabControl.SelectedItem = this.Risk2ControlTab;
			}


			// PensionControl1
			this.PensionControl1.InvestmentCalculator.DataContext = null;
			this.PensionControl1.InvestmentCalculator.DataContext = RisksAndPensions.Instance.Investments1;
			this.PensionControl2.InvestmentCalculator.DataContext = null;
			this.PensionControl2.InvestmentCalculator.DataContext = RisksAndPensions.Instance.Investments2;
		}
		/// <summary>
		/// Pension and risk handlers are detached around the work so that changes raised by
		/// Calculate or by the copies below do not re-enter this method. Property names outside the
		/// two lists are ignored.
		/// </summary>
		private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PensionYears" || e.PropertyName == "EarlyPensionYears" || e.PropertyName == "IsEarlyPensionRequired" || e.PropertyName == "RequiredPensionValue" || e.PropertyName == "IsRentIncomeConsidered")
			{
				RisksAndPensions.Instance.Pension1.PropertyChanged -= Data_PropertyChanged;
				RisksAndPensions.Instance.Pension2.PropertyChanged -= Data_PropertyChanged;
				
				// Save rent incom settings
				Pension pension = sender as Pension;
				if (pension != null)
				{
					if (e.PropertyName == "IsRentIncomeConsidered")
					{
						// Only the rent-income flag is persisted, to the data owner user's values,
						// and only when the sender is a Pension.
						pension.SaveIsRentIncomeConsidered(AppSession.Instance.DataOwnerUser.Values);
					}
				}

				RisksAndPensions.Instance.Calculate();

				RisksAndPensions.Instance.Pension1.PropertyChanged += Data_PropertyChanged;
				RisksAndPensions.Instance.Pension2.PropertyChanged += Data_PropertyChanged;
			}
			else if (e.PropertyName == "DisabilityDegree" || e.PropertyName == "YearsOfLackInCaseOfDeath")
			{
				RisksAndPensions.Instance.Risk1.PropertyChanged -= Data_PropertyChanged;
				RisksAndPensions.Instance.Risk2.PersonRisk1.PropertyChanged -= Data_PropertyChanged;
				RisksAndPensions.Instance.Risk2.PersonRisk2.PropertyChanged -= Data_PropertyChanged;

				// PersonRisk2 always takes PersonRisk1's values. If PersonRisk1 has 5 years and
				// PersonRisk2 is edited to 8, both end at 5.
				RisksAndPensions.Instance.Risk2.PersonRisk2.YearsOfLackInCaseOfDeath = RisksAndPensions.Instance.Risk2.PersonRisk1.YearsOfLackInCaseOfDeath;
				RisksAndPensions.Instance.Risk2.PersonRisk2.DisabilityDegree = RisksAndPensions.Instance.Risk2.PersonRisk1.DisabilityDegree;
				RisksAndPensions.Instance.Calculate();

				RisksAndPensions.Instance.Risk1.PropertyChanged += Data_PropertyChanged;
				RisksAndPensions.Instance.Risk2.PersonRisk1.PropertyChanged += Data_PropertyChanged;
				RisksAndPensions.Instance.Risk2.PersonRisk2.PropertyChanged += Data_PropertyChanged;
			}

		}
		/// <summary>
		/// Detaches every handler so the shared singleton no longer calls into this control once it
		/// is unloaded.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			RisksAndPensions.Instance.Pension1.PropertyChanged -= Data_PropertyChanged;
			RisksAndPensions.Instance.Pension2.PropertyChanged -= Data_PropertyChanged;

			RisksAndPensions.Instance.Risk1.PropertyChanged -= Data_PropertyChanged;
			RisksAndPensions.Instance.Risk2.PersonRisk1.PropertyChanged -= Data_PropertyChanged;
			RisksAndPensions.Instance.Risk2.PersonRisk2.PropertyChanged -= Data_PropertyChanged;

			RisksAndPensions.Instance.Investments1.PropertyChanged -= this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments2.PropertyChanged -= this.Investments_PropertyChanged;
		}
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Init has already attached one pension and one investment handler, so each -= then +=
			// pair leaves one. Risk handlers are attached only here.
			Init();

			RisksAndPensions.Instance.Pension1.PropertyChanged -= Data_PropertyChanged;
			RisksAndPensions.Instance.Pension2.PropertyChanged -= Data_PropertyChanged;
			RisksAndPensions.Instance.Pension1.PropertyChanged += Data_PropertyChanged;
			RisksAndPensions.Instance.Pension2.PropertyChanged += Data_PropertyChanged;

			RisksAndPensions.Instance.Risk1.PropertyChanged += Data_PropertyChanged;
			RisksAndPensions.Instance.Risk2.PersonRisk1.PropertyChanged += Data_PropertyChanged;
			RisksAndPensions.Instance.Risk2.PersonRisk2.PropertyChanged += Data_PropertyChanged;

			RisksAndPensions.Instance.Investments1.PropertyChanged -= this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments2.PropertyChanged -= this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments1.PropertyChanged += this.Investments_PropertyChanged;
			RisksAndPensions.Instance.Investments2.PropertyChanged += this.Investments_PropertyChanged;

		}
		private void Investments_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of investment type triggers a recalculation.
			if (e.PropertyName == "SelectedInvestmentType")
				Presentation.RisksAndPensions.RiskAndPensions.Instance.Calculate();
		}

		/// <summary>
		/// Reruns Init and leaves the risk handlers as they are.
		/// </summary>
		internal void Refresh()
		{
			this.Init();
		}
	}
}
