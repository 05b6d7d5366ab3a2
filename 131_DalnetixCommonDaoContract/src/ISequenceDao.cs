/*
 * Contract returning the next int value of a sequence named by a string.
 */
namespace Dalnetix.Common.Dao.Contract
{
	public interface ISequenceDao
	{
		int GetNextSequenceValue(string sequenceName);
	}
}
