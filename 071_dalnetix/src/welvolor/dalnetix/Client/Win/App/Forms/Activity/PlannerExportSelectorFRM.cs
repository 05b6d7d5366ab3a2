/*
 * Dialog for choosing users and a date range. A WPF user tree sits in an ElementHost, two calendar
 * combos give the dates, and the OK and Cancel buttons close the form with their dialog results.
 * Callers set AllowedUsersList before showing it, then read DateFrom, DateTo and SelectedUsers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;
using welvolor.dalnetix.Shared;

using Seltevan.Common.Utils;

using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity
{
    public partial class PlannerExportSelectorFRM : AppBaseForm
    {
        /// <summary>
        /// Multiple selection mode lets SelectedUsers hold several users at once.
        /// </summary>
        private readonly UserTreeSelectorViewModel _users = new UserTreeSelectorViewModel
        {
            SelectionMode = UserSelectionMode.Multiple
        };

        public PlannerExportSelectorFRM()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it overwrites the designer caption and
            // fills treeHost, which must already exist.
            InitializeComponents();
        }

        /// <summary>
        /// Localizes the form, loads the style resources and installs the themed WPF user tree view into the host.
        /// </summary>
        private void InitializeComponents()
        {
            Text = LocalizationHelper.Instance.getResString(this, "PlannerExportSelector_frmCaption", Text);
            localizeFormControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);

            UserTreeSelectorView treeView = new UserTreeSelectorView
            {
                DataContext = _users,
                Margin = new Thickness(8, 8, 8, 0)
            };

            WpfStyleHelper.ApplyColorTheme(treeView, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", true);
            treeHost.Child = treeView;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime DateFrom
        {
            // The combo's value is unboxed as a DateTime with no conversion, so it must hold one
            // when read.
            get => (DateTime)dtFrom.Value;
            set => dtFrom.Value = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime DateTo
        {
            get => (DateTime)dtTo.Value;
            set => dtTo.Value = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> SelectedUsers => _users.SelectedUsers;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> AllowedUsersList
        {
            set
            {
                // The allowed list is stored before LoadAsync starts, so the load sees the new
                // list. The setter does not wait for the load to finish.
                _users.AllowedUsers = value;
                _users.LoadAsync();
            }
        }
    }
}
