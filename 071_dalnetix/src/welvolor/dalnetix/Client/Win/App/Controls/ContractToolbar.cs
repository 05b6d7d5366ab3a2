/*
 * Builds the contracts toolbar: an optional "Search Contracts" button, an optional label for
 * subordinate contracts, and one button for each contract state-machine shift that starts from no
 * state. Which buttons appear depends on the ContractToolbarType flags and on the hidden keys.
 * Each shift button carries its StateShiftVO in its Tag. A click looks up the object chosen in the
 * IObjectSelector and opens either the contract list or the contract form for that shift. The
 * static helpers can also be called without a toolbar instance.
 */
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Controls;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public class ContractToolbar : ToolbarBase
    {
        /// <summary>
        /// Used both as the toolbar key passed to the base and as the prefix of every tool key. For
        /// example, the search tool is "tbContracts_ShowContracts" and a shift with key K gets
        /// "tbContracts_FSM_K".
        /// </summary>
        private const string m_key = "tbContracts";

        internal const string m_keyShowContracts = m_key + "_" + "ShowContracts";
        internal const string m_keyCreateContracts = m_key + "_" + "FSM_";

        /// <summary>
        /// The values are bit flags, but only All, SearchOnly and CreateNewOnly are tested here.
        /// Invoice (0x08) masked with All|SearchOnly (0x03) or with All|CreateNewOnly (0x05) gives
        /// 0, so that type adds neither the search button nor any shift button.
        /// </summary>
        public enum ContractToolbarType
        {
            All = 0x01,
            SearchOnly = 0x02,
            CreateNewOnly = 0x04,
            Invoice = 0x08,
            Bank = 0x10
        }

        /// <summary>
        /// This is only read when a tool is clicked. ParentForm_Shown replaces it with the real
        /// modality of the hosting form.
        /// </summary>
        private bool m_isContractListModal;

        public ContractVO ParentContract { get; set; }

        public ContractToolbar(UltraToolbarsManager tbManager, IObjectSelector objectSelector) : this(tbManager, objectSelector, ContractToolbarType.All, false) { }

        public ContractToolbar(UltraToolbarsManager tbManager, IObjectSelector objectSelector, bool IsContractListModal) : this(tbManager, objectSelector, ContractToolbarType.All, IsContractListModal) { }

        /// <summary>
        /// When true, InitializeToolbar adds the "Add subordinate contract:" label in front of the
        /// shift buttons.
        /// </summary>
        private bool m_parentContract = false;
        private List<string> m_hiddenToolbarKeys = new List<string>();
        private bool m_showShowContractsButton = true;
        
        public ContractToolbar(UltraToolbarsManager tbManager, IObjectSelector objectSelector, ContractToolbarType contractToolbarType, bool IsContractListModal) : this(tbManager, objectSelector, contractToolbarType, IsContractListModal, new List<string>(), true, false) { }
        
        public ContractToolbar(UltraToolbarsManager tbManager, IObjectSelector objectSelector, ContractToolbarType contractToolbarType, bool IsContractListModal, List<string> hiddenToolbarKeys, bool ShowShowContractsButton, bool parentContract = false) : base(m_key, tbManager, objectSelector)
        {
            // The three fields are set before InitializeToolbar because it reads them. A null list
            // of hidden keys becomes an empty list.
            m_hiddenToolbarKeys = hiddenToolbarKeys ?? new List<string>();
            m_parentContract = parentContract;
            m_showShowContractsButton = ShowShowContractsButton;
            InitializeToolbar(contractToolbarType);
            m_isContractListModal = IsContractListModal;
        }

        private void InitializeToolbar(ContractToolbarType contractToolbarType)
        {
            // Example: SearchOnly (0x02) & (All|SearchOnly = 0x03) = 0x02, which is non-zero, so
            // the search button is added. CreateNewOnly (0x04) & 0x03 = 0, so it is not added.
            if (m_showShowContractsButton && ((contractToolbarType & (ContractToolbarType.All | ContractToolbarType.SearchOnly)) != 0))
            {
                CommonGuiServices.addMenuItem(this.ToolbarManager, this, m_keyShowContracts, "Search Contracts", ImageListFRM.Instance.ilstGetIndexFromName("Contract.png"));
            }

            if (m_parentContract)
            {
                // Tools are registered on the shared manager by key, so a label that another
                // toolbar already created is not added a second time.
                if (!ToolbarManager.Tools.Exists("tlb_child_contract_label"))
                {
                    LabelTool labelTool = new LabelTool("tlb_child_contract_label");
                    labelTool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
                    labelTool.SharedProps.Caption = LocalizationHelper.Instance.getResString(this, "tlb_child_contract_label", "Add subordinate contract:");

                    // Starts a new group, so a separator is drawn between the label and the tools
                    // in front of it.
                    labelTool.InstanceProps.IsFirstInGroup = true;
                    ToolbarManager.Tools.Add(labelTool);
                    this.Tools.Add(labelTool);
                }
            }

            List<StateShiftVO> toolbarShifts = ToolbarShifts(contractToolbarType, m_hiddenToolbarKeys);
            foreach (StateShiftVO shift in toolbarShifts)
            {
                InsertButton(shift);
            }
        }

        /// <summary>
        /// Takes the Contracts shifts that start from the null state. It drops any shift whose
        /// action key contains "CLONEBYRIGHTS" and any shift whose plain Key (not the prefixed tool
        /// key) is in hiddenToolbarKeys. A null list of hidden keys hides nothing.
        /// </summary>
        internal static List<StateShiftVO> ToolbarShifts(ContractToolbarType contractToolbarType, List<string> hiddenToolbarKeys)
        {
            List<StateShiftVO> toolbarShifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null)
                .Where(p => !p.ShiftActionKey.Contains("CLONEBYRIGHTS"))
                .Where(s => hiddenToolbarKeys == null || !hiddenToolbarKeys.Contains(s.Key))
                .Where(s =>
                {
                    // A shift with no StateFrom creates a new contract and is kept for All or
                    // CreateNewOnly. Any other shift is kept only for All.
                    if (s.StateFrom == null)
                        return ((contractToolbarType & (ContractToolbarType.All | ContractToolbarType.CreateNewOnly)) != 0);
                    else
                        return ((contractToolbarType & (ContractToolbarType.All)) != 0);
                }).ToList();
            return toolbarShifts;
        }

        internal static string ShiftCaption(StateShiftVO shift)
        {
            // Looks up the prefixed key first. The lookup of the plain shift key, with the shift's
            // Name as its default, is passed as the fallback.
            return SharedStringsHelper.Text(m_keyCreateContracts + shift.Key, SharedStringsHelper.Text(shift.Key, shift.Name));
        }

        internal static string ShiftImage(StateShiftVO shift)
        {
            // A shift with a null or empty IconName gets "New.png".
            if (string.IsNullOrEmpty(shift.IconName))
            {
                return "New.png";
            }

            return shift.IconName;
        }

        private void InsertButton(StateShiftVO shift)
        {
            // If a tool with this key already exists on the manager, the method returns at once
            // and does not add that tool to this toolbar either.
            if (ToolbarManager.Tools.Exists(m_keyCreateContracts + shift.Key))
            {
                return;
            }

            ButtonTool tb = new ButtonTool(m_keyCreateContracts + shift.Key);
            tb.SharedProps.Caption = LocalizationHelper.Instance.getResString(this, m_keyCreateContracts + shift.Key, SharedStringsHelper.Text(shift.Key, shift.Name));
            tb.SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName(ShiftImage(shift));
            // ToolClick reads the shift back from this Tag to choose the form to open.
            tb.SharedProps.Tag = shift;
            this.ToolbarManager.Tools.Add(tb);
            this.Tools.Add(tb);
        }

        protected override void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Clicks on tools that belong to other toolbars on the same manager are ignored.
            if (!e.Tool.Key.StartsWith(this.Key))
            {
                return;
            }

            IValueObject obj = SelectedObject(ObjectSelector);
            // If no object is chosen, or its Id is Guid.Empty, the click does nothing.
            if (obj == null)
            {
                return;
            }

            if (e.Tool.Key.Equals(m_keyShowContracts))
            {
                ShowContracts(obj, m_isContractListModal);
            }
            else if (e.Tool.Key.StartsWith(m_keyCreateContracts))
            {
                ShowCreateContract(obj, e.Tool.SharedProps.Tag as StateShiftVO, true, ParentContract);
            }
            else
            {
                // Any other key with this toolbar's prefix only shows a message box.
                AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
            }
        }


        internal static IValueObject SelectedObject(IObjectSelector objectSelector)
        {
            try
            {
                IValueObject v = objectSelector?.ObjectSelectorValue as IValueObject;

                // Returns null when there is no selector, when the selected value is not an
                // IValueObject, or when its Id is Guid.Empty. An exception from the selector is
                // shown and also gives null.
                return (v == null || v.Id == Guid.Empty) ? null : v;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
        }

        public override void ParentForm_Shown(object sender, EventArgs e)
        {
            if (sender is Form)
            {
                m_isContractListModal = ((Form)sender).Modal;
            }
        }

        internal static void ShowCreateContract(IValueObject obj, StateShiftVO shift, bool isModal, ContractVO parentContract)
        {
            try
            {
                // The action key is split on '|' and must contain the exact token CREATE_NEW.
                // "EDIT|CREATE_NEW" passes, but "CREATE_NEW_X" does not.
                if (shift.ShiftActionKey.Split(new char[] { '|' }).Contains("CREATE_NEW"))
                {
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args.Add("ShowAsDialog", isModal);

                    // The ParentContract entry is added only when a parent is given, so the form
                    // opens as a top-level contract when there is none.
                    if (parentContract != null)
                    {
                        args.Add("ParentContract", parentContract);
                    }

                    // Only InstitutionVO and PersonVO open the contract form. Any other object
                    // type does nothing.
                    if (obj != null && obj is InstitutionVO)
                    {
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, args, obj as InstitutionVO, shift);
                    }
                    else if (obj != null && obj is PersonVO)
                    {
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, args, obj as PersonVO, shift);
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        internal static void ShowContracts(IValueObject obj, bool isModal)
        {
            try
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractListFRM, isModal, null, obj);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        protected override void ToolbarManager_ToolValueChanged(object sender, ToolEventArgs e)
        {
        }
    }
}
