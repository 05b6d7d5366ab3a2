/*
 * Contract for keyed, named items able to return a renamed copy.
 */
namespace Dalnetix.Core.Dto
{
    public interface ILocalizableDto
    {
        string Key { get; }
        string Name { get; }
        object WithLocalizedName(string name);
    }
}
