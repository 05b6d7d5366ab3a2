/*
 * Declares an empty parameter type that has no properties, so instances carry no data.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    public class ParameterDto
    {
    }
}
