using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Controls
{
	/// <summary>
	/// Lists institutions (for example the providers or members of a chain on the institution
	/// card) by name, type and address. Opening rows, by double click or the Open button, raises
	/// Selected with the institutions of the selected rows (the active row when none is selected).
	/// </summary>
	public partial class InstitutionListCTRL : AppBaseUserControl
	{
		public class SelectedEventArgs : EventArgs
		{
			public IEnumerable<InstitutionVO> Institutions { get; }

			public SelectedEventArgs(IEnumerable<InstitutionVO> institutions)
			{
				Institutions = institutions;
			}
		}

		/// <summary>
		/// One grid row per institution.
		/// </summary>
		public class InstitutionRow
		{
			public InstitutionRow(InstitutionVO institution)
			{
				Institution = institution;
			}

			[Browsable(false)]
			public InstitutionVO Institution { get; }

			[DisplayNameLoc("txtName")]
			public string Name => Institution.PrintName;

			[DisplayNameLoc("txtType")]
			public string Type => Institution.Type?.TypeName ?? "";

			[DisplayNameLoc("txtAddress")]
			public string Address => Institution.Address?.PrintName ?? "";
		}

		private IList _institutions;
		private bool _isInitialized;

		public event EventHandler<SelectedEventArgs> Selected;

		public InstitutionListCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

		private void InitializeComponents()
		{
			if (IsDesignMode) return;
			localizeUserControlControls(this);
			ultraToolbarsManager1.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
			UltraToolbar tbList = ultraToolbarsManager1.Toolbars["ultraToolbar1"];
			CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbMain_Open", "Open", ImageListFRM.Instance.ilstGetIndexFromName("Institution.png"));
			loadToolbarPositions(ultraToolbarsManager1);
			WinFormStyleHelper.Instance.LoadResources(this);
			_isInitialized = true;
		}

		/// <summary>
		/// Institutions to list (InstitutionVO items); null or other items show nothing.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList Institutions
		{
			get => _institutions;
			set
			{
				_institutions = value;
				RefreshData();
			}
		}

		public void RefreshData()
		{
			if (IsDesignMode) return;
			grdData.DataSource = (_institutions ?? new ArrayList()).OfType<InstitutionVO>()
				.Select(i => new InstitutionRow(i)).ToList();
			grdData.DataBind();
		}

		private void OnSelected()
		{
			var rows = grdData.Selected.Rows.Count > 0
				? grdData.Selected.Rows.Cast<UltraGridRow>().ToList()
				: grdData.ActiveRow != null ? new List<UltraGridRow> { grdData.ActiveRow } : new List<UltraGridRow>();
			var institutions = rows.Select(r => r.ListObject).OfType<InstitutionRow>().Select(r => r.Institution).ToList();
			if (institutions.Count == 0) return;
			Selected?.Invoke(this, new SelectedEventArgs(institutions));
		}

		private void grdData_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
		{
			OnSelected();
		}

		private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
		{
			if (!_isInitialized) return;
			if (e.Tool.Key == "tbMain_Open") OnSelected();
		}
	}
}
