/*
 * Lists the cooperative persons linked to a person through catchment pharmacy records, and lets
 * the user add or remove those links. RefreshData runs a search only when PersonOrInstitution and
 * DataOwner are both set. The search builds a column list from the current column configuration
 * plus the key columns the row readers need, binds the resulting DataSet to the grid, applies
 * layout and styling, and selects the first row. Add opens a person browse dialog; its completion
 * event is matched by token and creates a link for each chosen person not already listed. Remove
 * deletes the links built from the selected rows, and each selection change re-evaluates which
 * buttons and tools are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using Seltevan.Common.Utils;

using TelsaVio.Core.Objects;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Win.App.Controls.Listers
{
	public partial class CooperativeDoctorCTRL : AppBaseUserControl
{
    public CooperativeDoctorCTRL()
    {
        // This must run first, because InitializeComponents uses tbmData, grdData and
        // gridCounterCTRL1, which are created here.
        InitializeComponent();
        InitializeComponents();
    }

    /// <summary>
    /// Hidden serialization keeps the designer from writing these runtime values into the designer
    /// file. Only a PersonVO here enables searching, details and adding.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IValueObject PersonOrInstitution { get; set; }
    /// <summary>
    /// Whose links are searched, which user is assigned to new links, and the user that selected
    /// links are compared with to decide whether Remove needs the extra role.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserVO DataOwner { get; set; }
    /// <summary>
    /// Passed to the add and Delete calls on CatchmentPharmacyBO.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserVO CurrentUser { get; set; }
    /// <summary>
    /// Holds the token and result of the person browse dialog. Its handler is attached to
    /// GuiRequestor before each dialog and detached when a matching completion arrives.
    /// </summary>
    readonly GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();
    private ValueList vlColumns = new ValueList();

    /// <summary>
    /// Returns quietly until both properties are set, so callers can assign them in any order and
    /// refresh afterwards.
    /// </summary>
    public void RefreshData()
    {
        if (PersonOrInstitution == null)
            return;

        if (DataOwner == null)
            return;

        runSearch();
    }

    /// <summary>
    /// Builds link objects from the selected rows and skips group-by rows. If nothing is selected
    /// but a row is active, the active row alone is used. When there is neither, the list is empty.
    /// </summary>
    public List<CatchmentPharmacyVO> SelectedCatchmentPharmacies
    {
        get
        {
            var result = new List<CatchmentPharmacyVO>();

            if (grdData.Selected != null)
            {
                foreach (UltraGridRow row in grdData.Selected.Rows)
                {
                    if (row.IsGroupByRow)
                        continue;

                    CatchmentPharmacyVO cpsVO = createCatchmentPharmacyFromRow(row);
                    result.Add(cpsVO);
                }
            }

            //selected only a single row
            if (grdData.ActiveRow != null && grdData.Selected != null && grdData.Selected.Rows.Count == 0)
            {
                UltraGridRow row = grdData.ActiveRow;
                if (row.IsGroupByRow == false)
                {
                    CatchmentPharmacyVO cpsVO = createCatchmentPharmacyFromRow(row);
                    result.Add(cpsVO);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The row must have the ID_0019, PERSON_ID, ID_0090, SORTNAME_0010, VALIDFROM_0019 and
    /// VALIDTO_0019 cells, and the id cells must hold Guids, or the casts throw.
    /// </summary>
    private CatchmentPharmacyVO createCatchmentPharmacyFromRow(UltraGridRow row)
    {
        var result = new CatchmentPharmacyVO();

        result.Id = (Guid)row.Cells["ID_0019"].Value;

        // Person is taken from the control, not from the row, and is null when PersonOrInstitution
        // is not a PersonVO.
        result.Person = PersonOrInstitution as PersonVO;
        result.CooperativePerson = new PersonVO((Guid)row.Cells["PERSON_ID"].Value);
        result.User = new UserVO((Guid)row.Cells["ID_0090"].Value);
        result.User.UserName = (string)row.Cells["SORTNAME_0010"].Value;

        // DBNull dates become open bounds: a missing start becomes DateTime.MinValue and a missing
        // end becomes DateTime.MaxValue.
        result.ValidFrom = row.Cells["VALIDFROM_0019"].Value.Equals(DBNull.Value) ? DateTime.MinValue : (DateTime)row.Cells["VALIDFROM_0019"].Value;
        result.ValidTo = row.Cells["VALIDTO_0019"].Value.Equals(DBNull.Value) ? DateTime.MaxValue : (DateTime)row.Cells["VALIDTO_0019"].Value;
        return result;
    }

    /// <summary>
    /// Scans the top-level grid rows and counts a link as present when the Person, User and
    /// CooperativePerson ids all match. Validity dates are ignored. For example, the same doctor
    /// already linked for DataOwner with an expired ValidTo still counts as contained.
    /// </summary>
    private bool IsCatchmentPharmacyContained(CatchmentPharmacyVO pNewCatchmentPharmacy)
    {
        foreach (UltraGridRow row in grdData.DisplayLayout.Rows)
        {
            if (row.IsGroupByRow == false)
            {
                CatchmentPharmacyVO enteredCatchPharmacy = createCatchmentPharmacyFromRow(row);
                if (pNewCatchmentPharmacy.Person.Id == enteredCatchPharmacy.Person.Id &&
                    pNewCatchmentPharmacy.User.Id == enteredCatchPharmacy.User.Id &&
                    pNewCatchmentPharmacy.CooperativePerson.Id == enteredCatchPharmacy.CooperativePerson.Id)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only in person mode. It reads PERSON_ID from the selected rows and skips rows without that
    /// cell. Unlike SelectedCatchmentPharmacies, it has no active-row fallback.
    /// </summary>
    List<PersonVO> SelectedPersons
    {
        get
        {
            var result = new List<PersonVO>();
            if (IsPersonFRM)
            {
                if (grdData.Selected != null)
                {
                    foreach (UltraGridRow row in grdData.Selected.Rows)
                    {
                        if (row.Cells != null && row.Cells.Exists("PERSON_ID"))
                        {
                            PersonVO aPersonVO = new PersonVO((Guid)row.Cells["PERSON_ID"].Value);
                            if (aPersonVO != null)
                                result.Add(aPersonVO);
                        }
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// The busy indicator is hidden in finally, so it goes away on the early return and on
    /// exceptions too.
    /// </summary>
    private void runSearch()
    {
        enableToolbarItems(true);
        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

        try
        {
            var showFields = getColumnList();

            DataSet searchResult = null;
            // Only person mode searches. Otherwise searchResult stays null and the method returns
            // with the grid unchanged. A missing target group is passed as a null id.
            if (IsPersonFRM)
                searchResult = CatchmentPharmacyBO.SearchCooperativePersons(PersonOrInstitution as PersonVO,
                    DataOwner, showFields, AppSession.Instance.SelectedTargetGroup == null ? (Guid?)null : AppSession.Instance.SelectedTargetGroup.Id);

            if (searchResult == null)
                return;

            // A false result means some profile column values could not be converted. The user is
            // warned, but loading continues.
            if (!TelsaVio.Client.Win.Base.Services.GridConfig_new.ChangeColumnTypes(searchResult.Tables[0], (SearchConfigVO)null))
                AppMessageBox.Show(LocalizeKey("grdWrongValues",
                    "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Binding comes before applyGridConfig because the configuration works on the band
            // columns that binding creates.
            grdData.DataSource = searchResult;
            applyGridConfig();

            // Activating and selecting the first row gives Remove and Show detail a target right
            // after loading.
            if (grdData.ActiveRow == null && grdData.DisplayLayout.Rows.Count > 0)
            {
                grdData.ActiveRow = grdData.DisplayLayout.Rows[0];
                grdData.Selected.Rows.Add(grdData.ActiveRow);
            }

            updateButtonAndToolbarState();
            gridCounterCTRL1.RefreshLabels();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
        finally
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    /// <summary>
    /// Remove is enabled when at least one link is selected or active, and either every one belongs
    /// to DataOwner or the user has the EditOtherUsersCatchments role. Show detail is enabled
    /// whenever the grid has any rows.
    /// </summary>
    private void updateButtonAndToolbarState()
    {
        btnRemove.Enabled = SelectedCatchmentPharmacies.Count > 0  &&
            (IsSelectedFromOtherUser == false || AppSession.Instance.IsUserInRole(SectionType.MedCatchmentPharmacies, ActionType.EditOtherUsersCatchments));
        tbmData.Tools["tbData_ShowDetail"].SharedProps.Enabled = grdData.DisplayLayout.Rows.Count > 0;
    }

    private bool IsPersonFRM
    {
        get
        {
            return PersonOrInstitution is PersonVO;
        }
    }

    /// <summary>
    /// Starts from the configured columns and appends each required key only if it is absent, so no
    /// key appears twice. The person keys are added only in person mode. For example, a config of
    /// [NAME_0100, X] keeps both and appends the other keys after X.
    /// </summary>
    private List<string> getColumnList()
    {
        var result = new SearchConfigBO(_configToolbar.CurrentConfig).getColumnList();
        if (IsPersonFRM && result.Contains("PERSON_ID") == false)
            result.Add("PERSON_ID");
        if (IsPersonFRM && result.Contains("PERSON_SORTNAME") == false)
            result.Add("PERSON_SORTNAME");
        if (IsPersonFRM && result.Contains("WORKPLACE_ID") == false)
            result.Add("WORKPLACE_ID");

        if (result.Contains("ID_0090") == false)
            result.Add("ID_0090");

        if (result.Contains("SORTNAME_0010") == false)
            result.Add("SORTNAME_0010");

        if (result.Contains("NAME_0100") == false)
            result.Add("NAME_0100");

        if (result.Contains("CP.ID_0019") == false)
            result.Add("CP.ID_0019");

        if (result.Contains("CP.VALIDFROM_0019") == false)
            result.Add("CP.VALIDFROM_0019");

        if (result.Contains("CP.VALIDTO_0019") == false)
            result.Add("CP.VALIDTO_0019");

        if (result.Contains("GEOUNIT_IDNO2") == false)
            result.Add("GEOUNIT_IDNO2");

        return result;
    }

    /// <summary>
    /// Sets Enabled on every tool of the toolbars keyed tbarData, tbarTools and tbarTemplates.
    /// Other toolbars are left as they are, and keys with no toolbar are simply not matched.
    /// </summary>
    private void enableToolbarItems(bool enable)
    {
        List<string> toEnableToolbars = new List<string>();

        toEnableToolbars.Add("tbarData");
        toEnableToolbars.Add("tbarTools");
        toEnableToolbars.Add("tbarTemplates");

        foreach (Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar in tbmData.Toolbars)
        {
            if (toEnableToolbars.Contains(toolbar.Key))
                foreach (ToolBase tool in toolbar.Tools)
                {
                    tool.SharedProps.Enabled = enable;
                }
        }
    }

    /// <summary>
    /// True when any selected or active link has a User other than DataOwner. DataOwner must be
    /// non-null whenever such links exist.
    /// </summary>
    private bool IsSelectedFromOtherUser
    {
        get
        {
            return SelectedCatchmentPharmacies.Any(vo => vo.User.Id != DataOwner.Id);
        }
    }

    #region Feeder administration
    /// <summary>
    /// Skipped in design mode, so the tools and the column config toolbar exist only at runtime.
    /// </summary>
    private void InitializeComponents()
    {
        if (IsDesignMode)
            return;
        localizeUserControlControls(this);

        InitializeToolbar();

        // The handler is assigned once here. browseDoctor subscribes it to GuiRequestor for each
        // dialog.
        _browsePersonDL.EventExtHandler = browsePerson_DialogCompletedExt;
    }

    /// <summary>
    /// The tool keys added here must match the cases in tbmData_ToolClick. Export is added only
    /// when the user holds the Export role for that section. The column config toolbar is created
    /// after the fixed tools, and saved toolbar positions are loaded last.
    /// </summary>
    private void InitializeToolbar()
    {
        tbmData.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
        var toolbar = tbmData.Toolbars["tbarData"];
        toolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;

        addMenuItem(tbmData, toolbar, "tbData_ShowDetail", "Show detail...", ImageListFRM.Instance.ilstGetIndexFromName("User.png"));

        if (AppSession.Instance.IsUserInRole(SectionType.AppRootFolderPharmacyGroup, ActionType.Export))
            addMenuItem(tbmData, toolbar, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

        addMenuItem(tbmData, toolbar, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

        _configToolbar = new ColumnConfigToolbar(tbmData, SearchConfigVO.ConfigKey.CatchmentPharmacyCooperativePersons, true, true, grdData, gridCounterCTRL1);
        _configToolbar.SelectedConfigChanged += ConfigToolbarOnSelectedConfigChanged;
        loadToolbarPositions(tbmData);
    }

    /// <summary>
    /// Config changes that do not ask for a search are ignored. Otherwise the layout is applied,
    /// and runSearch applies it again after rebinding.
    /// </summary>
    private void ConfigToolbarOnSelectedConfigChanged(object sender, SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
    {
        if (!selectedConfigChangedEventArgs.RunSearch)
            return;
        // refresh grid
        applyGridConfig();
        runSearch();
    }

	/// <summary>
	/// Does nothing without a current config. Two fixed columns, org unit and user name, take
	/// positions 0 and 1. The visible config fields are shifted by 2 only for the applyConfig call,
	/// so a field stored at position 0 is shown at position 2.
	/// </summary>
	private void applyGridConfig()
	{
		if (_configToolbar.CurrentConfig == null)
			return;

        var band = grdData.DisplayLayout.Bands[0];
        List<SearchConfigFieldVO> fields = new List<SearchConfigFieldVO>();

        SearchConfigFieldVO field = new SearchConfigFieldVO();
        field.Key = "NAME_0100";
        field.Caption = LocalizeKey("colOrgUnit", "Org unit");
        field.Hidden = false;
        field.ColumnPositionIndex = 0;
        field.Width = 0;
        fields.Add(field);

        field = new SearchConfigFieldVO();
        field.Key = "SORTNAME_0010";
        field.Caption = LocalizeKey("colUserName", "User name");
        field.Hidden = false;
        field.ColumnPositionIndex = 1;
        field.Width = 0;
        fields.Add(field);

        foreach (var vo in new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields())
        {
            vo.ColumnPositionIndex += 2;
        }

        GridConfig_new.applyConfig(band, _configToolbar.CurrentConfig, fields);

        // The shift is set back, so the next call starts from the stored positions again.
        foreach (var vo in new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields())
            vo.ColumnPositionIndex -= 2;

         // Styles the columns as a non-report, non-district-grouped grid with summaries.
         ApplyColumnsConfig(grdData, _configToolbar.CurrentConfig, false, false, true);
	}

    /// <summary>
    /// Initializes columns with grouped colors, tooltips and equations
    /// </summary>
    public static void ApplyColumnsConfig(UltraGrid grd, SearchConfigVO cfg, bool isReport, 
        bool isGroupByDistrict, bool showSummaries)
    {
        // Summaries are cleared first, so repeated calls do not pile up duplicates. Hidden columns
        // are skipped completely.
        var band = grd.DisplayLayout.Bands[0];
        band.Summaries.Clear();
        foreach (var ultraGridColumn in band.Columns)
        {
            if (ultraGridColumn.Hidden)
                continue;

            // Every visible column starts read-only. Only dynamic-field columns below can be
            // switched to editable.
            ultraGridColumn.CellActivation = Activation.NoEdit;
            // field is null when the column key is not in the config. Such a column gets no
            // tooltip and the plain gray header.
            var bo = new SearchConfigBO(cfg);
            var field = bo.getFieldByKey(ultraGridColumn.Key);
            ultraGridColumn.Header.ToolTipText = field == null ? null : field.Description;

            // Calculated fields get a data type, format and summary chosen by their type, a green
            // header and their equation in the tooltip. The continue keeps them out of the
            // dynamic-field handling. Note that Integer maps to decimal with two decimal places.
            if (field is SearchConfigCalcFieldVO)           //if column is calculated, do not allow cell editing
            {
                var calcField = (SearchConfigCalcFieldVO) field;
                // set appropriate cell summary
                switch (calcField.Type)
                {
                    case FieldType.String:
                        ultraGridColumn.DataType = typeof (string);
                        if (showSummaries)
                        band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new NonNullCountSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:##,##0}";
                        break;
                    case FieldType.DateTime:
                        ultraGridColumn.DataType = typeof (DateTime);
                        if (showSummaries)
                            band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new NonNullCountSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:##,##0}";
                        break;
                    case FieldType.Integer:
                        ultraGridColumn.DataType = typeof (decimal);
                        if (showSummaries)
                            band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                        ultraGridColumn.Format = "###,###,##0.00";
                        break;
                    case FieldType.Double:
                        ultraGridColumn.DataType = typeof (double);
                        if (showSummaries)
                        band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                        ultraGridColumn.Format = "###,###,##0.00";
                        break;
                    // Any other calculated type is summed and shown without decimals.
                    default: //count
                        if (showSummaries)
                        band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                        ultraGridColumn.Format = "###,###,###";
                        break;
                }

                ultraGridColumn.Header.Appearance.BackColor2 = Color.LightGreen;
                ultraGridColumn.Header.Appearance.BackColor = Color.Green;
                ultraGridColumn.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;

                // If rendering the equation fails, the error is shown and the tooltip is cleared,
                // but the column still appears.
                try
                {
                    ultraGridColumn.Header.ToolTipText += '\n' + bo.ReplaceColumnNumbers(calcField.Equation, true);
                }
                catch (Exception e)
                {
                    AppSession.showErrorMessage(e);
                    ultraGridColumn.Header.ToolTipText = "";
                }
                continue;
            }
            else if (field is SearchConfigTMFieldVO)        //if column is TM, do not allow cell editing
            {
                // TM fields get a sum without decimals, then fall through to the dynamic-field
                // check and the header styling below.
                if (showSummaries)
                    band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                       ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                ultraGridColumn.Format = "###,###,###";
            }

            if (field != null && field.DynFldItem != null)  // placement of this if must ensure that dynfld summaries/style is not overriden by calcField/TMField 
            {
                // Whole and decimal numbers get a sum summary. Every other value type gets a
                // count: DoubleSummary in report mode and NonNullCountSummary otherwise. Only this
                // count branch colors its summary yellow.
                if (field.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.WholeNumber)
                {
                    if (showSummaries)
                    band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                       ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                }
                else if (field.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.DecimalNumber)
                {
                    if (showSummaries)
                    band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                       ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                }
                else
                {
                    if (isReport)
                    {
                        if (showSummaries)
                            band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new DoubleSummary(),
                                               ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat =
                                SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:####0}";
                    }
                    else
                    {
                        if (showSummaries)
                        band.Summaries.Add(ultraGridColumn.Key, SummaryType.Custom, new NonNullCountSummary(),
                                           ultraGridColumn, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:####0}";
                    }
                    band.Columns[ultraGridColumn.Key].Format = "###,###,###";

                    if (band.Summaries.Exists(ultraGridColumn.Key))
                    {
                        band.Summaries[ultraGridColumn.Key].Appearance.BackColor = Color.Yellow;
                    }
                }

                // A column becomes editable, with a bold header, only if the grid allows updates,
                // the field allows editing and the grid is not grouped by district. This control's
                // designer sets AllowUpdate to False.
                if (field != null && grd.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True && field.AllowEdit && !isGroupByDistrict)
                {
                    ultraGridColumn.CellActivation = Activation.AllowEdit;
                    ultraGridColumn.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                }

                if (field != null) 
                {
                    // Single fields get a dropdown built from the list values, and an existing
                    // value list with the same key is removed first so the list is rebuilt on each
                    // call. MultiValue fields get a "|"-separated multi-select editor. Reports
                    // skip both.
                    switch (field.DynFldItem.ValueType)
                    {
                        case DynFldItemVO.DynFldValueType.Single:
                            if (isReport)
                                break;

                            if (grd.DisplayLayout.ValueLists.Exists(field.Key))
                                grd.DisplayLayout.ValueLists.Remove(field.Key);

                            var itemList = grd.DisplayLayout.ValueLists.Add(field.Key);
                            foreach (var listValue in field.DynFldItem.getListValues())
                                itemList.ValueListItems.Add(listValue, listValue);

                            band.Columns[field.Key].ValueList =
                                grd.DisplayLayout.ValueLists[field.Key];
                            band.Columns[field.Key].Style = ColumnStyle.DropDownList;

                            break;
                        case DynFldItemVO.DynFldValueType.MultiValue:
                            if (isReport)
                                break;

                            welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectTextEditor aMultiSelectTextEditorRefObject =
                                    new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectTextEditor(grd, "|");
                            aMultiSelectTextEditorRefObject.DataSource = field.DynFldItem.getListValues();
                            aMultiSelectTextEditorRefObject.RefreshData();
                            band.Columns[field.Key].EditorControl = aMultiSelectTextEditorRefObject;

                            break;
                        case DynFldItemVO.DynFldValueType.WholeNumber:
                            band.Columns[field.Key].Style = ColumnStyle.Integer;
                            band.Columns[field.Key].Format = "###,###,##0.#";
                            break;
                        case DynFldItemVO.DynFldValueType.DecimalNumber:
                            band.Columns[field.Key].Style = ColumnStyle.Double;
                            band.Columns[field.Key].Format = "###,###,##0.00";
                            break;
                        case DynFldItemVO.DynFldValueType.Text:
                            if(!isReport)
                            {
                                band.Columns[field.Key].Format = null;
                                band.Columns[field.Key].Style = ColumnStyle.Default; //prevents keyng numbers while editing (like in telerik)
                            }
                            break;
                        default: //Date etc
                            //do nothing
                            break;
                    }
                }

                // All dynamic-field headers are yellow, whatever the style switch did above.
                ultraGridColumn.Header.Appearance.BackColor = Color.Yellow;
                ultraGridColumn.Header.Appearance.BackColor2 = Color.LightYellow;
                ultraGridColumn.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
                ultraGridColumn.Header.Appearance.ForeColor = Color.Black;
            }
            else
            {
                // Columns without a dynamic field, including TM fields and unknown keys, get a
                // dark gray gradient header.
                ultraGridColumn.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
                ultraGridColumn.Header.Appearance.BackColor = Color.FromArgb(64, 64, 64);
                ultraGridColumn.Header.Appearance.BackColor2 = Color.LightGray;
                ultraGridColumn.Header.Appearance.ForeColor = Color.Black;
            }
        }

        // ROWTYPE, when present, is added as a sorted column with the descending flag set.
        if (band.Columns.Exists("ROWTYPE"))
            band.SortedColumns.Add("ROWTYPE", true);
        band.SummaryFooterCaption = "";

    }
	
	#endregion


	/// <summary>
	/// Tools whose keys start with tbColumnConfig belong to the column config toolbar and are
	/// ignored here. Any key not matched below shows a message.
	/// </summary>
	private void tbmData_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
	{
		if (e.Tool.Key.StartsWith("tbColumnConfig"))
			return;

		switch (e.Tool.Key)
		{
			case "tbData_ShowDetail" : showObjectDetails();
				break;
            case "tbData_ShowDynFields" : showObjectDynFields();
                break;
			case "tbData_Refresh":
				RefreshData();
				break;
			case "tbData_Export":
				TelsaVio.Client.Win.Base.Services.AppBaseUserControl.ExportToExcel(grdData);
				break;

			default:
				AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
				break;
		}
	}

    /// <summary>
    /// Opens the dynamic-fields form for the first selected person, in person mode only.
    /// </summary>
    private void showObjectDynFields()
    {
        if (IsPersonFRM)
        {
            if (SelectedPersons.Count > 0)
            {
                PersonBO aPersonBO = new PersonBO(SelectedPersons[0]);
                aPersonBO.ensureLoaded();

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, aPersonBO);
            }
        }
    }

    /// <summary>
    /// Loads the first selected person and opens its detail form. Only rows in grid.Selected count,
    /// not the active row alone.
    /// </summary>
    private void showObjectDetails()
    {
        if (IsPersonFRM)
        {
            if (SelectedPersons != null && SelectedPersons.Count > 0)
            {
                PersonBO aPersonBO = new PersonBO(SelectedPersons[0]);
                aPersonBO.ensureLoaded();

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, aPersonBO);
            }
        }
    }

    /// <summary>
    /// A new token per dialog lets the handler ignore completions from other dialogs. The handler
    /// is attached before the form is shown. btnAdd_Click ignores the returned value.
    /// </summary>
    private bool browseDoctor()
    {
        try
        {
            _browsePersonDL.NewToken();
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += this._browsePersonDL.EventExtHandler;

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse, true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);

            System.Windows.Forms.DialogResult leRespEntity = _browsePersonDL.DialogResult;
            return leRespEntity.Equals(System.Windows.Forms.DialogResult.OK);
        }
        catch (Exception exception)
        {
            AppSession.showErrorMessage(exception);
            return false;
        }
    }

    /// <summary>
    /// A completion with a different token returns without detaching the handler, so it keeps
    /// waiting for its own dialog.
    /// </summary>
    private void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
    {
        try
        {
            if (!e.Token.Equals(this._browsePersonDL.Token))
            {
                return;
            }
            // kopirat vrednosti u listner
            this._browsePersonDL.Parameters = e.Parameters;
            this._browsePersonDL.DialogResult = e.DialogResult;

            // uraditi sta treba
            if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK))
            {
                // Parameters[0] must be an ArrayList of PersonBO. Each person becomes a link owned
                // by DataOwner, valid from now, with no end date. It is skipped if it is already
                // in the grid or if it is the person itself. For example, choosing the same doctor
                // twice adds only one link.
                ArrayList leRespEntity = (ArrayList)e.Parameters[0];
                foreach (PersonBO personBO in leRespEntity)
                {
                    CatchmentPharmacyVO aCatchmentPharmacyVO = new CatchmentPharmacyVO();
                    aCatchmentPharmacyVO.Person = PersonOrInstitution as PersonVO;
                    aCatchmentPharmacyVO.User = DataOwner;
                    aCatchmentPharmacyVO.CooperativePerson = personBO.Values;
                    aCatchmentPharmacyVO.ValidFrom = DateTime.Now;

                    if(!IsCatchmentPharmacyContained(aCatchmentPharmacyVO) && aCatchmentPharmacyVO.Person.Id != aCatchmentPharmacyVO.CooperativePerson.Id )
                        CatchmentPharmacyBO.add(aCatchmentPharmacyVO,CurrentUser);
                }

                // Refreshes once after all adds, so the grid shows the new links.
                RefreshData();
                     
            }

            //ukloniti ext listner
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= this._browsePersonDL.EventExtHandler;
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex); 
        }
    }

	/// <summary>
	/// Saves toolbar layout changes, which loadToolbarPositions restores at startup.
	/// </summary>
	private void tbmData_ToolbarModified(object sender, Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventArgs e)
	{
		saveToolbarPositions(tbmData, e);
	}

    /// <summary>
    /// The grid is refreshed after the dialog call whatever its result, and the completion handler
    /// also refreshes on OK.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
        if (IsPersonFRM)
        {
            browseDoctor();
        }

        RefreshData();
    }  
    /// <summary>
    /// The selection is read once, each link is deleted as CurrentUser, and the grid is then
    /// refreshed.
    /// </summary>
    private void btnRemove_Click(object sender, EventArgs e)
    {
        foreach (CatchmentPharmacyVO pCatchmentPharmacyVO in SelectedCatchmentPharmacies)
        {
            new CatchmentPharmacyBO(pCatchmentPharmacyVO).Delete(CurrentUser);
        }

        RefreshData();
    }

    /// <summary>
    /// Hit-tests the cursor, so double-clicks on headers, scrollbars or empty space do nothing and
    /// only row double-clicks open details.
    /// </summary>
    private void grdData_DoubleClick(object sender, EventArgs e)
    {
        var element = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
        if (element == null)
            return;

        if(element.GetAncestor(typeof(RowUIElement)) == null)
            return;

        showObjectDetails();
    }

    /// <summary>
    /// Remove and Show detail depend on the selection, so they are re-evaluated on every change.
    /// </summary>
    private void grdData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
    {
        updateButtonAndToolbarState();
    }
}
}
