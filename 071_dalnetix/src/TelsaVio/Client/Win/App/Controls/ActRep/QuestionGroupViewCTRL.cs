/*
 * Pairs a question detail view (top) with a list of the questions leading up to the current one
 * (bottom). Assigning Questionaire does four things: it unhooks the previous questionnaire's
 * events, hands the new one to the detail view, rebuilds the list, and subscribes to
 * current-question and answer changes. Each list row holds its StdQuestionBO in Tag. Picking a row
 * sets the questionnaire's SelectedQuestion, and the list is rebuilt when a current-question
 * change arrives. Row fonts mark unanswered questions bold and rows after the current one italic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using welvolor.dalnetix.Client.Win.Base.Controls;

using TelsaVio.Core.Objects;

using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.ActRep
{
	public class QuestionGroupViewCTRL : AppBaseUserControl
	{
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panQuestionDetail;
		private System.Windows.Forms.Splitter splitMain;
		private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panQuestionsList;
		private QuestionViewCTRL qnrvwMain;
		private System.Windows.Forms.ListView lvwMain;
		private System.Windows.Forms.ColumnHeader colNo;
		private System.Windows.Forms.ColumnHeader colQuestion;
		private System.Windows.Forms.ColumnHeader colAnswer;
		private System.Windows.Forms.ColumnHeader colNote;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public QuestionGroupViewCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			InitializeComponents();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code

		private TelsaVio.Core.Objects.StdQuestionaireBO _qnr;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TelsaVio.Core.Objects.StdQuestionaireBO Questionaire
		{
			get { return this._qnr; }
			set 
			{ 
				// The old questionnaire's handlers are removed so it stops updating this list once
				// it is replaced.
				if(this._qnr != null)
				{
					System.GC.ReRegisterForFinalize(this._qnr);
					this._qnr.OnCurrentQuestionChangedMessageHandler -= new StdQuestionaireBO.CurrentQuestionChangedEventHandler(this.Questionaire_OnCurrentQuestionChanged);
					this._qnr.OnCurrentQuestionAnswerChangedMessageHandler -= new StdQuestionaireBO.CurrentQuestionAnswerChangedEventHandler(this.Questionaire_OnCurrentQuestionAnswerChanged);
				}
                				
				this._qnr = value; 
				// Assigning null only detaches. The detail view keeps its old questionnaire and
				// the list is left as it is.
				if (this._qnr == null) {
					return;
				}

				this.qnrvwMain.Questionaire = this._qnr;			
				this.refreshData();

                this._qnr.OnCurrentQuestionChangedMessageHandler += new StdQuestionaireBO.CurrentQuestionChangedEventHandler(this.Questionaire_OnCurrentQuestionChanged);
                this._qnr.OnCurrentQuestionAnswerChangedMessageHandler += new StdQuestionaireBO.CurrentQuestionAnswerChangedEventHandler(this.Questionaire_OnCurrentQuestionAnswerChanged);

			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TelsaVio.Core.Objects.StdQuestionBO SelectedQuestion
		{
			// No local state is kept; the detail view owns the selection.
			get { return this.qnrvwMain.SelectedQuestion; }
			set { this.qnrvwMain.SelectedQuestion = value; }
		}		
		
		private TelsaVio.Core.Objects.ActivityBO _ownedActivity;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TelsaVio.Core.Objects.ActivityBO OwnedActivity
		{
			get { return this._ownedActivity; }
			set
			{								
				this._ownedActivity = value;				
				// As with Questionaire, null is stored but not passed on to the detail view.
				if (this._ownedActivity == null) {
					return;
				}

				this.qnrvwMain.OwnedActivity = this._ownedActivity;
				this.refreshData();				
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HideNavigationButtons
		{
			get { return this.qnrvwMain.HideNavigationButtons; }
			set { this.qnrvwMain.HideNavigationButtons = value; }
		}

		#endregion

		public void refreshData()
		{
			updateQuestionsList(true);
		}	

		public void setFocus()
		{
			this.qnrvwMain.setFocus();
		}

		private void updateQuestionsList(bool pSelectInList)
		{
			// With no questionnaire or no current question, the list is emptied.
			if (this._qnr == null || this._qnr.SelectedQuestion == null) {
				this.lvwMain.Items.Clear();
				return;
			}

			// remove questions if next question is answered or answer of this question was changed
			System.Collections.ArrayList preceedingQuestions = this._qnr.getPreceedingQuestions(this._qnr.getLastAnsweredQuestion(), true);
			this.lvwMain.Items.Clear();

			// clear question listbox when no preceeding questions to show (can occur when navigating with previous / next buttons)
			if (preceedingQuestions.Count == 0) {
				return;
			}

			foreach (StdQuestionBO Question in preceedingQuestions) {
				listQuestion(Question, false);
			}
			// The current question goes last. If it is already among the preceding rows,
			// getItemForQuestion finds it, so it is updated rather than added twice.
			listQuestion(this._qnr.SelectedQuestion, pSelectInList);
		}

		private System.Windows.Forms.ListViewItem getItemForQuestion(StdQuestionBO pQuestion)
		{
			foreach (System.Windows.Forms.ListViewItem Item in this.lvwMain.Items) {
				// Tag is compared with object ==, that is, by reference.
				if (Item.Tag == pQuestion) {
					return Item;
				}
			}
			return null;
		}

		/// <summary>
		/// Lists and selects the current question, or returns null when there is none.
		/// </summary>
		private System.Windows.Forms.ListViewItem listQuestion()
		{
			if (this._qnr == null || this._qnr.SelectedQuestion == null) {
				return null;		
			}
			return listQuestion(this._qnr.SelectedQuestion, true);
		}
		private System.Windows.Forms.ListViewItem listQuestion(StdQuestionBO pQuestion, bool pSelectInList)
		{
			if (pQuestion == null) {
				return null;		
			}

			System.Windows.Forms.ListViewItem Item = getItemForQuestion(pQuestion);
			if (Item == null)
			{
				// Four empty sub-items are created so that SubItems[0..3] exist. Tag is set first
				// because updateListItem reads it.
				Item = new System.Windows.Forms.ListViewItem(new string[] {"", "", "", ""} );
				Item.Tag = pQuestion;
				updateListItem(Item, pSelectInList);
				this.lvwMain.Items.Add(Item);
			}
			else 
			{
				updateListItem(Item, pSelectInList);
			}	
			
			// mark unanswered questions bold and all following questions italic
			for ( int i = 0; i < this.lvwMain.Items.Count; i++) {
				this.lvwMain.Items[i].Font = new Font(this.lvwMain.Font, 
					(((StdQuestionBO)this.lvwMain.Items[i].Tag).IsAnswered ? FontStyle.Regular : FontStyle.Bold)
					| (i > Item.Index ? FontStyle.Italic : FontStyle.Regular));
			}

			return Item;
		}

		private void updateListItem(System.Windows.Forms.ListViewItem item, bool pSelectInList)
		{
			if ( item.Tag == null ) {
				return;
			}		
					
			StdQuestionBO Question = (StdQuestionBO) item.Tag;

			// The sub-items fill the columns No, Question, Answer and Note, in that order.
			item.SubItems[0].Text = Question.Values.No.ToString();
			item.SubItems[1].Text = Question.Values.Text;
			item.SubItems[2].Text = Question.getSelectedAnswerText();
			item.SubItems[3].Text = Question.getSelectedAnswerNoteText();

			item.Font = (Question.IsAnswered) ? this.lvwMain.Font : new Font(this.lvwMain.Font, FontStyle.Bold);			
			// The color depends only on whether an answer is required, not on whether one was
			// given.
			item.ForeColor = (Question.Values.IsAnswerRequired) ? Color.Red : Color.Blue;	


			// Selecting raises SelectedIndexChanged. The Contains guard avoids clearing and
			// reselecting a row that is already selected.
			if (pSelectInList && ! this.lvwMain.SelectedItems.Contains(item)) {
				this.lvwMain.SelectedItems.Clear();
				item.Selected = true;
				item.EnsureVisible();
			}				
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panQuestionDetail = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			this.splitMain = new System.Windows.Forms.Splitter();
			this.panQuestionsList = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			this.lvwMain = new System.Windows.Forms.ListView();
			this.colNo = new System.Windows.Forms.ColumnHeader();
			this.colQuestion = new System.Windows.Forms.ColumnHeader();
			this.colAnswer = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.qnrvwMain = new TelsaVio.Client.Win.App.Controls.ActRep.QuestionViewCTRL();
			this.panQuestionDetail.SuspendLayout();
			this.panQuestionsList.SuspendLayout();
			this.SuspendLayout();
			// 
			// panQuestionDetail
			// 
			this.panQuestionDetail.Controls.Add(this.qnrvwMain);
			this.panQuestionDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.panQuestionDetail.Location = new System.Drawing.Point(0, 0);
			this.panQuestionDetail.Name = "panQuestionDetail";
			this.panQuestionDetail.Size = new System.Drawing.Size(440, 225);
			this.panQuestionDetail.TabIndex = 0;
			// 
			// splitMain
			// 
			this.splitMain.BackColor = System.Drawing.Color.Silver;
			this.splitMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitMain.Location = new System.Drawing.Point(0, 225);
			this.splitMain.Name = "splitMain";
			this.splitMain.Size = new System.Drawing.Size(440, 3);
			this.splitMain.TabIndex = 1;
			this.splitMain.TabStop = false;
			// 
			// panQuestionsList
			// 
			this.panQuestionsList.Controls.Add(this.lvwMain);
			this.panQuestionsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panQuestionsList.Location = new System.Drawing.Point(0, 228);
			this.panQuestionsList.Name = "panQuestionsList";
			this.panQuestionsList.Size = new System.Drawing.Size(440, 158);
			this.panQuestionsList.TabIndex = 2;
			// 
			// lvwMain
			// 
			this.lvwMain.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lvwMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lvwMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colNo,
																					  this.colQuestion,
																					  this.colAnswer,
																					  this.colNote});
			this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvwMain.FullRowSelect = true;
			this.lvwMain.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvwMain.HideSelection = false;
			this.lvwMain.Location = new System.Drawing.Point(0, 0);
			this.lvwMain.MultiSelect = false;
			this.lvwMain.Name = "lvwMain";
			this.lvwMain.Size = new System.Drawing.Size(440, 158);
			this.lvwMain.TabIndex = 4;
			this.lvwMain.UseCompatibleStateImageBehavior = false;
			this.lvwMain.View = System.Windows.Forms.View.Details;
			this.lvwMain.SelectedIndexChanged += new System.EventHandler(this.lvwMain_SelectedIndexChanged);
			// 
			// colNo
			// 
			this.colNo.Text = "No";
			this.colNo.Width = 30;
			// 
			// colQuestion
			// 
			this.colQuestion.Text = "Question";
			this.colQuestion.Width = 400;
			// 
			// colAnswer
			// 
			this.colAnswer.Text = "Answer";
			this.colAnswer.Width = 400;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 100;
			// 
			// qnrvwMain
			// 
			this.qnrvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.qnrvwMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.qnrvwMain.HideNavigationButtons = false;
			this.qnrvwMain.IGStyleSetName = "";
			this.qnrvwMain.Location = new System.Drawing.Point(0, 0);
			this.qnrvwMain.Name = "qnrvwMain";
			this.qnrvwMain.OwnedActivity = null;
			this.qnrvwMain.Questionaire = null;
			this.qnrvwMain.SelectedQuestion = null;
			this.qnrvwMain.Size = new System.Drawing.Size(440, 225);
			this.qnrvwMain.TabIndex = 3;
			// 
			// QuestionGroupViewCTRL
			// 
			this.Controls.Add(this.panQuestionsList);
			this.Controls.Add(this.splitMain);
			this.Controls.Add(this.panQuestionDetail);
			this.Name = "QuestionGroupViewCTRL";
			this.Size = new System.Drawing.Size(440, 386);
			this.panQuestionDetail.ResumeLayout(false);
			this.panQuestionsList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void InitializeComponents()
		{
			if (this.IsDesignMode) 
			{
				return;
			}

			// localize all controls
			this.localizeUserControlControls(this);			
			// This pass localizes the list view's column headers, which the general pass above
			// does not handle.
			CommonGuiServices.localizeListView(this, this.lvwMain);
		}

		private void Questionaire_OnCurrentQuestionChanged(object sender, StdQuestionaireBO.CurrentQuestionChangedEventArgs e)
		{
			// A new current question rebuilds the list and selects that question.
			updateQuestionsList(true);
		}	
		private void Questionaire_OnCurrentQuestionAnswerChanged(object sender, StdQuestionaireBO.CurrentQuestionAnswerChangedEventArgs e)
		{
			// when answer of question was changed: update question and all following questions
			listQuestion(this._qnr.SelectedQuestion, false);			
		}

		private void lvwMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A cleared selection, with count 0, is ignored, so the questionnaire keeps its
			// current question.
			if (this.lvwMain.SelectedItems.Count == 1 && this._qnr != null) {
				StdQuestionBO SelectedQuestion = (StdQuestionBO) this.lvwMain.SelectedItems[0].Tag;
				// The assignment happens only when the question differs. Selecting the current row
				// from code therefore does not assign it again.
				if (SelectedQuestion != this._qnr.SelectedQuestion) {
					this._qnr.SelectedQuestion = SelectedQuestion;
				}
			}
		}		
	}
}
