// Stand-in for the enumerations of Infragistics.Win.UltraWinGrid (Infragistics Windows Forms grid):
// only the names the client parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Several of these enumerations list fewer members than the library's. Nullable, ColumnStyle
    /// and FilterComparisionOperator are among them, so some names the real grid accepts do not
    /// exist here.
    /// </summary>
    public enum Activation { AllowEdit, ActivateOnly, Disabled, NoEdit }
    public enum AllowAddNew { Default, No, TemplateOnTop, Yes }
    public enum AllowColMoving { Default, NotAllowed }
    public enum AllowColSizing { Default, Free, None }
    public enum AllowColSwapping { Default, NotAllowed }
    public enum AllowMultiCellOperation { Default, Copy }
    public enum AllowRowSummaries { Default, False }
    public enum AutoFitStyle { None, ExtendLastColumn, ResizeAllColumns }
    public enum CardScrollbars { Default, None }
    public enum CellClickAction { Default, CellSelect, Edit, EditAndSelectText, RowSelect }
    public enum ColumnAutoSizeMode { Default, AllRowsInBand }
    public enum ColumnStyle { Default, Button, CheckBox, Date, Double, DoublePositive, DropDown, DropDownList, DropDownValidate, Edit, Integer, IntegerNonNegative, Time, URL, DateTime, Image, IntegerWithSpin }
    public enum DataErrorSource { Unknown, CellUpdate }
    public enum ErrorType { Generic, Data }
    public enum GroupBySummaryDisplayStyle { Default, SummaryCellsAlwaysBelowDescription }
    public enum HeaderClickAction { Default, Select, SortMulti, SortSingle }
    public enum MergedCellStyle { Default, Always }
    public enum Nullable { Automatic, Nothing }
    public enum RefreshRow { None, FireInitializeRow, RefreshDisplay }
    public enum AllowCardPrinting { Never, RootOnly }
    public enum RowConnectorStyle { Default, Dashed }
    public enum RowFilterAction { Default, AppearancesOnly }
    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }
    public enum RowSizing { Default, AutoFixed, AutoFree, Free }
    public enum ScrollBounds { Default, ScrollToFill, ScrollToLastItem }
    public enum ScrollStyle { Default, Immediate }
    public enum Scrollbars { Default, None }
    public enum SelectType { Default, Extended, None, Single }
    public enum SiblingRow { First, Next }
    public enum SortIndicator { None, Ascending, Descending }
    [System.Flags]
    public enum SummaryDisplayAreas { None = 0, Bottom = 1, BottomFixed = 2, GroupByRowsFooter = 4, TopFixed = 8 }
    public enum SummaryType { Sum, Custom }
    public enum SupportDataErrorInfo { None }
    public enum TabNavigation { NextCell, NextControl }
    public enum UltraGridAction { None, AddNewRow, AppendRow, EnterEditMode, ExitEditMode, ToggleDropdown }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum SummaryPosition { Default, UseSummaryPositionColumn, Left, Center, Right }
    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnDisplay, CheckOnExpand }
    public enum RowFilterMode { Default, AllRowsInBand, SiblingRowsOnly }
    public enum GridRowType { DataRow, GroupByRow }
    public enum UltraComboStyle { DropDown, DropDownList }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum ViewStyleBand { Vertical, OutlookGroupBy }
    public enum FilterComparisionOperator { Equals, GreaterThan, StartsWith }
    public enum FilterLogicalOperator { And, Or }
}
