/*
 * A period picker: the user chooses a period type in a combo box, then either checks periods in a
 * tree or enters a from–to range in a date control. LoadDataSync fills PeriodsWithData and builds
 * the type list from it; ShowData resets the date control and fills the tree for the selected
 * type. Changing the type switches which of the two inputs is visible. Checking periods, changing
 * the type or setting dates raises the selection-changed notification. PeriodsWithData must be
 * loaded before LoadPeriodTypes or LoadPeriods run, because both filter it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using dalnetix.Client.Win.App.Controls.Logistics;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;

// ReSharper disable once CheckNamespace
namespace dalnetix.Client.Win.App.Controls.Logistics
{
	public partial class PeriodSelectorCTRL : BaseTreeSelectorCTRL
	{
		#region Fields & Properties

		/// <summary>
		/// Every period the user may pick from, across all types; LoadPeriods narrows it to the
		/// selected type.
		/// </summary>
		List<PeriodVO> PeriodsWithData;
		List<string> _periodTypes;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<string> PeriodTypes
		{
			get
			{
				// Read from the module setting on first access and kept afterwards. An empty list
				// makes LoadPeriodTypes offer Range plus every type that has data.
				if(_periodTypes == null)
				{
					_periodTypes = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().PeriodTypes;
				}

				return _periodTypes;
			}
			set
			{
				// Assigning rebuilds the combo and the tree at once, so PeriodsWithData must
				// already be loaded.
				_periodTypes = value;

				LoadPeriodTypes();
				LoadPeriods();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PreselectDateRange { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultSelectedPeriodCount { get; set; }

		#endregion


		public PeriodSelectorCTRL()
		{
			// By default, only the newest period is checked when LoadData fills the tree.
			DefaultSelectedPeriodCount = 1;

			InitializeComponent();
			InitializeComponents();
		}

		public void InitializeComponents()
		{
			// Skipped in the designer, where nothing is loaded.
			if(IsDesignMode)
				return;

			treeMain.ShowLines = false;
			treeMain.ShowRootLines = false;

			quickFilterCTRL1.Visible = false;
			searchDateControl.Visible = false;

			grpMainn.Text = LocalizeKey("txtPeriod", "Periods:");
		}

		#region Dates

		protected override void LoadDataSync()
		{
			// Either every period from 1970 to today, or only the periods with sales data.
			PeriodsWithData = ShowAllPeriodsUntilNow ? PeriodBO.listPeriodsForDateRange(new DateTime(1970, 1, 1), DateTime.Today) : SalesDataBO.ListPeriodsWithData();
			
			LoadPeriodTypes();
		}

		protected override void ShowData()
		{
			searchDateControl.SetDefault();
			LoadPeriods();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowAllPeriodsUntilNow { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<PeriodVO> Selected
		{
			get
			{
				// Returned in tree order, which is newest first after LoadData.
				return treeMain.Nodes.Cast<UltraTreeNode>().Where(node => node.CheckedState == System.Windows.Forms.CheckState.Checked).Select(node => (PeriodVO)node.Tag).ToList();
			}
			set
			{
				// Nodes whose period is in value are checked and all others unchecked; a null
				// value unchecks every node. One selection change is raised after the loop.
				disableCheckEvent();

				treeMain.BeginUpdate();

				foreach(UltraTreeNode node in treeMain.Nodes)
				{
					if(value == null)
					{
						node.CheckedState = System.Windows.Forms.CheckState.Unchecked;
					}
					else
					{
						node.CheckedState = value.Contains((PeriodVO)node.Tag) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
					}
				}

				enableCheckEvent();

				treeMain.EndUpdate();

				RaiseSelectionChanged();
			}
		}

		public void LoadData(List<PeriodVO> periods)
		{
			UltraTreeNode node;

			treeMain.BeginUpdate();
			treeMain.Nodes.Clear();
			// Sorts the caller's list in place, newest first, so the default checks fall on the
			// latest periods. Example: DefaultSelectedPeriodCount 2 with Jan, Feb, Mar checks Mar
			// and Feb.
			periods.Sort((a, b) => b.DateFrom.CompareTo(a.DateFrom));

			int defaultCount = DefaultSelectedPeriodCount;

			foreach(PeriodVO period in periods)
			{
				node = new UltraTreeNode
				{
					Tag = period,
					Text = period.Name,
					CheckedState = defaultCount > 0 ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked
				};

				defaultCount--;

				treeMain.Nodes.Add(node);
			}

			treeMain.RefreshSort();
			treeMain.EndUpdate();

			UpdateCounts();
		}
		#endregion

		#region Manipulation

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SalesPeriodType PeriodType
		{
			get
			{
				// The cast assumes an item is selected; LoadPeriods checks SelectedItem for null
				// before reading it.
				return (SalesPeriodType)cmbPeriodType.SelectedItem.DataValue;
			}
			set
			{
				// If no item matches, the selection stays unchanged, but a selection change is
				// still raised.
				foreach(Infragistics.Win.ValueListItem item in cmbPeriodType.Items)
				{
					if((SalesPeriodType)item.DataValue == value)
					{
						cmbPeriodType.SelectedItem = item;
						break;
					}
				}

				RaiseSelectionChanged();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateFrom
		{
			get
			{
				return searchDateControl.From;
			}
			set
			{
				// Equal values return early, so no notification is raised.
				if(searchDateControl.From == value)
					return;

				searchDateControl.From = value;

				RaiseSelectionChanged();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateTo
		{
			get
			{
				return searchDateControl.To;
			}
			set
			{
				if(searchDateControl.To == value)
					return;

				searchDateControl.To = value;

				RaiseSelectionChanged();
			}
		}

		public override void ResetAll()
		{
			base.ResetAll();

			PeriodType = SalesPeriodType.Month;
		}

		#endregion

		private void LoadPeriodTypes()
		{
			cmbPeriodType.Items.Clear();

			List<string> typeKeys = new List<string>();

			// An empty PeriodTypes offers Range first, then the types with data in static-list
			// order. Otherwise, the configured order is used: keys match case-insensitively, and
			// Range appears only if the exact string "Range" is listed.
			if(PeriodTypes.Count == 0)
			{
				cmbPeriodType.Items.Add(SalesPeriodType.Range, LocalizeKey("txtFromTo", "From - To"));

				typeKeys.AddRange(DramerexTypeSL<PeriodTypeVO>.Instance.List
					.Where(type => PeriodsWithData.Exists(p => p.PeriodType.Id == type.Id))
					.Select(type => type.TypeKey));
			}
			else
			{
				if(PeriodTypes.Contains("Range"))
				{
					cmbPeriodType.Items.Add(SalesPeriodType.Range, LocalizeKey("txtFromTo", "From - To"));
				}

				typeKeys.AddRange(PeriodTypes.Select(type => new
				{ key = type, periodType = DramerexTypeSL<PeriodTypeVO>.Instance.List.Find(p => p.TypeKey.Equals(type, StringComparison.InvariantCultureIgnoreCase)) })
				.Where(a => a.periodType != null && PeriodsWithData.Exists(p => p.PeriodType.Id == a.periodType.Id))
				.Select(a => a.periodType.TypeKey));
			}

			foreach(var type in typeKeys)
			{
				// Only these six uppercase keys become entries; any other key is skipped.
				switch(type)
				{
					case "WEEK":
						cmbPeriodType.Items.Add(SalesPeriodType.Week, LocalizeKey("optWeek", "Week"));
						break;
					case "MONTH":
						cmbPeriodType.Items.Add(SalesPeriodType.Month, LocalizeKey("optMonth", "Month"));
						break;
					case "QUARTER":
						cmbPeriodType.Items.Add(SalesPeriodType.Quarter, LocalizeKey("optQuarter", "Quarter"));
						break;
					case "CYCLE":
						cmbPeriodType.Items.Add(SalesPeriodType.Cycle, LocalizeKey("optCycle", "Cycle"));
						break;
					case "YEAR":
						cmbPeriodType.Items.Add(SalesPeriodType.Year, LocalizeKey("optYear", "Year"));
						break;
					case "HALFMONTH":
						cmbPeriodType.Items.Add(SalesPeriodType.HalfMonth, LocalizeKey("optHalfMonth", "HalfMonth"));
						break;
				}
			}

			// Range is item 0 whenever it was added, so this selects it.
			if(PreselectDateRange && cmbPeriodType.Items.Count > 0)
			{
				cmbPeriodType.SelectedIndex = 0;
				return;
			}


			// Index 1 is normally the first real period type after Range, e.g. [Range, Week,
			// Month] selects Week. If Range was not added, e.g. [Week, Month], this selects Month.
			if(cmbPeriodType.Items.Count > 1)
				cmbPeriodType.SelectedIndex = 1;
			else if(cmbPeriodType.Items.Count > 0)
				cmbPeriodType.SelectedIndex = 0;
		}

		#region Events
		private void cmbPeriodType_SelectionChanged(object sender, EventArgs e)
		{
			if(cmbPeriodType.SelectedItem == null) return;

			// For Range, no selection change is raised here; it comes later from the date
			// control's DateSet event.
			if(cmbPeriodType.SelectedItem.DataValue.Equals(SalesPeriodType.Range))
			{
				treeMain.Visible = false;
				searchDateControl.Visible = true;
				searchDateControl.SetDefaultConditional();
			}
			else
			{
				treeMain.Visible = true;
				searchDateControl.Visible = false;
				LoadPeriods();
				RaiseSelectionChanged();
			}
		}

		#endregion

		private void LoadPeriods()
		{
			if(cmbPeriodType.SelectedItem == null)
			{
				LoadData(new List<PeriodVO>());
				return;
			}

			// The enum name is turned into a type key, e.g. HalfMonth becomes "HALFMONTH". Unlike
			// LoadPeriodTypes, this comparison is exact.
			var type = PeriodType.ToString().ToUpperInvariant();

			PeriodTypeVO typeVO = DramerexTypeSL<PeriodTypeVO>.Instance.List.Find(a => a.TypeKey == type);

			if(typeVO == null)
			{
				LoadData(new List<PeriodVO>());
				return;
			}

			// This ascending order is replaced by LoadData's newest-first sort.
			var periodsByFilter = PeriodsWithData.Where(a => a.PeriodType.Id == typeVO.Id)
			                                     .OrderBy(p => p.DateFrom)
			                                     .ToList();

			LoadData(periodsByFilter);
		}

		private void searchDateControl_DateSet(object sender, EventArgs e)
		{
			RaiseSelectionChanged();
		}

		public void SetDefaultDates()
		{
			searchDateControl.SetDefaultConditional();
		}
	}
}
