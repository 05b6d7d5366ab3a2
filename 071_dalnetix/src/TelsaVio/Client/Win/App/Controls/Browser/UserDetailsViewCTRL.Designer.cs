namespace TelsaVio.Client.Win.App.Controls.Browser
{
    partial class UserDetailsViewCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.userListerViewCTRL = new TelsaVio.Client.Win.App.Controls.Listers.UserListerViewCTRL();
            this.activityForUserListCTRL = new TelsaVio.Client.Win.App.Controls.Activity.ActivityForUserListCTRL();
            this.SuspendLayout();
            // 
            // userListerViewCTRL
            // 
            this.userListerViewCTRL.Dock = System.Windows.Forms.DockStyle.Top;
            this.userListerViewCTRL.Location = new System.Drawing.Point(0, 0);
            this.userListerViewCTRL.Name = "userListerViewCTRL";
            this.userListerViewCTRL.Size = new System.Drawing.Size(800, 260);
            this.userListerViewCTRL.TabIndex = 0;
            // 
            // activityForUserListCTRL
            // 
            this.activityForUserListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityForUserListCTRL.Location = new System.Drawing.Point(0, 260);
            this.activityForUserListCTRL.Name = "activityForUserListCTRL";
            this.activityForUserListCTRL.Size = new System.Drawing.Size(800, 340);
            this.activityForUserListCTRL.TabIndex = 1;
            // 
            // UserDetailsViewCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.activityForUserListCTRL);
            this.Controls.Add(this.userListerViewCTRL);
            this.Name = "UserDetailsViewCTRL";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
        }

        #endregion

        private TelsaVio.Client.Win.App.Controls.Listers.UserListerViewCTRL userListerViewCTRL;
        private TelsaVio.Client.Win.App.Controls.Activity.ActivityForUserListCTRL activityForUserListCTRL;
    }
}
