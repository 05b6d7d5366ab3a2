/*
 * Bundles a contract field's editor control with its label, the field value it shows, the
 * TableLayoutPanel that holds it and the groupbox visibility record, so the form can handle the
 * field as one unit. Enabled state is read and written by checking the control's type. The custom
 * selector and editor controls use their own GetEnabled or SetEnabled, and any other control uses
 * the standard Control.Enabled property. Reading goes through an instance method on Ctrl, while
 * writing goes through a static method that takes any control.
 */
#region welvolor.Dalnetix

#region Usings

using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls;
using Dalnetix.Common.Service.Contract.Dto;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Trials;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.Trials;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;
using ReactiveUI;
using Serilog;
using Spring.Context;
using Spring.Context.Support;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dalnetix.Social.Service.Contract;

#endregion

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        #region Nested Types

        /// <summary>
        /// Plain holder: the constructor and setters store references as given and check nothing,
        /// so any of them may be null.
        /// </summary>
        private class ControlCoField
        {
            #region Fields and Properties

            private Control _ctrl;
            private Control _ctrlLabel;
            private CoFieldValueVO _fieldValue;
            private TableLayoutPanel _tlp;
            private CoGroupboxVisibilityVO _grpBox;

            public Control Ctrl
            {
                get { return _ctrl; }
                set { _ctrl = value; }
            }

            public Control CtrlLabel
            {
                get { return _ctrlLabel; }
                set { _ctrlLabel = value; }
            }

            public CoFieldValueVO FieldValue
            {
                get { return _fieldValue; }
                set { _fieldValue = value; }
            }

            public TableLayoutPanel TLP
            {
                get { return _tlp; }
                set { _tlp = value; }
            }

            public CoGroupboxVisibilityVO grpBox
            {
                get { return _grpBox; }
                set { _grpBox = value; }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Arguments are stored in the order given, with no validation or copying.
            /// </summary>
            public ControlCoField(Control ctrl, Control ctrlLabel, CoFieldValueVO fieldValue, TableLayoutPanel pPanel, CoGroupboxVisibilityVO pGroupBox)
            {
                _ctrl = ctrl;
                _ctrlLabel = ctrlLabel;
                _fieldValue = fieldValue;
                _tlp = pPanel;
                _grpBox = pGroupBox;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Only PersInstSelectorCTRL and UltraTextEditorWithEditorCTRL report through their own
            /// method. Every other type, including LinkLabelWithEditorCTRL and
            /// PersInstSelectorGridCTRL, is read from Control.Enabled. A null Ctrl fails both type
            /// tests and throws on the Enabled read.
            /// </summary>
            public Boolean GetEnabled()
            {
                if (Ctrl is PersInstSelectorCTRL) { return ((PersInstSelectorCTRL)Ctrl).GetEnabled(); }
                else if (Ctrl is UltraTextEditorWithEditorCTRL) { return ((UltraTextEditorWithEditorCTRL)Ctrl).GetEnabled(); }
                else { return Ctrl.Enabled; }
            }

            /// <summary>
            /// Static, so it works on any control passed in, not only one held in Ctrl. The type
            /// tests run in order and the first match wins. A null control fails every test and
            /// throws in the final branch.
            /// </summary>
            public static void SetEnabled(Control newControl, Boolean pEnableEditor)
            {
                if (newControl is PersInstSelectorCTRL) { ((PersInstSelectorCTRL)newControl).SetEnabled(pEnableEditor); }
                else if (newControl is UltraTextEditorWithEditorCTRL) { ((UltraTextEditorWithEditorCTRL)newControl).SetEnabled(pEnableEditor); }
                else if (newControl is LinkLabelWithEditorCTRL) { ((LinkLabelWithEditorCTRL)newControl).SetEnabled(pEnableEditor); }
                else if (newControl is PersInstSelectorGridCTRL) { ((PersInstSelectorGridCTRL)newControl).SetEnabled(pEnableEditor); }
                else { newControl.Enabled = pEnableEditor; }
            }

            #endregion
        }

        #endregion
    }
}

#endregion
