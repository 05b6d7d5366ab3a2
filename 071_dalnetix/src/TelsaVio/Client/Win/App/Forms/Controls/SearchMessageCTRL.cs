/*
 * Lets the user choose a set of messages as a search filter, shows their titles in a read-only
 * text box and raises MessageSet when the choice changes. The choice can come from a list dialog
 * over the current user's messages, from GUIDs dropped as text, from the default button, or from
 * messages of users picked in a user selector. _selectedMessages holds the current choice and
 * _defaultMessages holds the full list taken by LoadDefault. An empty choice reads back as the
 * defaults, and FireLocationSet compares the choice against the defaults to decide whether the
 * filter is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Core;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    public class SearchMessageCTRL : AppBaseUserControl
    {
        private Infragistics.Win.Misc.UltraGroupBox grpMessages;
        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.Misc.UltraButton cmdBrowse;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtLocation;
        private System.ComponentModel.Container components;
        private Infragistics.Win.Misc.UltraButton cmdDefault;
        private Infragistics.Win.Misc.UltraButton cmdSelectByUsers;

        /// <summary>
        /// A method signature to handle the events raised when the message selection is set
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void MessageSetDlg(object sender, EventArgs e);
        /// <summary>
        /// Event raised when the message selection is set
        /// </summary>
        public event MessageSetDlg MessageSet;
        /// <summary>
        /// Current choice; some handlers clear and refill it in place, others replace it with a new
        /// list.
        /// </summary>
        private List<MessageDto> _selectedMessages = new List<MessageDto>();
        /// <summary>
        /// Full list of the current user's messages, used as the fallback and as the comparison
        /// base; null only in design mode, since InitializeComponents sets it to an empty copy.
        /// </summary>
        private List<MessageDto> _defaultMessages;
        /// <summary>
        /// Records whether the layout is shifted to make room for cmdSelectByUsers, so the setter
        /// moves controls only on a real change.
        /// </summary>
        private bool _ShowSelectByUserButton;

        /// <summary>
        /// Delays are in milliseconds; the long AutoPopDelay keeps a long title list readable.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip
        {
            AutomaticDelay = 5000, AutoPopDelay = 50000, InitialDelay = 100, ReshowDelay = 500
        };

        /// <summary>
        /// Used to list and look up messages; resolved by name, after the controls exist.
        /// </summary>
        private IAnnouncementService AnnouncementService;

        public SearchMessageCTRL()
        {
            // Designer controls must exist before InitializeComponents sets their text and images.
            InitializeComponent();

            InitializeComponents();
            AnnouncementService =
                ServiceLocator.Locator.Get<IAnnouncementService>("AnnouncementService");
        }

        private void InitializeComponents()
        {
            // In the designer there are no resources or session, so localisation, images and
            // defaults are skipped.
            if (IsDesignMode)
                return;
            grpMessages.Text = LocalizationHelper.Instance.getResString(this, "grpGeoLocation", grpMessages.Text);
            _defaultMessages = _selectedMessages.ToList();

            cmdBrowse.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_add.png");
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
            cmdDefault.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_default.png");
            cmdSelectByUsers.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_user.png");

            // The field is already false, so no shift happens; the button stays at its designer X
            // of 216, at the right edge of the 216-pixel group box.
            ShowSelectByUserButton = false;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowSelectByUserButton
        {
            get { return _ShowSelectByUserButton; }
            // Moves controls by 29 pixels only on a false-to-true or true-to-false change. Showing
            // it moves cmdBrowse from X 187 to 158 and cmdSelectByUsers from 216 to 187, and
            // shrinks txtLocation from 177 to 148; setting the same value twice changes nothing.
            set
            {
                if (!_ShowSelectByUserButton && value)
                {
                    txtLocation.Width -= 29;
                    cmdBrowse.Location = new Point(cmdBrowse.Location.X - 29, cmdBrowse.Location.Y);
                    cmdClear.Location = new Point(cmdClear.Location.X - 29, cmdClear.Location.Y);
                    cmdDefault.Location = new Point(cmdDefault.Location.X - 29, cmdDefault.Location.Y);
                    cmdSelectByUsers.Location = new Point(cmdSelectByUsers.Location.X - 29, cmdSelectByUsers.Location.Y);
                }
                else if (_ShowSelectByUserButton && !value)

                {
                    txtLocation.Width += 29;
                    cmdBrowse.Location = new Point(cmdBrowse.Location.X + 29, cmdBrowse.Location.Y);
                    cmdClear.Location = new Point(cmdClear.Location.X + 29, cmdClear.Location.Y);
                    cmdDefault.Location = new Point(cmdDefault.Location.X + 29, cmdDefault.Location.Y);
                    cmdSelectByUsers.Location = new Point(cmdSelectByUsers.Location.X + 29, cmdSelectByUsers.Location.Y);
                }

                _ShowSelectByUserButton = value;
            }
        }

        /// <summary>
        /// Passed to GetCustomerMessages when loading the current user's messages.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Type { get; set; }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support 
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpMessages = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdDefault = new Infragistics.Win.Misc.UltraButton();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.cmdBrowse = new Infragistics.Win.Misc.UltraButton();
            this.txtLocation = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdSelectByUsers = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpMessages)).BeginInit();
            this.grpMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocation)).BeginInit();
            this.SuspendLayout();
            // 
            // grpMessages
            // 
            this.grpMessages.Controls.Add(this.cmdSelectByUsers);
            this.grpMessages.Controls.Add(this.cmdDefault);
            this.grpMessages.Controls.Add(this.cmdClear);
            this.grpMessages.Controls.Add(this.cmdBrowse);
            this.grpMessages.Controls.Add(this.txtLocation);
            this.grpMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMessages.Location = new System.Drawing.Point(0, 0);
            this.grpMessages.Name = "grpMessages";
            this.grpMessages.Size = new System.Drawing.Size(216, 87);
            this.grpMessages.TabIndex = 0;
            this.grpMessages.Text = "Geographic Location";
            // 
            // cmdDefault
            // 
            this.cmdDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdDefault.Appearance = appearance3;
            this.cmdDefault.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdDefault.Location = new System.Drawing.Point(187, 63);
            this.cmdDefault.Name = "cmdDefault";
            this.cmdDefault.Size = new System.Drawing.Size(22, 22);
            this.cmdDefault.TabIndex = 4;
            this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance4;
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(187, 39);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 3;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdBrowse.Appearance = appearance2;
            this.cmdBrowse.Location = new System.Drawing.Point(187, 15);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(22, 22);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtLocation
            // 
            this.txtLocation.AllowDrop = true;
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocation.Location = new System.Drawing.Point(4, 15);
            this.txtLocation.Multiline = true;
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.ReadOnly = true;
            this.txtLocation.Size = new System.Drawing.Size(177, 68);
            this.txtLocation.TabIndex = 1;
            this.txtLocation.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtLocation_DragDrop);
            this.txtLocation.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtLocation_DragEnter);
            // 
            // cmdSelectByUsers
            // 
            this.cmdSelectByUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdSelectByUsers.Appearance = appearance1;
            this.cmdSelectByUsers.Location = new System.Drawing.Point(216, 15);
            this.cmdSelectByUsers.Name = "cmdSelectByUsers";
            this.cmdSelectByUsers.Size = new System.Drawing.Size(22, 22);
            this.cmdSelectByUsers.TabIndex = 5;
            this.cmdSelectByUsers.Click += new System.EventHandler(this.cmdSelectByUsers_Click);
            // 
            // SearchMessageCTRL
            // 
            this.Controls.Add(this.grpMessages);
            this.Name = "SearchMessageCTRL";
            this.Size = new System.Drawing.Size(216, 87);
            ((System.ComponentModel.ISupportInitialize)(this.grpMessages)).EndInit();
            this.grpMessages.ResumeLayout(false);
            this.grpMessages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocation)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing)
            {
                // components is never assigned here, so this guard keeps Dispose from failing.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            //Call base - implementation
            base.Dispose(disposing);
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DesignOnly(false)]
        public List<MessageDto> SelectedMessages
        {
            // An empty choice means "all defaults", so callers get _defaultMessages instead of an
            // empty list. The list returned is the control's own instance, not a copy.
            get
            {
                if (_selectedMessages.Count == 0)
                {
                    return _defaultMessages;
                }
                
                return _selectedMessages;
            }

            set
            {
                // Null is ignored. A copy is stored, so later changes to the caller's list do not
                // reach the control.
                if (value != null)
                {
                    _selectedMessages = value.ToList();
                    UpdateLocationText(TextFromSelectedValue);
                    FireLocationSet();
                }
            }
        }

        private void UpdateLocationText(string text)
        {
            // Text is cut at 500 characters. The tooltip is prefixed with the selected and default
            // counts, such as "3/10:A;B;C", and cut at 5000. After Reset with ten defaults it
            // reads "10/10:", because the getter falls back to the defaults.
            txtLocation.Text = text.Length > 500 ? text.Substring(0, 500) + "..." : text;

            // The tooltip shows the selected messages, cut if it is too long for showing
            if (SelectedMessages != null && _defaultMessages != null)
                _toolTip.SetToolTip(txtLocation,
                    SelectedMessages.Count + "/" + _defaultMessages.Count + ":" + (text.Length > 5000 ? text.Substring(0, 5000) + "..." : text));
        }
        #endregion

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            // Keeps the previous choice so the dialog can pre-check it and it can be restored on
            // cancel.
            var userSelectedDistrict= new ArrayList(_selectedMessages);
            // Replaces _selectedMessages with the full list, which becomes the dialog's item
            // source.
            fillDistrictsForCurrentUser();

            var list = new ListSelectorViewModel();
            // Opens the dialog 10 pixels to the right of the control.
            list.DisplayDialog(_selectedMessages.Select(x => new ListSelectorItem(userSelectedDistrict.Contains(x), x.Title, x)).ToList(), PointToScreen(new Point(Width + 10, 0)));
            if (list.ReturnObject != null)
            {
                _selectedMessages.Clear();
                foreach (var district in ((List<object>)list.ReturnObject).Cast<MessageDto>())
                {
                    _selectedMessages.Add(district);
                }
                UpdateLocationText(TextFromSelectedValue);
                FireLocationSet();
            }
            else
            {
                // No result from the dialog means cancel: the earlier choice is put back, undoing
                // the reload.
                _selectedMessages = userSelectedDistrict.Cast<MessageDto>().ToList();
                UpdateLocationText(TextFromSelectedValue);
                FireLocationSet();
            }
        }

        /// <summary>
        /// Clears the choice and refills it with today's messages for the current data owner, the
        /// session tag filter and Type, sorted by title. If the service throws, the error is shown
        /// and the list stays empty or partly filled.
        /// </summary>
        private void fillDistrictsForCurrentUser()
        {
            try
            {
                _selectedMessages.Clear();
                foreach (var district in AnnouncementService.GetCustomerMessages(AppSession.Instance.DataOwnerUser.Values.Person.Id, DateTime.Today, AppSession.Instance.FilterByTag, Type))
                    _selectedMessages.Add(district);
                _selectedMessages.Sort((dto1, dto2) => dto1.Title.CompareTo(dto2.Title));

                // Compares against the defaults as they were before the reload.
                FireLocationSet();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

        }


        /// <summary>
        /// Loads the full list and makes it the new default. The text is updated again after the
        /// snapshot so the tooltip count uses the new default.
        /// </summary>
        public void LoadDefault()
        {
            loadDistrictsForCurrentUser();
            _defaultMessages = _selectedMessages.ToList();
            UpdateLocationText(TextFromSelectedValue);
        }

        /// <summary>
        /// Joins titles with ";", e.g. "Alpha" and "Beta" give "Alpha;Beta".
        /// </summary>
        private string TextFromSelectedValue => string.Join(";", _selectedMessages.Select(m => m.Title).ToList());
        
        private void loadDistrictsForCurrentUser()
        {
            fillDistrictsForCurrentUser();
            UpdateLocationText(TextFromSelectedValue);
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Clears the choice and text without raising MessageSet.
        /// </summary>
        public void Reset()
        {
            _selectedMessages.Clear();
            UpdateLocationText(string.Empty);
        }


        private void txtLocation_DragDrop(object sender, DragEventArgs e)
        {
            // The dropped text is read as comma-separated message ids, e.g. "id1,junk,id2".
            // Entries that are not GUIDs are skipped, each other id is fetched with Find and added
            // unless already present, and no MessageSet is raised.
            var messagesIds = ((string)e.Data.GetData(DataFormats.Text)).Split(',');
            foreach (var messageId in messagesIds)
            {
                Guid parsedId;
                if (!Guid.TryParse(messageId, out parsedId))
                    continue;
                var message = AnnouncementService.Find(parsedId);
                if (!_selectedMessages.Contains(message)) 
                    _selectedMessages.Add(message);
            }
            UpdateLocationText(TextFromSelectedValue);
        }
        private void cmdDefault_Click(object sender, EventArgs e)
        {
            loadDistrictsForCurrentUser();
        }

        private void txtLocation_DragEnter(object sender, DragEventArgs e)
        {
            // Only text drops are accepted; other data leaves the default effect, so the drop is
            // refused.
            if (e.Data.GetDataPresent(DataFormats.Text)) e.Effect = DragDropEffects.Scroll | DragDropEffects.Move | DragDropEffects.Copy;
        }

        private void FireLocationSet()
        {
            // Does nothing until defaults exist, which is only in design mode.
            if (_defaultMessages == null) return;

            var searchEventArgs = new SearchEventArgs(true);
            // The filter counts as non-empty only when some, but not all, defaults are chosen.
            // With ten defaults, three selected gives IsEmpty false; ten or zero selected leave it
            // true.
            if (_selectedMessages.Count != _defaultMessages.Count && _selectedMessages.Count > 0)
            {
                searchEventArgs.IsEmpty = false;
            }

            if (MessageSet != null)
            {
                MessageSet(this, searchEventArgs);
            }
        }

        private void cmdSelectByUsers_Click(object sender, EventArgs e)
        {

            // The users offered are those the current data owner may filter by, per the
            // MessageTool FilterByUser role.
            var result = UserSelectorDialog.Show(this, new UserSelectorOptions
            {
                AllowedUsers = DataOwnersBO
                        .ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.dalneTix,
                            SectionType.MessageTool,
                            ActionType.FilterByUser,
                            ApplicationInstanceType.None), AppSession.Instance.DataOwnerUser.Values)
            });

            // A null result means the dialog was dismissed and the choice is left unchanged.
            if (result != null)
            {
                _selectedMessages.Clear();
                foreach (var user in result.Users)
                {
                    UserVO selectedCurrent = user;
                    var selectedUser = new UserBO(selectedCurrent);
                    // Person is cleared before ensureLoaded; its Id is read after loading.
                    selectedUser.Values.Person = null;

                    selectedUser.ensureLoaded();

                    selectedUser.LoadGeoUnits();
                    // Adds each chosen user's "institution" messages; Union drops duplicates by
                    // the DTO's equality.
                    _selectedMessages = _selectedMessages.Union(AnnouncementService.GetCustomerMessages(selectedUser.Values.Person.Id, DateTime.Today, AppSession.Instance.FilterByTag, "institution")).ToList();
                }
                // Keeps only messages that also appear, by Id, in the current user's own
                // "institution" messages.
                _selectedMessages = _selectedMessages.Where(p => AnnouncementService.GetCustomerMessages(AppSession.Instance.DataOwnerUser.Values.Person.Id, DateTime.Today, AppSession.Instance.FilterByTag, "institution").Any(q => q.Id == p.Id)).ToList();
                UpdateLocationText(TextFromSelectedValue);
                FireLocationSet();
            }
        }

    }
}
