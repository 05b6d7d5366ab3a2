/*
 * A user control that shows one picture, centered in a scrolling body panel. autoShowPicture picks
 * a random stored picture from the "WIN_PICTURE" list and avoids the current one when there is a
 * choice. When no stored pictures exist, it falls back to the Pictures folder beside the executing
 * assembly and takes the image file after the current one, wrapping to the first. ShowPicture
 * decodes the bytes, records the name in _currPicture and saves it as the
 * "PictureViewer.LastPicture" user setting. The constructor reads that setting back, so the next
 * pick continues from the last picture shown. PositionPicture centers the image at construction
 * and on every resize.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using System.Linq;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects;

namespace TelsaVio.Client.Win.Base.Controls
{
    public class PictureViewerCTRL : System.Windows.Forms.UserControl
    {
        #region Variables...

        #region Private...

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panTopBar;
        private System.Windows.Forms.PictureBox imgMain;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBody;

        /// <summary>
        /// Name of the picture on screen, restored from the user setting at construction; both
        /// pickers use it to avoid repeating or to step forward.
        /// </summary>
        private string _currPicture = "";

        #endregion
        #region Properties...

        #region Public...

        public string PicturesFolderPath
        {
            get
            {
                // Rebuilt on every read from the folder of the executing assembly.
                return (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Pictures");
            }
        }

        #endregion

        #endregion
        #endregion

        #region Constructors, Destructors & other methods...

        public PictureViewerCTRL()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs after InitializeComponent because it uses imgMain and panBody, which that call
            // creates.
            InitializeComponents();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.panTopBar = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.imgMain = new System.Windows.Forms.PictureBox();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            ((System.ComponentModel.ISupportInitialize)(this.imgMain)).BeginInit();
            this.panBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTopBar
            // 
            this.panTopBar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panTopBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTopBar.Location = new System.Drawing.Point(0, 0);
            this.panTopBar.Name = "panTopBar";
            this.panTopBar.Size = new System.Drawing.Size(511, 21);
            this.panTopBar.TabIndex = 0;
            // 
            // imgMain
            // 
            this.imgMain.BackColor = System.Drawing.Color.Transparent;
            this.imgMain.Location = new System.Drawing.Point(89, 88);
            this.imgMain.Name = "imgMain";
            this.imgMain.Size = new System.Drawing.Size(320, 152);
            this.imgMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgMain.TabIndex = 1;
            this.imgMain.TabStop = false;
            // 
            // panBody
            // 
            this.panBody.AutoScroll = true;
            this.panBody.BackColor = System.Drawing.Color.Transparent;
            this.panBody.Controls.Add(this.imgMain);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 21);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(511, 327);
            this.panBody.TabIndex = 2;
            // 
            // PictureViewerCTRL
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panTopBar);
            this.Name = "PictureViewerCTRL";
            this.Size = new System.Drawing.Size(511, 348);
            this.SizeChanged += new System.EventHandler(this.PictureViewerCTRL_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.imgMain)).EndInit();
            this.panBody.ResumeLayout(false);
            this.panBody.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Public

        public void autoShowPicture()
        {
            // Copied into a List so RemoveAll can prune it below.
            List<BinaryDataVO> binList = BinaryDataDO.Instance.getListByKey("WIN_PICTURE", null, false, false).ToList();
            if (binList.Any())
            {
                // The current picture is kept when it is the only one, so it can still be shown.
                // With several pictures, for example [A, B, C] with B current, the list becomes
                // [A, C].
                if (binList.Count > 1)
                    binList.RemoveAll(p => p.Name == _currPicture);

                // Taking the ticks modulo int.MaxValue keeps the seed within int range.
                System.Random rand = new Random((int)(DateTime.Now.Ticks % int.MaxValue));
                // The upper bound of Next is exclusive, so the index always falls between 0 and
                // Count - 1.
                BinaryDataVO randVO = binList.ElementAt(rand.Next(0, binList.Count));

                BinaryDataDO.Instance.find(randVO);
                ShowPicture(randVO.Name, randVO.Data);
            }
            else
            {
                string picPath = FindNextFromFilesystem();

                // FindNextFromFilesystem returns null when the folder is missing or an error
                // occurs, and an empty string when the folder has no matching image files; both
                // cases show nothing.
                if (!string.IsNullOrEmpty(picPath))
                    ShowPicture(Path.GetFileName(picPath), File.ReadAllBytes(picPath));
            }
        }

        #endregion

        #region Private

        private void ShowPicture(string name, byte[] content)
        {
            try
            {
                // If decoding throws, the catch below runs before _currPicture or the saved
                // setting change, so the previous name stays recorded.
                imgMain.Image = Image.FromStream(new MemoryStream(content));
                _currPicture = name;

                WinClientUserSettingBO settingsBO = AppSession.Instance.WinClientUserSetting;
                // The name is saved on each display so the next session resumes from it.
                settingsBO.UpdateWinClientUserSetting("PictureViewer.LastPicture", _currPicture);
                settingsBO.SaveDirty(AppSession.Instance.CurrentUser.Values);
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, and the current image stays as it was.
                AppSession.showErrorMessage(ex, name);
            }
        }

        private string FindNextFromFilesystem()
        {
            try
            {
                if (!System.IO.Directory.Exists(PicturesFolderPath))
                    return null;

                // Files are walked in the order GetFiles returns them.
                string[] picPaths = Directory.GetFiles(PicturesFolderPath);

                string firstPath = "", prevPath = "", result = "";

                for (int i = 0; i < picPaths.Length; i++)
                {
                    string fileName = Path.GetFileName(picPaths[i]);
                    string ext = Path.GetExtension(fileName).ToLower();

                    // The extension is lowercased first, so ".JPG" matches too. Other files are
                    // skipped and never become prevPath.
                    if (!ext.Equals(".jpg") && !ext.Equals(".jpeg") && !ext.Equals(".gif") && !ext.Equals(".bmp"))
                        continue;

                    // The first image is remembered so the search can wrap around.
                    if (firstPath.Equals("")) { firstPath = picPaths[i]; }

                    // Trace for a.jpg, b.jpg, c.jpg with b.jpg current: after a.jpg and b.jpg,
                    // prevPath is b.jpg, so c.jpg is returned. With c.jpg current, or a name not
                    // in the folder, nothing matches and a.jpg is returned.
                    if (Path.GetFileName(prevPath).Equals(_currPicture))
                    {
                        result = picPaths[i];
                        break;
                    }
                    else
                        prevPath = picPaths[i];
                }

                if (result.Equals("")) { result = firstPath; }

                return result;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, _currPicture, PicturesFolderPath);
                return null;
            }
        }

        private void PositionPicture()
        {
            // Centers the image in the body panel and clamps each coordinate to 0 when the image
            // is larger, so the scrolled view starts at its top-left. Example: body 511x327 and
            // image 320x152 give (95, 87), using integer division.
            imgMain.Location = new Point(panBody.Width - imgMain.Width < 0 ? 0 : (panBody.Width - imgMain.Width) / 2, panBody.Height - imgMain.Height < 0 ? 0 : (panBody.Height - imgMain.Height) / 2);
        }

        private void InitializeComponents()
        {
            // Restores the last picture name before anything is shown, so the first pick can avoid
            // it or continue after it.
            _currPicture = AppSession.Instance.WinClientUserSetting.GetWinClientUserSetting("PictureViewer.LastPicture");

            imgMain.SizeMode = PictureBoxSizeMode.Zoom;
            imgMain.Dock = DockStyle.None;
            panBody.AutoScroll = true;

            PositionPicture();

            WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void PictureViewerCTRL_SizeChanged(object sender, EventArgs e)
        {
            // The body panel fills the control, so re-centering on every resize keeps the image in
            // the middle.
            PositionPicture();
        }

        #endregion
    }
}
