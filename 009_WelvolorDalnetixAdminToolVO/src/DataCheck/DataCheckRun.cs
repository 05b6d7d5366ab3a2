/*
 * Describes one data-check run and its per-check results. The Dto classes are flat carriers: the
 * run with its parameters as key/value pairs, and items with plain ids and counts.
 * DataCheckRunItemVO is the entity form of an item. It keeps its check, its dates, its package
 * references and a list of data chunks. Those chunks are merged by Type into one XML string per
 * side, and each string is built on first read and then cached in a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using System.Xml.Linq;
using Dalnetix.WinClient.DataCheck.Value;

using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Flat view of a run: section and schedule are names, and CalculatedStatus is text rather than
	/// the enum used by DataCheckRunVO.
	/// </summary>
	public class DataCheckRunDto
	{
		public Guid Id { get; set; }
		public Guid ClientId { get; set; }
		public string Section { get; set; }
		public string Schedule { get; set; }
		public DateTime AddDate { get; set; }
		public List<DataCheckRunParameterDto> Parameters { get; set; }
		public String UserName { get; set; }
		public String OrgUnitNames { get; set; }
		public string CalculatedStatus { get; set; }

	}

	public class DataCheckRunParameterDto
	{
		public DataCheckRunParameterDto()
		{
		}
		/// <summary>
		/// The parameters are copied straight into the properties of the same name.
		/// </summary>
		public DataCheckRunParameterDto(String Key, String Value)
		{
			this.Key = Key;
			this.Value = Value;
		}

		public String Key { get; set; }
		public String Value { get; set; }
	}


	/// <summary>
	/// Flat view of DataCheckRunItemVO: the check is reduced to its name, the fix packages appear
	/// as plain ids, and the three merged XML strings are carried as ready text.
	/// </summary>
	public class DataCheckRunItemDto
	{
		public Guid Id { get; set; }
		public Guid DataCheckRunId { get; set; }
		public string DataCheckName { get; set; }
		public string Status { get; set; }
		public DateTime? ClientCheckDate { get; set; }
		public DateTime? ServerCheckDate { get; set; }
		public DateTime? ClientFixDate { get; set; }
		public Guid? CustomFixPackageId { get; set; }
		public Guid? ScriptFixPackageId { get; set; }
		public Int32? SDFixPackageId { get; set; }
		public int? ClientDataCount { get; set; }
		public int? ClientItemCount { get; set; }
		public int? ServerDiffsCount { get; set; }
		public int? ServerItemCount { get; set; }
		public int? ClientCheckDataCount { get; set; }
		public int? ClientCheckDataItemCount { get; set; }
		public String ClientXmlData { get; set; }
		public String ServerXmlData { get; set; }
		public String CheckClientXmlData { get; set; }
	}

	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("Id")]
	[EntityLocalizableKey("DataCheckRunItem")]
	public class DataCheckRunItemVO : BEVO
	{
		/// <summary>
		/// Caches for the three merged XML properties; null means not built yet, and once set they
		/// are never reset by this class.
		/// </summary>
		[XmlIgnore]
		protected string _DataCheckDataXMLClient;
		[XmlIgnore]
		protected string _DataCheckDataXMLServer;
		[XmlIgnore]
		protected string _DataCheckDataXMLCheckClient;

		public DataCheckRunItemVO()
		{
			Id = Guid.NewGuid();
		}
		public DataCheckRunItemVO(Guid pId)
		{
			Id = pId;
		}

		/// <summary>
		/// Holds the owning run's Id rather than a DataCheckRunVO reference.
		/// </summary>
		public System.Guid DataCheckRun
		{
			get;
			set;
		}

		public DataCheckVO DataCheck
		{
			get;
			set;
		}
		/// <summary>
		/// Gives an empty string when no check is attached, so callers can bind it without a null
		/// test.
		/// </summary>
		public string DataCheckName
		{
			get
			{
				if (this.DataCheck == null)
				{
					return string.Empty;
				}
				return this.DataCheck.Name;
			}
		}

		public string Status
		{
			get;
			set;
		}

		public DateTime? ClientCheckDate
		{
			get;
			set;
		}
		public DateTime? ServerCheckDate
		{
			get;
			set;
		}
		public DateTime? ClientFixDate
		{
			get;
			set;
		}

		// package-ID, falls vom Client erzeugt
		public System.Guid? CustomFix
		{
			get;
			set;
		}

		// result of script
		public System.Guid? ScriptFix
		{
			get;
			set;
		}

		// entry in scriptdata
		public int? SDFix
		{
			get;
			set;
		}

		// number of new packages on client
		public int? ClientDataCount
		{
			get;
			set;
		}

		// number of items transferred on client
		public int? ClientItemCount
		{
			get;
			set;
		}

		// number of items diff on server
		public int? ServerDiffsCount
		{
			get;
			set;
		}

		// number of items checked on server
		public int? ServerItemCount
		{
			get;
			set;
		}

		// number of new packages on client '- check packages'
		public int? ClientCheckDataCount
		{
			get;
			set;
		}

		// number of items transferred on client ' - check packages'
		public int? ClientCheckDataItemCount
		{
			get;
			set;
		}

		#region IAtClone Members

		/// <summary>
		/// DataCheck is assigned by reference, so the clone and the source share one DataCheckVO
		/// instance. The cached XML fields are not copied, so the clone rebuilds them on first
		/// read.
		/// </summary>
		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckRunItemVO clone = new DataCheckRunItemVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			clone.DataCheckRun = this.DataCheckRun;
			clone.DataCheck = this.DataCheck;
			clone.Status = this.Status;
			clone.ClientCheckDate = this.ClientCheckDate;
			clone.ServerCheckDate = this.ServerCheckDate;
			clone.ClientFixDate = this.ClientFixDate;
			clone.CustomFix = this.CustomFix;
			clone.ScriptFix = this.ScriptFix;
			clone.SDFix = this.SDFix;
			clone.ClientDataCount = this.ClientDataCount;
			clone.ClientItemCount = this.ClientItemCount;
			clone.ServerDiffsCount = this.ServerDiffsCount;
			clone.ServerItemCount = this.ServerItemCount;
			return (clone);
		}

		#endregion

		/// <summary>
		/// The chunks from which the three XML properties are merged; the Type of each chunk
		/// decides which property picks it up.
		/// </summary>
		public List<DataCheckDataVO> DataCheckData
		{
			get;
			set;
		}

		// - can be null, if child object was not set
		[XmlIgnore]
		public string DataCheckDataXMLClient
		{
			// Builds once and caches; a missing list or no "Client" chunk gives an empty string,
			// which is also cached, so chunks added later are not seen.
			get
			{
				if (_DataCheckDataXMLClient != null)
				{
					return _DataCheckDataXMLClient;
				}
				else
				{
					_DataCheckDataXMLClient = CreateDataCheckDataXML(DataCheckData, "Client");
				}
				return _DataCheckDataXMLClient;
			}
		}

		// - can be null, if child object was not set
		[XmlIgnore]
		public string DataCheckDataXMLServer
		{
			get
			{
				if (_DataCheckDataXMLServer != null)
				{
					return _DataCheckDataXMLServer;
				}
				else
				{
					// Same caching as the Client variant, selecting chunks whose Type is "Server".
					_DataCheckDataXMLServer = CreateDataCheckDataXML(DataCheckData, "Server");
				}
				return _DataCheckDataXMLServer;
			}
		}

		// - can be null, if child object was not set
		[XmlIgnore]
		public string DataCheckDataXMLCheckClient
		{
			get
			{
				if (_DataCheckDataXMLCheckClient != null)
				{
					return _DataCheckDataXMLCheckClient;
				}
				else
				{
					// Same caching as the Client variant, selecting chunks whose Type is
					// "CheckClient".
					_DataCheckDataXMLCheckClient = CreateDataCheckDataXML(DataCheckData, "CheckClient");
				}
				return _DataCheckDataXMLCheckClient;
			}
		}

		/// <summary>
		/// Merges every chunk of one Type into a single XML document. The result has a declaration,
		/// a "data" root and, inside it, each chunk's "i" elements one per line, in list order. A
		/// null list, or a list with no matching chunk, gives an empty string with no wrapper.
		/// </summary>
		public static string CreateDataCheckDataXML(IList<DataCheckDataVO> dataCheckDataList, string Type)
		{
			if (dataCheckDataList != null)
			{
				StringBuilder stringBuilder = new StringBuilder();

				stringBuilder.Append("<?xml version=\"1.0\"?>\n");
				stringBuilder.Append("<data>\n");

				// Type is compared with ordinary string equality, so the match is exact and
				// case-sensitive.
				IList<DataCheckDataVO> tempList = dataCheckDataList.Where(item => item.Type == Type).ToList();

				if (tempList.Count > 0)
				{
					foreach (DataCheckDataVO dataCheckData in tempList)
					{


						// Each chunk's Data must parse and have a "data" root; otherwise the call
						// throws. For example, two matching chunks holding 2 and 3 "i" elements
						// give one document with 5 "i" lines.
						foreach (XElement xelement in XDocument.Parse(dataCheckData.Data).Element("data").Elements("i"))
						{
							stringBuilder.AppendLine(xelement.ToString());
						}
					}
				}
				else
				{
					return string.Empty;
				}
				stringBuilder.Append("</data>\n");
				return (stringBuilder.ToString());
			}
			else
			{
				return string.Empty;
			}
		}


	}

}
