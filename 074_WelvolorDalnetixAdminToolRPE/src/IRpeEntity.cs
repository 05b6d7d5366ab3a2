/*
 * Contract for entities that render themselves as a string value for an SQL parameter.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE
{
    public interface IRpeEntity
    {
        string ToSqlParameterValue();
    }
}
