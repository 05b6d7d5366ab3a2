/*
 * Exports combined rows that each carry an ICZ, an ICP and an optional person record. Export reads
 * rows from GetDataReaderExt. Column 0 is XML that is deserialized into ICZ_ICP_Person_Row, column
 * 1 is an item ID kept for error logging, and column 2 is a row count that paces the progress
 * logs. Each part goes to the ExportItem of its own Talvetix exporter, in the order ICZ, ICP,
 * person. The three exporters are created once in the constructor and reused for every row.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using System.Data;
using System.Text;
using System.Xml;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class TalvetixICZICPPersonExporter : BaseDataExporter
	{
		private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<TalvetixICZICPPersonExporter>();
		private static readonly System.Xml.Serialization.XmlSerializer XmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ICZ_ICP_Person_Row));

		private TalvetixICZExporter TalvetixICZExporter;
		private TalvetixICPExporter TalvetixICPExporter;
		private TalvetixPersonExporter TalvetixPersonExporter;

		public TalvetixICZICPPersonExporter()
		{
			this.TalvetixICZExporter = new TalvetixICZExporter();
			this.TalvetixICPExporter = new TalvetixICPExporter();
			this.TalvetixPersonExporter = new TalvetixPersonExporter();
		}

		public override int Export(ProcessFile file)
		{
			var reader = GetDataReaderExt(file);
			int rowsProcessed = 0;
			string currentItemId = "";
			try
			{
				while (reader.Read())
				{
					var obj = reader[0];
					// Set before deserialization, so the error log names the row that failed.
					currentItemId = reader[1].ToString();
					// The cast requires column 2 to be an int.
					int rowCount = (int)reader[2];

					ICZ_ICP_Person_Row item;
					using (MemoryStream mstream = new MemoryStream(Encoding.UTF8.GetBytes(obj.ToString())))
					{
						item = (ICZ_ICP_Person_Row)XmlSerializer.Deserialize(mstream);
					}
					TalvetixICZExporter.ExportItem(item.ICZ);
					TalvetixICPExporter.ExportItem(item.ICP);
					if (item.Person != null)
					{
						TalvetixPersonExporter.ExportItem(item.Person);
					}
					rowsProcessed++;
					// Logs about every 1% of rowCount. For example, 250 rows give an interval of
					// 2, and below 100 rows the interval of 0 is replaced by 1, so every row is
					// logged.
					if (rowsProcessed % ( rowCount / 100 == 0 ? 1 : rowCount / 100) == 0)
						Log.Information("Exported {rowsProcessed}", rowsProcessed);
				}
				Log.Information("Exported {rowsProcessed} items.", rowsProcessed);
			}
			catch (Exception)
			{
				// Logs the failing item ID and the count reached, then rethrows so the caller
				// still sees the exception.
				Log.Error("Error exporting item ID_9302 = {id}, rows processed {rowsProcessed}", currentItemId, rowsProcessed);
				throw;
			}
			return rowsProcessed;
		}
	}
}
