/*
 * Borderless dialog that asks for a user name, password and domain and shows a read-only realm.
 * Its properties read and write the text boxes directly, and the OK and Cancel buttons set the
 * result that ShowDialog returns.
 */
using Seltevan.Common.Utils;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelsaVio.Shared;

public class NetworkCredentialFRM : Form
{
    private PictureBox pictureBox1;
    private Label lblUserName;
    private TextBox txtUserName;
    private Label lblPassword;
    private TextBox txtPassword;
    private Label lblDomain;
    private TextBox txtDomain;
    private Label lblRealm;
    private TextBox txtRealm;
    private Button cmdOK;
    private Button cmdCancel;
    private Label lblEnterNetworkCredentials;
    private System.ComponentModel.Container components;

    /// <summary>
    /// Hidden from designer serialization, so the designer does not store these values; they live
    /// only in the text boxes.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string UserName
    {
        get => this.txtUserName.Text;
        set => this.txtUserName.Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Password
    {
        get => this.txtPassword.Text;
        set => this.txtPassword.Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Domain
    {
        get => this.txtDomain.Text;
        set => this.txtDomain.Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Realm
    {
        get => this.txtRealm.Text;
        set => this.txtRealm.Text = value;
    }

    public NetworkCredentialFRM()
    {
        this.InitializeComponent();
        // Runs after the designer setup because localization rewrites the caption and the texts of
        // controls, which must already exist.
        this.InitializeComponents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (NetworkCredentialFRM));
        this.pictureBox1 = new PictureBox();
        this.lblUserName = new Label();
        this.lblEnterNetworkCredentials = new Label();
        this.txtUserName = new TextBox();
        this.lblPassword = new Label();
        this.txtPassword = new TextBox();
        this.lblDomain = new Label();
        this.txtDomain = new TextBox();
        this.lblRealm = new Label();
        this.txtRealm = new TextBox();
        this.cmdOK = new Button();
        this.cmdCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
        this.SuspendLayout();
        this.pictureBox1.BackColor = Color.White;
        this.pictureBox1.Dock = DockStyle.Top;
        this.pictureBox1.Image = (Image) componentResourceManager.GetObject("pictureBox1.Image");
        this.pictureBox1.Location = new Point(0, 0);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new Size(403, 72);
        this.pictureBox1.TabIndex = 0;
        this.pictureBox1.TabStop = false;
        this.lblUserName.AutoSize = true;
        this.lblUserName.Location = new Point(17, 139);
        this.lblUserName.Name = "lblUserName";
        this.lblUserName.Size = new Size(71, 13);
        this.lblUserName.TabIndex = 1;
        this.lblUserName.Text = "UserName:";
        this.lblEnterNetworkCredentials.AutoSize = true;
        this.lblEnterNetworkCredentials.Location = new Point(17, 87);
        this.lblEnterNetworkCredentials.Name = "lblEnterNetworkCredentials";
        this.lblEnterNetworkCredentials.Size = new Size(151, 13);
        this.lblEnterNetworkCredentials.TabIndex = 0;
        this.lblEnterNetworkCredentials.Text = "Enter network credential.";
        this.txtUserName.Location = new Point(98, 135);
        this.txtUserName.Name = "txtUserName";
        this.txtUserName.Size = new Size(204, 21);
        this.txtUserName.TabIndex = 2;
        this.lblPassword.AutoSize = true;
        this.lblPassword.Location = new Point(17, 163);
        this.lblPassword.Name = "lblPassword";
        this.lblPassword.Size = new Size(66, 13);
        this.lblPassword.TabIndex = 3;
        this.lblPassword.Text = "Password:";
        this.txtPassword.Location = new Point(98, 157);
        this.txtPassword.Name = "txtPassword";
        this.txtPassword.PasswordChar = '*';
        this.txtPassword.Size = new Size(204, 21);
        this.txtPassword.TabIndex = 4;
        this.lblDomain.AutoSize = true;
        this.lblDomain.Location = new Point(17, 187);
        this.lblDomain.Name = "lblDomain";
        this.lblDomain.Size = new Size(56, 13);
        this.lblDomain.TabIndex = 5;
        this.lblDomain.Text = "Domain:";
        this.txtDomain.Location = new Point(98, 179);
        this.txtDomain.Name = "txtDomain";
        this.txtDomain.Size = new Size(204, 21);
        this.txtDomain.TabIndex = 6;
        this.lblRealm.AutoSize = true;
        this.lblRealm.Location = new Point(17, 109);
        this.lblRealm.Name = "lblRealm";
        this.lblRealm.Size = new Size(48, 13);
        this.lblRealm.TabIndex = 7;
        this.lblRealm.Text = "Realm:";
        this.txtRealm.BackColor = SystemColors.Window;
        this.txtRealm.Location = new Point(71, 105);
        this.txtRealm.Name = "txtRealm";
        this.txtRealm.ReadOnly = true;
        this.txtRealm.Size = new Size(311, 21);
        this.txtRealm.TabIndex = 8;
        this.cmdOK.DialogResult = DialogResult.OK;
        this.cmdOK.Location = new Point(214, 210);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new Size(75, 23);
        this.cmdOK.TabIndex = 9;
        this.cmdOK.Text = "OK";
        this.cmdCancel.DialogResult = DialogResult.Cancel;
        this.cmdCancel.Location = new Point(301, 209);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new Size(75, 23);
        this.cmdCancel.TabIndex = 10;
        this.cmdCancel.Text = "Cancel";
        this.AutoScaleBaseSize = new Size(6, 14);
        this.BackColor = Color.FromArgb(250, 220, 176);
        this.ClientSize = new Size(403, 242);
        this.Controls.Add(cmdCancel);
        this.Controls.Add(cmdOK);
        this.Controls.Add(txtRealm);
        this.Controls.Add(lblRealm);
        this.Controls.Add(txtDomain);
        this.Controls.Add(lblDomain);
        this.Controls.Add(txtPassword);
        this.Controls.Add(lblPassword);
        this.Controls.Add(txtUserName);
        this.Controls.Add(lblEnterNetworkCredentials);
        this.Controls.Add(lblUserName);
        this.Controls.Add(pictureBox1);
        this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
        this.FormBorderStyle = FormBorderStyle.None;
        this.Icon = (Icon) componentResourceManager.GetObject("$this.Icon");
        this.Name = nameof (NetworkCredentialFRM);
        this.StartPosition = FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void InitializeComponents()
    {
      // The current caption is passed as the fallback text for the "frmCaption" resource.
      this.Text = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString((Form) this, "frmCaption", this.Text);
      Seltevan.Common.Utils.LocalizationHelper.Instance.localizeFormControls(this);
    }
}
