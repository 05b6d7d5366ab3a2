/*
 * Event argument types for grid events: each carries the row object it was raised for, and exposes
 * that object's underlying DataRow when the grid is bound to a DataView. The initialize-row
 * arguments also let a handler set bold text and colours for the row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms.Integration;
using welvolor.dalnetix.Client.Win.App.Controls.Base;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Shared;
using Seltevan.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
	public class SfGridRowEventArgs : EventArgs
	{
		public SfGridRowEventArgs(object row, string columnName) { Row = row; ColumnName = columnName; }
		public object Row { get; }
		/// <summary>
		/// Null whenever the bound item is not a DataRowView, for example when the grid is bound to
		/// plain objects.
		/// </summary>
		public DataRow DataRow => (Row as DataRowView)?.Row;
		public string ColumnName { get; }
	}

	public class SfGridLinkEventArgs : EventArgs
	{
		public SfGridLinkEventArgs(string columnName, string linkRef, object row = null, string text = null) { ColumnName = columnName; LinkRef = linkRef; Row = row; Text = text; }
		public string ColumnName { get; }
		public string LinkRef { get; }
		public object Row { get; }
		public DataRow DataRow => (Row as DataRowView)?.Row;
		public string Text { get; }
	}

	public class SfGridInitializeRowEventArgs : EventArgs
	{
		public SfGridInitializeRowEventArgs(object row) { Row = row; }
		public object Row { get; }
		public DataRow DataRow => (Row as DataRowView)?.Row;
		public bool Bold { get; set; }
		/// <summary>
		/// Color.Empty is the default and means no colour was chosen, so handlers set only what
		/// they want to change.
		/// </summary>
		public Color BackColor { get; set; } = Color.Empty;
		public Color ForeColor { get; set; } = Color.Empty;
	}
}
