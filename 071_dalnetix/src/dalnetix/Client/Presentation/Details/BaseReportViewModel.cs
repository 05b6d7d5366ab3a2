/*
 * Runs a stored-procedure report over a date range, a set of chosen columns and any custom
 * parameters, and holds the result as a DataSet for display or Excel export. The commands are
 * enabled only while AllParamsHaveValue holds; the setters and custom-parameter handlers refresh
 * that state through the shared CanExecuteRequery. LoadData builds the SQL parameters, executes
 * StoredProcedureName, gives derived classes a chance to reshape the result in ConvertResult, and
 * then renames the first table's columns to their display names. The export methods reuse LoadData
 * when no data has been loaded or a refresh is requested.
 */
#region Using Directives

using dalnetix.Client.Presentation.Details.Model;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using ReactiveUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;

#endregion Using Directives

namespace dalnetix.Client.Presentation.Details
{
    /// <summary>
    /// StoredProcedureName and CustomParameters must be filled in before a report is run, and
    /// InitCustomParams must be called once CustomParameters holds its entries.
    /// </summary>
    public class BaseReportViewModel : BaseViewModel
    {
        #region Private Variables

        /// <summary>
        /// The default range runs from January 1 of the current year through today.
        /// </summary>
        DateTime _from = new DateTime(DateTime.Today.Year, 1, 1);
        DateTime _to = DateTime.Today;
        bool _preview;
        List<KeyValuePair<string, string>> _columns;
        List<KeyValuePair<string, string>> _selectedColumns = new List<KeyValuePair<string, string>>();
        DataSet _data;

        /// <summary>
        /// The commands' can-execute state is shared here; every place that changes an input calls
        /// Refresh on it so the commands re-check their conditions.
        /// </summary>
        readonly CanExecuteRequery _canExecute = new CanExecuteRequery();

        #endregion Private Variables

        #region Constructors

        public BaseReportViewModel()
        {
            ShowCommand = ReactiveCommand.Create(LoadData, _canExecute.When(AllParamsHaveValue));
            // Plain export needs loaded Data, while export with refresh only needs valid inputs
            // because it reloads first.
            ExportToExcelCommand = ReactiveCommand.Create(() => ExportToExcel(), _canExecute.When(() => Data != null && AllParamsHaveValue()));
            ExportToExcelWithRefreshCommand = ReactiveCommand.Create(() => ExportToExcel(true), _canExecute.When(AllParamsHaveValue));
        }

        #endregion Constructors

        #region Public Properties

        public string StoredProcedureName { get; set; }
        public DateTime From { get => _from; set => SetAndRaiseIfChanged(ref _from, value, nameof(From), ShowCommand, ExportToExcelCommand, ExportToExcelWithRefreshCommand, _canExecute); }

        public DateTime To { get => _to; set => SetAndRaiseIfChanged(ref _to, value, nameof(To), ShowCommand, ExportToExcelCommand, ExportToExcelWithRefreshCommand, _canExecute); }

        public bool Preview { get => _preview; set => SetAndRaiseIfChanged(ref _preview, value, nameof(Preview)); }

        public List<KeyValuePair<string, string>> Columns { get => _columns; set => SetAndRaiseIfChanged(ref _columns, value, nameof(Columns)); }
        public List<KeyValuePair<string, string>> SelectedColumns { get => _selectedColumns; set => SetAndRaiseIfChanged(ref _selectedColumns, value, nameof(SelectedColumns), ShowCommand, ExportToExcelCommand, ExportToExcelWithRefreshCommand, _canExecute); }
        public List<CustomReportParameter> CustomParameters { get; private set; } = new List<CustomReportParameter>();
        /// <summary>
        /// Splits the custom parameters into two halves, with the first half taking the extra item:
        /// for 5 parameters, Take(5/2 + 5%2) = Take(3) gives items 0–2 here, and Skip(3) in the
        /// even half gives items 3–4. Both halves are null when the list is empty.
        /// </summary>
        public IEnumerable<CustomReportParameter>? OddCustomParameters => CustomParameters?.Any() != true ? null : CustomParameters.Take(CustomParameters.Count / 2 + CustomParameters.Count % 2);
        public IEnumerable<CustomReportParameter>? EvenCustomParameters => CustomParameters?.Any() != true ? null : CustomParameters.Skip(CustomParameters.Count / 2 + CustomParameters.Count % 2);

        public DataSet Data { get => _data; set => SetAndRaiseIfChanged(ref _data, value, nameof(Data), _canExecute); }

        public ReactiveCommand<Unit, Unit> ShowCommand { get; protected set; }

        public ReactiveCommand<Unit, Unit> ExportToExcelCommand { get; protected set; }

