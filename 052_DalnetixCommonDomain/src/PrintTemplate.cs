/*
 * Stored print template: the file content as a byte array, with its name, extension, template type
 * and a Compressed flag.
 */
using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   PrintTemplate ...
	///   PrintTemplate inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class PrintTemplate : BaseObject
	{
		#region Constructors

		public PrintTemplate()
		{
			BeTypeNumber = 70;
		}

		#endregion

		#region Properties

		public virtual byte[] Data { get; set; }
		public virtual string Name { get; set; }
		public virtual string Extension { get; set; }
		/// <summary>
		/// Tells readers of Data whether the bytes are compressed. This class neither compresses
		/// nor decompresses anything itself.
		/// </summary>
		public virtual bool Compressed { get; set; }
		public virtual DramerexType PrintTemplateType { get; set; }

		#endregion
	}
}
