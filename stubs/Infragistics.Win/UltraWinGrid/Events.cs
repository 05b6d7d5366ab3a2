// Stand-in for the event arguments and handlers of Infragistics.Win.UltraWinGrid (Infragistics
// Windows Forms grid): what the screens read from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        /// <summary>The kind of object whose selection changed (row, cell, column).</summary>
        public Type Type { get; }
    }
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
        public UltraGridCell Cell { get; }
        public object NewValue { get; }
    }
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    public class BeforeDisplayDataErrorTooltipEventArgs : CancelEventArgs { }
    public delegate void BeforeDisplayDataErrorTooltipEventHandler(object sender, BeforeDisplayDataErrorTooltipEventArgs e);

    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows) { Rows = rows; }
        public UltraGridRow[] Rows { get; }
        public bool DisplayPromptMsg { get; set; } = true;
    }
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    public class CellDataErrorEventArgs : EventArgs
    {
        public CellDataErrorEventArgs(bool forceExit) { ForceExit = forceExit; }
        public bool ForceExit { get; }
        public bool RaiseErrorEvent { get; set; } = true;
        public bool RestoreOriginalValue { get; set; } = true;
        public bool StayInEditMode { get; set; } = true;
    }
    public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);

    public class ClickCellEventArgs : EventArgs
    {
        public ClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(ErrorType errorType, DataErrorInfo dataErrorInfo) { ErrorType = errorType; DataErrorInfo = dataErrorInfo; }
        public ErrorType ErrorType { get; }
        public DataErrorInfo DataErrorInfo { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>What went wrong when a value was written to the data source.</summary>
    public class DataErrorInfo
    {
        public DataErrorInfo(UltraGridCell cell, object invalidValue, DataErrorSource source) { Cell = cell; InvalidValue = invalidValue; Source = source; }
        public UltraGridCell Cell { get; }
        public object InvalidValue { get; }
        public DataErrorSource Source { get; }
    }
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }
    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class RowSelectedEventArgs : EventArgs
    {
        public RowSelectedEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
        public object Owner { get; internal set; }
    }
    public delegate void RowSelectedEventHandler(object sender, RowSelectedEventArgs e);

    public class CancelablePrintEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This stub makes a new, unused document for each event. In the library it is the document
        /// the grid prints with, so page settings made on it take effect in the printout.
        /// </summary>
        public System.Drawing.Printing.PrintDocument PrintDocument { get; } = new System.Drawing.Printing.PrintDocument();
        public LogicalPageLayoutInfo DefaultLogicalPageLayoutInfo { get; } = new LogicalPageLayoutInfo();
    }

    /// <summary>How the grid is laid out on printed pages.</summary>
    public class LogicalPageLayoutInfo
    {
        public int FitWidthToPages { get; set; }
    }
    public delegate void InitializePrintEventHandler(object sender, CancelablePrintEventArgs e);

    public class CancelablePrintPreviewEventArgs : CancelablePrintEventArgs { }
    public delegate void InitializePrintPreviewEventHandler(object sender, CancelablePrintPreviewEventArgs e);
}
