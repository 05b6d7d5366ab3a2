// Stand-in for Infragistics.Win.UltraWinEditors (Infragistics Windows Forms editors): text, combo,
// date, numeric, check, option set, picture and track-bar editors on the nearest Windows Forms
// control, keeping the value and items a screen gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double }

    public abstract class EditorButtonControlBase : TextBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public abstract class TextEditorControlBase : EditorButtonControlBase
    {
    }

    public class UltraTextEditor : TextEditorControlBase
    {
    }

    public class UltraComboEditor : EditorButtonControlBase
    {
    }

    public class UltraDateTimeEditor : EditorButtonControlBase
    {
    }

    public abstract class UltraNumericEditorBase : EditorButtonControlBase
    {
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {
    }

    public abstract class UltraToggleEditorBase : CheckBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraCheckEditor : UltraToggleEditorBase
    {
    }

    public class UltraOptionSet : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraPictureBox : PictureBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraTrackBar : TrackBar, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }
        public string Key { get; set; }
    }

    public class DropDownEditorButton : EditorButton
    {
        public DropDownEditorButton() { }
        public DropDownEditorButton(string key) : base(key) { }
    }

    public class EditorButtonUIElement : UIElement
    {
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class BeforeEditorButtonDropDownEventArgs : CancelEventArgs
    {
        public BeforeEditorButtonDropDownEventArgs(DropDownEditorButton button) { Button = button; }
        public DropDownEditorButton Button { get; }
    }
    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);
}

namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    public enum CalculatorDropDownStyle { Default, Standard }

    public class CalculatorButton
    {
    }

    public class UltraCalculatorDropDown : Infragistics.Win.UltraWinEditors.EditorButtonControlBase
    {
    }
}
