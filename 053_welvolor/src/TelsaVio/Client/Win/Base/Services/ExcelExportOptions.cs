/*
 * A mutable settings bag for an Excel export in which each property reads and writes its backing
 * field directly, with no validation, so a caller may replace a list or table with null. By
 * default the prefix and template filename are empty, the replacement table and column lists are
 * empty, both flags are off, and the sheet names are "Data" and "Tabulka". DateFormatString and
 * ExportGridRestrictions start null.
 */
using System.Collections;
using System.Collections.Generic;

namespace TelsaVio.Client.Win.Base.Services
{
    public class ExcelExportOptions
    {
        private string _prefixCID = "";
        /// <summary>
        /// Untyped table whose keys and values can be any object, so readers must cast what they
        /// take out.
        /// </summary>
        private Hashtable _M1DPPReplacements = new Hashtable();
        private bool _setNumberFormatZIP = false;
        private List<string> _columnsToRemoveFormula = new List<string>();
        private List<string> _columnsToRemoveMinDateValues = new List<string>();
        private bool _usePivotTableTemplate = false;
        private string _pivotTableTemplateFilename = "";
        private string _pivotTableTemplateDataSheet = "Data";
        private string _pivotTableTemplatePivotTableSheet = "Tabulka";
        /// <summary>
        /// The only field without an initializer, so DateFormatString returns null until it is set.
        /// </summary>
        private string _dateFormatString;

        public string DateFormatString
        {
            get
            {
                return _dateFormatString;
            }
            set
            {
                _dateFormatString = value;
            }
        }        

        public string PrefixCID
        {
            get { return _prefixCID; }
            set { _prefixCID = value; }
        }

        public Hashtable M1DPPReplacements
        {
            get { return _M1DPPReplacements; }
            set { _M1DPPReplacements = value; }
        }

        public bool SetNumberFormatZIP
        {
            get { return _setNumberFormatZIP; }
            set { _setNumberFormatZIP = value; }
        }

        public List<string> ColumnsToRemoveFormula
        {
            get { return _columnsToRemoveFormula; }
            set { _columnsToRemoveFormula = value; }
        }

        public List<string> ColumnsToRemoveMinDateValues
        {
            get { return _columnsToRemoveMinDateValues; }
            set { _columnsToRemoveMinDateValues = value; }
        }

        public bool UsePivotTableTemplate
        {
            get { return _usePivotTableTemplate;}
            set { _usePivotTableTemplate = value; }
        }

        public string PivotTableTemplateFilename
        {
            get { return _pivotTableTemplateFilename; }
            set { _pivotTableTemplateFilename = value; }
        }

        public string PivotTableTemplateDataSheet
        {
            get { return _pivotTableTemplateDataSheet; }
            set { _pivotTableTemplateDataSheet = value; }
        }

        public string PivotTableTemplatePivotTableSheet
        {
            get { return _pivotTableTemplatePivotTableSheet; }
            set { _pivotTableTemplatePivotTableSheet = value; }
        }

        /// <summary>
        /// Auto-property with no initializer, so it stays null until a caller assigns a list,
        /// unlike the other list properties.
        /// </summary>
        public List<Dalnetix.Common.Service.Contract.Settings.ExportDataSettings.ExportGridRestriction> ExportGridRestrictions { get; set; }

    }
}
