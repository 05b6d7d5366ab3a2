using System;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem {
public partial class TrackingEntryFRM
	: TelsaVio.Client.Win.Base.Services.AppBaseForm
{
	private class NonNullCountSummary : global::Infragistics.Win.UltraWinGrid.ICustomSummaryCalculator
	{
		private decimal cntValues;

		public void BeginCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			cntValues = default(decimal);
		}

		public void AggregateCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.UltraGridRow row)
		{
			if (row.GetCellValue(summarySettings.SourceColumn) is DBNull)
			{
				return;
			}
			try
			{
				cntValues += 1m;
			}
			catch (Exception exc)
			{
				TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(exc);
			}
		}

		public object EndCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			return cntValues;
		}
	}

	private class TrueCountSummary : global::Infragistics.Win.UltraWinGrid.ICustomSummaryCalculator
	{
		private decimal cntValues;

		public void BeginCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			cntValues = default(decimal);
		}

		public void AggregateCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.UltraGridRow row)
		{
			object cellValue = row.GetCellValue(summarySettings.SourceColumn);
			if (!(cellValue is DBNull) && (!(cellValue is bool) || !((bool)cellValue == false)))
			{
				try
				{
					cntValues += 1m;
				}
				catch (Exception exc)
				{
					TelsaVio.Client.Win.Base.Services.AppSession.showErrorMessage(exc);
				}
			}
		}

		public object EndCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			return cntValues;
		}
	}

	private class DoubleSummary : global::Infragistics.Win.UltraWinGrid.ICustomSummaryCalculator
	{
		private double totals;

		public void BeginCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			totals = 0.0;
		}

		public object EndCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.RowsCollection rows)
		{
			return this.totals;
		}

		public void AggregateCustomSummary(global::Infragistics.Win.UltraWinGrid.SummarySettings summarySettings, global::Infragistics.Win.UltraWinGrid.UltraGridRow row)
		{
			object cellValue = row.GetCellValue(summarySettings.SourceColumn);
			if (!(cellValue is DBNull))
			{
				try
				{
					double num = Convert.ToDouble(cellValue);
					this.totals += num;
				}
				catch
				{
				}
			}
		}
	}

	private class CustomFormulaValueConverter : global::Infragistics.Win.CalcEngine.IFormulaValueConverter
	{
		public object ConvertFromUltraCalcValue(global::Infragistics.Win.CalcEngine.UltraCalcValue formulaResult, object context)
		{
			object result;
			try
			{
				if (!formulaResult.IsError)
				{
					if (double.NaN.CompareTo(formulaResult.Value) == 0
						|| double.PositiveInfinity.CompareTo(formulaResult.Value) == 0
						|| double.NegativeInfinity.CompareTo(formulaResult.Value) == 0)
					{
						((global::Infragistics.Win.UltraWinGrid.UltraGridCell)context).Appearance.BackColor = System.Drawing.Color.LightPink;
						result = null;
					}
					else
					{
						((global::Infragistics.Win.UltraWinGrid.UltraGridCell)context).Appearance.BackColor = System.Drawing.Color.White;
						System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
						numberFormatInfo.NumberGroupSeparator = " ";
						result = formulaResult.ToDouble(numberFormatInfo);
					}
				}
				else
				{
					result = formulaResult.ToErrorValue().Message;
				}
			}
			catch
			{
				result = null;
			}
			return result;
		}

		public global::Infragistics.Win.CalcEngine.UltraCalcValue ConvertToUltraCalcValue(object cellValue, object context)
		{
			if (cellValue == null || DBNull.Value == cellValue)
			{
				return new global::Infragistics.Win.CalcEngine.UltraCalcValue(cellValue);
			}
			return new global::Infragistics.Win.CalcEngine.UltraCalcValue((object)double.Parse(cellValue.ToString()));
		}
	}

	internal class SortColumn
	{
		public string key;

		public bool descending;

		public bool isGroupByColumn;

		public SortColumn(string pKey, bool pDescending, bool pIsGroupByColumn)
		{
			key = pKey;
			descending = pDescending;
			isGroupByColumn = pIsGroupByColumn;
		}
	}

	public class VisiblePositionColumnComparer : System.Collections.Generic.IComparer<global::Infragistics.Win.UltraWinGrid.UltraGridColumn>
	{
		public int Compare(global::Infragistics.Win.UltraWinGrid.UltraGridColumn f1, global::Infragistics.Win.UltraWinGrid.UltraGridColumn f2)
		{
			int num = f1.Header.VisiblePosition;
			return num.CompareTo(f2.Header.VisiblePosition);
		}
	}

	public class FieldColPosIndexComparer : System.Collections.Generic.IComparer<global::Infragistics.Win.UltraWinGrid.UltraGridColumn>
	{
		private dalnetix.Core.Objects.Tracking.TrackingConfigBO TrackingConfig
		{
			get;
			set;
		}

		public FieldColPosIndexComparer(dalnetix.Core.Objects.Tracking.TrackingConfigBO cfg)
		{
			this.TrackingConfig = cfg;
		}

		public int Compare(global::Infragistics.Win.UltraWinGrid.UltraGridColumn f1, global::Infragistics.Win.UltraWinGrid.UltraGridColumn f2)
		{
			dalnetix.Core.Values.Tracking.TrackingConfigFieldVO trackingConfigFieldVO = this.TrackingConfig.getFieldByKey(f1.Key);
			dalnetix.Core.Values.Tracking.TrackingConfigFieldVO trackingConfigFieldVO2 = this.TrackingConfig.getFieldByKey(f2.Key);
			if ((object)trackingConfigFieldVO == null && (object)trackingConfigFieldVO2 != null)
			{
				return -1;
			}
			if ((object)trackingConfigFieldVO != null && (object)trackingConfigFieldVO2 == null)
			{
				return 1;
			}
			if ((object)trackingConfigFieldVO == null && (object)trackingConfigFieldVO2 == null)
			{
				return 0;
			}
			bool flag = trackingConfigFieldVO.Hidden || trackingConfigFieldVO.HiddenFromGrid;
			bool flag2 = trackingConfigFieldVO2.Hidden || trackingConfigFieldVO2.HiddenFromGrid;
			if (flag && !flag2)
			{
				return -1;
			}
			if (!flag && flag2)
			{
				return 1;
			}
			if (flag && flag2)
			{
				return 0;
			}
			return trackingConfigFieldVO.ColumnPositionIndex.CompareTo(trackingConfigFieldVO2.ColumnPositionIndex);
		}
	}

	private delegate void refreshGridAfterEDChangeDelegate(welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.TrackingDiaryChangedEventArgs e);
}

}
