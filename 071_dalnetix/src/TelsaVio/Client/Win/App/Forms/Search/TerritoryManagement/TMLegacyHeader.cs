/*
 * Two-way binds a territory-management search header to a TMPage view model. The constructor
 * stores the page and builds the designer controls; outside design mode it then localizes them and
 * wires each group of controls. Changes from page to control arrive through ReactiveUI
 * WhenAnyValue subscriptions, which write into the controls inside Update. Update raises _updating
 * so the control event handlers, which carry changes from control to page, skip those programmatic
 * writes and no feedback loop forms. Pressing Enter and clicking the report button both start the
 * page's Search command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using dalnetix.Client.Smart.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using ReactiveUI;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    public partial class TMLegacyHeader : UserControl
    {
        /// <summary>
        /// Key passed to LegacyHeaderStyle.LoadResources to pick the resources applied to this
        /// header.
        /// </summary>
        private const string FormKey = "TelsaVio.Client.Win.App.Forms.Search.TMSearchFRM";

        private readonly TMPage _page;
        /// <summary>
        /// Set only while Update runs; every control-to-page handler returns early when it is true.
        /// </summary>
        private bool _updating;

        public TMLegacyHeader(TMPage page)
        {
            _page = page;
            InitializeComponent();
            // In the designer only the layout is built; no localization, page bindings or calendar
            // data are set up.
            if (DesignMode)
            {
                return;
            }

            AppBaseForm.localizeControl(this);
            cmdBasicSearchTopClients.Text = SharedStringsHelper.Text("cmdBasicSearchTopClients", cmdBasicSearchTopClients.Text);
            chkAllPersonWithExpense.Text = TMPage.OnlyWithExpenseText;
            LegacyHeaderStyle.LoadResources(this, FormKey);

            // BindTargetGroups fills the combo before subscribing to SelectedTargetGroup, so the
            // first selection lookup can find a matching item.
            BindModes();
            BindConfigs();
            BindTargetGroups();
            BindOptions();
            BindRepresentatives();
            InitializeCalendar();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter starts a search and returns true so the key counts as handled and base
            // dialog-key processing does not also act on it.
            if (keyData == Keys.Enter)
            {
                // Execute returns an observable; Subscribe is what makes the command run.
                _page.Search.Execute().Subscribe();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void cmdBasicSearchTopClients_Click(object sender, EventArgs e)
        {
            _page.Search.Execute().Subscribe();
        }

        /// <summary>
        /// Maps a mode to its radio button; every value other than Person and Institution maps to
        /// rbDistrict.
        /// </summary>
        private RadioButton ModeButton(TMMode mode)
        {
            switch (mode)
            {
                case TMMode.Person:
                    return rbPerson;
                case TMMode.Institution:
                    return rbInstitution;
                default:
                    return rbDistrict;
            }
        }

        private void BindModes()
        {
            foreach (var mode in new[] { TMMode.Person, TMMode.Institution, TMMode.District })
            {
                // A button is visible only if the page offers a mode entry of that kind.
                ModeButton(mode).Visible = _page.Modes.Any(m => m.Mode == mode);
            }

            // Null modes are ignored; checking the button inside Update keeps
            // rbTypes_CheckedChanged from writing the mode back.
            _page.WhenAnyValue(p => p.Mode)
                .Where(m => m != null)
                .Subscribe(mode => Update(() => ModeButton(mode.Mode).Checked = true));
        }

        private void rbTypes_CheckedChanged(object sender, EventArgs e)
        {
            var button = (RadioButton)sender;
            // A radio switch raises CheckedChanged on both the button being cleared and the one
            // being set; only the newly checked one is handled.
            if (_updating || !button.Checked)
            {
                return;
            }

            var mode = button == rbPerson ? TMMode.Person
                : button == rbInstitution ? TMMode.Institution
                : TMMode.District;
            // FirstOrDefault yields null when the page offers no entry for this mode.
            _page.Mode = _page.Modes.FirstOrDefault(m => m.Mode == mode);

            var current = _page.Mode;
            // If the page did not end up on the requested mode, the button for the page's actual
            // mode is re-checked so the radios follow the page.
            if (current == null || current.Mode != mode)
            {
                Update(() => ModeButton(_page.Mode.Mode).Checked = true);
            }
        }

        private void BindConfigs()
        {
            _page.WhenAnyValue(p => p.Configs)
                .Subscribe(configs => Update(() =>
                {
                    // The list is rebuilt on each Configs change, and the previous selection is
                    // restored by reference identity with SelectedConfig; if nothing matches,
                    // SelectedItem becomes null.
                    lstGridConfig.Items.Clear();
                    foreach (var config in configs)
                    {
                        lstGridConfig.Items.Add(config, config.Caption);
                    }

                    lstGridConfig.SelectedItem = lstGridConfig.Items.Cast<ValueListItem>()
                        .FirstOrDefault(i => ReferenceEquals(i.DataValue, _page.SelectedConfig));
                }));

            _page.WhenAnyValue(p => p.SelectedConfig)
                .Subscribe(config => Update(() =>
                {
                    lstGridConfig.SelectedItem = lstGridConfig.Items.Cast<ValueListItem>()
                        .FirstOrDefault(i => ReferenceEquals(i.DataValue, config));
                }));

            _page.WhenAnyValue(p => p.PeriodText)
                .Subscribe(text => lblPeriod.Text = text);
        }

        private void lstGridConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }

            // Only a TMConfigOption value is forwarded; a null selection leaves SelectedConfig
            // unchanged.
            if (lstGridConfig.SelectedItem?.DataValue is TMConfigOption config)
            {
                _page.SelectedConfig = config;
            }
        }

        private void BindTargetGroups()
        {
            // Target groups are read once here, not observed, so later changes to TargetGroups do
            // not reach the combo.
            cbTargetGroup.Items.Clear();
            foreach (var group in _page.TargetGroups)
            {
                cbTargetGroup.Items.Add(new ValueListItem(group, group.Name));
            }

            lbTargetGroup.Visible = cbTargetGroup.Visible = _page.HasTargetGroups;

            _page.WhenAnyValue(p => p.SelectedTargetGroup)
                .Subscribe(group => Update(() =>
                {
                    cbTargetGroup.SelectedItem = cbTargetGroup.Items.Cast<ValueListItem>()
                        .FirstOrDefault(i => ReferenceEquals(i.DataValue, group));
                }));
        }

        private void cbTargetGroup_SelectionChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }

            // A null selection or a non-group value leaves SelectedTargetGroup unchanged.
            if (cbTargetGroup.SelectedItem?.DataValue is TMTargetGroupOption group)
            {
                _page.SelectedTargetGroup = group;
            }
        }

        private void BindOptions()
        {
            _page.WhenAnyValue(p => p.OnlyWithExpense)
                .Subscribe(v => Update(() => chkAllPersonWithExpense.Checked = v));
            _page.WhenAnyValue(p => p.OnlyWithContract)
                .Subscribe(v => Update(() => cbContractsOnly.Checked = v));
            _page.WhenAnyValue(p => p.NoEmptyRows)
                .Subscribe(v => Update(() => chkNoEmptyRows.Checked = v));

            // These handlers are attached after the subscriptions above, and they also check
            // _updating, so values pushed in from the page are not written back.
            chkAllPersonWithExpense.CheckedChanged += (_, _) =>
            {
                if (!_updating)
                {
                    _page.OnlyWithExpense = chkAllPersonWithExpense.Checked;
                }
            };
            cbContractsOnly.CheckedChanged += (_, _) =>
            {
                if (!_updating)
                {
                    _page.OnlyWithContract = cbContractsOnly.Checked;
                }
            };
            chkNoEmptyRows.CheckedChanged += (_, _) =>
            {
                if (!_updating)
                {
                    _page.NoEmptyRows = chkNoEmptyRows.Checked;
                }
            };
        }

        private void BindRepresentatives()
        {
            userList.Type = TelsaVio.Client.Win.App.Forms.Controls.UserTypeEnum.TerritoryManagement;
            // When representatives cannot be chosen, the list stays hidden and the page's
            // representative selection is never written from here.
            if (!_page.CanChooseRepresentatives)
            {
                userList.Visible = false;
                return;
            }

            userList.AllowedUsers = _page.RepresentativeUsers.ToList();
            userList.ShowVisible = true;
            userList.SetDefault();
            // Pushes the default selection from SetDefault to the page right away; UserSet then
            // keeps the page in step with later user changes.
            WriteRepresentatives();
            userList.UserSet += (_, _) => WriteRepresentatives();
        }

        private void WriteRepresentatives()
        {
            // A null Representatives list is treated as empty, which clears the page's checked
            // ids.
            _page.Representatives.SetCheckedIds((userList.Representatives ?? new List<UserVO>()).Select(u => u.Id));
            _page.ShowRepresentativeColumn = userList.ShowChecked;
        }

        private void InitializeCalendar()
        {
            // Double-clicking the month view asks for the planner form to be shown.
            schMonthViewMain.RegisterDoubleClickEvent((_, _) =>
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM, Array.Empty<object>()));
            schMonthViewMain.Schedule = (ScheduleGUIO)(object)AppSession.Instance.CurrentSchedule;
            schMonthViewMain.refreshData();
        }

        private void Update(Action action)
        {
            // The finally block clears the flag even if the action throws; a nested Update would
            // clear it before the outer action ends.
            _updating = true;
            try
            {
                action();
            }
            finally
            {
                _updating = false;
            }
        }
    }
}
