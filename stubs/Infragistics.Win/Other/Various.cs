// Stand-in for the smaller Infragistics Windows Forms libraries the client uses: masked edit,
// progress bar, scroll bar, formatted link label, data source, data chart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum EditAsType { Default, Integer }
    public enum MaskMode { Raw, IncludeLiterals }
    public enum MaskedEditAction { None, ResetControl, SelectAllText }

    public class UltraMaskedEdit : MaskedTextBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    public enum ScrollBarDisplayStyle { Default, Never }

    public class UltraScrollBar : ScrollBar, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class ScrollArrowUIElement : Infragistics.Win.UIElement
    {
    }

    public class ScrollTrackSubAreaUIElement : Infragistics.Win.UIElement
    {
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedLinkLabel : Label, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class LinkClickedEventArgs : EventArgs
    {
    }
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);
}

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component
    {
        public UltraDataSource() { }
        public UltraDataSource(IContainer container) { container?.Add(this); }
    }

    public class UltraDataColumn
    {
        public UltraDataColumn() { }
        public UltraDataColumn(string key) { Key = key; }
        public string Key { get; set; }
    }

    public class UltraDataRow
    {
    }
}

namespace Infragistics.Win.DataVisualization
{
    public class UltraDataChart : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }
}
