// Stand-in for the enumerations of the Infragistics Windows Forms core library (Infragistics.Win):
// only the names the client parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    public enum AutoCompleteMode { Default, Append, None, Suggest, SuggestAppend }
    public enum AutoSuggestFilterMode { Default, Contains }
    public enum ButtonDisplayStyle { Always, Never, OnMouseEnter }
    public enum DefaultableBoolean { Default, True, False }
    public enum DropDownResizeHandleStyle { Default, DiagonalResize }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum EmbeddableElementDisplayStyle { Default, OfficeXP, Standard, VisualStudio2005 }
    public enum GradientAlignment { Default, Element }
    public enum GradientStyle { Default, BackwardDiagonal, Elliptical, ForwardDiagonal, Horizontal, Vertical, VerticalBump, VerticalWithMirrorLeftToRight }
    public enum HAlign { Default, Center, Left, Right }
    public enum VAlign { Default, Bottom, Middle, Top }
    public enum HeaderStyle { Default, WindowsVista, WindowsXPCommand, XPThemed }
    public enum ImageBackgroundStyle { Default, Centered }
    public enum TextPlacement { Default, Above, After, BelowImage, Beneath, Bottom, Center, DownOrRight, LeftOfImage, LeftOfTools, Right, RightOfImage, TextOnRight, ToRightOfImage }
    public enum TextTrimming { Default, Character, EllipsisCharacter, None }
    public enum ToolTipDisplayStyle { Default, Office2007, Standard }
    public enum ToolTipImage { Default, Info }
    public enum UIElementBorderStyle { Default, Dotted, Inset, None, Raised, Solid }
    public enum UIElementButtonStyle { Default, Borderless, FlatBorderless, WindowsXP }
    [System.Flags]
    public enum DrawPhase { None = 0, BeforeDrawElement = 1 }
}
