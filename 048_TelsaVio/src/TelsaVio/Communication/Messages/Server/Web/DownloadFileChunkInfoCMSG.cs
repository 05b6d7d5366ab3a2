/*
 * Persists the chunk layout of one downloaded file to an XML file and restores it. SaveToXml
 * writes a fileinfo/files/file element that carries the file's identifiers, sizes and checksums as
 * attributes. Beneath it, a chunks child holds one chunk element for each non-null entry of
 * chunks. ReadFromXml reads the first such file element and its chunk elements back into a new
 * object. The attribute names written by one method are the ones the other expects, so renaming
 * one means renaming it in both.
 */
using System;
using System.Xml;

namespace TelsaVio.Communication.Messages.Server.Web
{
	/// <summary>
	/// Contains information about downloaded file.
	/// </summary>
    [Serializable]
    public class DownloadFileChunkInfoCMSG
    {
        /// <summary></summary>
        public Guid FileId;

        /// <summary></summary>
        public string FileName;

        /// <summary></summary>
        public long Size;

        /// <summary></summary>
        public string CRC = "";

        /// <summary></summary>
        public bool Compressed;

        /// <summary></summary>
        public string CompressedCRC = "";

        /// <summary></summary>
        public long CompressedSize;

        /// <summary></summary>
        public long ChunkSize;

        /// <summary></summary>
        public ChunkInfo[] chunks;
        
        /// <summary>
        /// Saves chunk information to XML
        /// </summary>
        /// <param name="filePath">Filepath for xml</param>
        public void SaveToXml(string filePath)
        {
            var xml = new XmlDocument();
            // The skeleton is built first so that the file and chunk elements can be located by
            // XPath and appended in place.
            xml.LoadXml("<fileinfo><files></files></fileinfo>");
            var xmlFiles = xml.SelectSingleNode("/fileinfo/files");
            var tempxml = new XmlDocument();
            // chunks must be non-null here because its Length becomes the chunkcount attribute.
            // ReadFromXml never reads chunkcount back.
            tempxml.LoadXml(string.Format("<file id=\"{0}\" filename=\"{8}\" compressed=\"{1}\"  crc=\"{2}\" compressedcrc=\"{3}\" chunksize=\"{4}\" size=\"{5}\" compressedsize=\"{6}\" chunkcount=\"{7}\" />", FileId, Compressed, CRC, CompressedCRC, ChunkSize, Size, CompressedSize, chunks.Length, FileName));
            var importNode = tempxml.FirstChild;
            xmlFiles.AppendChild(xml.ImportNode(importNode, true));
            // The search is repeated after appending because the imported copy is the node that
            // now lives in xml. The chunks container is then added beneath it.
            xmlFiles = xml.SelectSingleNode("/fileinfo/files/file");
            tempxml = new XmlDocument();
            tempxml.LoadXml("<chunks  />");
            importNode = tempxml.FirstChild;
            xmlFiles.AppendChild(xml.ImportNode(importNode, true));
            xmlFiles = xml.SelectSingleNode("/fileinfo/files/file/chunks");
            var index = 0;
            foreach (var chunkInfo in chunks)
            {
                // Null slots are skipped, so the element count can be lower than chunkcount. With
                // four slots and slot 2 null, chunkcount is 4 but only three chunk elements are
                // written, and reading them back gives an array of length 3.
                if (chunkInfo != null)
                {
                    tempxml = new XmlDocument();
                    tempxml.LoadXml(string.Format("<chunk id=\"{5}\" index=\"{0}\" crc=\"{1}\" size=\"{2}\"  startoffset=\"{3}\" filename=\"{4}\" />", chunkInfo.Index, chunkInfo.CRC, chunkInfo.Size, chunkInfo.StartOffset, chunkInfo.FileName, chunkInfo.Id));
                    importNode = tempxml.FirstChild;
                    xmlFiles.AppendChild(xml.ImportNode(importNode, true));
                }
                index++;
            }
            // Save replaces any existing file at filePath.
            xml.Save(filePath);
        }
        /// <summary>
        /// Restores saved chunk information from xml file
        /// </summary>
        /// <param name="filePath">file path to xml with chunk information</param>
        /// <returns>chunk information</returns>
        public static DownloadFileChunkInfoCMSG ReadFromXml(string filePath)
		{
			// A missing file, a missing attribute (its lookup returns null) and text that fails to
			// parse all land in the catch. Callers therefore receive null rather than an exception
			// and must check for it.
			try
			{
				var xml = new XmlDocument();
				xml.Load(filePath);
                // Only the first file element is read, matching the single one SaveToXml writes.
                var fileNode = xml.SelectSingleNode("/fileinfo/files/file");
				var fileInfo = new DownloadFileChunkInfoCMSG();
				fileInfo.FileId = new Guid(fileNode.Attributes["id"].Value);
				fileInfo.FileName = fileNode.Attributes["filename"].Value;
				// bool.Parse accepts the True or False text that string.Format produced from
				// Compressed.
				fileInfo.Compressed = bool.Parse(fileNode.Attributes["compressed"].Value);
                fileInfo.CRC = fileNode.Attributes["crc"].Value;
				fileInfo.Size = long.Parse(fileNode.Attributes["size"].Value);
                fileInfo.CompressedCRC = fileNode.Attributes["compressedcrc"].Value;
				fileInfo.CompressedSize = long.Parse(fileNode.Attributes["compressedsize"].Value);
				fileInfo.ChunkSize = long.Parse(fileNode.Attributes["chunksize"].Value);
                var chunkNodes = xml.SelectNodes("/fileinfo/files/file/chunks/chunk");
                // The array is sized from the chunk elements actually present, not from
                // chunkcount.
                fileInfo.chunks = new ChunkInfo[chunkNodes.Count];
                var index = 0;
                foreach (XmlNode chunkNode in chunkNodes)
                {
                    fileInfo.chunks[index] = new ChunkInfo();
                    fileInfo.chunks[index].Id = new Guid(chunkNode.Attributes["id"].Value);
                    // Index comes from the stored attribute, so a chunk's position in the array
                    // can differ from its Index after null slots were skipped on saving.
                    fileInfo.chunks[index].Index = long.Parse(chunkNode.Attributes["index"].Value);
                    fileInfo.chunks[index].CRC = chunkNode.Attributes["crc"].Value;
                    fileInfo.chunks[index].Size = long.Parse(chunkNode.Attributes["size"].Value);
                    fileInfo.chunks[index].StartOffset = long.Parse(chunkNode.Attributes["startoffset"].Value);
                    fileInfo.chunks[index].FileName = chunkNode.Attributes["filename"].Value;
                    index++;
                }
				return fileInfo;
			}
			catch
			{
				return null;
			}
        }
        /// <summary>
        /// File chunk information
        /// </summary>
        [Serializable]
        public class ChunkInfo
        {
            /// <summary></summary>
            public Guid Id;

            /// <summary></summary>
            public long Index;

            /// <summary></summary>
            public long Size;

            /// <summary></summary>
            public long StartOffset;

            /// <summary></summary>
            public string CRC = "";

            /// <summary></summary>
            public string FileName = "";
        }
    }
}
