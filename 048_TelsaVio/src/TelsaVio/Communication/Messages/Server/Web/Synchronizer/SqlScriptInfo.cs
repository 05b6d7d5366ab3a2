using System;
using System.Text;

using Welvolor.Helper.Compression;

namespace TelsaVio.Communication.Messages.Server.Web.Synchronizer
{
	/// <summary>
	/// Holds a description of SQLs to execute right after the synchronization finished
	/// </summary>
	public class SqlScriptInfo
	{
		/// <summary>
		/// Unique ID identifying this script
		/// </summary>
		public Guid ScriptID { get; set; }

		/// <summary>
		/// Whether this script can be used live or is just temporarily inofficial
		/// </summary>
		public bool Live { get; set; }

		/// <summary>
		/// Timeout in seconds to be used. If 0 a default value will be used.
		/// </summary>
		public int Timeout { get; set; }

		/// <summary>
		/// TSQL script text zipped with <see cref="ZipHelper"/>
		/// </summary>
		public byte[] ZippedText { get; set; }

		/// <summary>
		/// Method to set the ZippedText from plain text using <see cref="ZipHelper.Compress"/>
		/// </summary>
		/// <param name="pText">TSQL text to set on ZippedText</param>
		public void SetText(string pText)
		{
			// This is the length in UTF-16 characters before compression, not the zipped size.
			// pText must not be null.
			TextLength = pText.Length;
			// UnicodeEncoding is UTF-16 little-endian with no byte-order mark, because GetBytes
			// does not emit one. GetText must decode with the same encoding.
			ZippedText = ZipHelper.Compress(new UnicodeEncoding().GetBytes(pText));
		}

		/// <summary>
		/// Gets the TSQL text by decompressing the zipped bytes using <see cref="ZipHelper.Decompress"/>
		/// </summary>
		/// <returns>The TSQL to execute</returns>
		public string GetText()
		{
			// Trailing NUL characters are trimmed because the decompressed buffer may be padded. A
			// script whose own text legitimately ends in NUL characters would lose them.
			return new string(new UnicodeEncoding().GetChars(ZipHelper.Decompress(ZippedText))).TrimEnd('\0');
		}

		/// <summary></summary>
		public int TextLength { get; private set; }

		/// <summary>
		/// Meaningful short description of the purpose of the script (Only shown to server operator)
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// True if the script should only be used for testing (Users should not see it in GUI)
		/// </summary>
		public bool TestOnly { get; set; }

		/// <summary>
		/// Currently not used
		/// </summary>
		public SqlExecutionMethodEnum ExecutionMethod { get; set; }

		/// <summary>
		/// The Gemini bug report id that caused the creation of this script
		/// </summary>
		public string GeminiIssue { get; set; }

		/// <summary>
		/// True if and only if all necessary properties are correctly filled
		/// </summary>
		public bool IsValid
		{
			get
			{
				// A null Description passes this check, because only the empty string is rejected.
				return ZippedText != null &&
					   Description != "";
			}
		}

		/// <summary>
		/// Who reported the problem in Gemini
		/// </summary>
		public string ReportedBy { get; set; }

		/// <summary>
		/// Database entry date.
		/// </summary>
		public DateTime? AddDate { get; set; }

		/// <summary>
		/// Database entry author.
		/// </summary>
		public string AddUser { get; set; }
	}
}
