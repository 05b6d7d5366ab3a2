using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.Notes
{
	/// <summary>
	/// One-line header of a note in NoteListerCTRL: caption, type, author, creation date and
	/// attachment count. A click anywhere on the header raises the control's Click, which the
	/// lister uses to open the note for editing.
	/// </summary>
	public partial class NoteHeaderCTRL : AppBaseUserControl
	{
		private NoteVO _note;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NoteVO Note
		{
			get => _note;
			set
			{
				_note = value;
				refreshData();
			}
		}

		public NoteHeaderCTRL()
		{
			InitializeComponent();
			// The labels cover the control, so their clicks are passed on as a click on the header.
			foreach (Control c in Controls)
				c.Click += (_, e) => OnClick(e);
		}

		private void refreshData()
		{
			if (_note == null)
			{
				lblCaption.Text = lblInfo.Text = "";
				return;
			}
			lblCaption.Text = _note.Caption;
			var info = _note.Type != null ? _note.Type.TypeName : "";
			if (!string.IsNullOrEmpty(_note.CreatedUser)) info += (info.Length > 0 ? ", " : "") + _note.CreatedUser;
			if (!_note.CreatedDate.Equals(DateTime.MinValue)) info += (info.Length > 0 ? ", " : "") + _note.CreatedDate.ToString("g");
			if (_note.AttachmentCount > 0) info += " (" + _note.AttachmentCount + " " + LocalizeKey("txtAttachments", "attachments") + ")";
			lblInfo.Text = info;
		}
	}
}
