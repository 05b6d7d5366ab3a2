// Stand-in for the UI element tree of the Infragistics Windows Forms core library
// (UIElement, creation/draw filters, tooltip items): the elements a screen inspects; a stand-in
// control answers point lookups from the Windows Forms control that shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class UIElement
    {
        public UIElement Parent { get; set; }
        public Control Control { get; set; }
        public Rectangle Rect { get; set; }
        public Rectangle RectInsideBorders { get; set; }
        public IToolTipItem ToolTipItem { get; set; }
        /// <summary>The object the element shows (a cell, a row, an appointment...).</summary>
        public object Context { get; set; }

        public UIElement LastElementEntered { get; set; }

        /// <summary>The control's own lookup of what it shows under a point (a cell in its row, a tool...).</summary>
        internal Func<Point, UIElement> HitTest { get; set; }

        /// <summary>The deepest element under the point, as the control that shows this element answers it.</summary>
        public UIElement ElementFromPoint(Point point) => HitTest != null ? HitTest(point) : Rect.Contains(point) ? this : null;

        public UIElement GetAncestor(Type type)
        {
            for (var e = Parent; e != null; e = e.Parent)
                if (type.IsInstanceOfType(e)) return e;
            return null;
        }

        public object GetContext(Type type)
        {
            for (var e = this; e != null; e = e.Parent)
                if (e.Context != null && type.IsInstanceOfType(e.Context)) return e.Context;
            return null;
        }
    }

    public struct UIElementDrawParams
    {
        public UIElement Element { get; set; }
        /// <summary>The look being drawn; a draw filter may change it.</summary>
        public AppearanceData AppearanceData;
        public static GlyphInfoBase Office2007RadioButtonGlyphInfo { get; } = new GlyphInfoBase("Office2007RadioButton");
    }

    /// <summary>Which glyph a check editor draws.</summary>
    public class GlyphInfoBase
    {
        public GlyphInfoBase(string name) { Name = name; }
        public string Name { get; }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    public interface IToolTipItem
    {
        ToolTipInfo GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault);
    }

    public interface IFilterUIProvider
    {
        void Close(bool applyChanges);
        EmbeddableEditorBase GetFilterCellEditor(Infragistics.Win.UltraWinGrid.UltraGridColumn column);
        void Show(Infragistics.Win.UltraWinGrid.ColumnFilter columnFilter, Infragistics.Win.UltraWinGrid.RowsCollection rows, Rectangle exclusionRect, ValueList values);
    }

    public class ToolTipInfo
    {
        public string ToolTipText { get; set; }
        public Point Location { get; set; }
    }
}
