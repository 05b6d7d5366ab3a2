/*
 * Shows a read-only grid of change-log entries, newest first. initializeWithChangeList sorts the
 * given list and binds it. Then applyGridConfig and applyColumnOrder hide, caption and reorder the
 * columns of band 0, which exist only after binding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls
{
	public class ChangeLogCTRL : AppBaseUserControl
	{
		private UltraGrid grdChangeLog;
		private System.ComponentModel.Container components = null;

		public ChangeLogCTRL()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		public void initializeWithChangeList(List<ChangeLogColumnVO> changes)
		{
			// Sorts the caller's list in place. Passing false makes the comparer put later
			// ChangeDate values first.
			changes.Sort(new ChangeLogComparer(false));

			grdChangeLog.DataSource = changes;
			grdChangeLog.DataBind();
			applyGridConfig();
			applyColumnOrder();
		}

		private class ChangeLogComparer : IComparer<ChangeLogColumnVO>
		{
			readonly bool _asc;
			private int _sortOrder;

			internal ChangeLogComparer(bool asc)
			{
				_asc = asc;
			}

			/// <summary>
			/// For an earlier x and a later y, DateTime.Compare returns a negative value. With _asc
			/// false that value is negated to positive, so y sorts ahead of x.
			/// </summary>
			public int Compare(ChangeLogColumnVO x, ChangeLogColumnVO y)
			{
				_sortOrder = DateTime.Compare(x.ChangeDate, y.ChangeDate);

				if (!_asc)
					_sortOrder = - _sortOrder;
			
				return _sortOrder; 
			}
		}
		
		private void applyGridConfig()
		{
			// Every column outside the six listed keys is hidden, whatever other columns the bound
			// type produces.
			foreach(UltraGridColumn col in grdChangeLog.DisplayLayout.Bands[0].Columns)
			{
				switch(col.Key)
				{
					case "ChangeDate":
					case "ChangeUser":
					case "ChangeType":
					case "ColumnName":
					case "OriginalValue":
					case "CurrentValue":
						break;
					default:
						col.Hidden = true;
						break;
				}

				// The "f" standard format shows the full long date with a short time.
				if(col.Key == "ChangeDate")		col.Format = "f";
			}

			// The Count check skips the captions when nothing has been bound.
			if(grdChangeLog.DisplayLayout.Bands[0].Columns.Count>0)
			{
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeDate"].Header.Caption = "Change Date";
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeUser"].Header.Caption = "Change User";
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeType"].Header.Caption = "Change Type";
				grdChangeLog.DisplayLayout.Bands[0].Columns["ColumnName"].Header.Caption = "Column Name";
				grdChangeLog.DisplayLayout.Bands[0].Columns["OriginalValue"].Header.Caption = "Original Value";
				grdChangeLog.DisplayLayout.Bands[0].Columns["CurrentValue"].Header.Caption = "Current Value";
			}

			foreach(UltraGridColumn lCol in grdChangeLog.DisplayLayout.Bands[0].Columns)
			{
				// Each caption, hidden columns included, is looked up under "col" plus the column
				// key, with the current caption text passed as the second argument.
				lCol.Header.Caption = LocalizeKey("col" + lCol.Key, lCol.Header.Caption);
			}
		}

		private void applyColumnOrder()
		{
			if(grdChangeLog.DisplayLayout.Bands[0].Columns.Count>0)
			{
				// ChangeUser goes to the last position, although it comes second in the caption
				// list above.
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeDate"].Header.VisiblePosition = 0;
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeType"].Header.VisiblePosition = 1;
				grdChangeLog.DisplayLayout.Bands[0].Columns["ColumnName"].Header.VisiblePosition = 2;
				grdChangeLog.DisplayLayout.Bands[0].Columns["OriginalValue"].Header.VisiblePosition = 3;
				grdChangeLog.DisplayLayout.Bands[0].Columns["CurrentValue"].Header.VisiblePosition = 4;
				grdChangeLog.DisplayLayout.Bands[0].Columns["ChangeUser"].Header.VisiblePosition = 5;
			}
		}

		#region Generated Code
		private void InitializeComponent()
		{
			this.grdChangeLog = new Infragistics.Win.UltraWinGrid.UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.grdChangeLog)).BeginInit();
			this.SuspendLayout();
			// 
			// grdChangeLog
			// 
			this.grdChangeLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.grdChangeLog.Cursor = System.Windows.Forms.Cursors.Default;
			this.grdChangeLog.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.grdChangeLog.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.grdChangeLog.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.grdChangeLog.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.grdChangeLog.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grdChangeLog.Location = new System.Drawing.Point(0, 0);
			this.grdChangeLog.Name = "grdChangeLog";
			this.grdChangeLog.Size = new System.Drawing.Size(566, 362);
			this.grdChangeLog.TabIndex = 34;
			// 
			// ChangeLogCTRL
			// 
			this.Controls.Add(this.grdChangeLog);
			this.Name = "ChangeLogCTRL";
			this.Size = new System.Drawing.Size(566, 362);
			((System.ComponentModel.ISupportInitialize)(this.grdChangeLog)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion	
	}
}
