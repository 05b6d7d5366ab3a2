/*
 * Contract for content that supplies a CRC value, a key and compressed bytes.
 */
namespace welvolor.Common.Utils
{
	public interface ICompressedContent
	{
		int GetCrc();
		string GetKey();
		byte[] GetCompressedData();	
	}
}
