using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.Base.Forms.Admin
{
    /// <summary>
    /// System administration dialog (menu Tools / System Administration, for users with the
    /// administrator tools role). Opened modal by AppCommander, which reports its result.
    /// </summary>
    public class AdminFRM : AppBaseForm
    {
        private readonly Button cmdClose;

        public AdminFRM()
        {
            cmdClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(cmdClose);
            AcceptButton = cmdClose;
            CancelButton = cmdClose;
            Text = "System Administration";
            Width = 480;
            Height = 320;
        }
    }
}
