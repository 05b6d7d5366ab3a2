/*
 * Base layout for the sales data views: a top panel with a search button sits above a content
 * panel, separated by a splitter whose position is restored from a per-user setting and saved
 * again whenever it moves. Clicking the button shows a busy indicator, awaits the overridable
 * runSearch, then hides the indicator and shows either the error or a "no data" message.
 * Subclasses supply the actual search by overriding runSearch, and extend refreshControl.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace TelsaVio.Client.Win.App.Controls.SalesData
{
	public class BaseSalesDataCTRL : AppBaseUserControl
	{
		protected ImprovedPanelCTRL pnlContent;
		private Splitter splitTopGrid;
		protected ImprovedPanelCTRL pnlTop;
		protected Infragistics.Win.Misc.UltraButton cmdRunSearch;
		#region components
		System.ComponentModel.Container components;
		#endregion

		#region ctor
		public BaseSalesDataCTRL()
		{
			InitializeComponent();
			// Runs after InitializeComponent because it reads cmdRunSearch and splitTopGrid, which
			// exist only once the designer code has created them.
			InitializeComponents();
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing ) // Clean up any resources being used.
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlContent = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
			this.splitTopGrid = new System.Windows.Forms.Splitter();
			this.pnlTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
			this.cmdRunSearch = new Infragistics.Win.Misc.UltraButton();
			this.pnlContent.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlContent
			// 
			this.pnlContent.Controls.Add(this.splitTopGrid);
			this.pnlContent.Controls.Add(this.pnlTop);
			this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContent.Location = new System.Drawing.Point(0, 0);
			this.pnlContent.Name = "pnlContent";
			this.pnlContent.Size = new System.Drawing.Size(696, 200);
			this.pnlContent.TabIndex = 4;
			// 
			// splitTopGrid
			// 
			this.splitTopGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitTopGrid.Location = new System.Drawing.Point(0, 112);
			this.splitTopGrid.Name = "splitTopGrid";
			this.splitTopGrid.Size = new System.Drawing.Size(696, 1);
			this.splitTopGrid.TabIndex = 5;
			this.splitTopGrid.TabStop = false;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.cmdRunSearch);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(696, 112);
			this.pnlTop.TabIndex = 4;
			// 
			// cmdRunSearch
			// 
			this.cmdRunSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdRunSearch.Location = new System.Drawing.Point(608, 80);
			this.cmdRunSearch.Name = "cmdRunSearch";
			this.cmdRunSearch.Size = new System.Drawing.Size(80, 24);
			this.cmdRunSearch.TabIndex = 1;
			this.cmdRunSearch.Text = "Search ...";
			this.cmdRunSearch.Click += new System.EventHandler(this.cmdRunSearch_Click);
			// 
			// BaseSalesDataCTRL
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnlContent);
			this.Name = "BaseSalesDataCTRL";
			this.Size = new System.Drawing.Size(696, 200);
			this.pnlContent.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private methods
		private void InitializeComponents()
		{
		    try
		    {
		        // The button caption comes from the shared strings, with the designer text "Search
		        // ..." as the fallback.
		        this.cmdRunSearch.Text = SharedStringsHelper.Text("cmdRunSearch", cmdRunSearch.Text);

		        // This key must match the one written in splitTopGrid_SplitterMoved, or the saved
		        // position is never read back.
		        string tmpSplitPosition = AppSession.Instance.WinClientUserSetting.GetWinClientUserSetting(@"Forms\InstitutionDetailFRM\SalesData\splitTopGrid.SplitPosition");
		        if (!string.IsNullOrEmpty(tmpSplitPosition))
		        {
		            // A stored value that is not an integer throws here, and the catch below
		            // swallows the exception, so the designer position stays.
		            splitTopGrid.SplitPosition = int.Parse(tmpSplitPosition);
		        }
		        // Subscribing after the restore means setting SplitPosition above cannot reach the
		        // save handler.
		        splitTopGrid.SplitterMoved += new SplitterEventHandler(splitTopGrid_SplitterMoved);
		    }
		    catch (System.Exception) { }
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// The base version only re-enables the control; overrides add their own refresh work.
		/// </summary>
		protected virtual void refreshControl()
		{
			this.Enabled = true;
		}

		/// <summary>
		/// Returning false makes cmdRunSearch_Click show the "no data" message, so subclasses
		/// return true when their search produced results.
		/// </summary>
		protected virtual Task<bool> runSearch()
		{
			return Task.FromResult(false);
		}
		#endregion

		#region EventHandlers
		private async void cmdRunSearch_Click(object sender, System.EventArgs e)
		{
			// The progress indicator is started before the await and finished after it; an
			// exception from runSearch also finishes it and is shown to the user.
			GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
			bool done;
			try
			{
				// done is assigned only here; the catch returns, so it is always set before it is
				// read below.
				done = await runSearch();
			}
			catch (System.Exception ex)
			{
				// The busy indicator is hidden on both the failure path and the success path, so
				// it cannot stay visible after a search.
				GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
				AppSession.showErrorMessage(ex);
				return;
			}
			GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
			if(!done)
			{
				AppMessageBox.Show(SharedStringsHelper.Text("msgNoProductsFound", "No data found!"));
			}
		}

		public void enableSearch(bool enable)
		{
			this.cmdRunSearch.Enabled = enable;
		}

		/// <summary>
		/// Fires on every splitter move. It writes the new position under the shared key and saves
		/// all changed settings for the current user straight away.
		/// </summary>
		private void splitTopGrid_SplitterMoved(object sender, SplitterEventArgs e)
		{
			try
			{
				var settings = AppSession.Instance.WinClientUserSetting;
				settings.UpdateWinClientUserSetting(@"Forms\InstitutionDetailFRM\SalesData\splitTopGrid.SplitPosition", this.splitTopGrid.SplitPosition.ToString());
				settings.SaveDirty(AppSession.Instance.CurrentUser.Values);
			}
			catch (System.Exception) { }
		}
		#endregion
	}
}
