using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.ActRep
{
	/// <summary>
	/// Shows the current question of a questionnaire and takes its answer: a list of the offered
	/// answers for choice questions, a text box for the questions answered by a typed value. The
	/// previous/next buttons move through the questionnaire.
	/// </summary>
	public class QuestionViewCTRL : AppBaseUserControl
	{
		private readonly Label lblQuestion;
		private readonly ListBox lstAnswers;
		private readonly TextBox txtValue;
		private readonly Button btnPrevious;
		private readonly Button btnNext;
		private readonly FlowLayoutPanel panNavigation;
		private bool _refreshing;

		public QuestionViewCTRL()
		{
			lblQuestion = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40, Name = "lblQuestion" };
			lstAnswers = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Text", Name = "lstAnswers" };
			txtValue = new TextBox { Dock = DockStyle.Top, Name = "txtValue", Visible = false };
			btnPrevious = new Button { Text = "< Previous", AutoSize = true, Name = "btnPrevious" };
			btnNext = new Button { Text = "Next >", AutoSize = true, Name = "btnNext" };
			panNavigation = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft, Name = "panNavigation" };
			panNavigation.Controls.Add(btnNext);
			panNavigation.Controls.Add(btnPrevious);

			Controls.Add(lstAnswers);
			Controls.Add(txtValue);
			Controls.Add(lblQuestion);
			Controls.Add(panNavigation);
			Name = "QuestionViewCTRL";

			lstAnswers.SelectedIndexChanged += lstAnswers_SelectedIndexChanged;
			txtValue.Validated += txtValue_Validated;
			btnPrevious.Click += (s, e) => { if (_qnr != null) _qnr.moveToPreviousQuestion(); };
			btnNext.Click += (s, e) => { if (_qnr != null) _qnr.moveToNextQuestion(); };
		}

		private StdQuestionaireBO _qnr;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StdQuestionaireBO Questionaire
		{
			get { return _qnr; }
			set
			{
				if (_qnr != null)
					_qnr.OnCurrentQuestionChangedMessageHandler -= Questionaire_OnCurrentQuestionChanged;
				_qnr = value;
				if (_qnr != null)
					_qnr.OnCurrentQuestionChangedMessageHandler += Questionaire_OnCurrentQuestionChanged;
				refreshData();
			}
		}

		/// <summary>The question shown: the questionnaire's current question.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StdQuestionBO SelectedQuestion
		{
			get { return _qnr?.SelectedQuestion; }
			set
			{
				if (_qnr != null)
					_qnr.SelectedQuestion = value;
			}
		}

		/// <summary>The activity the answers belong to; it gives the default value of an unanswered typed question.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ActivityBO OwnedActivity { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HideNavigationButtons
		{
			get { return !panNavigation.Visible; }
			set { panNavigation.Visible = !value; }
		}

		public void setFocus()
		{
			if (txtValue.Visible) txtValue.Focus();
			else lstAnswers.Focus();
		}

		private void Questionaire_OnCurrentQuestionChanged(object sender, StdQuestionaireBO.CurrentQuestionChangedEventArgs e)
		{
			refreshData();
		}

		private static bool IsTypedValue(StdQuestionVO.StdQuestionType pType)
		{
			switch (pType)
			{
				case StdQuestionVO.StdQuestionType.WholeNumber:
				case StdQuestionVO.StdQuestionType.DecimalNumber:
				case StdQuestionVO.StdQuestionType.Text:
				case StdQuestionVO.StdQuestionType.Date:
				case StdQuestionVO.StdQuestionType.ManualEntryText:
					return true;
				default:
					return false;
			}
		}

		private void refreshData()
		{
			_refreshing = true;
			try
			{
				lstAnswers.Items.Clear();
				txtValue.Text = "";
				var question = SelectedQuestion;
				if (question == null)
				{
					lblQuestion.Text = "";
					btnPrevious.Enabled = btnNext.Enabled = false;
					return;
				}

				lblQuestion.Text = question.Values.No + ". " + question.Values.Text;
				bool typed = IsTypedValue(question.Values.Type);
				txtValue.Visible = typed;
				lstAnswers.Visible = !typed;
				if (typed)
				{
					var selected = question.Values.SelectedAnswer;
					if (selected?.Value != null)
						txtValue.Text = selected.Value.ToString();
					else if (OwnedActivity != null)
						txtValue.Text = question.getDefaultAnswerValue(OwnedActivity.Values) ?? "";
				}
				else
				{
					foreach (StdAnswerVO answer in question.Values.Answers)
					{
						lstAnswers.Items.Add(answer);
						if (answer.Selected)
							lstAnswers.SelectedItem = answer;
					}
				}
				btnPrevious.Enabled = true;
				btnNext.Enabled = true;
			}
			finally
			{
				_refreshing = false;
			}
		}

		private void lstAnswers_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_refreshing || _qnr == null || lstAnswers.SelectedItem is not StdAnswerVO answer)
				return;
			_qnr.setCurrentQuestionAnswer(new StdAnswerBO(answer));
		}

		private void txtValue_Validated(object sender, EventArgs e)
		{
			var question = SelectedQuestion;
			if (_refreshing || question == null || question.Values.Answers == null || question.Values.Answers.Count == 0)
				return;
			// A typed question carries its value on its (single) answer.
			_qnr.setCurrentQuestionAnswerValue(new StdAnswerBO((StdAnswerVO)question.Values.Answers[0]), txtValue.Text);
		}
	}
}