        public ReactiveCommand<Unit, Unit> ExportToExcelWithRefreshCommand { get; protected set; }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Subscribes to each parameter's Values changes so the commands re-check, then sets Values
        /// to a copy of DefaultValues, which also fires that check.
        /// </summary>
        protected void InitCustomParams()
        {
            foreach (var customParam in CustomParameters)
            {
                customParam.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(CustomReportParameter.Values)) RaiseParamChanged(); };
                customParam.Values = customParam.DefaultValues?.ToList();
            }
        }

        protected void RaiseParamChanged()
        {
            _canExecute.Refresh();
        }

        protected bool AllParamsHaveValue()
        {
            // An empty CustomParameters list passes, because All returns true for an empty
            // sequence.
            return SelectedColumns?.Any() == true && From != DateTime.MinValue && To != DateTime.MinValue && CustomParameters?.All(cp => cp.Values?.Any() == true) == true;
        }

        /// <summary>
        /// If LoadData fails it sets Data to null, and the export is then skipped.
        /// </summary>
        protected void ExportToExcel(bool refresh = false)
        {
            SetBusy();
            if (refresh || Data == null)
            {
                LoadData();
            }
            if (Data != null)
            {
                CommonGuiServices.ExportToExcel(Data);
            }
            SetIdle();
        }

        protected void LoadData()
        {
            SetBusy();
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(SqlHelper.createSqlParameter("@Preview", SqlDbType.Bit, Preview));
                parameters.Add(SqlHelper.createSqlParameter("@From", SqlDbType.Date, BaseDO.getParameterValue(From)));
                parameters.Add(SqlHelper.createSqlParameter("@To", SqlDbType.Date, BaseDO.getParameterValue(To)));
                // Each column key is turned into an expression with '@' replaced by '.', and the
                // original key is kept as the alias. For example, key "p@Name" becomes "p.Name as
                // [p@Name]", so the result columns can be matched back to Columns by key.
                parameters.Add(SqlHelper.createSqlParameter("@Columns", SqlDbType.NVarChar, string.Join(",", SelectedColumns.Select(c => c.Key.Replace('@', '.') + " as [" + c.Key + "]"))));

                foreach (var customParam in CustomParameters)
                {
                    object? value;

                    // A parameter with no values is passed as null. A List-type parameter passes
                    // all of its values through BuildList. Any other type passes only its first
                    // value.
                    if (customParam.Values?.Any() != true)
                    {
                        value = null;
                    }
                    else if (customParam.Type == ReportParameterType.List)
                    {
                        value = BaseDO.BuildList(customParam.Values!);
                    }
                    else
                    {
                        value = BaseDO.getParameterValue(customParam.Values![0]);
                    }

                    parameters.Add(SqlHelper.createSqlParameter(customParam.DbParameterName, customParam.DbType, value));
                }

                var ds = SqlHelper.ExecuteDataset(StoredProcedureName, parameters, CommandType.StoredProcedure);
                ConvertResult(ds);
                // Renames each result column from its key to the display value in Columns. If a
                // column has no matching key, First throws, and the catch below shows the error
                // and clears Data.
                foreach (DataColumn dc in ds.Tables[0].Columns)
                {
                    dc.ColumnName = Columns.First(c => c.Key == dc.ColumnName).Value;
                }
                Data = ds;
            }
            catch (Exception e)
            {
                IAppSession.Instance.ShowErrorMessage(e);
                Data = null;
            }
            // The refresh is queued to the UI thread, since LoadData may run off it when invoked
            // by a command.
            Scheduler.Schedule(RxApp.MainThreadScheduler, _canExecute.Refresh);
            SetIdle();
        }

        /// <summary>
        /// Does nothing when the value is equal to the current one (two nulls also count as equal).
        /// Otherwise it stores the value and, on the UI thread, raises PropertyChanged for each
        /// string in related and refreshes each CanExecuteRequery. Other objects in related are
        /// ignored.
        /// </summary>
        private void SetAndRaiseIfChanged<T>(ref T field, T value, params object[] related)
        {
            if (!((value == null && field == null) || (value != null && value.Equals(field))))
            {
                field = value;
                if (related.Any())
                {
                    Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                    {
                        foreach (var prop in related)
                        {
                            if (prop is string propertyName)
                            {
                                RaisePropertyChanged(propertyName);
                            }
                            else if (prop is CanExecuteRequery cer)
                            {
                                cer.Refresh();
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Hook for derived reports to convert the raw result before its columns are renamed.
        /// </summary>
        protected virtual void ConvertResult(DataSet ds) { }

        protected DataTable ChangeColumnType(DataTable dt, params KeyValuePair<string, Type>[] newTypes)
        {
            // Returns the table unchanged when none of the named columns exist in it.
            if (!dt.Columns.Cast<DataColumn>().Any(dc => newTypes.Any(t => t.Key == dc.ColumnName)))
                return dt;

            // A column's DataType cannot be changed once its table holds rows. The code therefore
            // clones the empty schema, changes the types there, and imports the rows, which
            // converts their values to the new types.
            DataTable dtClone = dt.Clone();
            foreach (var newType in newTypes)
            {
                if (dtClone.Columns.Contains(newType.Key))
                    dtClone.Columns[newType.Key].DataType = newType.Value;
            }

            foreach (DataRow dr in dt.Rows)
                dtClone.ImportRow(dr);

            return dtClone;
        }

        #endregion Protected Methods
    }
}
