/*
 * Shows a confirmation dialog for closing a range of schedule days, with a per-day summary of the
 * activities involved, and returns OK or Cancel. Assigning ScheduleDays writes the date range into
 * the header and appends one summary line per day to a read-only text box. DeleteOldActivities,
 * ActivityType and Note affect that summary, so they must be set before ScheduleDays. On confirm,
 * the same two settings decide whether activities of other types are deleted from each day before
 * the dialog closes with OK.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Seltevan.Common.Utils;
using LocalizationHelper = Seltevan.Common.Utils.LocalizationHelper;

using Infragistics.Win.Misc;

using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.Common.Utils;
using WinFormStyleHelper = welvolor.Common.Utils.WinFormStyleHelper;

using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ActivityTypeSL = TelsaVio.Core.Objects.StaticLists.ActivityTypeSL;

using dalnetix.Client.Win.SharedResources;

using static dalnetix.Client.Win.SharedResources.ImageListFRM.Icons;
using static TelsaVio.Core.Values.ActivityTypeVO.ActivityGroupType;

#endregion

namespace TelsaVio.Client.Win.App.Forms.Activity;

public class ConfirmCloseDaysFRM: AppBaseForm
{
	#region variables/Properties

	#region Designer Stuff

	private ImprovedPanelCTRL panHeader;
	private ImprovedPanelCTRL panBody;
	private ImprovedPanelCTRL panFooter;
	private UltraLabel lblConfirmCloseDays;
	private UltraLabel lblDate;
	private UltraButton cmdCloseDays;
	private System.ComponentModel.Container components;
	private UltraButton cmdDontCloseDays;
	private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInfo;
	#endregion

	/// <summary>
	/// Days listed in the dialog; the first and last elements give the header range.
	/// </summary>
	private List<ScheduleDayBO> _days;
	private bool _deleteOldActivities;
	private ActivityTypeVO _activityType;
	private string _note;
	/// <summary>
	/// Set only by the Note setter: true when the note is neither null nor empty, which adds one to
	/// each day's Other count in the summary.
	/// </summary>
	private bool willCreateActivities;

	/// <summary>
	/// The setter refreshes the display at once, so the list must be non-null and non-empty because
	/// its first and last elements are read.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public List<ScheduleDayBO> ScheduleDays
	{
		get => _days;
		set
		{
			_days = value;
			refreshData();
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool DeleteOldActivities
	{
		get => _deleteOldActivities;
		set => _deleteOldActivities = value;
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ActivityTypeVO ActivityType
	{
		get => _activityType;
		set => _activityType = value;
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string Note
	{
		get => _note;
		set
		{
			_note = value;
			if (value is not null and not "")
			{
				willCreateActivities = true;
			}
			else
			{
				willCreateActivities = false;
			}
		}
	} // get/set Note
	#endregion variables/Properties

	#region constructor/destructor
	public ConfirmCloseDaysFRM()
		{
			InitializeComponent();
			InitializeComponents();
		}

	protected override void Dispose( bool disposing )
	{
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
	}
	#endregion

	#region methods
	private void refreshData()
	{
		// Uses list order, not the earliest and latest dates; a one-day list shows the same date
		// on both sides of the dash.
		lblDate.Text = _days[0].Values.Date.ToString("dddd dd. MMMM yyyy") + " - " + _days[^1].Values.Date.ToString("dddd dd. MMMM yyyy");

		updateInfo();
	}

	private void updateInfo()
	{
		// Uses the same condition as cmdCloseDays_Click, so the summary follows the branch the OK
		// button will take. In this branch both visit counts are written as zero and only
		// Other-group activities are counted.
		if (_deleteOldActivities && ActivityType is not null)
		{
			foreach (var day in _days)
			{
				var activitiesToCloseVisitInstitution = 0;
				var activitiesToCloseVisitPerson = 0;
				var activitiesToCreate = day.getActivitiesByGroupType(Other).Count;
				
				if (willCreateActivities)
				{
					activitiesToCreate += 1;
				}
				
				// The text is appended and never cleared, so each refresh adds its lines after any
				// earlier ones.
				txtInfo.Text += string.Format(LocalizeKey("msgActivitiesToClose", "{0}: Visit person: {1}, Visit institution: {2}, Other: {3}"), 
					                              day.Values.Date.ToShortDateString(), 
					                              activitiesToCloseVisitInstitution, 
					                              activitiesToCloseVisitPerson, 
					                              activitiesToCreate);
				txtInfo.Text += "\r\n";
			}
		}
		else 
		{
			foreach (var day in _days)
			{
				// The person-visit count sums three activity types from the static list. For
				// example, 2, 1 and 0 activities of those types give 3.
				var activitiesToCloseVisitPerson = day.getActivitiesByType(DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getPersonVisit()).Count;
				activitiesToCloseVisitPerson += day.getActivitiesByType(DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getPersonVisitAdvertising()).Count;
				activitiesToCloseVisitPerson += day.getActivitiesByType(DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getPersonVisitOther()).Count;
				
				var activitiesToCloseVisitInstitution = day.getActivitiesByType(DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getInstitutionVisit()).Count;

				// For example, a day with 2 Other-group activities and a non-empty note shows 3.
				var activitiesToCreate = day.getActivitiesByGroupType(Other).Count;
				
				if (willCreateActivities)
				{
					activitiesToCreate += 1;
				}

				
				txtInfo.Text += string.Format(LocalizeKey("msgActivitiesToClose", "{0}: Visit person: {1}, Visit institution: {2}, Other: {3}"), 
				                              day.Values.Date.ToShortDateString(), 
				                              activitiesToCloseVisitPerson, 
				                              activitiesToCloseVisitInstitution, 
				                              activitiesToCreate);
				txtInfo.Text += " \r\n";
			}
		}
	}

	private void DeleteAllDiffrentTypeActivities()
	{
		foreach (var day in _days)
		{
			// Loops over a copy because deleteActivity changes day.Activities while the loop is
			// still running.
			foreach (ActivityVO activity in new ArrayList(day.Activities))
			{
				// Activities that fail the "DeleteActivity" check are kept even when their type
				// differs.
				if (ScheduleGUIO.ValidateActivity(activity, "DeleteActivity"))
				{
					if (activity.Type.TypeKey != ActivityType.TypeKey)
					{
						// The deletion is recorded against the current user and the session's
						// impersonation flag.
						day.deleteActivity(activity, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
					}
				}
			}
		}
	}
	#endregion

	#region windows designer stuff

	private void InitializeComponent()
	{
		var appearance32 = new Infragistics.Win.Appearance();
		panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
		lblDate = new Infragistics.Win.Misc.UltraLabel();
		lblConfirmCloseDays = new Infragistics.Win.Misc.UltraLabel();
		panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
		txtInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
		panFooter = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
		cmdDontCloseDays = new Infragistics.Win.Misc.UltraButton();
		cmdCloseDays = new Infragistics.Win.Misc.UltraButton();
		panHeader.SuspendLayout();
		panBody.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(txtInfo)).BeginInit();
		panFooter.SuspendLayout();
		SuspendLayout();
		// 
		// panHeader
		// 
		panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		panHeader.Controls.Add(lblConfirmCloseDays);
		panHeader.Controls.Add(lblDate);
		panHeader.Dock = System.Windows.Forms.DockStyle.Top;
		panHeader.Location = new System.Drawing.Point(0, 0);
		panHeader.Name = "panHeader";
		panHeader.Size = new System.Drawing.Size(484, 54);
		panHeader.TabIndex = 0;
		// 
		// lblDate
		// 
		appearance32.TextHAlignAsString = "Center";
		lblDate.Appearance = appearance32;
		lblDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
		lblDate.Location = new System.Drawing.Point(101, 20);
		lblDate.Name = "lblDate";
		lblDate.Size = new System.Drawing.Size(371, 18);
		lblDate.TabIndex = 1;
		lblDate.Text = "[date]";
		lblDate.Visible = false;
		// 
		// lblConfirmCloseDays
		// 
		lblConfirmCloseDays.AutoSize = true;
		lblConfirmCloseDays.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		lblConfirmCloseDays.Location = new System.Drawing.Point(95, 18);
		lblConfirmCloseDays.Name = "lblConfirmCloseDays";
		lblConfirmCloseDays.Size = new System.Drawing.Size(234, 18);
		lblConfirmCloseDays.TabIndex = 0;
		lblConfirmCloseDays.Text = "Confirm Close following days:";
		// 
		// panBody
		// 
		panBody.AutoScroll = true;
		panBody.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		panBody.Controls.Add(txtInfo);
		panBody.Dock = System.Windows.Forms.DockStyle.Fill;
		panBody.Location = new System.Drawing.Point(0, 54);
		panBody.Name = "panBody";
		panBody.Padding = new System.Windows.Forms.Padding(10);
		panBody.Size = new System.Drawing.Size(484, 106);
		panBody.TabIndex = 1;
		// 
		// txtInfo
		// 
		txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
		txtInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
		txtInfo.Location = new System.Drawing.Point(10, 10);
		txtInfo.Multiline = true;
		txtInfo.Name = "txtInfo";
		txtInfo.ReadOnly = true;
		txtInfo.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
		txtInfo.Size = new System.Drawing.Size(464, 86);
		txtInfo.TabIndex = 0;
		// 
		// panFooter
		// 
		panFooter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		panFooter.Controls.Add(cmdDontCloseDays);
		panFooter.Controls.Add(cmdCloseDays);
		panFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
		panFooter.Location = new System.Drawing.Point(0, 160);
		panFooter.Name = "panFooter";
		panFooter.Size = new System.Drawing.Size(484, 43);
		panFooter.TabIndex = 2;
		// 
		// cmdDontCloseDays
		// 
		cmdDontCloseDays.Cursor = System.Windows.Forms.Cursors.Hand;
		cmdDontCloseDays.Location = new System.Drawing.Point(318, 9);
		cmdDontCloseDays.Name = "cmdDontCloseDays";
		cmdDontCloseDays.Size = new System.Drawing.Size(159, 25);
		cmdDontCloseDays.TabIndex = 26;
		cmdDontCloseDays.Text = "Don't Close Days";
		cmdDontCloseDays.Click += cmdDontCloseDays_Click;
		// 
		// cmdCloseDays
		// 
		cmdCloseDays.Cursor = System.Windows.Forms.Cursors.Hand;
		cmdCloseDays.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		cmdCloseDays.Location = new System.Drawing.Point(12, 7);
		cmdCloseDays.Name = "cmdCloseDays";
		cmdCloseDays.Size = new System.Drawing.Size(201, 30);
		cmdCloseDays.TabIndex = 26;
		cmdCloseDays.Text = "! Close Days !";
		cmdCloseDays.Click += cmdCloseDays_Click;
		// 
		// ConfirmCloseDaysFRM
		// 
		AutoScaleBaseSize = new System.Drawing.Size(6, 14);
		BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		ClientSize = new System.Drawing.Size(484, 203);
		Controls.Add(panBody);
		Controls.Add(panFooter);
		Controls.Add(panHeader);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		Name = "ConfirmCloseDaysFRM";
		Text = "Close Days";
		panHeader.ResumeLayout(false);
		panHeader.PerformLayout();
		panBody.ResumeLayout(false);
		panBody.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(txtInfo)).EndInit();
		panFooter.ResumeLayout(false);
		ResumeLayout(false);
	}
	private void InitializeComponents()
	{
		Text = LocalizationHelper.Instance.getResString(this, "CloseDays_frmCaption", Text);

		localizeFormControls(this);

		// The header label sizes itself to its text, so lblDate is placed after localization to
		// sit directly beside the possibly resized label.
		lblDate.Left = lblConfirmCloseDays.Right;

		WinFormStyleHelper.Instance.LoadResources(this);

		Icon = ImageListFRM.GetIcon(Planner);
	}

	private void cmdDontCloseDays_Click(object sender, EventArgs e)
	{
		// Cancel closes the dialog without changing any day or activity.
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void cmdCloseDays_Click(object sender, EventArgs e)
	{
		// Deletions finish before DialogResult is set. Apart from them, this form closes no days
		// itself; it only returns OK.
		if (_deleteOldActivities && ActivityType is not null)
		{
			DeleteAllDiffrentTypeActivities();
		}

		DialogResult = DialogResult.OK;
		Close();
	}
	#endregion
}
