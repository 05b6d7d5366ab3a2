// Stand-in for the embeddable editors of the Infragistics Windows Forms core library
// (EmbeddableEditorBase, EditorWithText, EditorWithCombo, EditorWithMask, BeforeExitEditMode).
using System;
using System.ComponentModel;

namespace Infragistics.Win
{
    public abstract class EmbeddableEditorBase
    {
    }

    public class EditorWithText : EmbeddableEditorBase
    {
    }

    public class EditorWithCombo : EditorWithText
    {
    }

    public class EditorWithMask : EditorWithText
    {
    }

    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
    }

    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
}
