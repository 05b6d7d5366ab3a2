using System;
using System.ComponentModel;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.Notes
{
	/// <summary>
	/// Read-only text of a note in NoteListerCTRL, shown under its NoteHeaderCTRL. The formatted
	/// text is used when the note has one, otherwise the plain text.
	/// </summary>
	public partial class NoteBodyCTRL : AppBaseUserControl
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

		public NoteBodyCTRL()
		{
			InitializeComponent();
		}

		private void refreshData()
		{
			if (_note == null)
			{
				rtbText.Clear();
				return;
			}
			if (!string.IsNullOrEmpty(_note.TextRTF))
			{
				try
				{
					rtbText.Rtf = _note.TextRTF;
					return;
				}
				catch (ArgumentException)
				{
					// Not valid RTF: the plain text below is shown instead.
				}
			}
			rtbText.Text = _note.TextPlain ?? "";
		}
	}
}
