// Stand-in for the embeddable editors of the Infragistics Windows Forms core library
// (EmbeddableEditorBase, EditorWithText, EditorWithCombo, EditorWithMask, BeforeExitEditMode).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public abstract class EmbeddableEditorBase
    {
        public event KeyPressEventHandler KeyPress;
    }

    public class EditorWithText : EmbeddableEditorBase
    {
        /// <summary>The text box the editor edits in.</summary>
        public TextBox TextBox { get; } = new TextBox();
    }

    public class EditorWithCombo : EditorWithText
    {
    }

    public class EditorWithMask : EditorWithText
    {
        /// <summary>Resets the edited text or selects all of it; returns whether the action was done.</summary>
        public bool PerformAction(Infragistics.Win.UltraWinMaskedEdit.MaskedEditAction action, bool shift, bool control)
        {
            switch (action)
            {
                case Infragistics.Win.UltraWinMaskedEdit.MaskedEditAction.ResetControl:
                    TextBox.ResetText();
                    return true;
                case Infragistics.Win.UltraWinMaskedEdit.MaskedEditAction.SelectAllText:
                    TextBox.SelectAll();
                    return true;
                default:
                    return false;
            }
        }
    }

    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
    }

    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
}
