using System;
using System.ComponentModel;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.Notes
{
	/// <summary>
	/// Editor of one note: its caption and its text. ShowDialog opens it in a pop-up and, when
	/// confirmed, writes the edits into the note.
	/// </summary>
	public partial class NoteEditorCTRL : AppBaseUserControl
	{
		private NoteVO _note;

		public NoteEditorCTRL()
		{
			InitializeComponent();
			lblCaption.Text = LocalizationHelper.Instance.getResString(this, "lblCaption", lblCaption.Text);
			lblText.Text = LocalizationHelper.Instance.getResString(this, "lblText", lblText.Text);
		}

		/// <summary>The note shown; a note that is not editable is shown read-only.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NoteVO Note
		{
			get => _note;
			set
			{
				_note = value;
				txtCaption.Text = _note?.Caption ?? "";
				txtText.Text = _note?.TextPlain ?? "";
				bool editable = _note != null && _note.Editable;
				txtCaption.ReadOnly = !editable;
				txtText.ReadOnly = !editable;
			}
		}

		/// <summary>
		/// Writes the caption and the text into the note. The formatted text is dropped when the
		/// plain text was changed, so the two never disagree.
		/// </summary>
		public void ApplyChanges()
		{
			if (_note == null || !_note.Editable)
			{
				return;
			}
			_note.Caption = txtCaption.Text;
			if (_note.TextPlain != txtText.Text)
			{
				_note.TextPlain = txtText.Text;
				_note.TextRTF = "";
			}
		}

		/// <summary>
		/// Shows the note in a modal pop-up. A null note is replaced by a new editable note owned by
		/// the current user. On OK the edits are written into the note; the pop-up's result is
		/// returned.
		/// </summary>
		public static DialogResult ShowDialog(ref NoteVO note, Form owner = null)
		{
			if (note == null)
			{
				note = new NoteVO
				{
					Owner = AppSession.Instance.DataOwnerUser.Values,
					Editable = true
				};
			}

			using var editor = new NoteEditorCTRL { Note = note };
			using var frm = new PopupControlContainerFRM
			{
				StartPosition = FormStartPosition.CenterParent,
				MinimumSize = new System.Drawing.Size(300, 250),
				Size = new System.Drawing.Size(500, 400),
				Text = LocalizationHelper.Instance.getResString(editor, "NoteEditorFRM", "Note"),
				EnableEnterAsDialogResultOK = false,
				DisplayOkButton = note.Editable
			};
			frm.DetailControl = editor;

			DialogResult result = owner != null ? frm.ShowDialog(owner) : frm.ShowDialog();
			if (result == DialogResult.OK)
			{
				editor.ApplyChanges();
			}
			return result;
		}
	}
}
