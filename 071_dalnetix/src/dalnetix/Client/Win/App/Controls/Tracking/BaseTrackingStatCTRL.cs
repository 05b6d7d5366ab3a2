using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Controls.Tracking {
	/// <summary>
	/// Base of the read-only statistic cells of the tracking diary (tracked values and calculated
	/// values). Each cell is bound to one config field by its key.
	/// </summary>
	public class BaseTrackingStatCTRL : AppBaseUserControl {
		/// <summary>
		/// Key of the tracking config field this cell shows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldKey { get; set; }

		/// <summary>
		/// The value shown; null when there is none.
		/// </summary>
		[Browsable(false)]
		public virtual object Value => null;

		/// <summary>
		/// The control that carries the value, for formulas that refer to this cell.
		/// </summary>
		[Browsable(false)]
		public virtual Control FormulaControl => this;

		/// <summary>
		/// Shows the current value.
		/// </summary>
		public virtual void RefreshData() {
		}
	}
}
