/*
 * Asks which periods to create expense diaries for, showing the user's name above a period list
 * control. OK and Cancel close the dialog through their DialogResult values and also act as the
 * form's Accept and Cancel buttons. The caller sets User and MissingPeriods before showing the
 * dialog, then reads MissingPeriods back to get only the periods still selected.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary;

public class CreateDiariesFRM : AppBaseForm
{
    private UserVO _user;

    private System.ComponentModel.IContainer components;

    private PeriodListCTRL periodListCTRL1;

    private System.Windows.Forms.Label lblText;

    private System.Windows.Forms.Label lblUser;

    private System.Windows.Forms.Label lblCheckText;

    private System.Windows.Forms.Button cmdOK;

    private System.Windows.Forms.Button cmdCancel;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserVO User
    {
        get
        {
            return _user;
        }
        set
        {
            _user = value;
            // A null user clears the label rather than leaving the designer placeholder text.
            lblUser.Text = (object)_user != null ? _user.UserName : "";
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ArrayList MissingPeriods
    {
        get
        {
            return periodListCTRL1.SelectedPeriods;
        }
        set
        {
            // The same list supplies both the choices and the initial selection, so every missing
            // period starts selected.
            periodListCTRL1.AllPeriods = value;
            periodListCTRL1.SelectedPeriods = value;
        }
    }

    public CreateDiariesFRM()
    {
        InitializeComponent();
        // This runs after the designer code, so the localized caption replaces the English Text
        // the designer set.
        InitializeComponents();
    }

    private void InitializeComponents()
    {
        Text = LocalizeKey("CreateDiaries_frmCaption", "Create expense diaries...");
        localizeFormControls(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateDiariesFRM));
        periodListCTRL1 = new PeriodListCTRL();
        lblText = new System.Windows.Forms.Label();
        lblUser = new System.Windows.Forms.Label();
        lblCheckText = new System.Windows.Forms.Label();
        cmdOK = new System.Windows.Forms.Button();
        cmdCancel = new System.Windows.Forms.Button();
        SuspendLayout();
        periodListCTRL1.AllPeriods = (ArrayList)resources.GetObject("periodListCTRL1.AllPeriods");
        periodListCTRL1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        periodListCTRL1.Location = new Point(15, 77);
        periodListCTRL1.Name = "periodListCTRL1";
        periodListCTRL1.SelectedPeriods = (ArrayList)resources.GetObject("periodListCTRL1.SelectedPeriods");
        periodListCTRL1.Size = new Size(245, 150);
        periodListCTRL1.TabIndex = 0;
        lblText.AutoSize = true;
        lblText.Location = new Point(12, 9);
        lblText.Name = "lblText";
        lblText.Size = new Size(165, 13);
        lblText.TabIndex = 1;
        lblText.Text = "Create expense diaries for:";
        lblUser.AutoSize = true;
        lblUser.Location = new Point(15, 26);
        lblUser.Name = "lblUser";
        lblUser.Size = new Size(84, 13);
        lblUser.TabIndex = 2;
        lblUser.Text = "<UserName>";
        lblCheckText.AutoSize = true;
        lblCheckText.Location = new Point(15, 58);
        lblCheckText.Name = "lblCheckText";
        lblCheckText.Size = new Size(132, 13);
        lblCheckText.TabIndex = 3;
        lblCheckText.Text = "Please check periods:";
        cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdOK.DialogResult = DialogResult.OK;
        cmdOK.Location = new Point(88, 233);
        cmdOK.Name = "cmdOK";
        cmdOK.Size = new Size(75, 23);
        cmdOK.TabIndex = 4;
        cmdOK.Text = "OK";
        cmdOK.UseVisualStyleBackColor = true;
        cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cmdCancel.DialogResult = DialogResult.Cancel;
        cmdCancel.Location = new Point(185, 232);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new Size(75, 24);
        cmdCancel.TabIndex = 5;
        cmdCancel.Text = "Cancel";
        cmdCancel.UseVisualStyleBackColor = true;
        AcceptButton = cmdOK;
        AutoScaleDimensions = new SizeF(7f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = cmdCancel;
        ClientSize = new Size(286, 268);
        ControlBox = false;
        Controls.Add(cmdCancel);
        Controls.Add(cmdOK);
        Controls.Add(lblCheckText);
        Controls.Add(lblUser);
        Controls.Add(lblText);
        Controls.Add(periodListCTRL1);
        Name = "CreateDiariesFRM";
        Text = "Create expense diaries...";
        ResumeLayout(false);
        PerformLayout();
    }
}
