// Stand-in for Infragistics.Win.UltraWinGrid.ExcelExport (Infragistics Windows Forms grid to Excel
// export): the exporter component and its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container?.Add(this); }
    }

    public class BeginExportEventArgs : EventArgs { }
    public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);

    public class HeaderCellExportingEventArgs : EventArgs { }
    public delegate void HeaderCellExportingEventHandler(object sender, HeaderCellExportingEventArgs e);

    public class InitializeColumnEventArgs : EventArgs { }
    public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);

    public class RowExportingEventArgs : CancelEventArgs { }
    public delegate void RowExportingEventHandler(object sender, RowExportingEventArgs e);
}
