/*
 * Gives callers access to any business object's value object through one untyped property.
 */
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects
{
	public interface IBusinessObject
	{
		IValueObject ValuesVO{ get;}
	}
}
