/*
 * Applies saved search configurations to Infragistics grid bands and writes the user's layout
 * back, and also retypes dynamic-field columns of a DataTable. applyConfig hides every column,
 * then shows, captions, positions and sizes the ones named by the visible fields, skipping keys
 * the band lacks. updateConfig later copies on-screen positions and widths back into the first
 * user entry. ChangeColumnTypes finds each "DF_" column's dynamic field and, by its value type,
 * swaps the column for a typed copy through helpers that share a rename, add, copy, remove
 * sequence. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Objects.SearchConfig;

namespace TelsaVio.Client.Win.Base.Services
{
    public static class GridConfig_new
    {
        /// <summary>
        /// Full variant that restores column filters, fixed headers, date formatting and group-by
        /// rows besides the basic layout.
        /// </summary>
        public static void applyConfig(UltraGridBand pBand, SearchConfigVO cfg)
        {
            List<SearchConfigFieldVO> lLst = (new SearchConfigBO(cfg)).getVisibleFields();
            lLst.Sort(new SearchConfigFieldVO.FieldSortColumnPositionIndexComparer());
            // Hiding everything first keeps columns outside the visible list hidden, including
            // ones the view has that the config doesn't mention.
            foreach (UltraGridColumn lColumn in pBand.Columns)
            {
                lColumn.Hidden = true;
            }

            foreach (SearchConfigFieldVO field in lLst)
            {
                // An exception for one field, such as an operator string Enum.Parse cannot match,
                // is swallowed; settings already made on that column stay and the remaining fields
                // are still applied.
                try
                {
                    if (pBand.Columns.Exists(field.Key))
                    {
                        UltraGridColumn c = pBand.Columns[field.Key];
                        c.Header.Caption = field.Caption;
                        // A field in the visible list can still end up hidden when either flag is
                        // set.
                        c.Hidden = field.Hidden || field.HiddenFromGrid;
                        c.Header.VisiblePosition = field.ColumnPositionIndex;
                        if (field.Width > 0)
                        {
                            c.Width = field.Width;
                        }
                        c.Header.Fixed = field.FixedHeader;
                        if (field.Filter != null)
                        {
                            // Clearing first means applying the same config twice doesn't stack
                            // duplicate conditions.
                            pBand.ColumnFilters[c.Key].ClearFilterConditions();
                            foreach (GridColumnFilter filter in field.Filter)
                            {
                                foreach (ColumnFilterCondition condition in filter.Conditions)
                                {
                                    // Operator names are stored as strings and must match a
                                    // FilterComparisionOperator member name exactly, since this
                                    // Enum.Parse overload is case-sensitive.
                                    pBand.ColumnFilters[c.Key].FilterConditions.Add((FilterComparisionOperator)Enum.Parse(typeof(FilterComparisionOperator), condition.Operator), condition.CompareValue);
                                }
                                // Set once per filter, so when a column has several filters the
                                // last one's logical operator governs all the conditions added.
                                pBand.ColumnFilters[c.Key].LogicalOperator = (FilterLogicalOperator)Enum.Parse(typeof(FilterLogicalOperator), filter.LogicalOperator);
                            }
                        }
                        if (field.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DATE)
                        {
                            // Standard short date pattern of the current culture.
                            c.Format = "d";
                        }
                        if (field.Key == "LINK_0600")
                        {
                            c.Style = ColumnStyle.URL;
                        }
                    }
                }
                catch
                {
                    //prip.c cfg.grida sloupec ktery neexistuje ve view - napr. uz odstranen
                }
            }
            // Fixed headers are on for the band only when at least one visible field asks for
            // them, and are switched off otherwise.
            pBand.Layout.UseFixedHeaders = lLst.Any(x => x.FixedHeader);

            // Clearing drops any previous sort as well as grouping, so the band is left unsorted
            // when no field has a group index.
            pBand.SortedColumns.Clear();
            // GroupByIndex is nullable, and a null compares false against 0, so only fields with
            // an index of 0 or more group, in ascending order. For example, indexes 2 and 0 group
            // by the 0 field first and then by the 2 field.
            foreach (SearchConfigFieldVO field in lLst.Where(p => p.GroupByIndex >= 0).OrderBy(p => p.GroupByIndex.Value))
            {
                pBand.Layout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
                pBand.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                if (pBand.Columns.Exists(field.Key))
                {
                    // The arguments are key, descending false and groupBy true, so each grouped
                    // column is also sorted ascending.
                    pBand.SortedColumns.Add(field.Key, false, true);
                }
            }
        }

        /// <summary>
        /// Lighter variant that sets only caption, visibility, position and width, leaving filters,
        /// fixed headers, formats and grouping as they were.
        /// </summary>
        public static void applyConfig(UltraGridBand pBand, SearchConfigVO cfg, List<SearchConfigFieldVO> pExtraVisibleFields)
        {
            List<SearchConfigFieldVO> LLst = new List<SearchConfigFieldVO>();
            // Extras are added first, so a key present in both lists is applied twice and the one
            // later in sorted order wins.
            LLst.AddRange(pExtraVisibleFields);
            LLst.AddRange((new SearchConfigBO(cfg)).getVisibleFields());
            LLst.Sort(new SearchConfigFieldVO.FieldSortColumnPositionIndexComparer());
            foreach (UltraGridColumn column in pBand.Columns)
            {
                column.Hidden = true;
            }

            foreach (SearchConfigFieldVO field in LLst)
            {
                try
                {
                    if (pBand.Columns.Exists(field.Key))
                    {
                        UltraGridColumn c = pBand.Columns[field.Key];
                        c.Header.Caption = field.Caption;
                        c.Hidden = field.Hidden || field.HiddenFromGrid;
                        c.Header.VisiblePosition = field.ColumnPositionIndex;
                        if (field.Width > 0)
                        {
                            c.Width = field.Width;
                        }
                    }
                }
                catch
                {
                    //prip.c cfg.grida sloupec ktery neexistuje ve view - napr. uz odstranen
                }
            }
            // Every shown column is then sized to fit all rows in the band, which overrides any
            // Width just taken from the config.
            foreach (UltraGridColumn column in pBand.Columns)
            {
                if (!column.Hidden)
                {
                    column.Width = column.CalculateAutoResizeWidth(PerformAutoSizeType.AllRowsInBand, true);
                }
            }

        }
        public static void updateConfig(UltraGridBand pBand, SearchConfigVO cfg, TelsaVio.Core.Values.UserVO pChangeUser)
        {
            // Shared configurations are never written back.
            if (cfg.IsShared) return; //shared cfg neukladam
            if (cfg.Users.Any())
            {
                // Only the first user entry is updated.
                SearchConfigUserBO userCfg = new SearchConfigUserBO(cfg.Users[0]);
                foreach (UltraGridColumn c in pBand.Columns)
                {
                    // Columns without a matching field are skipped, so this never adds new fields
                    // to the config.
                    SearchConfigFieldVO field = userCfg.ConfigBO.getFieldByKey(c.Key);
                    if (field != null)
                    {
                        field.ColumnPositionIndex = c.Header.VisiblePosition;
                        field.Width = c.Width;
                    }
                }        

                // With a null user the field values still change in memory but are not saved.
                if (pChangeUser != null) userCfg.Save(pChangeUser);
            }
        }

        public static void AutoFormatGrid(UltraGridBand pBand)
        {
            foreach (UltraGridColumn col in pBand.Columns)
            {
                // The type checks are exact, so long, float and other numeric types keep their
                // format. For example, 1234.5 as a double shows as 1,234.50 under an en-US
                // culture.
                if (col.DataType == typeof(int))
                {
                    col.Format = "N0";
                }
                else if (col.DataType == typeof(double) || col.DataType == typeof(decimal))
                {
                    col.Format = "N2";
                }
            }
        }

        public static bool ChangeColumnTypes(DataTable dt, SearchConfigVO cfg)
        {
            SearchConfigBO lCfgBo = new SearchConfigBO(cfg);
            return ChangeColumnTypes(dt, lCfgBo.getVisibleFields());
        }
        /// <summary>
        /// Returns false if any value in any converted column could not be converted, yet those
        /// columns are still retyped, with default values filled in where conversion failed.
        /// </summary>
        public static bool ChangeColumnTypes(DataTable dt, List<SearchConfigFieldVO> columnsLst)
        {
            bool lRetvalue = true;
            // Iterating downward means the replacement columns the helpers append land above the
            // current index and are not visited again.
            for (int lCntr = dt.Columns.Count-1; lCntr>=0; lCntr--)
            {
                DataColumn dc = dt.Columns[lCntr];
                if (dc.ColumnName.StartsWith("DF_"))
                {
                    // With no field list, the dynamic field is identified from the column name
                    // itself and then loaded; otherwise it is looked up by exact key in the list.
                    TelsaVio.Core.Values.DynFldItemVO lDynFldItemVo = null;
                    if (columnsLst == null)
                    {
                        Guid guid1 = Guid.Empty;
                        try
                        {//try to create a guid from the field name (DF_<guid>)
                            string sGuid = dc.ColumnName.Remove(0, 3);
                            // A name of "DF_" plus a 36-character GUID and a suffix is cut down to
                            // the GUID part, and a remainder the Guid constructor cannot parse
                            // throws.
                            if (sGuid.Length > 36)
                            {
                                sGuid = sGuid.Substring(0, 36);
                            }
                            guid1 = new Guid(sGuid);
                        }
                        catch (Exception)
                        {
                            lDynFldItemVo = null;
                            break;
                        }
                        lDynFldItemVo = new TelsaVio.Core.Values.DynFldItemVO(guid1);
                        // If the item cannot be loaded, the column keeps its current type.
                        if (!(new TelsaVio.Core.Objects.DynFldItemBO(lDynFldItemVo).ensureLoaded()))
                            lDynFldItemVo = null;
                    }
                    else
                    {
                        foreach (SearchConfigFieldVO lColumnDefn in columnsLst)
                        {
                            if (lColumnDefn.Key == dc.ColumnName)
                            {
                                lDynFldItemVo = lColumnDefn.DynFldItem;
                                break;
                            }
                        }
                    }

                    if (lDynFldItemVo != null)
                    {//I have found it and it contains valid guid...
                        //Now let's try to get the columns type
                        bool lLocalValue = true;
                        // The default value also picks the target type: int from -1, double from
                        // -1d, DateTime from 1970-01-01. Any other value type leaves the column
                        // unchanged.
                        switch (lDynFldItemVo.ValueType)
                        {
                            case TelsaVio.Core.Values.DynFldItemVO.DynFldValueType.WholeNumber:
                                // Whole numbers rely on DataRow assignment to convert each value,
                                // and a value that fails becomes -1.
                                lLocalValue = changeColumnType(dc, -1);
                                break;
                            case TelsaVio.Core.Values.DynFldItemVO.DynFldValueType.DecimalNumber:
                                // Decimal numbers go through the culture-aware conversion helper
                                // instead.
                                lLocalValue = ChangeColumnTypeWithConvert(dc, -1d);
                                break;
                            case TelsaVio.Core.Values.DynFldItemVO.DynFldValueType.Date:
                                lLocalValue = changeColumnType(dc, new DateTime(1970,1,1));
                                break;
                            default:
                                break;
                        }
                        if (!lLocalValue)
                        {
                            lRetvalue = false;
                        }
                    }
                }
            }
            return lRetvalue;
        }
        /// <summary>
        /// Renames the old column with a DELETED_ prefix so the new one can take the original name,
        /// and removes the old one after copying. The new column ends up last in the table's column
        /// order.
        /// </summary>
        private static bool changeColumnType(DataColumn dc, object defValue)
        {
            string lType = dc.ColumnName;
            dc.ColumnName = "DELETED_" + lType;
            DataColumn lNew = dc.Table.Columns.Add(lType, defValue.GetType());
            bool lRetvalue = true;
            foreach (DataRow dr in dc.Table.Rows)
            {
                try
                {
                    // A DBNull source is stored as it is, since new columns allow nulls by
                    // default.
                    dr[lNew] = dr[dc];
                }
                catch
                {
                    // One bad row makes the result false, but the loop goes on and fills the row
                    // with the default.
                    lRetvalue = false;
                    dr[lNew] = defValue;
                }
            }
            dc.Table.Columns.Remove(dc);

            return lRetvalue;
        }

        /// <summary>
        /// Only boxed double values are divided by 100, so 25.0 becomes 0.25, while decimals, ints
        /// and DBNull are left alone. Calling this twice divides twice.
        /// </summary>
        public static void ChangeColumnValuesToPercentage(DataColumn dc)
        {
            foreach (DataRow dr in dc.Table.Rows)
            {
                double lVal;
                object lNew = dr[dc];
                if (lNew is Double)
                {
                    lVal = (double)lNew;
                    dr[dc] = lVal / 100;
                }
            }
        }
        /// <summary>
        /// Vytvori dataColumn s danym typem a prida ji do shaory; pro vsechny radky puvodniho sloupce z nej prevede typ
        /// </summary>
        public static bool ChangeColumnTypeWithConvert(DataColumn dc, object defValue)
        {
            string lType = dc.ColumnName;
            dc.ColumnName = "DELETED_" + lType;
            Type lTyp = defValue.GetType();
            // The target type comes from the default value's runtime type, as in changeColumnType.
            DataColumn lNew = dc.Table.Columns.Add(lType, lTyp);
            bool lRetvalue = true;
            foreach (DataRow dr in dc.Table.Rows)
            {
                // Nulls are copied without conversion, so they stay DBNull rather than becoming
                // the default.
                if (dr[dc] == DBNull.Value)
                {
                    dr[lNew] = dr[dc];
                }
                else
                {
                    try
                    {
                        // Invariant culture is tried first, so text with a dot decimal separator
                        // such as "1.5" parses whatever the user's locale.
                        dr[lNew] = Convert.ChangeType(dr[dc], lTyp, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {//try converting it with the default culture
                        try
                        {
                            // Falls back to the current culture for text with local separators; if
                            // both attempts fail, the row gets defValue and the result becomes
                            // false.
                            dr[lNew] = Convert.ChangeType(dr[dc], lTyp);
                        }
                        catch
                        {
                            lRetvalue = false;
                            dr[lNew] = defValue;
                        }
                    }
                }
            }
            // The original column is dropped only after every row has been copied.
            dc.Table.Columns.Remove(dc);

            return lRetvalue;
        }

    }
}
