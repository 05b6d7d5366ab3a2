using System.Collections.Generic;
using System.Data;

namespace TelsaVio.Communication.Synchronization
{
	/// <summary>
	/// Bundles various sales data upload result information.
	/// </summary>
	public struct SalesDataUploadResult
	{
		/// <summary>
		/// Indicates of the sales data has been uploaded successfully.
		/// </summary>
		public bool Succeeded { get; set; }

		/// <summary>
		/// Invalid / Corrupt rows that could not be uploaded.
		/// </summary>
		public DataTable NullRows { get; set; }

		/// <summary>
		/// All VDL IDs that have not been deployed yet.
		/// </summary>
		public List<int> MissingVDLs { get; set; }

		/// <summary>
		/// All SUKL Codes that have not been deployed yet, separated by semicolon.
		/// </summary>
		public List<string> MissingSUKLs { get; set; }

		/// <summary>
		/// All Distributor Codes that have not been deployed yet, separated by semicolon.
		/// </summary>
		public List<string> MissingDistributors { get; set; }

		/// <summary>
		/// All LOK codes the request touches.
		/// </summary>
		public List<int> MissingLOKs { get; set; }

		/// <summary>
		/// Indicates if data has been uploaded, or whether the file was ignored due to initial installation.
		/// </summary>
		public bool DataExists { get; set; }

		/// <summary>
		/// User message.
		/// </summary>
		public string Message { get; set; }

	}
}
